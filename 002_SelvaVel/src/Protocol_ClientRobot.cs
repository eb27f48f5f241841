/*
 * Declares payload classes that ProtoDef registers against message ids, plus result and
 * command-word constants. Every payload uses sequential layout with Pack = 1, so marshalling lays
 * fields out in declaration order with no padding. Fixed arrays and strings take exactly the
 * SizeConst length their MarshalAs attributes give. Field order and sizes are therefore the wire
 * format: adding, reordering or resizing a field moves every later offset.
 */
using System;
using System.Runtime.InteropServices;


public class ClientLoginResult
{
    public const int LOGIN_OK = 0;
    public const int LOGIN_ALREADY_EXISTS = 1;
    public const int LOGIN_PERMISSION_DENIED = 2;
}

/// <summary>
/// Marshals to 21 bytes: 16 name bytes, then a 4-byte version at offset 16 and a 1-byte user id at
/// offset 20.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ClientLoginReq
{
    /// <summary>
    /// The array must hold exactly 16 elements when marshalled; an array of another length fails to
    /// marshal as a by-value array.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[] client_name;

    public uint client_version;

    public byte user_id;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ClientLoginAck
{
    public uint result;
}


[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class GameMangerCommand
{
    /// <summary>
    /// Fixed 128-byte buffer, so a shorter command has to be padded to 128 bytes before
    /// marshalling.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public byte[] cmd;
}

public class GM_COMMAND
{
    public const string GM_CMD_STARTGAME = "STARTGAME";
    public const string GM_CMD_RESETGAME = "RESETGAME";
    public const string GM_CMD_SELFCHECK = "SELFCHECK";
    public const string GM_CMD_PREPAREGAME = "PREPAREGAME";
    public const string GM_CMD_RESETALLROBOTS = "RESETALLROBOTS";
    public const string GM_CMD_KILLALLROBOTS = "KILLALLROBOTS";
    public const string GM_CMD_WIN = "WIN";
    public const string GM_CMD_WARNING = "WARNING";
    public const string GM_CMD_PENALTY = "PENALTY";
    public const string GM_CMD_ADDBUFF = "ADDBUFF";
    public const string GM_CMD_REMOVEBUFF = "REMOVEBUFF";
    public const string GM_CMD_REMOVEALLBUFF = "REMOVEALLBUFF";
}


[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ServerSync
{
    public float passTime;
    public float leftTime;
    /// <summary>
    /// Two team entries, then sixteen robot entries; their sizes come from the element types, so
    /// changing those types shifts every later offset.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public TeamInfo[] teaminfo;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public RobotSyncData[] robotsSyncData;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ServerBaseSync
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public RobotBaseDataSync[] robotsBaseSyncData;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class HitNotify
{
    public byte robotId;
    public byte onHitType;
    public byte armorNumber;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class first_blood
{
    public byte diedRobotID;      //被击穿机器人ID
    public byte smoteRobotID;     //击杀机器ID
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class OverLimitNotify
{
    /// <summary>
    /// With Pack = 1 the float starts right after the byte, at offset 1, which gives 5 bytes in
    /// total instead of 8.
    /// </summary>
    public byte type;
    public float value;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class BuffNotify
{
    public byte excute;
    public byte buffid;
    public byte robotUserid;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class RobotDeathNotify
{
    public byte robotId;
    public byte deathReason;
    public hp_change_detail_pct detail;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ResultDataInfo
{
    public Int32 GameID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
    public byte[] gameOverReason;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
    public byte[] startTime;
    /// <summary>
    /// Offsets follow from the fixed arrays: GameID at 0, gameOverReason at 4, startTime at 516,
    /// durationTime at 580, gameOrder at 584, winner at 585, then ScoreRed at 586.
    /// </summary>
    public Int32 durationTime;
    public byte gameOrder;

    public byte winner;
    public Int32 ScoreRed;
    public Int32 ScoreBlue;
    public Int32 redCurrentHP;
    public Int32 blueCurrentHP;
    public Int32 redTotalHP;
    public Int32 blueTotalHP;
    public Int32 redWarning1;
    public Int32 redWarning2;
    public Int32 blueWarning1;
    public Int32 blueWarning2;
    public  Int32 redHits;
    public Int32 blueHits;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
    public RobotDataInfo[] RobotsInfo;//20赛季改为20个机器人信息
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class GameFinish
{
    //这个结构体是为了同步比赛结束状态，让web端启动录像结束和重置工作
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AddBulletNotify
{
    public Int32 MagazineUserId;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ServerLogNotify
{
    public byte colorID;
    /// <summary>
    /// A const adds no bytes to the layout. It matches the 256 in the attribute below, but the
    /// attribute does not read it, so the two must be changed together.
    /// </summary>
    public const int size = 256;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] log;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ServerMapSync
{
    public float yaw_offset;                        //赛前必须做场地初始坐标系到摄像头坐标系的转换
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public RobotMapData[] MapData;                  //地图坐标系
}



////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class TechRoboCtrlReq
{
    /// <summary>
    /// Fifteen bytes: a 2-byte command, a 1-byte robot id at offset 2, then three floats at offsets
    /// 3, 7 and 11, left unaligned by Pack = 1.
    /// </summary>
    public UInt16 custom_cmd;

    public byte robots_id;

    public float x;
    public float y;
    public float z;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class TechRoboEmer
{
    public UInt16 robot_id;
}
////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
//////////////////////////////////////////AI Communicate///////////////////////////////////////////////////////////////////////////
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AILoginReq
{
    /// <summary>
    /// With the default ANSI character set this reserves 16 bytes in place, and a longer name is
    /// cut to 15 characters plus a terminating null.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8 * 2)]
    public string AI_name;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AILogoutReq
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8 * 2)]
    public string AI_name;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AICtrlReq
{
    /// <summary>
    /// Same 15-byte layout as TechRoboCtrlReq, so only the message id sent with it tells the two
    /// apart.
    /// </summary>
    public UInt16 custom_cmd;

    public byte robots_id;

    public float x;
    public float y;
    public float z;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AIDataSync
{
    public UInt16 robot_id;     //机器人ID
    public UInt16 robot_hp;     //血量

    public float x;
    public float y;
    public float z;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AIRoboEmer
{
    public UInt16 robot_id;
}
//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
