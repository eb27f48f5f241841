/*
 * Defines the byte layouts of protocol messages as Pack = 1 sequential classes and structs, so
 * each type's field order and sizes are exactly its bytes, with no padding. Fields narrower than a
 * byte live in private or raw bytes and are exposed through properties that call
 * ProtoManager.GetBitValue and SetBitValue; HP_change_event_t instead masks its nibbles inline.
 * ProtoManager.StructToBytes and BytesToStruct turn an instance into a byte array and back through
 * unmanaged memory, in host byte order.
 */
using System;
using System.Runtime.InteropServices;


/// <summary>
/// 11 bytes: one packed byte, then hp, overflow and cpuid.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class HP_change_event_t
{
    /// <summary>
    /// The low nibble holds id and the high nibble holds type, so id 5 with type 3 is the byte
    /// 0x35.
    /// </summary>
    private byte innerData = 0;
    public byte id
    {
        get { return (byte)(innerData & 0b0000_1111); }
        // Keeps the type nibble and writes only the low four bits of value, so id 18 is stored as
        // 2.
        set { innerData = (byte)((innerData&0b1111_0000)|(value & 0b0000_1111)); }
    }
    public byte type
    {
        get { return (byte)(innerData>>4); }
        // The cast to byte drops the bits shifted past bit 7, so type values wrap at 16: a value
        // of 17 reads back as 1.
        set { innerData = (byte)((innerData & 0b0000_1111) | (value<<4)); }
    }

    public ushort hp;
    public float overflow;
    public uint cpuid;
}


//射击
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public  class weapon_fire_event_t
{
    /// <summary>
    /// 18 bytes with no padding: two ID bytes, three floats and a 32-bit timestamp.
    /// </summary>
    public byte shooterID;
    public byte bullet_type;
    public float speed;
    public float frequency;
    public float angle;
    public uint timeStamp;
}

//受击
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public  class on_hit_event_t
{
    /// <summary>
    /// 8 bytes. attackSpeed starts at offset 1, which the Pack = 1 layout allows.
    /// </summary>
    public byte onHitType;
    public ushort attackSpeed;
    public byte armorNumber;
    public uint timeStamp;
}
//下单(未启用)
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public  class order_server_event_t
{
    /// <summary>
    /// Two bytes in total.
    /// </summary>
    public byte orderServerType;
    public byte buffid;
}



//RFID卡
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class RobotRfidData
{
    /// <summary>
    /// type takes bits 0–4 (0–31), ifOffocoal takes bit 5, and effect takes bits 6–7 (0–3).
    /// </summary>
    private byte innerData1 = 0;
    public byte type
    {
        get { return ProtoManager.GetBitValue(innerData1, 0, 5); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 0, 5); }
    }
    public byte ifOffocoal
    {
        get { return ProtoManager.GetBitValue(innerData1, 5, 1); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 5, 1); }
    }
    public byte effect
    {
        get { return ProtoManager.GetBitValue(innerData1, 6, 2); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 6, 2); }
    }

    public ushort time;             //领取时间
    /// <summary>
    /// Marshalled inline as exactly 5 bytes, which makes the type 8 bytes long.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
    public byte[] data;             //其他数据
}

//机器人模块数量值
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct MoudleNum
{
    /// <summary>
    /// Three bytes. innerData1 holds two 4-bit counts (0–15), innerData2 holds one 4-bit and two
    /// 2-bit counts, and innerData3 holds four 2-bit counts (0–3).
    /// </summary>
    private byte innerData1;
    private byte innerData2;
    private byte innerData3;
    public byte smallStrikeNum
    {
        get { return ProtoManager.GetBitValue(innerData1, 0, 4); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 0, 4); }
    }
    public byte bigStrikeNum
    {
        get { return ProtoManager.GetBitValue(innerData1, 4, 4); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 4, 4); }
    }


    public byte lightBarNUm
    {
        get { return ProtoManager.GetBitValue(innerData2, 0, 4); }
        set { ProtoManager.SetBitValue(ref innerData2, value, 0, 4); }
    }
    public byte wifiNum
    {
        get { return ProtoManager.GetBitValue(innerData2, 4, 2); }
        set { ProtoManager.SetBitValue(ref innerData2, value, 4, 2); }
    }
    public byte smallShootNum
    {
        get { return ProtoManager.GetBitValue(innerData2, 6, 2); }
        set { ProtoManager.SetBitValue(ref innerData2, value, 6, 2); }
    }

    public byte bigShootNum
    {
        get { return ProtoManager.GetBitValue(innerData3, 0, 2); }
        set { ProtoManager.SetBitValue(ref innerData3, value, 0, 2); }
    }
    public byte cameraNum
    {
        get { return ProtoManager.GetBitValue(innerData3, 2, 2); }
        set { ProtoManager.SetBitValue(ref innerData3, value, 2, 2); }
    }
    public byte rfidNum
    {
        get { return ProtoManager.GetBitValue(innerData3, 4, 2); }
        set { ProtoManager.SetBitValue(ref innerData3, value, 4, 2); }
    }
    public byte uwbNum
    {
        get { return ProtoManager.GetBitValue(innerData3, 6, 2); }
        set { ProtoManager.SetBitValue(ref innerData3, value, 6, 2); }
    }
}



