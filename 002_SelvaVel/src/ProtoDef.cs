/*
 * Maps message ids to the classes that carry their payload. Each public static id field is
 * initialized by DefType, which stores the type in a shared array and returns the id unchanged.
 * The table therefore fills while the static fields initialize in textual order, the first time
 * the class is used. GetType then finds the payload type for an id. Client messages use ids from
 * 101 up, and robot messages use ids below 100, which RobotProtoIDConvertor turns into robot
 * command ids. The const input-device id is not passed to DefType, so it has no entry in the
 * table.
 */
using System;

public static class ProtoDef
{
    /// <summary>
    /// Size of the type table: every id given to DefType must be below 300, or its type is not
    /// stored.
    /// </summary>
    public const int MAX_PROTOID = 300;
    /// <summary>
    /// Command id of the keyboard and mouse frame that a player PC sends its robot over the serial
    /// link; it does not pass the server.
    /// </summary>
    public const int C2R_Input_Device_Status = 0x40;
    /// <summary>
    /// Must stay above the id fields. Its explicit null initializer runs in textual order, so
    /// placed after them it would wipe the table they filled.
    /// </summary>
    private static Type[] typeArr = null;

    /// <summary>
    /// Returns null for an out-of-range id, for an id never defined and for an id defined with a
    /// null type.
    /// </summary>
    public static Type GetType(int id)
    {
        if (id >= 0 && id < MAX_PROTOID)
            return typeArr[id];

        return null;
    }

    /// <summary>
    /// Creates the table on first call because the static id initializers call it before any other
    /// code runs. An out-of-range id is logged rather than thrown and is still returned, so the
    /// field gets its value but GetType will not find a type for it.
    /// </summary>
    private static int DefType(int id, Type type)
    {
        if (typeArr == null)
        {
            typeArr = new Type[MAX_PROTOID];
        }

        try
        {
            typeArr[id] = type;
        }
        catch (Exception e)
        {
            Shell.LogError(e.StackTrace);
        }

        return id;
    }

    /*------------客户端通信协议------------*/
    public static int LoginClientReq = DefType(101, typeof(ClientLoginReq));
    /// <summary>
    /// A second DefType call with the same id overwrites the earlier type without warning, because
    /// the store does not check for an existing entry.
    /// </summary>
    public static int LoginClientAck = DefType(102, typeof(ClientLoginAck));
    public static int GMCommand = DefType(103, typeof(GameMangerCommand));
    public static int CurGameProgressAck = DefType(104, typeof(CurrentProgress));
    public static int FirstSyncAck = DefType(105, typeof(FirstSync));
    public static int RobotStatusNotifiy = DefType(106, typeof(RobotStatusNotify));
    public static int ServerSyncAck = DefType(121, typeof(ServerSync));
    public static int ChatAck = DefType(122, typeof(chat_message));
    public static int HitNotify = DefType(123, typeof(HitNotify));
    public static int FirstBlood = DefType(124, typeof(first_blood));
    public static int WarningAck = DefType(125, typeof(WarningNotify));
    public static int OverLimit = DefType(126, typeof(OverLimitNotify));
    public static int WeaponFire = DefType(127, typeof(WeaponFireNotify));
    public static int BuffNotify = DefType(128, typeof(BuffNotify));
    public static int RobotDeathAck = DefType(129, typeof(RobotDeathNotify));
    public static int ResultDataAck = DefType(130, typeof(ResultDataInfo));
    public static int JudgeMessage = DefType(131, typeof(JudgeMessage));
    public static int GameFinish = DefType(132, typeof(GameFinish));
    public static int AddBulletNotify = DefType(133, typeof(AddBulletNotify));
    public static int ShootTestSeq = DefType(134, typeof(ShootTestSeq));
    public static int ShootTestStart = DefType(135, typeof(ShootTestStart));
    public static int TeamNameAndLogoAck = DefType(141, typeof(TeamNameAndLogos));           //获取队名和队伍标识
    public static int ServerBaseSyncAck = DefType(142, typeof(ServerBaseSync));
    public static int RuneSyncAck = DefType(143, typeof(AttackRuneStatusSyncData));
    public static int MagazineSyncAck = DefType(144, typeof(MagazineStatusSyncData));
    public static int FirePointSyncAck = DefType(145, typeof(FirePointStatusSyncData));
    public static int GameModeAck = DefType(146, typeof(GameModeSync));
    public static int RobotConnectStatus = DefType(147, typeof(RobotConnectStatusSync));
    public static int ClientStatus = DefType(148, typeof(ClientStatusSync));
    public static int AllClientStatus = DefType(149, typeof(AllClientStatusSync));
    public static int ICRAResultAck = DefType(151, typeof(ICRAResultSync));
    public static int ServerLogNotify = DefType(152, typeof(ServerLogNotify));
    public static int BaseRobotDevSyncAck = DefType(153, typeof(BaseRobotDevStatusSyncData));
    public static int ServerMapSync = DefType(154, typeof(ServerMapSync));

    public static int AILoginReq = DefType(161, typeof(AILoginReq));
    public static int AILogoutReq = DefType(162, typeof(AILogoutReq));
    public static int AICtrlReq = DefType(163, typeof(AICtrlReq));
    public static int AIDataSync = DefType(164, typeof(AIDataSync));
    public static int AIRoboEmer = DefType(165, typeof(AIRoboEmer));

