/*
 * Keeps a 20-slot table of match robots, routes incoming protocol requests and game events to the
 * robot whose slot matches the sender's id, and pushes state back out to clients and to the record
 * channel. Start must run first: it fills the table and subscribes the handlers, which index
 * `robots` by `userid` without rebuilding it. Each Update checks for a game-mode change and, about
 * ten times a second, sums each team's HP and damage into DataManager.teamInfo before sending
 * per-robot sync data. Robot state is read from two places side by side, Robot.m_rdata and
 * DataManager.robots. The buff helpers take either one slot id or a group id: 101 for all robots,
 * 102 for slots 1–8, 103 for slots 11–18 (101 only in the add and clear forms).
 */
using System;
using System.Linq;
/// <summary>
/// A lazily created singleton; the private constructor does nothing, so all setup waits for Start.
/// </summary>
public class RobotManager : GameServiceObject
{
    /* 机器人 */
    //红方  英雄-1  工程-2  步兵-3  步兵-4
    //蓝方  英雄-11  工程-12  步兵-13  步兵-14
    public Robot[] robots;

    private RFIDManager m_rfidModule;

    /// <summary>
    /// Exists only while DataManager reports ICRA_GAME_MODE; CheckGameModeChange is the only code
    /// that creates or destroys it.
    /// </summary>
    private ICRA_RFIDManager m_icraRfidMoudle;

    private DataManager m_data ;

    /// <summary>
    /// The last mode read from DataManager. It starts at 0, so the first Update that sees a nonzero
    /// mode is treated as a change.
    /// </summary>
    private int m_gameMode;

    public const int BuffSlotsSize = 8;