//其他循环数据
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public  class robots_data_sync
{
    /// <summary>
    /// progress, time_remain and utc take 7 bytes ahead of robot.
    /// </summary>
    public byte progress;
    public ushort time_remain;
    public uint utc;
    public robot_data_sync robot;
}


[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CONTROL_CMD_T
{
    /// <summary>
    /// 4 bytes: two 16-bit values.
    /// </summary>
    public ushort opt_code;
    public ushort data;
}

#region 2020 ICRA
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class TestTimeDelayDownData
{
    /// <summary>
    /// 384 bytes: 16 bytes of header fields, where curTime is 64-bit, plus 368 payload bytes.
    /// </summary>
    public uint seq;
    public Int64 curTime;
    public uint wifiTime;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 368)]
    public byte[] data;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class TestTimeDelayDownComplete
{
    public uint count;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class TestTimeDelayDownRecord
{
    /// <summary>
    /// 10 bytes of delays and loss counts followed by 187 16-bit entries, 384 bytes in total.
    /// </summary>
    public uint globalDelay;
    public uint uartDelay;
    public byte uartLossCnt;
    public byte wifiLossCnt;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 187)]
    public UInt16[] wifiLossTab;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class TestTimeDelayUpStartAck
{
    public uint count;
    public uint interval;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class TestTimeDelayUpData
{
    /// <summary>
    /// Unlike the downlink data, curTime is 32-bit here, so this type is 380 bytes.
    /// </summary>
    public uint seq;
    public uint curTime;
    public uint wifiTime;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 368)]
    public byte[] data;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class TestTimeDelayUpRecord
{
    /// <summary>
    /// Same 384-byte layout as TestTimeDelayDownRecord.
    /// </summary>
    public uint globalDelay;
    public uint uartDelay;
    public byte uartLossCnt;
    public byte wifiLossCnt;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 187)]
    public UInt16[] wifiLossTab;
}
#endregion

#region 2019 ICRA

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ICRARobotResultAck
{
    /// <summary>
    /// 3 bytes: a 16-bit command id and one winner byte.
    /// </summary>
    public UInt16 CmdID;
    public byte Winner;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ICRARobotBuffAck
{
    public UInt16 CmdID;
    public byte buffType;
    public byte buffAddition;
}
#endregion

/// <summary>
/// Static helpers for marshalling and bit fields. The lazily created Instance holds no state.
/// </summary>
public class ProtoManager
{
    private static ProtoManager m_instance;
    private ProtoManager() { }
    public static ProtoManager Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = new ProtoManager();
            return m_instance;
        }
    }


    /// <summary>
    /// Returns null for null input. Otherwise it copies the marshalled layout through a temporary
    /// unmanaged buffer of Marshal.SizeOf bytes, which is freed before returning; fDeleteOld is
    /// false because that buffer is freshly allocated.
    /// </summary>
    public static byte[] StructToBytes(object structObj)
    {
        if (structObj == null)
            return null;

        int size = Marshal.SizeOf(structObj);
        byte[] bytes = new byte[size];
        IntPtr structPtr = Marshal.AllocHGlobal(size);

        Marshal.StructureToPtr(structObj, structPtr, false);
        Marshal.Copy(structPtr, bytes, 0, size);
        Marshal.FreeHGlobal(structPtr);

        return bytes;
    }

    public static object BytesToStruct(byte[] bytes, int startIndex, Type type)
    {
        int size = Marshal.SizeOf(type);

        // Returns null when fewer than size bytes remain after startIndex. For example, an 11-byte
        // HP_change_event_t read from a 15-byte array at index 5 has only 10 bytes left, so the
        // result is null.
        if (size > bytes.Length - startIndex)
            return null;

        IntPtr structPtr = Marshal.AllocHGlobal(size);
        Marshal.Copy(bytes, startIndex, structPtr, size);

        // Builds a new instance of type from the copied bytes; the caller casts the returned
        // object.
        object obj = Marshal.PtrToStructure(structPtr, type);
        Marshal.FreeHGlobal(structPtr);

        return obj;
    }

    /// <summary>
    /// Header lengths come from the marshalled layouts, so they follow any field change in those
    /// header types.
    /// </summary>
    public static int GetPCHeaderLen()
    {
        return Marshal.SizeOf(typeof(ProtoClientHeader));
    }

    public static int GetV3HeaderLen()
    {
        return Marshal.SizeOf(typeof(ProtoV3Header));
    }

    public static byte GetBitValue(byte srcValue, byte bitIndex, byte bitLen)
    {
        // Builds a mask of bitLen ones, then shifts the field down and masks it. For 0b1011_0110
        // with index 4 and length 4, the mask is 0x0F and the result is 0b1011, which is 11.
        byte mask = 0b00000001;
        for (int i = 0; i < bitLen-1; i++)
            mask = (byte)((mask << 1) + 1);
        return (byte)((srcValue >> bitIndex) & mask);
    }

    public static void SetBitValue(ref byte srcValue, byte setValue, byte bitIndex, byte bitLen)
    {
        byte mask = 0b00000001;
        for (int i = 0; i < bitLen - 1; i++)
            mask = (byte)((mask << 1) + 1);
        // The ones are moved to the field's position and inverted, so the AND clears just that
        // field. Because & binds tighter than |, setValue is ORed in afterwards. Setting 9 at
        // index 4, length 4, in 0x35 gives 0x05 | 0x90 = 0x95.
        mask = (byte)~(mask << bitIndex);
        srcValue = (byte)(srcValue & (mask) | (setValue << bitIndex));
    }
}

