/*
 * Tracks which robot holds each RFID card position on the field, and grants or withdraws the
 * matching buffs through RobotManager. Card reads arrive as network events. OnRfidReq routes each
 * official card by type and first data byte to a per-position handler, which claims a free slot in
 * DataManager, resets that slot's hold timer and adds buffs. Update runs every leave check on each
 * tick, growing the hold timers by GameService.deltaTime; once a holder stops re-reading its card
 * and its timer reaches 2, the slot is released and its buffs are removed. A progress notice for
 * certain phases empties every slot at once.
 */
using System;

public class RFIDManager : GameServiceObject
{
    RobotManager m_RobotMgr;
    DataManager m_data;
    /// <summary>
    /// Hold timers, one per slot. Each card read from the slot's holder sets its timer to 0, and
    /// the matching leave check adds deltaTime on every tick; at 2 the slot is released. Example: a
    /// robot reading every 0.5 keeps its timer at or under 0.5 and never loses the slot.
    /// </summary>
    public float passTime_holdAttackRune1 = 0f;
    public float passTime_holdAttackRune2 = 0f;
    public float passTime_holdRecovery1 = 0f;
    public float passTime_holdRecovery2 = 0f;

    /// <summary>
    /// Timers for the two sapper-provided recovery slots. Unlike the other timers, these only grow
    /// while their slot holds a robot id.
    /// </summary>
    public float passTime_SapperProviderRecovery1 = 0f;
    public float passTime_SapperProviderRecovery2 = 0f;

    public float passTime_holdBlockHouse1 = 0f;
    public float passTime_holdBlockHouse2 = 0f;

    public float passTime_holdResourceIsland1 = 0f;
    public float passTime_holdResourceIsland2 = 0f;

    /// <summary>
    /// Entry i times the robot in DataManager.robotOnHotCoolPoses[i]; the claim loop and the leave
    /// loop both run over four entries.
    /// </summary>
    public float[] passTime_HotCooling = new float[4];

    /// <summary>
    /// The handlers use the cached m_RobotMgr and m_data, so both are set before any event is
    /// registered.
    /// </summary>
    public override void Start()
    {
        m_RobotMgr = RobotManager.Instance;
        m_data = DataManager.Instance;
        
        AddEvent(ProtoDef.RobotOnBigAttackBuffRFIDReq, new Action<RecvProtoEvent>(OnRobotOnBigAttackBuffRFIDReq));
        
        AddEvent(ProtoDef.RfidReq, new Action<RecvProtoEvent>(OnRfidReq));

        AddEvent(EventDef.NotifyGameProgress, new Action<NotifyGameProgressEvent>(OnNotifyGameProgress));
    }

    //游戏阶段通知
    private void OnNotifyGameProgress(NotifyGameProgressEvent ev)
    {
        // Only occupancy is cleared here; buffs and hold timers are left as they are. The leave
        // checks that follow find null slots or id 0, so they call no RemoveBuffInTop for the
        // former holders. Phases not listed, such as battle, keep every slot.
        if(ev.progress == GameProgress.GAME_PROGRESS_RESULT ||
           ev.progress == GameProgress.GAME_PROGRESS_PREPARE ||
           ev.progress == GameProgress.GAME_PROGRESS_AGAIN_PREPARE ||
           ev.progress == GameProgress.GAME_PROGRESS_AGAIN_BATTLE ||
           ev.progress == GameProgress.GAME_PROGRESS_READY)
        {
            //清空大能量符对象
            m_data.robotOnAttackRuneRFID1 = null;
            m_data.robotOnAttackRuneRFID2 = null;
            //清空补血卡对象
            m_data.robotOnRecoveryPos1 = null;
            m_data.robotOnRecoveryPos2 = null;
            //清空碉堡卡对象
            m_data.robotOnBlockHousePos1 = null;
            m_data.robotOnBlockHousePos2 = null;
            //清空资源岛卡对象
            m_data.robotOnResourceIslandPos1 = null;
            m_data.robotOnResourceIslandPos2 = null;
            //清空桥上卡片
            if(m_data.robotOnHotCoolPoses != null)
            {
                for(int i = 0; i < m_data.robotOnHotCoolPoses.Length; i++)
                {
                    m_data.robotOnHotCoolPoses[i] = null;
                }
            }
            //清掉工程卡携带的回血卡
            m_data.robotIdOnSapperProviderRecoPos_Red = 0;
            m_data.robotIdOnSapperProviderRecoPos_Blue = 0;
        }
    }

