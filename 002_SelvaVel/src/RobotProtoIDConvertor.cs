/// <summary>
/// Translates between ProtoDef robot message ids and the command ids robots use, through one
/// 100-slot array indexed by the ProtoDef id. The static constructor reads ProtoDef's fields, which
/// initializes ProtoDef first. Unset slots hold 0, and both lookups return 0 when nothing matches.
/// Several ProtoDef ids share one robot id, and a reverse lookup then returns the lowest of them.
/// </summary>
public static class RobotProtoIDConvertor
{
    private static int[] m_arr;

    static RobotProtoIDConvertor()
    {
        // Every robot ProtoDef id must stay below 100. A larger one throws in this static
        // constructor, and every later use of the class then fails with a
        // TypeInitializationException.
        m_arr = new int[100];
        m_arr[ProtoDef.RobotLoginReq] = 32;
        m_arr[ProtoDef.RobotLoginAck] = 33;
        m_arr[ProtoDef.RobotStatusReq] = 1;
        // Command ids are plain ints, so values such as 6144 and 0x2004 need not fit in a byte.
        m_arr[ProtoDef.CustomDataReq] = 6144;
        m_arr[ProtoDef.WeaponFireReq] = 38;
        m_arr[ProtoDef.RobotDataSyncAck] = 36;
        m_arr[ProtoDef.RobotControlAck] = 2;
        m_arr[ProtoDef.OnHitReq] = 37;
        m_arr[ProtoDef.OrderServerReq] = 9;
        m_arr[ProtoDef.RfidReq] = 39;
        m_arr[ProtoDef.ConfigTabReq] = 34;
        m_arr[ProtoDef.ConfigTabAck] = 35;
        m_arr[ProtoDef.QueryInfoResult] = 0x80;
        // Both ids map to 0x80, so GetProtoDefCmdID(0x80) returns 14 (QueryInfoResult) and never
        // 15.
        m_arr[ProtoDef.QueryInfo] = 0x80;
        m_arr[ProtoDef.TestTimeDelayDownData] = 145;
        m_arr[ProtoDef.TestTimeDelayDownComplete] = 146;
        m_arr[ProtoDef.TestTimeDelayDownDataAck] = 147;
        m_arr[ProtoDef.TestTimeDelayDownRecord] = 148;
        m_arr[ProtoDef.TestTimeDelayUpStart] = 149;
        m_arr[ProtoDef.TestTimeDelayUpData] = 150;
        m_arr[ProtoDef.TestTimeDelayUpRecord] = 151;
        m_arr[ProtoDef.TestTimeDelayUpDataAck] = 152;
        m_arr[ProtoDef.TechRobotDeviceUploadReq] = 0x7E;            //科技机器人
        m_arr[ProtoDef.TechRobotDeviceCtrlAck] = 0x7F;              //科技机器人

        m_arr[ProtoDef.ICRARobotResultAck] = 40;
        // Both 28 and 29 map to 40, so converting 40 back always gives 28.
        m_arr[ProtoDef.ICRARobotBuffAck] = 40;

        //10赛季特殊协议
        m_arr[ProtoDef.MagazineReq] = 51;       //补弹上行协议
        m_arr[ProtoDef.MagazineAck] = 52;       //补弹下行协议
        m_arr[ProtoDef.MagazineStatusReq] = 53;               //机器人发射站请求状态
        m_arr[ProtoDef.RobotOnBigAttackBuffRFIDReq] = 54;     //机器人上传的攻击气门RFID
        m_arr[ProtoDef.BigAttackBuffReq] = 55;
        m_arr[ProtoDef.BigAttackBuffAck] = 56;
        m_arr[ProtoDef.TimeCountAck] = 57;              //计时器设备
        m_arr[ProtoDef.BaseRobotDevReq] = 0x2004;
        m_arr[ProtoDef.BaseRobotDevAck] = 0x2003;
        m_arr[ProtoDef.BigAttackBuffHitReq] = 60;
        m_arr[ProtoDef.BigAttackHeartBeat] = 61;

    }

    /// <summary>
    /// A linear scan from 1 upward returns the lowest ProtoDef id whose slot holds the robot id.
    /// </summary>
    public static int GetProtoDefCmdID(int robotCmdID)
    {
        for (int protoDefCmdID = 1; protoDefCmdID < 100; protoDefCmdID++)
        {
            if (m_arr[protoDefCmdID] == robotCmdID)
            {
                return protoDefCmdID;
            }
        }
        return 0;
    }

    /// <summary>
    /// Ids outside 1 to 99 give 0; an id in range that was never set also gives 0, for example 5.
    /// </summary>
    public static int GetRobotCmdID(int protoDefCmdID)
    {
        if (protoDefCmdID <= 0)
        {
            return 0;
        }
        if (protoDefCmdID >= 100)
        {
            return 0;
        }
        return m_arr[protoDefCmdID];
    }
}