/// <summary>
/// Byte constants rather than an enum, so they fit straight into byte protocol fields.
/// </summary>
public class ATTACKRUNE_STATUS
{
    public const byte Disable = 0;//不能激活
    public const byte Available = 1;//能激活
    public const byte Activating = 2;//正在激活
    public const byte Achieved = 3;//已激活
}


/// <summary>
/// 15 bytes: the 4-byte downlink and 4-byte uplink structs inline, two 16-bit countdowns, the
/// team-id byte and two rate bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct main_buff_t
{
    public tMainBuffDownLinkData down_data;
    public tMainBuffUpLinkData up_data;

    public ushort old_buff_countdown;//激活时倒数
    public ushort new_buff_countdown;//已激活倒数
    private byte innerData1;
    public byte r_extra_harm_rate;//红方额外伤害
    public byte b_extra_harm_rate;//蓝方额外伤害

    /// <summary>
    /// old_buff_team_id uses the low nibble and new_buff_team_id the high nibble of innerData1,
    /// each 0–15.
    /// </summary>
    public byte old_buff_team_id
    {
        get { return ProtoManager.GetBitValue(innerData1, 0, 4); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 0, 4); }
    }//之前buff的队伍 有模拟时会变化
    public byte new_buff_team_id
    {
        get { return ProtoManager.GetBitValue(innerData1, 4, 4); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 4, 4); }
    }//之后buff的队伍 有模拟时会变化

}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct tMainBuffDownLinkData
{
    /// <summary>
    /// status is the low nibble and robotID the high nibble of one byte. Three plain bytes follow,
    /// 4 bytes in all.
    /// </summary>
    private byte innerData1;
    public byte status
    {
        get { return ProtoManager.GetBitValue(innerData1, 0, 4); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 0, 4); }
    }//比赛状态标志 3-准备 2-开始 1-比赛结束 0-无效
    public byte robotID
    {
        get { return ProtoManager.GetBitValue(innerData1, 4, 4); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 4, 4); }
    }//机器人ID
    public byte switchtime;//发一次长度循环+1，用于判断服务器与上层通信是否正常
    public byte reset;//接收信息后复位标志
    public byte version;//服务器程序版本
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct tMainBuffUpLinkData
{
    /// <summary>
    /// Eight 4-bit fields across four bytes, each 0–15, low nibble first.
    /// </summary>
    private byte innerData1;
    private byte innerData2;
    private byte innerData3;
    private byte innerData4;
    public byte random0
    {
        get { return ProtoManager.GetBitValue(innerData1, 0, 4); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 0, 4); }
    }//红方随机数1
    public byte random1
    {
        get { return ProtoManager.GetBitValue(innerData1, 4, 4); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 4, 4); }
    }//红方随机数2
    public byte random2
    {
        get { return ProtoManager.GetBitValue(innerData2, 0, 4); }
        set { ProtoManager.SetBitValue(ref innerData2, value, 0, 4); }
    } //红方随机数3
    public byte random3
    {
        get { return ProtoManager.GetBitValue(innerData2, 4, 4); }
        set { ProtoManager.SetBitValue(ref innerData2, value, 4, 4); }
    }//蓝方随机数1
    public byte random4
    {
        get { return ProtoManager.GetBitValue(innerData3, 0, 4); }
        set { ProtoManager.SetBitValue(ref innerData3, value, 0, 4); }
    }//蓝方随机数2
    public byte reserved0
    {
        get { return ProtoManager.GetBitValue(innerData3, 4, 4); }
        set { ProtoManager.SetBitValue(ref innerData3, value, 4, 4); }
    }//蓝方随机数3
    public byte round
    {
        get { return ProtoManager.GetBitValue(innerData4, 0, 4); }
        set { ProtoManager.SetBitValue(ref innerData4, value, 0, 4); }
    }//总共打击第几轮
    public byte beHit
    {
        get { return ProtoManager.GetBitValue(innerData4, 4, 4); }
        set { ProtoManager.SetBitValue(ref innerData4, value, 4, 4); }
    }//一轮中被打击的次数
}