    public override void Update()
    {
        // The attack-rune, recovery, block-house and bridge checks grow their timers on every tick
        // even for empty slots. This is harmless because each claim resets the timer to 0 first.
        CheckRobotLeaveAttackRuneRFID();
        CheckRobotLeaveRecoveryRFID();
        CheckRobotLeaveBlockHouseRFID();
        CheckRobotLeaveBridge();
        CheckRobotLeaveRFIDofSapper();
    }

    /// <summary>
    /// This is a second entry point for the big attack rune, keyed by AttackBuffID 22 or 23 rather
    /// than a card effect. It claims or refreshes slot 1 or 2 the same way BigAttackRune_Card does,
    /// but adds no buffs. The leave check still removes the rune buffs when the slot is released.
    /// </summary>
    public void OnRobotOnBigAttackBuffRFIDReq(RecvProtoEvent ev)
    {
        tRobotOnAttackRuneRFID proto = (tRobotOnAttackRuneRFID)ev.proto;
        if (proto.AttackBuffID == 22)//大能量1
        {
            if (m_data.robotOnAttackRuneRFID1 == null)
            {
                m_data.robotOnAttackRuneRFID1 = m_RobotMgr.robots[ev.userid];
                passTime_holdAttackRune1 = 0;
                Shell.LogInfo("robots " + ev.userid + " on Mainbuff 1's RFID");
            }
            else if (m_data.robotOnAttackRuneRFID1 == m_RobotMgr.robots[ev.userid])
            {
                passTime_holdAttackRune1 = 0;
            }
        }
        else if(proto.AttackBuffID == 23)//大能量2
        {
            if (m_data.robotOnAttackRuneRFID2 == null)
            {
                m_data.robotOnAttackRuneRFID2 = m_RobotMgr.robots[ev.userid];
                passTime_holdAttackRune2 = 0;
                Shell.LogInfo("robots " + ev.userid + " on Mainbuff 2's RFID");
            }
            else if (m_data.robotOnAttackRuneRFID2 == m_RobotMgr.robots[ev.userid])
            {
                passTime_holdAttackRune2 = 0;
            }
        }
    }

    private void OnRfidReq(RecvProtoEvent ev)
    {
        RobotRfidData data = (RobotRfidData)ev.proto;
        // Cards not flagged 1 are logged and dropped. The rest are routed in order: WIFI_AP cards
        // by their first data byte, so such a card needs at least one data byte; then TRACE and
        // SUMMONFRIEND cards by type alone. An unmatched combination, such as a WIFI_AP card with
        // an unknown first byte, falls through with no action.
        if (data.ifOffocoal != 1)
        {
            Shell.LogError("非官方RFID卡,不做处理");
            return;
        }
        //大能量符
        if (data.type == RfidInfo.CARDINFO_TYPE_WIFI_AP && data.data[0] == (byte)(WIFI_AP_DATA_TYPE.WIFITYPE_SELECT_MAIBUFF))
        {
            BigAttackRune_Card(data.effect, data.data, ev.userid);
        }
        //补血点回血符
        else if (data.type == RfidInfo.CARDINFO_TYPE_WIFI_AP && data.data[0] == (byte)(WIFI_AP_DATA_TYPE.WIFITYPE_RESUME_HP))
        {
            RecoveryPosition_Card(data.effect, data.data, ev.userid);
        }
        //碉堡冷却点
        else if(data.type == RfidInfo.CARDINFO_TYPE_WIFI_AP && data.data[0] == (byte)(WIFI_AP_DATA_TYPE.WIFITYPE_COOLING_POS))
        {
            BlockHousePosition_Card(data.effect, data.data, ev.userid);
        }
        //资源岛防御+50%卡
        else if (data.type == RfidInfo.CARDINFO_TYPE_WIFI_AP && data.data[0] == (byte)(WIFI_AP_DATA_TYPE.WITFITYPE_HARM_UP))
        {
            DefendPct_Card(data.effect, data.data, ev.userid);
        }
        //加速冷却卡
        else if (data.type == RfidInfo.CARDINFO_TYPE_TRACE)
        {
            HeatCooling_Card(data.effect, data.data, ev.userid);
        }
        else if (data.type == RfidInfo.CARDINFO_TYPE_SUMMONFRIEND)//工程车提供属性buff
        {
            HpRecoverBySapperPct_Card(data.effect, data.data, ev.userid);
        }
        else if(data.type == RfidInfo.CARDINFO_TYPE_WIFI_AP && data.data[0] == (byte)WIFI_AP_DATA_TYPE.WIFITYPE_START)
        {
            // The start card is only logged; no slot or buff changes.
            Shell.LogSuc("Robot[{0}] 正在刷RFID赛场WIFI启动卡...", ev.userid);
        }

    }