    public static int TechRoboCtrlReq = DefType(166, typeof(TechRoboCtrlReq));
    public static int TechRoboEmer = DefType(167, typeof(TechRoboEmer));

    /// <summary>
    /// Last client id; the client ids from 101 to 168 leave room up to 299.
    /// </summary>
    public static int TechStudentDataSync = DefType(168, typeof(TechStudentDataSyncToClient));

    /*---------------------------------------*/

    /*------------机器人通信协议------------*/

    //----------战术机器人通用协议----------//
    //标准  1-100  协议
    public static int RobotLoginReq      = DefType(1,                typeof(RobotLoginReq));
    public static int RobotLoginAck      = DefType(2,                typeof(RobotLoginAck));
    /// <summary>
    /// Robot ids stay below 100 because RobotProtoIDConvertor's table has exactly 100 slots; id 5
    /// is not defined, so GetType(5) returns null.
    /// </summary>
    public static int RobotStatusReq     = DefType(3,                typeof(pkg_robot_status_t));
    public static int CustomDataReq      = DefType(4, typeof(student_custom));
    public static int WeaponFireReq      = DefType(6,                typeof(weapon_fire_event_t));
    public static int RobotDataSyncAck   = DefType(7,                typeof(robots_data_sync));
    public static int RobotControlAck    = DefType(8,                typeof(CONTROL_CMD_T));
    public static int OnHitReq           = DefType(9,                typeof(on_hit_event_t));
    public static int OrderServerReq     = DefType(10,                typeof(order_server_event_t));
    public static int RfidReq            = DefType(11,                typeof(RobotRfidData));
    public static int ConfigTabAck       = DefType(12,                typeof(RobotInitCfgTab));
    /// <summary>
    /// Registered with a null type, so GetType(13) returns null just like an undefined id, and
    /// callers cannot tell the two apart by type alone.
    /// </summary>
    public static int ConfigTabReq       = DefType(13,                null);
    public static int QueryInfoResult    = DefType(14,               typeof(QueryRobotInfoResult));
    public static int QueryInfo          = DefType(15,               null);
    //科技机器人
    public static int TechRobotDeviceCtrlAck    = DefType(16, typeof(TechSeverToDevice_t));
    public static int TechRobotDeviceUploadReq  = DefType(17, typeof(TechDeviceToServer_t));

    //顶层通信延时
    public static int TestTimeDelayDownData     = DefType(20, typeof(TestTimeDelayDownData));
    public static int TestTimeDelayDownComplete = DefType(21, typeof(TestTimeDelayDownData));
    /// <summary>
    /// Ids 20, 21 and 22 share one payload type, and 25 and 27 share another, so the message is
    /// identified by its id, not by its type.
    /// </summary>
    public static int TestTimeDelayDownDataAck  = DefType(22, typeof(TestTimeDelayDownData));
    public static int TestTimeDelayDownRecord   = DefType(23, typeof(TestTimeDelayDownRecord));
    public static int TestTimeDelayUpStart      = DefType(24, typeof(TestTimeDelayUpStartAck));
    public static int TestTimeDelayUpData       = DefType(25, typeof(TestTimeDelayUpData));
    public static int TestTimeDelayUpRecord     = DefType(26, typeof(TestTimeDelayUpRecord));
    public static int TestTimeDelayUpDataAck    = DefType(27, typeof(TestTimeDelayUpData));
    

    public static int ICRARobotResultAck = DefType(28, typeof(ICRARobotResultAck));
    public static int ICRARobotBuffAck = DefType(29, typeof(ICRARobotBuffAck));

    //10赛季特殊协议
    public static int MagazineReq = DefType(51, typeof(tMagazineUpLinkData)); //补弹上行协议
    /// <summary>
    /// Ids 51 to 61 equal the robot command ids they map to in RobotProtoIDConvertor, except 58 and
    /// 59.
    /// </summary>
    public static int MagazineAck = DefType(52, typeof(tMagazineDownLinkData)); //补弹下行协议
    public static int MagazineStatusReq = DefType(53, typeof(tMagazineUpStatus)); //机器人发射站请求状态
    public static int RobotOnBigAttackBuffRFIDReq = DefType(54, typeof(tRobotOnAttackRuneRFID)); //机器人上传的攻击气门RFID
    public static int BigAttackBuffReq = DefType(55, typeof(tMainBuffUpLinkData));    //攻击气门状态上行协议
    public static int BigAttackBuffAck = DefType(56, typeof(tMainBuffDownLinkData));  //攻击气门状态下行协议
    public static int TimeCountAck = DefType(57, typeof(tTimeCounterLinkData));
    public static int BaseRobotDevReq = DefType(58, typeof(baseShellStatus));
    public static int BaseRobotDevAck = DefType(59, typeof(baseShellControl));
    public static int BigAttackBuffHitReq      = DefType(60, typeof(AttackRuneHitReq));
    public static int BigAttackHeartBeat = DefType(61, typeof(HeartBeat));

}
/*---------------------------------------*/