[StructLayout(LayoutKind.Sequential,Pack = 1)]
public struct tMagazineDownLinkData                 //弹仓状态改变信息 2Hz
{
    /// <summary>
    /// Bit 0 is status (0 or 1) and bits 1–7 are reserved0. The two 16-bit counts follow, for 5
    /// bytes in all.
    /// </summary>
    private byte innerData1;
    public byte status
    {
        get { return ProtoManager.GetBitValue(innerData1, 0, 1); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 0, 1); }
    }    //弹仓状态
    public byte reserved0
    {
        get { return ProtoManager.GetBitValue(innerData1, 1, 7); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 1, 7); }
    }     //预留字段
    public UInt16 apped_bullets;    //之前累计补充子弹数
    public UInt16 push_bullets;     //之前累计推出子弹数
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct baseShellStatus
{
    /// <summary>
    /// The raw bytes are public, so a caller can read or write them directly as well as through the
    /// bit properties.
    /// </summary>
    public byte innerdata1;
    public byte innerdata2;
    public byte reserved0;
    public byte reserved2;

    /// <summary>
    /// Bits 0–3 of innerdata1 hold base_status (0–15) and bits 4–6 hold motor one's flags.
    /// innerdata2 holds motor two's flags in bits 0–2 and motor three's in bits 4–6. Bit 7 of
    /// innerdata1 and bits 3 and 7 of innerdata2 have no property.
    /// </summary>
    public byte base_status
    {
        get { return ProtoManager.GetBitValue(innerdata1, 0, 4); }
        set { ProtoManager.SetBitValue(ref innerdata1, value, 0, 4); }
    }                //8
    public byte base_moto_one_status//1
    {
        get { return ProtoManager.GetBitValue(innerdata1, 4, 1); }
        set { ProtoManager.SetBitValue(ref innerdata1, value, 4, 1); }
    }
    public byte base_moto_one_block_status//1
    {
        get { return ProtoManager.GetBitValue(innerdata1, 5, 1); }
        set { ProtoManager.SetBitValue(ref innerdata1, value, 5, 1); }
    }
    public byte base_moto_one_online_status//1
    {
        get { return ProtoManager.GetBitValue(innerdata1, 6, 1); }
        set { ProtoManager.SetBitValue(ref innerdata1, value, 6, 1); }
    }
    public byte base_moto_two_status  //1
    {
        get { return ProtoManager.GetBitValue(innerdata2, 0, 1); }
        set { ProtoManager.SetBitValue(ref innerdata2, value, 0, 1); }
    }                
    public byte base_moto_two_block_status//1
    {
        get { return ProtoManager.GetBitValue(innerdata2, 1, 1); }
        set { ProtoManager.SetBitValue(ref innerdata2, value, 1, 1); }
    }
    public byte base_moto_two_online_status//1
    {
        get { return ProtoManager.GetBitValue(innerdata2, 2, 1); }
        set { ProtoManager.SetBitValue(ref innerdata2, value, 2, 1); }
    }
    public byte base_moto_three_status//1
    {
        get { return ProtoManager.GetBitValue(innerdata2, 4, 1); }
        set { ProtoManager.SetBitValue(ref innerdata2, value, 4, 1); }
    } 
    public byte base_moto_three_block_status//1
    {
        get { return ProtoManager.GetBitValue(innerdata2, 5, 1); }
        set { ProtoManager.SetBitValue(ref innerdata2, value, 5, 1); }
    }
    public byte base_moto_three_online_status//1
    {
        get { return ProtoManager.GetBitValue(innerdata2, 6, 1); }
        set { ProtoManager.SetBitValue(ref innerdata2, value, 6, 1); }
    }
}