    //大能量符
    private void BigAttackRune_Card(int effect, byte[] data, int robotuid)
    {
        // Effect 0 fills slot 1 and effect 1 fills slot 2, and other effect values do nothing.
        // Each claim adds one rune buff to every blue robot and the other rune buff to every red
        // robot, with the pair swapped between the two slots. The leave check removes exactly the
        // pair its slot added.
        if (effect == 0)
        {
            if (m_data.robotOnAttackRuneRFID1 == null)
            {
                m_data.robotOnAttackRuneRFID1 = m_RobotMgr.robots[robotuid];
                passTime_holdAttackRune1 = 0;
                Shell.LogInfo("robots " + robotuid + " on Mainbuff 1's RFID");
                RobotManager.Instance.AddBuffInTop(UserID.ROBOTS_BLUE_ALL, "大能量正符");
                RobotManager.Instance.AddBuffInTop(UserID.ROBOTS_RED_ALL, "大能量反符");
            }
            else if (m_data.robotOnAttackRuneRFID1 == m_RobotMgr.robots[robotuid])
            {
               
                passTime_holdAttackRune1 = 0;
            }
        }
        else if (effect == 1)
        {
            if (m_data.robotOnAttackRuneRFID2 == null)
            {
                m_data.robotOnAttackRuneRFID2 = m_RobotMgr.robots[robotuid];
                passTime_holdAttackRune2 = 0;
                Shell.LogInfo("robots " + robotuid + " on Mainbuff 2's RFID");
                RobotManager.Instance.AddBuffInTop(UserID.ROBOTS_BLUE_ALL, "大能量反符");
                RobotManager.Instance.AddBuffInTop(UserID.ROBOTS_RED_ALL, "大能量正符");
            }
            else if (m_data.robotOnAttackRuneRFID2 == m_RobotMgr.robots[robotuid])
            {
                passTime_holdAttackRune2 = 0;
            }
        }
    }

    //补血点回血符
    private void RecoveryPosition_Card(int effect, byte[] data, int robotuid)
    {
        // Effect 0 accepts only uids 1 to 7 and uses slot 1. Effect 1 accepts only uids 11 to 17
        // and uses slot 2. Any other uid returns before touching state.
        if (effect == 0)
        {
            if (robotuid < 1 || robotuid > 7)
                return;
            if (m_data.robotOnRecoveryPos1 == null)
            {
                m_data.robotOnRecoveryPos1 = m_RobotMgr.robots[robotuid];
                passTime_holdRecovery1 = 0;
                Shell.LogInfo("robots " + robotuid + "test on RecoveryCard 1's RFID");

                // The slot is claimed either way, but the buff is added only if the robot is alive
                // at claim time. A robot at 0 hp holds the slot without the buff, and release
                // removes the buff only if hp is above 0 at that point.
                if (m_data.robotOnRecoveryPos1.m_rdata.curhp > 0)
                {
                    RobotManager.Instance.AddBuffInTop(robotuid, "补血点回血符");
                    Shell.LogWarning("Addbuff 8 to robot{0}", robotuid);
                }
            }
            else if (m_data.robotOnRecoveryPos1 == m_RobotMgr.robots[robotuid])
            {
                passTime_holdRecovery1 = 0;
            }
            else
            {
                // A third robot reading while slot 1 is held is only logged; slot 2 has no such
                // log.
                Shell.LogInfo("Other Error: robotOnRecoveryPos1.uid{0},sendUid{1}", m_data.robotOnRecoveryPos1.m_rdata.userid, robotuid);
            }
        }
        else if (effect == 1)
        {
            if (robotuid < 11 || robotuid > 17)
                return;
            if (m_data.robotOnRecoveryPos2 == null)
            {
                m_data.robotOnRecoveryPos2 = m_RobotMgr.robots[robotuid];
                passTime_holdRecovery2 = 0;
                Shell.LogInfo("robots " + robotuid + " on RecoveryCard 1's RFID");

                if (m_data.robotOnRecoveryPos2.m_rdata.curhp > 0)
                {
                    RobotManager.Instance.AddBuffInTop(robotuid, "补血点回血符");
                }
            }
            else if (m_data.robotOnRecoveryPos2 == m_RobotMgr.robots[robotuid])
            {
                passTime_holdRecovery2 = 0;
            }
        }
    }

