/*
 * Payload structs that ProtoManager marshals to and from wire bytes. With Sequential layout and
 * Pack = 1, fields are laid out in declared order with no padding, so Marshal.SizeOf is the sum of
 * the field sizes. The decoders compare datalen against this size. ByValArray fields are
 * fixed-length inline arrays.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct AllClientStatusSync
{
    /// <summary>
    /// Twelve bytes are stored inline. When marshalling, the array must hold exactly 12 elements,
    /// or the marshaller throws.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
    public byte[] status;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct AttackRuneHitReq
{
    public byte attackRuneID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct AttackRuneStatus
{
    public byte status;
    public byte online;
    public byte robotID;
    public byte teamid;
    public byte round;
    /// <summary>
    /// With Pack = 1 the struct is 5 bytes plus a 2-byte UInt16, 7 in all, so the two-element array
    /// below takes 14 bytes.
    /// </summary>
    public UInt16 remainTime;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct AttackRuneStatusSyncData
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public AttackRuneStatus[] attackRuneStatus;
}


/// <summary>
/// This struct has no StructLayout attribute, so the default sequential layout applies. All ten
/// fields are 4 bytes, giving 40 bytes with no padding.
/// </summary>
public struct AttackSrcData
{
    public int gameID;
    public float gametime;
    public int userId;
    public float x;
    public float y;
    public float z;
    public float yaw;
    public int hitType;
    public float speed;
    public float gunYaw;
}

public enum BASEROBOTDEVCTRL
{
    SELFCHECK = 0,
    OPEN = 1,
    CLOSE = 2
};

public enum BULLET_TYPE
{
    NORMAL = 1,
    GOLFBALL = 2,
    STRIKE = 3
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BaseRobotDevStatus
{
    public byte status;
    public byte online;
    public byte base_moto_one_status;
    public byte base_moto_one_block_status;
    public byte base_moto_one_online_status;
    public byte base_moto_two_status;
    public byte base_moto_two_block_status;
    public byte base_moto_two_online_status;
    public byte base_moto_three_status;
    public byte base_moto_three_block_status;
    /// <summary>
    /// Eleven bytes per entry, so BaseRobotDevStatusSyncData marshals to 22 bytes.
    /// </summary>
    public byte base_moto_three_online_status;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BaseRobotDevStatusSyncData
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public BaseRobotDevStatus[] baseRobotDevStatus;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BattleFirstData
{
    public byte progress;
    /// <summary>
    /// By default a bool marshals as a 4-byte Win32 BOOL, so this struct is 5 bytes, not 2.
    /// </summary>
    public bool isPaused;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BuffItem
{
    public byte buffId;
    /// <summary>
    /// With Pack = 1 this struct is 1 byte plus a 4-byte float, 5 bytes in all.
    /// </summary>
    public float cdTime;
}
