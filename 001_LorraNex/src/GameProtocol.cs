/*
 * Defines the fixed binary layouts of the game protocol messages as sequential classes packed to 1
 * byte, so each field sits directly after the previous one. ProtoManager turns any such instance
 * into a byte array and back through a temporary unmanaged buffer. It also reports header sizes
 * from their marshalled layouts and reads or writes bit fields inside a single byte. BytesToStruct
 * returns null when fewer than SizeOf(type) bytes remain after startIndex. For example, a 7-byte
 * client header read at startIndex 3 needs an array of at least 10 bytes, and the caller casts the
 * boxed result.
 */
using System;
using System.Runtime.InteropServices;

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
};

/// <summary>
/// Pack = 1 with sequential layout removes alignment padding, so the marshalled size is the plain
/// sum of field sizes; the same holds for every class below with this attribute.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ServerSync
{
    public float passTime;   // 经过时间
    public float leftTime;   // 剩余时间 当游戏进行过程中，倒数计时为负数时，则开始进入加赛的计时
	/// <summary>
	/// A ByValArray field is marshalled inline as exactly SizeConst elements rather than as a
	/// pointer, so this message carries 2 team entries followed by 16 robot entries.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public TeamInfo[] teaminfo;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public RobotSyncData[] robotsSyncData;
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ServerBaseSync
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public RobotBaseDataSync[] robotsBaseSyncData;
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class HitNotify
{
    public byte robotId;       // 操作手ID
    public byte onHitType;     // 受击类型
    public byte armorNumber;   // 装甲板编号
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class first_blood
{
    public byte diedRobotID;	// 死亡的ID
    public byte smoteRobotID;	// 击杀这个机器人的ID
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class OverLimitNotify
{
    public byte type; // 限制类型
    public float value; // 限制的值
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
    public byte deathReason; // 击杀原因
    public hp_change_detail_pct detail;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ResultDataInfo
{
    public int GameID;
    /// <summary>
    /// Fixed 512-byte text buffer; ResultPanel decodes it as UTF-8 and cuts it at the first NUL
    /// byte.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
    public byte[] gameOverReason;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
    public byte[] startTime;
    public int durationTime;
    public byte gameOrder;
    public byte winner;
    public int ScoreRed;
    public int ScoreBlue;
    public int redCurrentHP;
    public int blueCurrentHP;
    public int redTotalHP;
    public int blueTotalHP;
    public int redWarning1; //红方一级警告次数
    public int redWarning2; //红方二级警告次数
    public int blueWarning1; //蓝方一级警告次数
    public int blueWarning2; //蓝方二级警告次数
    public int redHits;
    public int blueHits;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
    public RobotDataInfo[] RobotsInfo;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class GameFinish
{

}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AddBulletNotify
{
    public int MagazineUserId;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ServerLogNotify
{
    public byte colorID; // 当前机器人所在的队伍ID
    /// <summary>
    /// A const is not an instance field, so it adds no bytes to the layout; it only sizes the log
    /// array, making the message 1 + 256 = 257 bytes.
    /// </summary>
    public const int size = 256;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)size)]
    public byte[] log;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ServerMapSync
{
    public float yaw_offset;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public RobotMapData[] MapData;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class TechRoboCtrlReq
{
    public ushort custom_cmd;
    public byte robots_id;      //AI
    public float x;
    public float y;
    public float z;             //机器人坐标
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class TechRoboEmer
{
    public ushort robot_id;      //AI
}
//AI登陆请求
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AILoginReq
{
    /// <summary>
    /// ByValTStr stores the string inline in a fixed buffer of SizeConst characters instead of a
    /// pointer, so login and logout requests have a constant size.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
    public string AI_name;      //AI
}
//AI登出
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AILogoutReq
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
    public string AI_name;      //AI
}
//AI控制请求
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AICtrlReq
{
    public ushort custom_cmd;
    public byte robots_id;      //AI
    public float x;
    public float y;
    public float z;             //机器人坐标
}
//AI机器人数据同步
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AIDataSync
{
    public ushort robot_id;      //AI机器人ID
    public ushort robot_hp;	 //AI机器人血量
    public float x;         //机器人坐标
    public float y;         //0.1m精度
    public float z;             //机器人坐标
}
//AI复活请求
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AIRoboEmer
{
    public ushort robot_id;      //AI机器人ID
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ProtoClientHeader
{
    /// <summary>
    /// Marshalled size is 1 + 1 + 1 + 2 + 2 = 7 bytes, which is the value GetPCHeaderLen returns.
    /// </summary>
    public byte prefix;
    public byte receiver_id;   // 接收者
    public byte sender_id;     // 发送者
    public ushort protoid;      // 判断消息包的类型
    public ushort datalen;      // 标记 消息长度，有效的实际的长度。
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ProtoV3Header //V3协议头(非客户端协议头)
{
    public byte flag;
    public ushort datalen;
    public ushort seqnum;//S2C
    public robot_property_t robot;
    public module_propert_t receiver;
    public module_propert_t sender;
    public ushort protoid;
    public byte crc8;
}

public class ProtoManager
{
    /// <summary>
    /// Created on the first read of Instance and reused afterwards; the private constructor stops
    /// other code from making more.
    /// </summary>
    private static ProtoManager m_instance = null;
    private ProtoManager()
    {

    }

    public static ProtoManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new ProtoManager();
            }

            return m_instance;
        }
    }
    //对象转换为字节数组
    public static byte[] StructToBytes(object structObj)
    {
        //得到结构体的大小
        if (structObj == null)
        {
            return null;
        }
        // Marshal.SizeOf on the instance gives its packed size. The object is copied into a fresh
        // unmanaged buffer, so StructureToPtr has no old content to free. The bytes are then
        // copied out and the buffer is released. A null input returns null rather than an empty
        // array.
        int size = Marshal.SizeOf(structObj);
        //创建byte数组
        byte[] bytes = new byte[size];
        //分配结构体大小的内存空间
        IntPtr structPtr = Marshal.AllocHGlobal(size);
        //将结构体拷到分配好的内存空间
        Marshal.StructureToPtr(structObj, structPtr, false);
        //从内存空间拷到byte数组
        Marshal.Copy(structPtr, bytes, 0, size);
        //释放内存空间
        Marshal.FreeHGlobal(structPtr);
        //返回byte数组
        return bytes;
    }
    //字节数组转换为对象
    public static object BytesToStruct(byte[] bytes, int startIndex, System.Type type)
    {
        //得到结构体的大小
        int size = Marshal.SizeOf(type);
        //byte数组长度小于结构体的大小
        if (size > bytes.Length - startIndex)
        {
            //返回空
            return null;
        }
        //分配结构体大小的内存空间
        IntPtr structPtr = Marshal.AllocHGlobal(size);
        //将byte数组拷到分配好的内存空间
        Marshal.Copy(bytes, startIndex, structPtr, size);
        //将内存空间转换为目标结构体
        object obj = Marshal.PtrToStructure(structPtr, type);
        //释放内存空间
        Marshal.FreeHGlobal(structPtr);
        //返回结构体
        return obj;
    }

    /// <summary>
    /// Computed from the marshalled layout, so adding or resizing a header field changes the offset
    /// callers get.
    /// </summary>
    public static int GetPCHeaderLen()
    {
        return Marshal.SizeOf(typeof(ProtoClientHeader));
    }

    public static int GetV3HeaderLen()
    {
        return Marshal.SizeOf(typeof(ProtoV3Header));
    }

    //按位取值。
    public static byte GetBitValue(byte srcValue, byte bitIndex, byte bitLen)
    {
        // Builds a mask of bitLen low ones, so bitLen 3 gives 0b111, while bitLen 0 or 1 both
        // leave it at 1. Reading 180 (0b10110100) at bitIndex 2 with bitLen 3 gives 180 >> 2 = 45
        // and 45 & 7 = 5.
        byte mask = 1;
        for (int i = 0; i < bitLen - 1; ++i)
        {
            mask = (byte)((mask << 1) + 1);
        }
        return (byte)((srcValue >> bitIndex) & mask);
    }

    public static void SetBitValue(ref byte srcValue, byte setValue, byte bitIndex, byte bitLen)
    {
        byte mask = 1;
        for (int i = 0; i < bitLen - 1; ++i)
        {
            mask = (byte)((mask << 1) + 1);
        }
        // Inverting the shifted mask clears only the target bits. setValue is shifted but not
        // masked, so it must fit in bitLen bits or it also sets higher bits. Example: src 0xFF,
        // setValue 2, bitIndex 2, bitLen 3 gives src & mask = 0b11100011, then OR 0b1000 =
        // 0b11101011.
        mask = (byte)~(mask << bitIndex);
        srcValue = (byte)((srcValue & mask) | (setValue << bitIndex));
    }
}