    //碉堡冷却点
    private void BlockHousePosition_Card(int effect, byte[] data, int robotuid)
    {
        // Fills slot 1 first and slot 2 only when slot 1 is held by another robot; a robot that
        // already holds slot 2 keeps it.
        if(effect == 2)
        {
            if (m_data.robotOnBlockHousePos1 == null && m_data.robotOnBlockHousePos2 != m_RobotMgr.robots[robotuid])
            {
                m_data.robotOnBlockHousePos1 = m_RobotMgr.robots[robotuid];
                passTime_holdBlockHouse1 = 0;
                Shell.LogInfo("robots " + robotuid + "test on BlockHouseCard 1's RFID");
                // Each claim adds both the cooling buff and the block-house defence buff, and the
                // leave check removes both together.
                RobotManager.Instance.AddBuffInTop(robotuid, "加速冷却符");
                RobotManager.Instance.AddBuffInTop(robotuid, "碉堡防御符");
            }
            else if (m_data.robotOnBlockHousePos1 == m_RobotMgr.robots[robotuid])
            {
                passTime_holdBlockHouse1 = 0;
            }
            else if (m_data.robotOnBlockHousePos2 == null)
            {
                m_data.robotOnBlockHousePos2 = m_RobotMgr.robots[robotuid];
                passTime_holdBlockHouse2 = 0;
                Shell.LogInfo("robots " + robotuid + " on BlockHouseCard 2's RFID");
                RobotManager.Instance.AddBuffInTop(robotuid, "加速冷却符");
                RobotManager.Instance.AddBuffInTop(robotuid, "碉堡防御符");
            }
            else if (m_data.robotOnBlockHousePos2 == m_RobotMgr.robots[robotuid])
            {
                passTime_holdBlockHouse2 = 0;
            }
        }
    }

    /// <summary>
    /// No slot or timer is kept for this card. Each effect 2 read resets the buff's CD if the robot
    /// already has it, and adds it otherwise; no leave check in Update removes it.
    /// </summary>
    private void DefendPct_Card(int effect, byte[] data, int robotuid)
    {
        if(effect == 2)
        {
            if (RobotManager.Instance.robots[robotuid].CheckBuff("资源岛防御符"))
            {
                RobotManager.Instance.robots[robotuid].ResetBuffCD("资源岛防御符");
            }
            else
            {
                RobotManager.Instance.AddBuffInTop(robotuid, "资源岛防御符");
            }
        }
    }

    //加速冷却符
    private void HeatCooling_Card(int effect, byte[] data, int robotuid)
    {
        if(effect == 2)
        {
            // Scans slots in order. A robot already in a later slot refreshes its own and takes no
            // earlier free slot.
            for(int i = 0; i < 4; i++)
            {
                // IndexOf over the whole array stops a robot that already sits in a later slot
                // from also taking an earlier free one. Example: with slots [null, A, null, null],
                // robot A reads; i=0 is free but A is found at index 1, so it is skipped, and i=1
                // matches and only refreshes A's timer. If four other robots hold every slot, the
                // loop ends and the read changes nothing. robotOnHotCoolPoses must be non-null
                // with at least four entries.
                if(m_data.robotOnHotCoolPoses[i] == null && Array.IndexOf(m_data.robotOnHotCoolPoses, m_RobotMgr.robots[robotuid]) < 0)
                {
                    m_data.robotOnHotCoolPoses[i] = m_RobotMgr.robots[robotuid];
                    passTime_HotCooling[i] = 0;
                    Shell.LogInfo("robots " + robotuid + " on Bridge 1's RFID");
                    RobotManager.Instance.AddBuffInTop(robotuid, "加速冷却符");
                    return;
                }
                else if (m_data.robotOnHotCoolPoses[i] == m_RobotMgr.robots[robotuid])
                {
                    passTime_HotCooling[i] = 0;
                    return;
                }
            }
        }
    }