    private static RobotManager m_instance;
    /// <summary>
    /// The first read creates the instance; every later read returns that same object.
    /// </summary>
    public static RobotManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new RobotManager();
            }
            return m_instance;
        }
    }

    private RobotManager()
    {

    }

    ////定时器
    float sendRobotHPDeltaTime = 0;
    /// <summary>
    /// Builds the robot table before subscribing, so handlers never see an unfilled array. Protocol
    /// handlers are keyed by ProtoDef and internal game events by EventDef.
    /// </summary>
    public override void Start()
    {
        InitRobots();
        // Cached here because nearly every handler reads and writes DataManager robot and team
        // records through m_data.
        m_data = DataManager.Instance;
        m_rfidModule = new RFIDManager();


        AddEvent(ProtoDef.RobotStatusReq, OnRobotStatusReq);
        AddEvent(ProtoDef.CustomDataReq, OnCustomDataReq);
        AddEvent(ProtoDef.WeaponFireReq, OnWeaponFireReq);
        AddEvent(ProtoDef.OnHitReq, OnHitReq);
        AddEvent(ProtoDef.OrderServerReq, OnOrderServerReq);
        AddEvent(ProtoDef.ConfigTabReq, OnConfigTabReq);
        AddEvent(ProtoDef.QueryInfoResult, OnQueryRobotInfoResult);



        //半场内事件
        AddEvent(EventDef.AttackBuffAchieved, OnBigAttackBuffAchieved);
        // This pairs with the line above: one event grants rune buffs to team groups and the other
        // takes the same ids back.
        AddEvent(EventDef.BigAttackBuffUnAchieved, OnBigAttackBuffUnAchieved);
        AddEvent(EventDef.RobotLoginInit, OnRobotLoginInit);

        // Kill credit and experience come from this event; OnRobotMurdererNotify turns it into
        // experience for the killer.
        AddEvent(EventDef.RobotMurdererNotify, OnRobotMurdererNotify);
        AddEvent(EventDef.NotifyGameProgress, OnNotifyGameProgress);

           AddEvent(EventDef.RobotLoginFail, OnRobotLoginFail);
    }

    /// <summary>
    /// Runs at the top of every Update and does work only when DataManager.GameMode differs from
    /// the cached value. Entering ICRA_GAME_MODE destroys any existing ICRA_RFIDManager and creates
    /// a fresh one. Leaving that mode destroys the module and sets the field to null.
    /// </summary>
    private void CheckGameModeChange()
    {
        if (this.m_gameMode != this.m_data.GameMode)
        {
            this.m_gameMode = this.m_data.GameMode;
            if( this.m_gameMode == GameMode.ICRA_GAME_MODE)
            {
                if(this.m_icraRfidMoudle != null)
                {
                    Destroy(this.m_icraRfidMoudle);
                    this.m_icraRfidMoudle = null;
                }
                this.m_icraRfidMoudle = new ICRA_RFIDManager();
            }
            else
            {
                if(this.m_icraRfidMoudle != null)
                {
                    Destroy(this.m_icraRfidMoudle);
                    this.m_icraRfidMoudle = null;
                }
            }
        }
    }

    //随着比赛状态进行一些状态重置
    void OnNotifyGameProgress(NotifyGameProgressEvent ev)
    {
         // Progress values 2 through 5 clear first blood and rebuild every robot through
         // InitRobots. Each stage change in that range therefore starts from new Robot objects,
         // with no buffs carried over.
         if (ev.progress == 2 || ev.progress == 3 || ev.progress == 4 || ev.progress == 5)
         {
            //重置机器人

            //重置一血为false
            m_data.firstBlood = false;

            //重新重置全部机器人
            InitRobots();
         }

        //重置比赛状态
        for (int i = 0; i < 20; i++)
        {
            // The loop always runs 20 steps, and the empty slots (0, 9, 10, 19 after InitRobots)
            // have to be skipped.
            if (robots[i] == null)
                continue;

            // Every progress value, not only 2–5, reaches each robot's state machine. This runs
            // after any rebuild above, so freshly created robots are the ones updated.
            robots[i].m_rdata.m_robotStateMachine.ManualUpdateRtMachineByGameProgress();
        }

        // On entering progress 5, slot 8 (red) and slot 18 (blue) get an opening buff if they have
        // joined. The first key is used when the same side's slot 7 or 17 has also joined;
        // otherwise the second key is used.
        if (ev.progress == 5)
        {
            //初始Buff
            if (robots[8].m_rdata.m_robotStateMachine.JOINSTATE == true)
            {
                if (robots[7].m_rdata.m_robotStateMachine.JOINSTATE == true)
                {
                    AddBuffInTop(8, "有哨兵基地减伤符");
                }
                else
                {
                    AddBuffInTop(8, "无哨兵基地减伤符");
                }
            }

            if (robots[18].m_rdata.m_robotStateMachine.JOINSTATE == true)
            {
                if (robots[17].m_rdata.m_robotStateMachine.JOINSTATE == true)
                {
                    AddBuffInTop(18, "有哨兵基地减伤符");
                }
                else
                {
                    AddBuffInTop(18, "无哨兵基地减伤符");
                }
            }
        }

        // Progress 6 first strips every buff from slots 1–8 and 11–18. It then gives each of those
        // robots the same single buff, so nothing earned before survives.
        if (ev.progress == 6)
        {
            ClearBuffInTop(101);
            AddBuffInTop(101, "持续无敌符");
        }
    }

    //KDA统计
    void OnRobotMurdererNotify(RobotDeathKillerNotifyEvent ev)
    {
        // A killer id of 0 is skipped, so no experience is given and the victim's murderId keeps
        // its old value.
        if (ev.finalmurdererId == 0)
            return;

        // The victim recorded as the first death pays the killer 5 extra experience on top of its
        // expOffer, once only. Setting firstDeath_robotID to 255 sends later kills down the plain
        // branch. For example, with expOffer 20 the killer gets 25 the first time and 20 after
        // that.
        if (this.m_data.firstDeath_robotID == ev.deathRtId)
        {
            robots[ev.finalmurdererId].AddExp(robots[ev.deathRtId].m_rdata.expOffer + 5.0f);
            this.m_data.firstDeath_robotID = 255;
        }
        else
        {
            robots[ev.finalmurdererId].AddExp(robots[ev.deathRtId].m_rdata.expOffer);
        }

        // Stores the killer on the victim's record, narrowed to a byte.
        robots[ev.deathRtId].m_rdata.murderId = (byte)ev.finalmurdererId;
    }

    /// <summary>
    /// Ignores the failure if the reported cpuID equals the one last uploaded for that slot by
    /// UpdateRobotUploadData. A different hardware id marks the slot's state machine with an id
    /// conflict.
    /// </summary>
    void OnRobotLoginFail(RobotLoginFailEvent ev)
    {
        int rt_id = ev.userid;
        if (ev.cpuID == m_data.robots[rt_id].cpuID)
            return;

        robots[rt_id].m_rdata.m_robotStateMachine.SetRobotIdConflict(true);
    }

    /// <summary>
    /// Rebuilds one slot in place, reusing the userid and type of the robot already there. If the
    /// slot was empty, it stays empty and nothing is sent. The new robot always gets 1 as the
    /// factory's third argument, whatever the old one had.
    /// </summary>
    public void InitRobotByID(int id)
    {
        int previousRobotId = -1;
        int previousType = -1;
        if (robots[id] != null)
        {
            previousRobotId = robots[id].m_rdata.userid;
            previousType = robots[id].m_rdata.type;
            Destroy(robots[id]);
            robots[id] = null;
        }

        // Both values remain -1 only when the slot was null, which leaves nothing to recreate.
        if (previousRobotId == -1 || previousType == -1)
            return;

        robots[id] = RobotFactory.CreateRobot(previousRobotId, previousType, 1);
        //向Router发送一次Server2Client-RobotInitComplete
        ServerClientManager.Instance.SendServerBaseSyncData(105);
    }
        

    /// <summary>
    /// 其实这里更倾向于是重置机器人n
    /// </summary>
    public void InitRobots()
    {
        // On any call after the first, strips each existing robot's buffs through ClearBuffInTop,
        // by its userid, before destroying it.
        if (robots != null)
        {
            for (int i = 0; i < robots.Length; i++)
            {
                if (robots[i] != null)
                {
                    ClearBuffInTop(robots[i].m_rdata.userid);
                    Destroy(robots[i]);
                }
            }
        }

        // Always allocates a new 20-slot array, so robots added at other slots by OnRobotLoginInit
        // are dropped. Both teams use the same types in the same positions (1, 2, 3, 1, 1, 5, 4,
        // 128), and blue ids are red ids plus 10.
        robots = new Robot[20];
        //红 方
        robots[1] = RobotFactory.CreateRobot(1, 1, 1);
        robots[2] = RobotFactory.CreateRobot(2, 2, 1);
        robots[3] = RobotFactory.CreateRobot(3, 3, 0);
        robots[4] = RobotFactory.CreateRobot(4, 1, 1);
        robots[5] = RobotFactory.CreateRobot(5, 1, 1);
        robots[6] = RobotFactory.CreateRobot(6, 5, 0);
        robots[7] = RobotFactory.CreateRobot(7, 4, 0);
        robots[8] = RobotFactory.CreateRobot(8, 128, 0);

        //蓝 方
        robots[11] = RobotFactory.CreateRobot(11, 1, 1);
        robots[12] = RobotFactory.CreateRobot(12, 2, 1);
        robots[13] = RobotFactory.CreateRobot(13, 3, 0);
        robots[14] = RobotFactory.CreateRobot(14, 1, 1);
        robots[15] = RobotFactory.CreateRobot(15, 1, 1);
        robots[16] = RobotFactory.CreateRobot(16, 5, 0);
        robots[17] = RobotFactory.CreateRobot(17, 4, 0);
        robots[18] = RobotFactory.CreateRobot(18, 128, 0);


        //比赛刚开始还未开始，给route发送一次初始化完成，这样能够及时向客户端反馈。
        ServerClientManager.Instance.SendServerBaseSyncData(105);

    }

    /// <summary>
    /// Makes robots blink. 102 covers slots 1–7, 103 covers 11–17, and 101 covers 1–8 and 11–18.
    /// Any other id blinks one slot. The group branches do no null check, so they need those slots
    /// filled, as InitRobots leaves them.
    /// </summary>
    public void FindRobot(int id)
    {
        if (id == 102)
        {
            for (int i = 1; i <= 7; i++)
            {
                robots[i].controlModule.LightBlink();
            }
        }
        else if (id == 103)
        {
            for (int i = 11; i <= 17; i++)
            {
                robots[i].controlModule.LightBlink();
            }
        }
        else if(id == 101)
        {
            for (int i = 1; i <= 8; i++)
            {
                robots[i].controlModule.LightBlink();
            }
            for (int i = 11; i <= 18; i++)
            {
                robots[i].controlModule.LightBlink();
            }
        }
        else
        {
            // A single id outside 1–19, or an empty slot, is ignored with no message.
            if (id < 1 || id >= 20)
                return;

            if (robots[id] == null)
                return;

            robots[id].controlModule.LightBlink();
        }
    }

    /// <summary>
    /// 101 kicks each filled slot in 1–8 and 11–18 and skips the empty ones. Any other id kicks one
    /// filled slot in 1–19 and ignores the rest.
    /// </summary>
    public void KickRobot(int id)
    {

        if (id == 101)
        {
            for (int i = 1; i <= 8; i++)
            {
                if (robots[i] == null)
                {
                    continue;
                }

                robots[i].Kick();
            }

            for (int i = 11; i <= 18; i++)
            {
                if (robots[i] == null)
                {
                    continue;
                }

                robots[i].Kick();
            }
        }
        else
        {
            if (id < 1 || id >= 20)
                return;

            if (robots[id] == null)
                return;

            robots[id].Kick();
        }
    }
    /// <summary>
    /// Drops client sessions by posting RemoveSessionEvent to the link channel. Index 105 removes
    /// sessions 41–46 and 51–56. Any other index maps to session index + 40, so index 3 becomes
    /// session 43.
    /// </summary>
    public void KickClient(int _clientIndex)
    {
        // 41-46
        // 51-56      
        if (_clientIndex == 105)
        {
            for (int i = 41; i <= 46; ++i)
                {
                    RemoveSessionEvent ev1 = new RemoveSessionEvent(i);
                    PostEvent(EventDef.LinkEvent, ev1);
                }

                for (int i = 51; i <= 56; ++i)
                {
                    RemoveSessionEvent ev1 = new RemoveSessionEvent(i);
                    PostEvent(EventDef.LinkEvent, ev1);
                }
        }

        else
        {
            // No range check: whatever index arrives is offset by 40 and posted.
            int session_id = _clientIndex + 40;

            RemoveSessionEvent ev = new RemoveSessionEvent(session_id);
            PostEvent(EventDef.LinkEvent, ev);
        }
    }
    /// <summary>
    /// Uses the same index-to-session mapping as KickClient's single branch, so index 12 becomes
    /// session 52. There is no group case here.
    /// </summary>
    void KickSingleClient(int _clientIndex)
    {
        // _clientIndex 1-8,11-18
        int session_id = _clientIndex + 40;
        RemoveSessionEvent ev = new RemoveSessionEvent(session_id);
        PostEvent(EventDef.LinkEvent, ev);
    }
    /// <summary>
    /// Adds frame time and, once more than 0.1 s has built up, refreshes team totals and broadcasts
    /// robot data. Subtracting 0.1 instead of zeroing keeps the leftover time, so the average rate
    /// stays near 10 Hz. For example, 0.13 s fires once and carries 0.03 s into the next frame.
    /// </summary>
    public override void Update()
    {
        CheckGameModeChange();
        sendRobotHPDeltaTime += GameService.deltaTime;
        if(sendRobotHPDeltaTime > 0.1f)//10hz
        {
            int maxAtk_red_big = 0;
            int maxAtk_blue_big = 0;
            int fixsum_red = 0;
            int fixsum_blue = 0;
            int cursum_red = 0;
            int cursum_blue = 0;

            for (int i = 1; i <= 8; i++)
            {
                // Only robots whose JOINSTATE is true count toward the sums. These values come
                // from DataManager.robots, not from the Robot objects.
                if (m_data.robots[i].m_robotStateMachine.JOINSTATE == false)
                    continue;

                fixsum_red += m_data.robots[i].fixHp;
                cursum_red += m_data.robots[i].curhp;
                maxAtk_red_big += m_data.robots[i].byAttackTotal;
            }
            for (int j = 11; j <= 18; j++)
            {
                if (m_data.robots[j].m_robotStateMachine.JOINSTATE == false)
                    continue;

                fixsum_blue += m_data.robots[j].fixHp;
                cursum_blue += m_data.robots[j].curhp;
                maxAtk_blue_big += m_data.robots[j].byAttackTotal;
            } 

            // A team's totalHurt is the sum of byAttackTotal over the opposing team. Red's entry
            // takes the blue sum and blue's entry takes the red sum.
            m_data.teamInfo[0].totalHP = fixsum_red;
            m_data.teamInfo[0].currentHP = cursum_red;
            m_data.teamInfo[0].totalHurt = maxAtk_blue_big;

            m_data.teamInfo[1].totalHP = fixsum_blue;
            m_data.teamInfo[1].currentHP = cursum_blue;
            m_data.teamInfo[1].totalHurt = maxAtk_red_big;

            OnSendHPData();    
            // Only 0.1 is removed, so a long frame can leave more than 0.1 s pending. The next
            // Update then fires again straight away.
            sendRobotHPDeltaTime -= 0.1f;
        }
    }

    /// <summary>
    /// Applies a buff command to ev.userid. Because the AddBuffInTop and ClearBuffInTop helpers
    /// treat 101–103 as groups, such a userid addresses several robots. OrderServerType values not
    /// listed pass through the switch with no effect.
    /// </summary>
    void OnOrderServerReq(RecvProtoEvent ev)
    {
        var proto = (order_server_event_t)ev.proto;
        var robotIndex = ev.userid;

        switch ((OrderServerType)proto.orderServerType)
        {
            case OrderServerType.AddBuff:
                AddBuffInTop(robotIndex, proto.buffid);
                break;

            case OrderServerType.RemoveBuff:
                RemoveBuffInTop(robotIndex, proto.buffid);
                break;

            case OrderServerType.RemoveAllBuff:
                ClearBuffInTop(robotIndex);
                break;
        }
    }

    /// <summary>
    /// Passes the hit type and armor number to Proc_OnHit on the robot in slot ev.userid.
    /// </summary>
    void OnHitReq(RecvProtoEvent ev)
    {
        on_hit_event_t hitData = (on_hit_event_t)ev.proto;
        int robotIndex = ev.userid;
        robots[robotIndex].Proc_OnHit(hitData.onHitType, hitData.armorNumber);
    }

    /// <summary>
    /// A status upload both refreshes the robot's timers and mirrors its telemetry into
    /// DataManager, through UpdateRobotUploadData.
    /// </summary>
    void OnRobotStatusReq(RecvProtoEvent ev)
    {
        pkg_robot_status_t robotStatus = (pkg_robot_status_t)ev.proto;

        UpdateRobotUploadData(ev.userid, robotStatus.status);
    }

    /// <summary>
    /// Overwrites the three custom data fields and the mask on the robot's m_rdata with the latest
    /// values received.
    /// </summary>
    void OnCustomDataReq(RecvProtoEvent ev)
    {
        student_custom proto = (student_custom)ev.proto;
        robots[ev.userid].m_rdata.customData1 = proto.data_0;
        robots[ev.userid].m_rdata.customData2 = proto.data_1;
        robots[ev.userid].m_rdata.customData3 = proto.data_2;
        robots[ev.userid].m_rdata.mask = proto.mask;
    }

    /// <summary>
    /// bullet_type 1 updates the small shooter's frequency and speed and adds one to bulletSum.
    /// Type 2 does the same for the big shooter and golfSum. Any other type changes neither, but
    /// every shot still goes to the overlimit module, the record channel and the log.
    /// </summary>
    void OnWeaponFireReq(RecvProtoEvent ev)
    {
        weapon_fire_event_t proto = (weapon_fire_event_t)ev.proto;
        //发弹记录数据更新 添加后有间隔时间 可以更准确
        if (proto.bullet_type == 1) //小弹丸
        {
            robots[ev.userid].m_rdata.curSmallFreq = proto.frequency;
            robots[ev.userid].m_rdata.curSmallSpeed = proto.speed;
            robots[ev.userid].m_rdata.bulletSum++;
        }
        else if (proto.bullet_type == 2) //大弹丸
        {
            robots[ev.userid].m_rdata.curBigFreq = proto.frequency;
            robots[ev.userid].m_rdata.curBigSpeed = proto.speed;
            robots[ev.userid].m_rdata.golfSum++;
        }

        // The overlimit module sees the whole fire event after the counters above are updated.
        robots[ev.userid].overlimitModule.OnFire(proto);
        SendFireEvToRecordServive(ev.userid, proto);
        Shell.LogSuc("robot:{0} shooterID:{1} bullet_type:{2} speed:{3} freq:{4}",
            ev.userid,
            proto.shooterID,
            proto.bullet_type,
            proto.speed,
            proto.frequency);
        
    }

    /// <summary>
    /// Builds the record event from the robot's position and compass in DataManager. These are the
    /// values from its most recent status upload, not measured at the moment of the shot.
    /// </summary>
    public void SendFireEvToRecordServive(int  robotIndex, weapon_fire_event_t proto)
    {
        var rcEv = new AttackSrcDataReqEvent(robotIndex);
        //赋值
        rcEv.attackSrcData.gameID = m_data.game_id;
        rcEv.attackSrcData.gametime = m_data.passTime;
        rcEv.attackSrcData.userId = robotIndex;
        rcEv.attackSrcData.x = m_data.robots[robotIndex].x;
        rcEv.attackSrcData.y = m_data.robots[robotIndex].y;
        rcEv.attackSrcData.z = m_data.robots[robotIndex].z;
        rcEv.attackSrcData.yaw = m_data.robots[robotIndex].compass;
        rcEv.attackSrcData.hitType = proto.bullet_type;
        rcEv.attackSrcData.speed = proto.speed;
        PostEvent(EventDef.RecordEvent, rcEv);
    }


    /// <summary>
    /// Replies with the init config table for the robot's current type in its slot, read through
    /// GetRobotType.
    /// </summary>
    void OnConfigTabReq(RecvProtoEvent ev)
    {
        int robotId = ev.userid;
        int robotType = robots[robotId].GetRobotType();
        SendConfigTab(robotId, robotType);
    }



    /// <summary>
    /// Picks the bonus and penalty id arrays by rune type from AttackRuneConfig. Any other rune
    /// type leaves both null, and the handler then does nothing. Team 1 puts the bonus on group 102
    /// (slots 1–8) and the penalty on 103 (slots 11–18); team 2 swaps the groups. A big rune first
    /// removes the small rune's bonus and penalty from those groups, so it replaces a small one
    /// rather than stacking with it.
    /// </summary>
    public void OnBigAttackBuffAchieved(AttackAchievedEvent ev)
    {
        int[] bonus = null;
        int[] penalty = null;
        //颜色相同时

        //加攻
        if (ev.runeType == BattleRuneType.SMALL_ATTACK_RUNE)
        {
            bonus = AttackRuneConfig.SmallBonusID;
            penalty = AttackRuneConfig.SmallPenaltyID;
        }
        else if (ev.runeType == BattleRuneType.BIG_ATTACK_RUNE)
        {
            bonus = AttackRuneConfig.BigBonusID;
            penalty = AttackRuneConfig.BigPenaltyID;
        }

        // teamID values other than 1 and 2 match no branch, so no buff changes.
        if (ev.teamID == 1)
        {
            //给己方英雄加Buff
            if (ev.runeType == BattleRuneType.BIG_ATTACK_RUNE)
            {
                //移除每一个英雄身上的Buff
                if (AttackRuneConfig.SmallBonusID != null)
                {
                    // The loop bounds come from the config array itself, so an empty array removes
                    // nothing.
                    for (int i = 0; i < AttackRuneConfig.SmallBonusID.Length; i++)
                    {                        
                        RemoveBuffInTop(102, AttackRuneConfig.SmallBonusID[i]);                        
                    }
                }
                if (AttackRuneConfig.SmallPenaltyID != null)
                {
                    for (int i = 0; i < AttackRuneConfig.SmallPenaltyID.Length; i++)
                    {                        
                        RemoveBuffInTop(103, AttackRuneConfig.SmallPenaltyID[i]);
                    }
                }            
            }

            if (bonus != null)
            {
                for (int i = 0; i < bonus.Length; i++)
                {                    
                    // Each id in the array is added to every robot of the group, one id at a time.
                    AddBuffInTop(102, bonus[i]);
                }
            }

            if (penalty != null)
            {
                for (int i = 0; i < penalty.Length; i++)
                {                  
                    AddBuffInTop(103, penalty[i]);
                }
            }
        }
        else if (ev.teamID == 2)
        {
            //给己方英雄加Buff
            if (ev.runeType == BattleRuneType.BIG_ATTACK_RUNE)
            {
                //移除每一个英雄身上的Buff
                if (AttackRuneConfig.SmallBonusID != null)
                {
                    for (int i = 0; i < AttackRuneConfig.SmallBonusID.Length; i++)
                    {                        
                        RemoveBuffInTop(103, AttackRuneConfig.SmallBonusID[i]);
                    }
                }
                if (AttackRuneConfig.SmallPenaltyID != null)
                {
                    for (int i = 0; i < AttackRuneConfig.SmallPenaltyID.Length; i++)
                    {                        
                        RemoveBuffInTop(102, AttackRuneConfig.SmallPenaltyID[i]);
                    }
                }               
            }

            if (bonus != null)
            {
                //小能量
                if (ev.runeType == BattleRuneType.BIG_ATTACK_RUNE)
                {
                    for (int i = 0; i < AttackRuneConfig.SmallBonusID.Length; i++)
                    {                        
                        RemoveBuffInTop(103, AttackRuneConfig.SmallBonusID[i]);
                    }
                }

                for (int i = 0; i < bonus.Length; i++)
                {                    
                    AddBuffInTop(103, bonus[i]);
                }
            }

            if (penalty != null)
            {
                for (int i = 0; i < penalty.Length; i++)
                {                    
                    AddBuffInTop(102, penalty[i]);
                }
            }
        }
    }

    /// <summary>
    /// Reverses the grant. The same rune type selects the same arrays and the same team-to-group
    /// mapping, but each id is removed instead of added. Small-rune buffs removed when a big rune
    /// was granted are not added back here.
    /// </summary>
    public void OnBigAttackBuffUnAchieved(BigAttackUnAchievedEvent ev)
    {
        int[] bonus = null;
        int[] penalty = null;
        //颜色相同时
        //颜色相同时

        //加攻
        if (ev.runeType == BattleRuneType.SMALL_ATTACK_RUNE)
        {
            bonus = AttackRuneConfig.SmallBonusID;
            penalty = AttackRuneConfig.SmallPenaltyID;
        }
        else if (ev.runeType == BattleRuneType.BIG_ATTACK_RUNE)
        {
            bonus = AttackRuneConfig.BigBonusID;
            penalty = AttackRuneConfig.BigPenaltyID;
        }

        if (ev.teamID == 1)
        {
            //给己方英雄加Buff
            if (bonus != null)
            {
                for (int i = 0; i < bonus.Length; i++)
                {                    
                    RemoveBuffInTop(102, bonus[i]);
                }
            }

            if (penalty != null)
            {
                for (int i = 0; i < penalty.Length; i++)
                {                   
                    RemoveBuffInTop(103, penalty[i]);
                }
            }

        }
        else if (ev.teamID == 2)
        {
            //给己方英雄加Buff
            if (bonus != null)
            {
                for (int i = 0; i < bonus.Length; i++)
                {                    
                    RemoveBuffInTop(103, bonus[i]);
                }
            }

            if (penalty != null)
            {
                for (int i = 0; i < penalty.Length; i++)
                {                   
                    RemoveBuffInTop(102, penalty[i]);
                }
            }
        }
    }

    /// <summary>
    /// Sends one robots_data_sync to each slot's own session, first for red slots 1–8 and then for
    /// blue 11–18 (i + 10). Each message carries the remaining time, progress and a timestamp, plus
    /// that robot's level, HP, light mask and two shooter heat values with their thresholds. Slots
    /// are indexed without a null check, so all sixteen must be filled.
    /// </summary>
    public void OnSendHPData()
    {
        //机器人
        for (int i = 1; i <= 8; i++)
        {
            var proto = new robots_data_sync();
            proto.robot = new robot_data_sync();
            // leftTime and progress are narrowed to ushort and byte before sending.
            proto.time_remain = (ushort)m_data.leftTime;
            proto.progress = (byte)m_data.progress;
            // ToFileTimeUtc counts 100 ns ticks, and the uint cast keeps the low 32 bits. The
            // value therefore wraps about every 429 seconds, since 2^32 × 100 ns ≈ 429.5 s.
            proto.utc = (uint)DateTime.Now.ToFileTimeUtc();

            proto.robot.level = (byte)robots[i].m_rdata.level;
            proto.robot.curhp = robots[i].m_rdata.curhp;
            proto.robot.maxhp = robots[i].m_rdata.fixHp;
            proto.robot.lightEffectMask = robots[i].m_rdata.lightEffectMask;
            //枪口热量--剩余温度
            //团队队友  或者   敌方机器人的完整输出
            proto.robot.shooter_heat = new float[2];
            proto.robot.shooter_heat[0] = robots[i].m_rdata.curSmallHeatEnergy;
            proto.robot.shooter_heat[1] = robots[i].m_rdata.curBigHeatEnergy;

            proto.robot.shooterHeatThres = new float[2];
            proto.robot.shooterHeatThres[0] = robots[i].m_rdata.fixSmallHeatEnergy;
            proto.robot.shooterHeatThres[1] = robots[i].m_rdata.fixBigHeatEnergy;

            // guardstatus always comes from red's slot 7 here and from blue's slot 17 below, so
            // every robot of a team gets the same value.
            proto.robot.guardstatus = robots[7].m_rdata.surviveStatus;

            PostProto(ProtoDef.RobotDataSyncAck, proto, i);
        }
        for (int i = 1; i <= 8; i++)
        {
            var proto = new robots_data_sync();
            proto.robot = new robot_data_sync();
            proto.time_remain = (ushort)m_data.leftTime;
            proto.progress = (byte)m_data.progress;
            proto.utc = (uint)DateTime.Now.ToFileTimeUtc();

            proto.robot.level = (byte)robots[i + 10].m_rdata.level;
            proto.robot.curhp = robots[i + 10].m_rdata.curhp;
            proto.robot.maxhp = robots[i + 10].m_rdata.fixHp;
            proto.robot.lightEffectMask = robots[i + 10].m_rdata.lightEffectMask;
            //枪口热量--剩余温度
            //团队队友  或者   敌方机器人的完整输出
            proto.robot.shooter_heat = new float[2];
            proto.robot.shooter_heat[0] = robots[i + 10].m_rdata.curSmallHeatEnergy;
            proto.robot.shooter_heat[1] = robots[i + 10].m_rdata.curBigHeatEnergy;

            proto.robot.shooterHeatThres = new float[2];
            proto.robot.shooterHeatThres[0] = robots[i + 10].m_rdata.fixSmallHeatEnergy;
            proto.robot.shooterHeatThres[1] = robots[i + 10].m_rdata.fixBigHeatEnergy;

            proto.robot.guardstatus = robots[17].m_rdata.surviveStatus;
            PostProto(ProtoDef.RobotDataSyncAck, proto, i + 10);
        }
    }


    /// <summary>
    /// Zeroes m_sessionTime and robotOfflineTime on the Robot, then copies the upload into
    /// DataManager.robots. Each module status field is turned into a bool by comparing with 0, so a
    /// reported 0 becomes true.
    /// </summary>
    public void UpdateRobotUploadData(int robotIndex, robot_status_t robotUploadData)
    {
        robots[robotIndex].m_sessionTime = 0;
        robots[robotIndex].robotOfflineTime = 0;

        //机器人状态数据
        m_data.robots[robotIndex].voltage = robotUploadData.voltage;
        m_data.robots[robotIndex].current = robotUploadData.current;
        m_data.robots[robotIndex].rssi = robotUploadData.rssi;
        // This hwID is what OnRobotLoginFail compares against to tell the same hardware from an id
        // conflict.
        m_data.robots[robotIndex].cpuID = robotUploadData.hwID;
        m_data.robots[robotIndex].curPower = robotUploadData.chassisPower;

        m_data.robots[robotIndex].wifiModule = robotUploadData.status.wifi == 0;
        m_data.robots[robotIndex].rfid0 = robotUploadData.status.rfid0 == 0;
        m_data.robots[robotIndex].rfid1 = robotUploadData.status.rfid1 == 0;

        m_data.robots[robotIndex].blood0 = robotUploadData.status.blood0 == 0;
        m_data.robots[robotIndex].blood1 = robotUploadData.status.blood1 == 0;
        m_data.robots[robotIndex].blood2 = robotUploadData.status.blood2 == 0;

        m_data.robots[robotIndex].shooterDetect0 = robotUploadData.status.shooterDetect0 == 0;
        m_data.robots[robotIndex].shooterDetect1 = robotUploadData.status.shooterDetect1 == 0;
        m_data.robots[robotIndex].shooterDetect2 = robotUploadData.status.shooterDetect2 == 0;

        m_data.robots[robotIndex].uwb = robotUploadData.status.uwb == 0;

        m_data.robots[robotIndex].strike0 = robotUploadData.status.weak0 == 0;
        m_data.robots[robotIndex].strike1 = robotUploadData.status.weak1 == 0;
        m_data.robots[robotIndex].strike2 = robotUploadData.status.weak2 == 0;
        m_data.robots[robotIndex].strike3 = robotUploadData.status.weak3 == 0;
        m_data.robots[robotIndex].strike4 = robotUploadData.status.weak4 == 0;
        m_data.robots[robotIndex].strike5 = robotUploadData.status.weak5 == 0;
        m_data.robots[robotIndex].strike6 = robotUploadData.status.weak6 == 0;
        m_data.robots[robotIndex].strike7 = robotUploadData.status.weak7 == 0;
        m_data.robots[robotIndex].strike8 = robotUploadData.status.weak8 == 0;
        m_data.robots[robotIndex].strike9 = robotUploadData.status.weak9 == 0;

        m_data.robots[robotIndex].camera = robotUploadData.status.camera == 0;

        // The derived flags follow set sources. Main control follows the wifi bit, the ten armor
        // entries follow strike0–9 in order, and the small and big shooters follow shooterDetect0
        // and shooterDetect1. shooterDetect2 feeds no derived flag.
        m_data.robots[robotIndex].mainControlOnline = m_data.robots[robotIndex].wifiModule;
        m_data.robots[robotIndex].amorOnline[0] = m_data.robots[robotIndex].strike0;    //0正面上设备 1正面左设备  2正面右设备  3正面下设备。 4侧面左上 5侧面左下 6反面上设备 7反面左设备  8反面右设备  9反面下设备

        m_data.robots[robotIndex].amorOnline[1] = m_data.robots[robotIndex].strike1;
        m_data.robots[robotIndex].amorOnline[2] = m_data.robots[robotIndex].strike2;
        m_data.robots[robotIndex].amorOnline[3] = m_data.robots[robotIndex].strike3;
        m_data.robots[robotIndex].amorOnline[4] = m_data.robots[robotIndex].strike4;
        m_data.robots[robotIndex].amorOnline[5] = m_data.robots[robotIndex].strike5;
        m_data.robots[robotIndex].amorOnline[6] = m_data.robots[robotIndex].strike6;
        m_data.robots[robotIndex].amorOnline[7] = m_data.robots[robotIndex].strike7;
        m_data.robots[robotIndex].amorOnline[8] = m_data.robots[robotIndex].strike8;
        m_data.robots[robotIndex].amorOnline[9] = m_data.robots[robotIndex].strike9;

        m_data.robots[robotIndex].smallShooterOnline = m_data.robots[robotIndex].shooterDetect0;
        m_data.robots[robotIndex].bigShooterOnline = m_data.robots[robotIndex].shooterDetect1;

        // The fire and status record events read the position and compass written here.
        m_data.robots[robotIndex].x = robotUploadData.gps.x;
        m_data.robots[robotIndex].y = robotUploadData.gps.y;
        m_data.robots[robotIndex].z = robotUploadData.gps.z;
        m_data.robots[robotIndex].compass = robotUploadData.gps.compass;
        m_data.robots[robotIndex].anchor_mask = robotUploadData.gps.anchor_mask;
        m_data.robots[robotIndex].wifi_en = robotUploadData.gps.wifi_en;
        SendRobotStatusToRecordServive(robotIndex);
    }

    /// <summary>
    /// Posts position, power and shooter heat to the record channel only while progress is 5. In
    /// any other stage it returns before building the event. The heat values come from
    /// DataManager.robots, which UpdateRobotUploadData does not set.
    /// </summary>
    public void SendRobotStatusToRecordServive(int robotIndex)
    {
        if (m_data.progress != 5)
        {
            return;
        }
        var rcEv = new RobotStatusReqEvent(m_data.robots[robotIndex].userid);
        //赋值
        rcEv.robotStatusData.gameID = m_data.game_id;
        rcEv.robotStatusData.gametime = m_data.passTime;
        rcEv.robotStatusData.userId = m_data.robots[robotIndex].userid;
        rcEv.robotStatusData.x = m_data.robots[robotIndex].x;
        rcEv.robotStatusData.y = m_data.robots[robotIndex].y;
        rcEv.robotStatusData.z = m_data.robots[robotIndex].z;
        rcEv.robotStatusData.yaw = m_data.robots[robotIndex].compass;
        rcEv.robotStatusData.power = m_data.robots[robotIndex].curPower;
        rcEv.robotStatusData.small_shooter_heat = m_data.robots[robotIndex].curSmallHeatEnergy;
        rcEv.robotStatusData.big_shooter_heat = m_data.robots[robotIndex].curBigHeatEnergy;
        PostEvent(EventDef.RecordEvent, rcEv);

    }

    void SendConfigTab(int robotId, int robotType)
    {
        Shell.LogSuc("SendRototConfig [robotid : {0}] [robotType : {1}]", robotId, robotType);
        // The table is looked up by robot type, and the reply goes to the robot id used as the
        // session.
        RobotInitCfgTab proto = RobotInitTableConfig.GetRobotInitTable(robotType).robotInitCfgTab;
        PostProto(ProtoDef.ConfigTabAck, proto, robotId);
    }
    //一旦机器人正常连接ZIGBEE，就会触发这个事件，该事件包含机器人的userid和type
    void OnRobotLoginInit(RobotLoginInitEvent ev)
    {
        Shell.LogSuc("robot_login  userid : " + ev.userid + " type:" + ev.type);



        // During progress 5 or 6 the table is not rebuilt. A login succeeds only for a filled slot
        // whose JOINSTATE is true; a slot that has not joined, or an empty one, goes through
        // OnLoginFailed.
        if ((m_data.progress == 5 ||
            m_data.progress == 6 ) && robots[ev.userid] != null && robots[ev.userid].m_rdata.m_robotStateMachine.JOINSTATE == true)
        {
            OnLoginSuccess(ev);
        }else if((m_data.progress == 5 ||
                  m_data.progress == 6) && robots[ev.userid] != null && robots[ev.userid].m_rdata.m_robotStateMachine.JOINSTATE == false)
        {
            OnLoginFailed(ev);
        } else if ((m_data.progress == 5 ||
                     m_data.progress == 6) &&robots[ev.userid] == null)
        {
            OnLoginFailed(ev);
        }
        // Outside progress 5 and 6, the slot is destroyed and recreated from the type the robot
        // reports, so a robot can take any slot with a new type. Engineer, Sentry, Base and
        // Aircraft get 0 as the factory's third argument and all other types get 1. After that,
        // the login always succeeds.
        if (m_data.progress != 5 &&
           m_data.progress != 6)
        {
            if (robots[ev.userid] != null)
            {
                Destroy(robots[ev.userid]);
                robots[ev.userid] = null;
            }

            if (ev.type == (int)ICRARobotIdentityType.Engineer ||
                ev.type == (int)ICRARobotIdentityType.Sentry||
                ev.type == (int)ICRARobotIdentityType.Base  ||
                ev.type == (int)ICRARobotIdentityType.Aircraft)
                robots[ev.userid] = RobotFactory.CreateRobot(ev.userid, ev.type, 0);
            else
                robots[ev.userid] = RobotFactory.CreateRobot(ev.userid, ev.type, 1);

            OnLoginSuccess(ev);
        }
    }

    /// <summary>
    /// 登录成功
    /// 重置对应机器人的连接口的10s持续在线功能
    /// </summary>
    /// <param name="ev"></param>
    void OnLoginSuccess(RobotLoginInitEvent ev)
    {
        // Every caller guarantees the slot is filled: either it was checked non-null or it was
        // just created. The timers are zeroed before the connection flag is set.
        robots[ev.userid].m_sessionTime = 0;
        robots[ev.userid].robotOfflineTime = 0;
        robots[ev.userid].m_rdata.m_robotStateMachine.SetConnectionState(true);
        //通知Link Service机器人上线成功
        RobotLoginCompleteEvent loginComplete = new RobotLoginCompleteEvent(ev.userid);
        PostEvent(EventDef.LinkEvent, loginComplete);
        //向Router发送一次Server2Client-RobotInitComplete
        ServerClientManager.Instance.SendServerBaseSyncData(105);
    }

    void OnLoginFailed(RobotLoginInitEvent ev)
    {
        // A robot with no slot in this match has nothing to kick; its session is dropped alone.
        if (robots[ev.userid] == null)
        {
            // The removal goes straight to the Gate service instead of the link channel used by
            // KickClient.
            PostEvent(ServiceID.Gate, new RemoveRobotSessionEvent(ev.userid));
            return;
        }
        // A filled slot that has not joined has its timers zeroed and is then kicked.
        robots[ev.userid].m_sessionTime = 0;
        robots[ev.userid].robotOfflineTime = 0;
        robots[ev.userid].Kick();
    }

    /// <summary>
    /// The team string "red" selects slots 1–7 and teamInfo[0]; any other string selects slots
    /// 11–17 and teamInfo[1]. Warning level 1 or 2 adds one to the matching counter.
    /// </summary>
    public virtual void Proc_OnWarning(string team, int warningLevel)
    {
        int damage = 0;

        int start_index = 0;
        int end_index = 0;

        if (team == "red")
        {
            start_index = 1;
            end_index = 7;

            if (warningLevel == 1)
            {
                m_data.teamInfo[0].warning1Count++;
            }
            else if (warningLevel == 2)
            {
                m_data.teamInfo[0].warning2Count++;
            }
        }
        else
        {
            start_index = 11;
            end_index = 17;

            if (warningLevel == 1)
            {
                m_data.teamInfo[1].warning1Count++;
            }
            else if (warningLevel == 2)
            {
                m_data.teamInfo[1].warning2Count++;
            }
        }

        for (int i = start_index; i <= end_index; ++i)
        {
            if (robots[i] == null)
                continue;

            // Only robots with HP left take damage, calculated as a share of fixHp. Level 1
            // multiplies by 0 and so deals nothing. Level 2 deals 5%, so fixHp 600 gives
            // (int)(0.05 × 600) = 30.
            if (robots[i].m_rdata.curhp > 0)
            {
                //受到伤害为最大生命值百分比
                if (warningLevel == 1) 
                {
                    damage = (int)((0 * 0.1f) *robots[i].m_rdata.fixHp);  //显示效果 暂时归0    原// 10%血量 ///红色警告
                }
                else if (warningLevel == 2)
                {
                    damage = (int)((0.05f) *robots[i].m_rdata.fixHp);     //5% 血量  //黑卡
                }
                //不会造成死亡
                if (damage >= robots[i].m_rdata.curhp)
                {
                    // This keeps at least 1 HP. With curhp 20 and damage 30, damage becomes 19.
                    damage = robots[i].m_rdata.curhp - 1;
                }
                // damage is replaced by what ChangeBlood returns, so the hit record logs the
                // amount it reports, not the amount requested.
                damage = robots[i].ChangeBlood(-damage, HpChangeType.WARNING, 0);  

                // Death is still checked, and the result goes to Proc_HitRecord as its last
                // argument, with -1 passed as its first argument.
                bool ret = robots[i].Proc_OnDeath(HpChangeType.WARNING);

                robots[i].Proc_HitRecord(-1, damage, HpChangeType.WARNING, ret);
            }
        }


        // Team is 1 for "red", 2 for "blue" and 0 for any other string. The client notice goes to
        // session 105, and the record event carries robotID 0.
        int Team = 0;
        if (team == "red")
            Team = 1;
        else if (team == "blue")
            Team = 2;
        //通知客户端
        WarningNotify warningNotify = new WarningNotify();
        warningNotify.robotID = 0;
        warningNotify.type = (byte)warningLevel;
        warningNotify.team = (byte)Team;

        PostProto(ProtoDef.WarningAck, warningNotify, 105);

        //通知记录服务器
        var recordEv = new WarningNotifyRecordEvent(0);
        recordEv.warningNotify = new WarningNotifyRecord();
        recordEv.warningNotify.gameID = m_data.game_id;
        recordEv.warningNotify.gameTime = m_data.passTime;
        recordEv.warningNotify.punishType = warningLevel;
        recordEv.warningNotify.teamID = Team;
        recordEv.warningNotify.robotID = 0;
        PostEvent(EventDef.RecordEvent, recordEv);
    }

    /// <summary>
    /// Messages longer than 256 characters are dropped. Shorter ones are UTF-8 encoded into a fixed
    /// 256-byte zero-padded buffer. Math.Min cuts the encoding when multibyte characters push it
    /// past 256 bytes: 100 three-byte characters make 300 bytes, and only the first 256 are kept.
    /// </summary>
    public void SendJudgeMsg(int id, string msg)
    {
        if (msg.Length > 256)
            return;

        JudgeMessage protoData = default(JudgeMessage);
        byte[] buf = new byte[256];
        byte[] msgBuf = System.Text.Encoding.UTF8.GetBytes(msg);
        Array.Copy(msgBuf, buf, Math.Min(msgBuf.Length, buf.Length));
        protoData.message = buf;
        if (id == 101)
        {
            //发送到主控端
            PostProto(ProtoDef.JudgeMessage, protoData, 106);
        }
        else if (id == 102) //SENTRY
        {
            //发送到哨兵端
            PostProto(ProtoDef.JudgeMessage, protoData, 107);
        }
        else if (id == 103) //UGV
        {
            //发送到机场端
            PostProto(ProtoDef.JudgeMessage, protoData, 108);
        }
        else
        {
            // Any other id goes to session id + 40, the same mapping as KickClient. Ids 101, 102
            // and 103 go to sessions 106, 107 and 108 instead.
            int session = id + 40;

            //发送特定的机器人
            PostProto(ProtoDef.JudgeMessage, protoData, session);
        }
    }

    /// <summary>
    /// Forwards one buff's light effect to a single robot's JudgeLightEffect. Group ids such as
    /// 101–103, ids outside 1–20 and buff id 0 do nothing. The add paths pass 1 as the last
    /// argument, the remove paths pass 2 and ClearBuffInTop passes 3.
    /// </summary>
    private void FitBuffLight(int _torobotid, int _buffid, int _excute)
    {

        if (_torobotid >= 1 && _torobotid <= 20 && _buffid != 0)
        {
            if (this.robots[_torobotid] != null)
            {
                robots[_torobotid].JudgeLightEffect(_buffid, _excute);
            }
        }
    }

    /// <summary>
    /// 为了简化操作  
    /// 如果 robotId == 101  给机器人1-8 和 11-18 添加buff
    /// 如果 robotId == 102  给机器人1-8 添加buff
    /// 如果 robotId == 103  给机器人11-18 添加buff
    /// </summary>
    /// <param name="buff"></param>
    public void AddBuffInTop(int robotId, string buffKey)
    {
        // Each robot gets its own buff object from BuffFactory. Only the last one created stays in
        // robotBuff, and its buffid is what reaches FitBuffLight.
        BattleRobotBuff robotBuff = null;

        if (robotId == 101)
        {
            for (int i = 1; i <= 8; i++)
            {
                robotBuff = BuffFactory.CreateBuffByKey(buffKey, robots[i]) as BattleRobotBuff;
                robots[i].AddBuff(robotBuff);
            }
            for (int i = 11; i <= 18; i++)
            {
                robotBuff = BuffFactory.CreateBuffByKey(buffKey, robots[i]) as BattleRobotBuff;
                robots[i].AddBuff(robotBuff);
            }
        }       
        else if (robotId == 102)
        {
            for (int i = 1; i <= 8; i++)
            {
                robotBuff = BuffFactory.CreateBuffByKey(buffKey, robots[i]) as BattleRobotBuff;
                robots[i].AddBuff(robotBuff);
            }
        }
        else if (robotId == 103)
        {
            for (int i = 11; i <= 18; i++)
            {
                robotBuff = BuffFactory.CreateBuffByKey(buffKey, robots[i]) as BattleRobotBuff;
                robots[i].AddBuff(robotBuff);
            }
        }
        else
        {
            robotBuff = BuffFactory.CreateBuffByKey(buffKey, robots[robotId]) as BattleRobotBuff;
            robots[robotId].AddBuff(robotBuff);
        }

        // For a single robot this sets that robot's light. For 101–103, FitBuffLight returns
        // without doing anything.
        FitBuffLight(robotId, robotBuff.buffid, 1);
    }


    /// <summary>
    /// 通过BuffId添加需要获取buffkey 添加的BUFF ==> 用与http server 传进来的
    /// （未来http server将传入 buff key）
    /// 
    /// 如果 robotId == 102  给机器人1-8 添加buff
    /// 如果 robotId == 103  给机器人11-18 添加buff
    /// </summary>
    /// <param name="buffId"></param>
    public void AddBuffInTop(int robotId, int buffId)
    {
        // Turns a numeric buff id into its key through BuffConfig, then takes the string path.
        var buffKey = BuffConfig.GetBuffItemByBuffId(buffId).buffKey;
        AddBuffInTop(robotId, buffKey);
    }

    /// <summary>
    /// 在机器人构造的时候的添加buff
    /// 机器人工厂特有
    /// </summary>
    /// <param name="robot"></param>
    /// <param name="buff"></param>
    public void AddBuffInRobotFactory(Robot robot, string buffKey)
    {
        // Takes the Robot object rather than a slot index, so it never reads the robots array. The
        // light is set by the robot's userid, with the id looked up by key.
        var buff = BuffFactory.CreateBuffByKey(buffKey, robot) as BattleRobotBuff;
        robot.AddBuff(buff);

        int buffid = BuffConfig.GetBuffItemByKey(buffKey).buffId;
        FitBuffLight(robot.m_rdata.userid, buffid, 1);
    }


    /// <summary>
    /// 移除每一个英雄身上的Buff
    /// 如果 robotId == 102  给机器人1-8 移除buff
    /// 如果 robotId == 103  给机器人11-18 移除buff
    /// 
    /// 未完成
    /// </summary>
    /// <param name="robotId"></param>
    /// <param name="buff"></param>
    public void RemoveBuffInTop(int robotId, string buffKey)
    {
        // Unlike AddBuffInTop, only 102 and 103 are group ids here; any other id is treated as one
        // slot. Each robot drops every buff matching the key.
        if (robotId == 102)
        {
            for (int i = 1; i <= 8; i++)
            {
                robots[i].RemoveBuffByKey(buffKey);
            }
        }
        else if (robotId == 103)
        {
            for (int i = 11; i <= 18; i++)
            {
                robots[i].RemoveBuffByKey(buffKey);
            }
        }
        else
        {
            robots[robotId].RemoveBuffByKey(buffKey);

        }

        // The buff id is looked up only to update the light, using 2 for removal.
        int buffid = BuffConfig.GetBuffItemByKey(buffKey).buffId;
        FitBuffLight(robotId, buffid, 2);
    }

    public void RemoveBuffInTop(int robotId, int buffId)
    {
        // Numeric form: resolves the key through BuffConfig, then removes by key.
        var buffKey = BuffConfig.GetBuffItemByBuffId(buffId).buffKey;
        RemoveBuffInTop(robotId, buffKey);
    }


    /// <summary>
    /// 在机器人直接移除加buff时使用
    /// </summary>
    /// <param name="robotid"></param>
    /// <param name="buff"></param>
    public void RemoveBuffInTop(int robotid, BattleRobotBuff buff)
    {
        // Removes one given buff object rather than matching by key. For a group, the same object
        // is passed to each robot in the team.
        if (robotid == 102)
        {
            for (int i = 1; i <= 8; i++)
            {
                robots[i].RemoveBuff(buff);
            }
        }
        else if (robotid == 103)
        {
            for (int i = 11; i <= 18; i++)
            {
                robots[i].RemoveBuff(buff);
            }
        }
        else
        {
            robots[robotid].RemoveBuff(buff);
        }

        FitBuffLight(robotid, buff.buffid, 2);
    }

    /// <summary>
    /// 清除对应机器人的Buff
    ///      //如果 robotId == 101  给机器人1-8 和 11-18 移除buff
    ///      //如果 robotId == 102  给机器人1-8 移除buff
    ///      //如果 robotId == 103  给机器人11-18 移除buff
    /// </summary>
    /// <param name="robotid"></param>
    public void ClearBuffInTop(int robotid)
    {
        // 101, 102 and 103 clear every buff on all robots, on red or on blue; any other id clears
        // one slot. The group loops need slots 1–8 and 11–18 filled, as InitRobots leaves them.
        if (robotid == 101)
        {
            for (int i = 1; i <= 8; i++)
            {
                robots[i].RemoveAllBuff();
            }
            for (int i = 11; i <= 18; i++)
            {
                robots[i].RemoveAllBuff();
            }
        }
        else if (robotid == 102)
        {
            for (int i = 1; i <= 8; i++)
            {
                robots[i].RemoveAllBuff();
            }
        }
        else if (robotid == 103)
        {
            for (int i = 11; i <= 18; i++)
            {
                robots[i].RemoveAllBuff();
            }
        }
        else
        {
            robots[robotid].RemoveAllBuff();
        }

        // Buff id 0 makes FitBuffLight return at once, so this call changes no light.
        FitBuffLight(robotid, 0, 3);
    }


    /// <summary>
    /// 查询对应机器人的固件的版本
    /// </summary>
    /// <param name="robotid"></param>
    public void OnQueryRobotInfo(int robotid)
    {
        // 101 sends the query to session 101 with no slot check. Any other id queries its own
        // session only if that slot is filled. Replies come back through OnQueryRobotInfoResult.
        if (robotid == 101)
        {
            PostProto(ProtoDef.QueryInfo, null, 101);
        }
        else
        {
            if (robots[robotid] == null)
                return;

            PostProto(ProtoDef.QueryInfo, null, robotid);
        }
    }

    /// <summary>
    /// 请求机器人
    /// </summary>
    public void OnQueryRobotInfoResult(RecvProtoEvent ev)
    {
        // Logs two independent things from the reply: the robot type from header.robot, then the
        // versions for the module type in header.sender. A type not listed in either switch is
        // simply not logged.
        var header = (ProtoV3Header)ev.header;
        var proto = (QueryRobotInfoResult)ev.proto;

        switch (header.robot.type)
        {
            case (int)ICRARobotIdentityType.Infantry:
                Shell.LogWarning("机器人ID:{0} 机器人类型:步兵", header.robot.id);
                break;
            case (int)ICRARobotIdentityType.Hero:
                Shell.LogWarning("机器人ID:{0} 机器人类型:英雄", header.robot.id);
                break;
            case (int)ICRARobotIdentityType.Engineer:
                Shell.LogWarning("机器人ID:{0} 机器人类型:工程", header.robot.id);
                break;
            case (int)ICRARobotIdentityType.Sentry:
                Shell.LogWarning("机器人ID:{0} 机器人类型:哨兵", header.robot.id);
                break;
            case (int)ICRARobotIdentityType.Aircraft:
                Shell.LogWarning("机器人ID:{0} 机器人类型:飞机", header.robot.id);
                break;
            case (int)ICRARobotIdentityType.Base:
                Shell.LogWarning("机器人ID:{0} 机器人类型:基地", header.robot.id);
                break;
        }

        switch (header.sender.type)
        {
            case (int)ICRAIdentityType.MainController:
                LogRobotInfo("main_controller", proto);
                break;
            case (int)ICRAIdentityType.StrikeSensor:
                LogRobotInfo("strike_sensor", proto);
                break;
            case (int)ICRAIdentityType.SpeedChecker:
                LogRobotInfo("sreed_checker", proto);
                break;
            case (int)ICRAIdentityType.RFID:
                LogRobotInfo("rfid", proto);
                break;
            case (int)ICRAIdentityType.BloodBar:
                LogRobotInfo("blood_bar", proto);
                break;
            case (int)ICRAIdentityType.GC0308Camera:
                LogRobotInfo("camera", proto);
                break;
            case (int)ICRAIdentityType.VideoTransfer:
                LogRobotInfo("video_transfer", proto);
                break;
            case (int)ICRAIdentityType.WifiLink:
                LogRobotInfo("wireless_link", proto);
                break;
            case (int)ICRAIdentityType.MotorDriver:
                LogRobotInfo("motor_driver", proto);
                break;
            case (int)ICRAIdentityType.RobotController:
                LogRobotInfo("robot_control", proto);
                break;
            case (int)ICRAIdentityType.BloodPool:
                LogRobotInfo("blood_pool", proto);
                break;
            case (int)ICRAIdentityType.PenaltyCard:
                LogRobotInfo("trap", proto);
                break;
            case (int)ICRAIdentityType.AircraftTriggerControl:
                LogRobotInfo("aircraft_trigger", proto);
                break;
            case (int)ICRAIdentityType.UWB:
                LogRobotInfo("uwb", proto);
                break;
        }
    }

    /// <summary>
    /// Splits each version value into bytes with BitConverter and prints them in hex, highest index
    /// first. On a little-endian host, 0x01020304 prints as 1.2.3.4. Only the loader line carries
    /// the module label.
    /// </summary>
    void LogRobotInfo(string str, QueryRobotInfoResult ack)
    {
        byte[] loader_version = BitConverter.GetBytes(ack.loader_version);
        byte[] app_version = BitConverter.GetBytes(ack.app_version);

        Shell.LogInfo("Loader Version:{0} {1:X}.{2:X}.{3:X}.{4:X}", str, loader_version[3], loader_version[2], loader_version[1], loader_version[0]);
        Shell.LogInfo("Ack App Version:{0:X}.{1:X}.{2:X}.{3:X}", app_version[3], app_version[2], app_version[1], app_version[0]);
    }
}