    //工程车提供的加满属性符
    private void HpRecoverBySapperPct_Card(int effect, byte[] data, int robotuid)
    {
        // Only HERO and SAPPER robots can take this card; any other type returns before a slot is
        // checked.
        if (m_RobotMgr.robots[robotuid].m_rdata.type != RobotType.HERO && m_RobotMgr.robots[robotuid].m_rdata.type != RobotType.SAPPER)
            return;
        if(effect == 0)
        {
            if (robotuid < 1 || robotuid > 7)
                return;
            // The uid itself is stored and 0 means free; the 1-to-7 and 11-to-17 checks keep 0
            // from ever becoming a holder.
            if(m_data.robotIdOnSapperProviderRecoPos_Red == 0)
            {
                m_data.robotIdOnSapperProviderRecoPos_Red = robotuid;
                passTime_SapperProviderRecovery1 = 0;
                Shell.LogInfo("robot[{0}] on SapperRecoveryCard's RFID", robotuid);

                if (m_RobotMgr.robots[robotuid].m_rdata.curhp > 0)
                {
                    RobotManager.Instance.AddBuffInTop(robotuid, "工程车提供回血符");
                    Shell.LogWarning("Sapper Provide Buff 8 to robot{0}", robotuid);
                }
            }
            else if(m_data.robotIdOnSapperProviderRecoPos_Red == robotuid)
            {
                passTime_SapperProviderRecovery1 = 0;
            }
            else
            {
                Shell.LogInfo("该工程车提供的回血卡卡已经被Robot[{0}]占用", robotuid);
            }
        }
        else if(effect == 1)
        {
            if (robotuid < 11 || robotuid > 17)
                return;
            if (m_data.robotIdOnSapperProviderRecoPos_Blue == 0)
            {
                m_data.robotIdOnSapperProviderRecoPos_Blue = robotuid;
                passTime_SapperProviderRecovery2 = 0;
                Shell.LogInfo("robot[{0}] on SapperRecoveryCard's RFID", robotuid);

                if (m_RobotMgr.robots[robotuid].m_rdata.curhp > 0)
                {
                    RobotManager.Instance.AddBuffInTop(robotuid, "工程车提供回血符");
                    Shell.LogWarning("Sapper Provide Buff 8 to robot{0}", robotuid);
                }
            }
            else if (m_data.robotIdOnSapperProviderRecoPos_Blue == robotuid)
            {
                passTime_SapperProviderRecovery2 = 0;
            }
            else
            {
                Shell.LogInfo("该工程车提供的回血卡卡已经被Robot[{0}]占用", robotuid);
            }
        }
    }


    //检查机器人是否还放在big attackrunes上
    public void CheckRobotLeaveAttackRuneRFID()
    {
        // Both slots are checked on every tick. A release removes the same pair of rune buffs that
        // BigAttackRune_Card added for that slot, then empties the slot so the removal happens
        // once.
        passTime_holdAttackRune1 += GameService.deltaTime;
        if (passTime_holdAttackRune1 >= 2 && m_data.robotOnAttackRuneRFID1 != null)
        {
            Shell.LogInfo("robots " + m_data.robotOnAttackRuneRFID1.m_rdata.userid + " quit Mainbuff 1's RFID");
            RobotManager.Instance.RemoveBuffInTop(UserID.ROBOTS_BLUE_ALL, "大能量正符");
            RobotManager.Instance.RemoveBuffInTop(UserID.ROBOTS_RED_ALL, "大能量反符");
            m_data.robotOnAttackRuneRFID1 = null;
        }

        passTime_holdAttackRune2 += GameService.deltaTime;    
        if (passTime_holdAttackRune2 >= 2 && m_data.robotOnAttackRuneRFID2 != null)
        {
            Shell.LogInfo("robots " + m_data.robotOnAttackRuneRFID2.m_rdata.userid + " quit Mainbuff 2's RFID");
            RobotManager.Instance.RemoveBuffInTop(UserID.ROBOTS_BLUE_ALL, "大能量反符");
            RobotManager.Instance.RemoveBuffInTop(UserID.ROBOTS_RED_ALL, "大能量正符");
            m_data.robotOnAttackRuneRFID2 = null;
        }
    }

    //检查机器人是否还在RecoveryPosition的RFID上
    public void CheckRobotLeaveRecoveryRFID()
    {
        passTime_holdRecovery1 += GameService.deltaTime;
        if (passTime_holdRecovery1 >= 2 && m_data.robotOnRecoveryPos1 != null)
        {
            Shell.LogInfo("robots " + m_data.robotOnRecoveryPos1.m_rdata.userid + " quit RecoveryPos 1's RFID");

            // Removal mirrors the claim: it is skipped if the holder's hp is 0 at release time.
            if (m_data.robotOnRecoveryPos1.m_rdata.curhp > 0)
            {
                RobotManager.Instance.RemoveBuffInTop(m_data.robotOnRecoveryPos1.m_rdata.userid, "补血点回血符");
            }
            m_data.robotOnRecoveryPos1 = null;
        }

        passTime_holdRecovery2 += GameService.deltaTime;
        if (passTime_holdRecovery2 >= 2 && m_data.robotOnRecoveryPos2 != null)
        {
            Shell.LogInfo("robots " + m_data.robotOnRecoveryPos2.m_rdata.userid + " quit RecoveryPos 2's RFID");

            if (m_data.robotOnRecoveryPos2.m_rdata.curhp > 0)
            {
                RobotManager.Instance.RemoveBuffInTop(m_data.robotOnRecoveryPos2.m_rdata.userid, "补血点回血符");
            }
            m_data.robotOnRecoveryPos2 = null;
        }
    }

    //检查机器人是否还在冷却位置
    public void CheckRobotLeaveBlockHouseRFID()
    {
        passTime_holdBlockHouse1 += GameService.deltaTime;
        if (passTime_holdBlockHouse1 >= 2 && m_data.robotOnBlockHousePos1 != null)
        {
            Shell.LogInfo("robots " + m_data.robotOnBlockHousePos1.m_rdata.userid + " quit BlockHousePos 1's RFID");
            RobotManager.Instance.RemoveBuffInTop(m_data.robotOnBlockHousePos1.m_rdata.userid, "加速冷却符");
            RobotManager.Instance.RemoveBuffInTop(m_data.robotOnBlockHousePos1.m_rdata.userid, "碉堡防御符");
            m_data.robotOnBlockHousePos1 = null;
        }

        passTime_holdBlockHouse2 += GameService.deltaTime;
        if (passTime_holdBlockHouse2 >= 2 && m_data.robotOnBlockHousePos2 != null)
        {
            Shell.LogInfo("robots " + m_data.robotOnBlockHousePos2.m_rdata.userid + " quit BlockHousePos 2's RFID");
            RobotManager.Instance.RemoveBuffInTop(m_data.robotOnBlockHousePos2.m_rdata.userid, "加速冷却符");
            RobotManager.Instance.RemoveBuffInTop(m_data.robotOnBlockHousePos2.m_rdata.userid, "碉堡防御符");
            m_data.robotOnBlockHousePos2 = null;
        }
    }

    public void CheckRobotLeaveBridge()
    {
        // The loop mirrors HeatCooling_Card's four slots, each with its own timer. Releasing a
        // slot frees it for the next robot that scans into it.
        for(int i = 0; i < 4; i++)
        {
            passTime_HotCooling[i] += GameService.deltaTime;
            if (passTime_HotCooling[i] >= 2 && m_data.robotOnHotCoolPoses[i] != null)
            {
                Shell.LogInfo("robots " + m_data.robotOnHotCoolPoses[i].m_rdata.userid + " quit BridgePos {0}'s RFID", i);
                RobotManager.Instance.RemoveBuffInTop(m_data.robotOnHotCoolPoses[i].m_rdata.userid, "加速冷却符");
                m_data.robotOnHotCoolPoses[i] = null;
            }
        }
    }

    private void CheckRobotLeaveRFIDofSapper()
    {
        // Sapper timers grow only while their slot holds an id, and release needs strictly more
        // than 2, unlike the >= 2 in the other checks.
        if(m_data.robotIdOnSapperProviderRecoPos_Red != 0)
        {
            passTime_SapperProviderRecovery1 += GameService.deltaTime;
            if (passTime_SapperProviderRecovery1 > 2 && m_data.robotIdOnSapperProviderRecoPos_Red != 0)
            {
                Shell.LogInfo("robot[{0}] quit Sapper's RFID", m_data.robotIdOnSapperProviderRecoPos_Red);
                RobotManager.Instance.RemoveBuffInTop(m_data.robotIdOnSapperProviderRecoPos_Red, "工程车提供回血符");
                m_data.robotIdOnSapperProviderRecoPos_Red = 0;
            }
        }
        if(m_data.robotIdOnSapperProviderRecoPos_Blue != 0)
        {
            passTime_SapperProviderRecovery2 += GameService.deltaTime;
            if (passTime_SapperProviderRecovery2 > 2 && m_data.robotIdOnSapperProviderRecoPos_Blue != 0)
            {
                Shell.LogInfo("robot[{0}] quit Sapper's RFID", m_data.robotIdOnSapperProviderRecoPos_Blue);
                RobotManager.Instance.RemoveBuffInTop(m_data.robotIdOnSapperProviderRecoPos_Blue, "工程车提供回血符");
                m_data.robotIdOnSapperProviderRecoPos_Blue = 0;
            }
        }
    }
}
