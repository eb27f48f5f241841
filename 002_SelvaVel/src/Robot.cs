/*
 * Runs the per-tick rules for one robot on top of a shared RobotData record that DataManager keeps
 * by id, so the record outlives any single Robot object. Update runs the upgrade timer, session
 * check, state-machine refresh, offline timer and ID-conflict timer, in that order. The damage
 * entry points (hit, crash, server kill, Wi-Fi timeout) share one pipeline: base damage, then each
 * buff slot's CalculateDamage, then ChangeBlood, then Proc_OnDeath, then Proc_HitRecord. Buffs sit
 * in eight fixed slots. Experience flows through AddExp into Proc_OnUpgrade, which reloads
 * per-level stats from RobotsConfig.
 */
using System;

/// <summary>
/// 单个机器人数据逻辑
/// 
/// </summary>
public class Robot : GameServiceObject
{
    public DataManager m_data;
    private RobotManager m_rbMgr;
    public RobotData m_rdata;
    public BuffModule buffModule;
    public ControlModule controlModule;
    public DeviceModule deviceModule;
    public OverLimitModule overlimitModule;
    public WifiModule wifiModule;
    /// <summary>
    /// Fixed capacity of eight; a null entry is a free slot, and every lookup below skips nulls and
    /// stops at the first match.
    /// </summary>
    public BattleRobotBuff[] buffSlots = new BattleRobotBuff[8];
    private float m_uprgadeTime = 0f;
    /// <summary>
    /// Accumulates whether or not the robot is connected, and this class zeroes it only when
    /// CheckSessionTime kicks.
    /// </summary>
    public float m_sessionTime = 0.0f;
    /// <summary>
    /// Counts disconnected-but-joined time during battle; it is zeroed only when the 20-second
    /// limit fires, not on reconnect.
    /// </summary>
    public float robotOfflineTime = 0.0f;
    public float m_time = 0.0f;
    private float m_idConflictTime = 0.0f;

    /// <summary>
    /// Looks up the record by id and creates it only if that slot is empty, so a second Robot built
    /// with the same id (as Resurgence does) takes over the existing RobotData and its state
    /// machine. Only rtsData, byAttackTotal and murderId are reset here.
    /// </summary>
    public Robot(int id,int type,int level) : base()
    {
        //初始化
        m_data = DataManager.Instance;
        m_rbMgr = RobotManager.Instance;
        if (m_data.robots[id] == null)
        {
            m_data.robots[id] = new RobotData();
        }

        m_rdata = m_data.robots[id];
        m_rdata.id = id;
        // userid is always set equal to id, and the rest of the class indexes managers and events
        // by userid.
        m_rdata.userid = id;
        m_rdata.type = type;
        m_rdata.level = level;

        this.buffModule = new BuffModule(this);
        this.controlModule = new ControlModule(this);
        this.deviceModule = new DeviceModule(this);
        this.overlimitModule = new OverLimitModule(this);
        this.wifiModule = new WifiModule(this);
       
        if (m_rdata.m_robotStateMachine == null) m_rdata.m_robotStateMachine = new RobotStatusMachine(m_rdata);
        m_rdata.rtsData = new RTSData();
        m_rdata.byAttackTotal = 0;
        m_rdata.murderId = 0;

    }

    /// <summary>
    /// The order matters: UpdateRobotMachine rewrites the survival flag from curhp, so any path
    /// that drops hp to zero must have run Proc_OnDeath before this point, or Proc_OnDeath would
    /// later see SURVIVALSTATE already false and do nothing.
    /// </summary>
    public override void Update()
    {
        CheckUpgrade();
        CheckSessionTime();
        UpdateRobotMachine();
        CheckRobotOfflineTime();
        CheckIDConflict();
    }

    /// <summary>
    /// Buffs are destroyed before the modules that were given this robot in the constructor.
    /// </summary>
    public override void OnDestroy()
    {
        RemoveAllBuff();
        if (this.buffModule != null) Destroy(this.buffModule);
        if (this.controlModule != null) Destroy(this.controlModule);
        if (this.deviceModule != null) Destroy(this.deviceModule);
        if (this.overlimitModule != null) Destroy(this.overlimitModule);
        if (this.wifiModule != null) Destroy(this.wifiModule);
    }

    /// <summary>
    /// Once at least 2 seconds have accumulated and the state machine reports a connection, the
    /// robot is kicked and the counter zeroed. For example, 2.1 s accumulated while connected gives
    /// a kick on this tick.
    /// </summary>
    private void CheckSessionTime()
    {
        m_sessionTime += GameService.deltaTime;
        if (m_sessionTime >= 2f && m_rdata.m_robotStateMachine.CONNCETSTATE)
        {
            m_sessionTime = 0;
            Kick();
        }
    }

    /// <summary>
    /// Applies only in BATTLE or BATTLE_CONFIRM. After 20 seconds offline while still joined, the
    /// robot is killed through Proc_WifiOfflineOverTime.
    /// </summary>
    private void CheckRobotOfflineTime()
    {
        if (m_data.progress != GameProgressType.BATTLE && m_data.progress != GameProgressType.BATTLE_CONFIRM) return;
        if (!m_rdata.m_robotStateMachine.CONNCETSTATE && m_rdata.m_robotStateMachine.JOINSTATE)
        {
            robotOfflineTime += GameService.deltaTime;
            if (robotOfflineTime >= 20f)
            {
                robotOfflineTime = 0;
                Proc_WifiOfflineOverTime();
            }
        }
    }

    /// <summary>
    /// Pushes four derived flags into the state machine each tick: alive when curhp &gt; 0, modules
    /// online, battery low (CheckBattery currently returns false), and Wi-Fi weak.
    /// </summary>
    private void UpdateRobotMachine()
    {
        //死亡变存活
        if (m_rdata.curhp <= 0) m_rdata.m_robotStateMachine.SetRobotSurvivalState(false);
        else m_rdata.m_robotStateMachine.SetRobotSurvivalState(true);

        //所有模块状态
        var state = CheckModulesOnline();
        m_rdata.m_robotStateMachine.SetRobotModuleOnline(state);

        //电量低状态切换
        state = CheckBattery();
        m_rdata.m_robotStateMachine.SetRobotBatteryLow(state);

        //信号弱状态切换
        state = CheckWifiWeak();
        m_rdata.m_robotStateMachine.SetRobotWifiWeak(state);
    }

    private bool CheckModulesOnline()
    {
        // Short-circuit AND: the first offline module group stops the remaining checks.
        var online = CheckStrikes() && CheckShooters() && CheckRFIDs() && CheckUWB() && CheckCamera();
        return online;
    }

    private bool CheckStrikes()
    {
        var state = true;
        var armorOnLine = 0;
        for (int i = 0; i < m_rdata.amorNum; i++)
        {
            if (m_rdata.amorOnline[i]) armorOnLine += 1;
        }

        // The robot's plates are its first amorNum flags, as the offline penalty reads them; any
        // of them offline marks the modules offline.
        if (armorOnLine < m_rdata.amorNum)
        {
            state = false;
        }
        return state;
    }

    private bool CheckShooters()
    {
        var state = true;
        // A shooter type is required to be online only if the robot has at least one of it; with a
        // count of zero its online flag is ignored.
        if(m_rdata.smallShooterNum > 0 && !m_rdata.smallShooterOnline)
        {
            state = false;
        }
        if(m_rdata.bigShooterNum > 0 && !m_rdata.bigShooterOnline)
        {
            state = false;
        }
        return state;
    }

    private bool CheckRFIDs()
    {
        var state = true;
        var rfidOnline = 0;
        // At most two RFID flags are counted, so an rfidNum of 3 or more can never be satisfied.
        if (m_rdata.rfid0) rfidOnline += 1;
        if (m_rdata.rfid1) rfidOnline += 1;
        if (rfidOnline < m_rdata.rfidNum)
        {
            state = false;
        }
        return state;
    }

    private bool CheckUWB()
    {
        var state = true;
        var uwbOnline = 0;
        if (m_rdata.uwb) uwbOnline += 1;
        // With uwbNum of 0 the check passes regardless of the flag; with 1 it needs uwb set.
        if (uwbOnline < m_rdata.uwbNum)
        {
            state = false;
        }
        return state;
    }

    private bool CheckCamera()
    {
        var state = true;
        var camOnline = 0;
        if (m_rdata.camera) camOnline += 1;
        // Compares against cameraTxNum; with a value above 1 the single camera flag can never
        // satisfy it.
        if(camOnline < m_rdata.cameraTxNum)
        {
            state = false;
        }
        return state;
    }

    private bool CheckBattery()
    {
        var state = false;
        return state;
    }

    private bool CheckWifiWeak()
    {
        var state = false;
        // Strictly below the limit counts as weak: an rssi of 22 sets weak, 23 does not.
        Byte wifiRssiLimit = 23;

        if(m_rdata.rssi < wifiRssiLimit)
        {
            state = true;
        }
        return state;
    }

    public int GetRobotType()
    {
        return m_rdata.type;
    }

    public void Kick()
    {
        // Asks the Gate service to drop the session, then marks the state machine disconnected
        // locally without waiting for a reply.
        RemoveRobotSessionEvent e = new RemoveRobotSessionEvent(m_rdata.userid);
        PostEvent(ServiceID.Gate, e);

        m_rdata.m_robotStateMachine.SetConnectionState(false);
        Shell.LogInfo("Robot " + m_rdata.userid + "  has Offline");
    }

    public void AddBuff(BattleRobotBuff buff)
    {
        // A buff takes the first free slot of eight. When all are full it is logged and destroyed,
        // so it never acts.
        for(int i= 0; i < buffSlots.Length; i++)
        {
            if(buffSlots[i] == null)
            {
                buffSlots[i] = buff;
                return;
            }
        }
        Shell.LogError("BUFF过多,BUFF槽溢出");
        ServiceObject.Destroy(buff);
    }

    //删除对应
    public void RemoveBuff(BattleRobotBuff buff)
    {
        // Matches by reference and clears only the first matching slot.
        var index = -1;
        for (int i = 0; i < buffSlots.Length; i++)
        {
            if (buffSlots[i] == buff)
            {
                index = i;
                break;
            }
        }
        if (index == -1) return;
        ServiceObject.Destroy(buffSlots[index]);
        buffSlots[index] = null;
    }

    public void RemoveBuffByID(int buffid)
    {
        // Removes only the first slot with this buffid; other buffs with the same id stay.
        var index = -1;
        for (int i = 0; i < buffSlots.Length; i++)
        {
            if (buffSlots[i] == null) continue;
            if (buffSlots[i].buffid == buffid)
            {
                index = i;
                break;
            }
        }
        if (index == -1) return;
        ServiceObject.Destroy(buffSlots[index]);
        buffSlots[index] = null;
    }

    public void RemoveBuffByKey(String buffKey)
    {
        // Removes only the first slot whose key matches; later duplicates stay.
        var index = -1;
        for (int i = 0; i < buffSlots.Length; i++)
        {
            if (buffSlots[i] == null) continue;
            if (buffSlots[i].buffKey == buffKey)
            {
                index = i;
                break;
            }
        }
        if (index == -1) return;
        ServiceObject.Destroy(buffSlots[index]);
        buffSlots[index] = null;
    }

    //删除所有
    public void RemoveAllBuff()
    {
        // Called on death and on destroy, and empties all eight slots whether or not they are
        // occupied.
        for (int i = 0; i < buffSlots.Length; i++)
        {
            ServiceObject.Destroy(buffSlots[i]);
            buffSlots[i] = null;
        }
    }

    public void ResetBuffCD(String buffkey)
    {
        // Only the first buff with this key has its timer reset.
        foreach(BattleRobotBuff buff in buffSlots)
        {
            if(buff == null)
            {
                continue;
            }
            if(buff.buffKey == buffkey)
            {
                buff.ResetTime();
                break;
            }
        }

    }

    public bool CheckBuff(String buffkey)
    {
        bool r= false;
        foreach(BattleRobotBuff buff in buffSlots)
        {
            if (buff == null)
            {
                continue;
            }
            if(buff.buffKey == buffkey)
            {
                r = true;
                break;
            }
        }
        return r;
    }

    /// <summary>
    /// Clamps the new hp to the range 0 to fixHp and returns the change actually applied, not the
    /// requested one. For example, with curhp 100, fixHp 200 and val -150, hp becomes 0 and the
    /// return is -100. With val +150, hp caps at 200 and the return is +100. Only a negative result
    /// is logged and passed to OnWound.
    /// </summary>
    public int ChangeBlood(int val, int hpChangeType, int pram = 0)
    {
        int hpMinus = 0;
        int hp_before = m_rdata.curhp;
        int hp = m_rdata.curhp;
        hp += val;
        if (hp > m_rdata.fixHp)
            hp = m_rdata.fixHp;
        else if (hp < 0)
            hp = 0;
        m_rdata.curhp = hp;

        hpMinus = hp - hp_before;
        if (hpMinus < 0)
        {
            OnWound(hpMinus, hpChangeType);
            Shell.LogInfo("Robot[{0}] 扣血值:{1} 扣血类型:{2} 装甲id:{3}", m_rdata.id, hpMinus, HpChangeType.HpChangeDescription[hpChangeType],pram);
        }
        return hpMinus;
    }

    //被攻击时记录受伤记录
    public virtual void OnWound(int val, int hpChangeType)
    {
        // Every loss goes to rtsData, but only bullet, gun and golf hits add to byAttackTotal,
        // which is kept as a positive total through Math.Abs.
        m_rdata.rtsData.StatisticData(val, hpChangeType);
        if (hpChangeType == HpChangeType.HIT_BULLET || hpChangeType == HpChangeType.HIT_GUN || hpChangeType == HpChangeType.HIT_GOLF)
        {
            m_rdata.byAttackTotal += Math.Abs(val);
        }
    }

    public virtual void Proc_OnHit(int hittype, int amornumber)
    {
        // A robot already at zero hp takes no further hits, so no notify or record is sent for it.
        if (m_rdata.curhp <= 0) return;
        // check basic hitVal
        int hitVal = 0;
        // Base damage is stored as a negative number. A hit type not listed leaves it at 0, but it
        // still passes through the buffs, the notify and the death check.
        if (hittype == HpChangeType.HIT_GOLF) hitVal = -m_rdata.hurtGolf;
        else if (hittype == HpChangeType.HIT_GUN) hitVal = -m_rdata.hurtGolf;
        else if (hittype == HpChangeType.HIT_BULLET) hitVal = -m_rdata.hurtBullet;
        else if (hittype == HpChangeType.HIT_CRASH) hitVal = -m_rdata.hurtCrash;

        // check robot buff
        foreach (BattleRobotBuff buff in buffSlots)
        {
            if (buff != null)
            {
                // Buffs apply in slot order, and each result is truncated to int before the next
                // buff sees it, so the order of slots can change the final value.
                hitVal = (int)buff.CalculateDamage(hitVal);
            }
        }

        // check robot hp
        hitVal = ChangeBlood(hitVal, hittype, amornumber);

        HitNotify hitNotify = new HitNotify();
        // Id, armor number and hit type are narrowed to byte for the client message.
        hitNotify.robotId = (byte)m_rdata.userid;
        hitNotify.armorNumber = (byte)amornumber;
        hitNotify.onHitType = (byte)hittype;
        // Sent to all clients even when the buffs reduced the damage to zero.
        PostProto(ProtoDef.HitNotify, hitNotify, UserID.CLIENTS_ALL);

        // check death
        var isDeath = Proc_OnDeath(hittype);

        //record
        Proc_HitRecord(amornumber, hitVal, hittype, isDeath);
    }

    //碰撞事件
    public virtual void Proc_OnCrash()
    {
        // Same pipeline as Proc_OnHit but without a client notify; the record uses -1 as the armor
        // direction.
        if (m_rdata.curhp <= 0) return;
        // check basic hitVal
        int hitVal = -m_rdata.hurtCrash;
        //check robot buff
        foreach (BattleRobotBuff buff in buffSlots)
        {
            if (buff != null)
            {
                hitVal = (int)buff.CalculateDamage(hitVal);
            }
        }

        // check hp
        hitVal = ChangeBlood(hitVal, HpChangeType.HIT_CRASH, 0);

        var isDeath = Proc_OnDeath(HpChangeType.HIT_CRASH);

        // record 
        Proc_HitRecord(-1, hitVal, HpChangeType.HIT_CRASH, isDeath);
    }

    //后台杀死
    public virtual void Proc_ServerKill()
    {
        // Deals the full fixHp without consulting buffs or the current hp, so ChangeBlood always
        // clamps hp to 0 and returns minus the remaining hp.
        int hitVal =  -m_rdata.fixHp;
        hitVal = ChangeBlood(hitVal, HpChangeType.SERVER_KILL, 0);
        var isDeath = Proc_OnDeath(HpChangeType.SERVER_KILL);

        // record 
        Proc_HitRecord(-1, hitVal, HpChangeType.SERVER_KILL, isDeath);

    }

    public virtual void Proc_WifiOfflineOverTime()
    {
        // Also deals full fixHp and bypasses buffs; it is reached from CheckRobotOfflineTime after
        // 20 seconds offline.
        int hitVal = -m_rdata.fixHp;
        hitVal = ChangeBlood(hitVal, HpChangeType.WIFI_OFFLINE, 0);
        var isDeath = Proc_OnDeath(HpChangeType.WIFI_OFFLINE);

        // record 
        Proc_HitRecord(-1, hitVal, HpChangeType.WIFI_OFFLINE, isDeath);
    }

    public virtual bool Proc_OnDeath(int deathType)
    {
        // Fires once per death: it needs hp at zero and the robot still flagged alive, and it
        // clears that flag itself, so later calls return false until a revival.
        if (m_rdata.curhp > 0 || !m_rdata.m_robotStateMachine.SURVIVALSTATE)
        {
            return false;
        }

        //移除所有BUFF
        RemoveAllBuff();

        // change to death state
        m_rdata.m_robotStateMachine.SetRobotSurvivalState(false);

        // check reborn
        if(m_rdata.curRebornCD != -1 && deathType != HpChangeType.SERVER_KILL)
        {
            RobotManager.Instance.AddBuffInTop(m_rdata.userid, "死亡符");
            m_rdata.m_robotStateMachine.SetSubStateInDeath(RobotDeathType.DeathInterval);
            
        }
        else if (m_rdata.curRebornCD == -1 && deathType != HpChangeType.SERVER_KILL)
        {
            m_rdata.m_robotStateMachine.SetSubStateInDeath(RobotDeathType.DeathInterval);
        }
        else if(deathType == HpChangeType.SERVER_KILL)
        {
            setLightEffect(lightEffect_t.LIGHTEFFECT_ROBOT_PUNISH_DEAD, 1);
            m_rdata.m_robotStateMachine.SetSubStateInDeath(RobotDeathType.DeathByServerKill);
        }

        // checkfirst blood
        if(m_data.progress == GameProgressType.BATTLE)
        {
            // The first-blood flag is global on DataManager, so only the first death of the battle
            // triggers it.
            if(!m_data.firstBlood)
            {
                Proc_OnFirstBlood();
            }
        }

        // check GuardBase
        if (m_data.progress == GameProgressType.BATTLE)
        {
            if (m_rdata.type == RobotType.GUARD)
            {
                Proc_OnGuardBaseDefence();
            }
            
        }

        //post death
        RobotDeathEvent robotDeathEvent = new RobotDeathEvent(m_rdata.userid);
        PostEvent(ServiceID.Game, robotDeathEvent);

        // The reason is stored after the death event is posted.
        m_rdata.deadReason = deathType;
        Shell.LogError("Robot[{0}]死亡,原因：{1}", m_rdata.userid, HpChangeType.HpChangeDescription[deathType]);
        return true;
    }

    //hp移动记录
    public virtual void Proc_HitRecord(int amornumber, int hitVal, int hitType, bool bDeath)
    {
        // Only losses during BATTLE are recorded; heals, zero changes and anything outside battle
        // are dropped.
        if (m_data.progress != GameProgressType.BATTLE) return;
        if (hitVal >= 0) return;
        HPChangedRecordEvent recordEvent = null;
        if (bDeath)
        {
            // A death record replaces the plain hp record for the hit that killed, so a lethal hit
            // produces one event, not two.
            recordEvent = new RecordDeathEvent(m_rdata.userid);
        }
        else
        {
            recordEvent = new RecordHpEvent(m_rdata.userid);
        }
        recordEvent.gameID = m_data.game_id;
        recordEvent.hpchangeType = hitType;
        recordEvent.hpchange = hitVal;
        recordEvent.hpChangeTime = m_data.passTime;
        // dir is the armor number for hits and -1 for crash, server kill and Wi-Fi timeout.
        recordEvent.dir = amornumber;
        GPS gpsData = new GPS();
        gpsData.x = m_rdata.x;
        gpsData.y = m_rdata.y;
        gpsData.z = m_rdata.z;
        gpsData.yaw = m_rdata.compass;
        recordEvent.gps = gpsData;
        PostEvent(ServiceID.Record, recordEvent);
    }

    /// <summary>
    /// 机器人升级
    /// </summary>
    /// 
    public void CheckUpgrade()
    {
        // A dead robot's timer is zeroed, so after revival it needs a full minute again.
        // Subtracting 60 keeps the overshoot; for example, 60.5 s grants curExpAddRate and carries
        // 0.5 s over.
        if (m_data.progress != GameProgressType.BATTLE) return;
        if (m_data.isPaused) return;
        if (m_rdata.curhp <= 0 ) { m_uprgadeTime = 0; return; }
        m_uprgadeTime += GameService.deltaTime;

        if (m_uprgadeTime > 60f)
        {
            m_uprgadeTime -= 60f;
            AddExp(m_rdata.curExpAddRate);
        }
    }

    public void AddExp(float _exp)
    {
        // Only infantry and hero robots gain experience; for any other type the amount is
        // discarded before Proc_OnUpgrade.
        if (m_rdata.type != RobotType.INFANTRY && m_rdata.type != RobotType.HERO) return;
        m_rdata.curExp += _exp;
        Proc_OnUpgrade();
    }

    /// <summary>
    /// Awards the victim robot's expOffer to this robot.
    /// </summary>
    public void AddExp(Robot robot)
    {
        float exp = 0f;
        exp = robot.m_rdata.expOffer;
        AddExp(exp);
    }

    /// <summary>
    /// 升级
    /// </summary>
    /// 
    public void Proc_OnUpgrade()
    {
        // A negative requirement marks no further levels, so experience is discarded. The loop
        // also stops when the requirement is 0, which keeps it from running forever.
        if(m_rdata.fixExpUpgradeNeed < 0)
        {
            m_rdata.curExp = 0; return;
        }
        if (m_rdata.curExp < m_rdata.fixExpUpgradeNeed) return;
        // Can gain several levels in one call. Example: need 100, curExp 250, next level needs
        // 150: the level rises, curExp becomes 150, need becomes 150; the level rises again and
        // curExp becomes 0.
        while(m_rdata.curExp >= m_rdata.fixExpUpgradeNeed && m_rdata.fixExpUpgradeNeed > 0)
        {
            m_rdata.level++;
            m_rdata.curExp -= m_rdata.fixExpUpgradeNeed;
            if (m_rdata.type == RobotType.INFANTRY)
            {
                RobotDataConfigItem infantaryRobot = RobotsConfig.GetInfantaryRobotDataConfig(m_rdata.level);
                m_rdata.fixExpUpgradeNeed = infantaryRobot.upgradeExp;
                m_rdata.expOffer = infantaryRobot.beKilledExp;
                // Current hp moves by the change in max hp, so damage already taken is kept. For
                // example, curhp 80 of 100 with a new max of 150 becomes 130 of 150.
                m_rdata.curhp += infantaryRobot.robotHP - m_rdata.fixHp;
                m_rdata.fixHp = infantaryRobot.robotHP;
                m_rdata.fixPower = infantaryRobot.fixedPower;
                m_rdata.fixSmallSpeed = infantaryRobot.fireSpeedSmallMuzzle;
                m_rdata.fixSmallHeatEnergy = (int)infantaryRobot.kineticEnergySmallMuzzle;
                m_rdata.fixSmallHeatEnergyCoolRate = infantaryRobot.coolDownSmallMuzzle;
                m_rdata.fixExpAddRate = infantaryRobot.addExpPerMin;
                m_rdata.fixRebornCD = infantaryRobot.resurgenceDuration;
                // Both the fixed and current reborn CD are reloaded, which overwrites any
                // countdown in progress.
                m_rdata.curRebornCD = infantaryRobot.resurgenceDuration;
                m_rdata.fixBigSpeed = infantaryRobot.fireSpeedBigMuzzle;
                m_rdata.fixBigHeatEnergy = (int)infantaryRobot.kineticEnergyBigMuzzle;
                m_rdata.fixBigHeatEnergyCoolRate =  infantaryRobot.coolDownBigMuzzle;
            }
            else if (m_rdata.type == RobotType.HERO)
            {
                var heroItem = RobotsConfig.GetHeroRobotDataConfig(m_rdata.level);
                m_rdata.fixPower = heroItem.fixedPower;
                m_rdata.fixExpUpgradeNeed = heroItem.upgradeExp;
                m_rdata.expOffer = heroItem.beKilledExp;
                m_rdata.curhp += heroItem.robotHP - m_rdata.fixHp;
                m_rdata.fixHp = heroItem.robotHP;
                m_rdata.fixSmallSpeed = heroItem.fireSpeedSmallMuzzle;
                m_rdata.fixSmallHeatEnergy = (int)heroItem.kineticEnergySmallMuzzle;
                m_rdata.fixSmallHeatEnergyCoolRate =  heroItem.coolDownSmallMuzzle;
                m_rdata.fixBigSpeed = heroItem.fireSpeedBigMuzzle;
                m_rdata.fixBigHeatEnergy = (int)heroItem.kineticEnergyBigMuzzle;
                m_rdata.fixBigHeatEnergyCoolRate =  heroItem.coolDownBigMuzzle;
                m_rdata.fixExpAddRate = heroItem.addExpPerMin;
                m_rdata.fixRebornCD = heroItem.resurgenceDuration;
                m_rdata.curRebornCD = heroItem.resurgenceDuration;
            }
        }
        // final level
        if(m_rdata.level == 3)
        {
            m_rdata.curExp = 0;
        }
        //有降低冷却符的情况下，不会清空冷却符带来的变化
        foreach (BattleRobotBuff buff in buffSlots)
        {
            if(buff == null)
            {
                continue;
            }
            // After the level stats are reloaded, the current cool rates are multiplied by param1
            // once for each active AccCoolRatePCTBuff, so two such buffs apply the factor twice.
            if(buff.GetType() == typeof(AccCoolRatePCTBuff))
            {
                BuffConfigItem buffConfig = BuffConfig.GetBuffItemByBuffId(buff.buffid);
                m_rdata.curBigHeatEnergyCoolRate *= buffConfig.param1;
                m_rdata.curSmallHeatEnergyCoolRate *= buffConfig.param1;
            }
            else
            {
                continue;
            }
        }
        // Every level change is pushed to all clients in one sync after the loop.
        ServerClientManager.Instance.SendServerBaseSyncData(UserID.CLIENTS_ALL);
    }

    public void Proc_OnFirstBlood()
    {
        m_data.firstBlood = true;
        // The robot id is narrowed to byte for both the stored value and the message.
        m_data.firstDeath_robotID = (byte)m_rdata.id;
        first_blood firstBlood = new first_blood();
        firstBlood.diedRobotID = (byte)m_rdata.id;
        PostProto(ProtoDef.FirstBlood, firstBlood, UserID.CLIENTS_ALL);
    }

    public void Proc_OnGuardBaseDefence()
    {
        var blueGuardBaseId = -1;
        var redGuardBaseId = -1;

        // Ids 1–7 map to robot 8 and ids 11–17 map to robot 18; any other id leaves both at -1 and
        // nothing is removed.
        if (m_rdata.id >= 1 && m_rdata.id < 8)
        {
            blueGuardBaseId = 8;
        }
        else if (m_rdata.id >= 11 && m_rdata.id < 18)
        {
            redGuardBaseId = 18;
        }
        if(blueGuardBaseId > 0)
        {
            RobotManager.Instance.RemoveBuffInTop(blueGuardBaseId, "有哨兵基地减伤符");
        }
        else if(redGuardBaseId > 0)
        {
            RobotManager.Instance.RemoveBuffInTop(redGuardBaseId, "有哨兵基地减伤符");
        }
    }

    public void setLightEffect(lightEffect_t effect_T,int status)
    {
       // Only status 1 sets the bit; any other value, including 0, clears it. Other bits in the
       // mask are left unchanged.
       if(status == 1)
        {
            m_rdata.lightEffectMask = m_rdata.lightEffectMask | (uint)effect_T;
        }
        else
        {
            m_rdata.lightEffectMask = m_rdata.lightEffectMask & ~(uint)effect_T;
        }
    }
    /// <summary>
    /// A buffID of 0 is ignored. Otherwise the case is chosen from the configured buffType's name,
    /// so renaming a buff type silently stops its light effect. Types not listed leave the mask
    /// unchanged.
    /// </summary>
    public void JudgeLightEffect(int buffID,int _excute)
    {
        if (buffID == 0) return;

       
        switch (BuffConfig.GetBuffItemByBuffId(buffID).buffType.ToString())
        {
            case "AddHPContValBuff":
                setLightEffect(lightEffect_t.LIGHTEFFECT_BEGAIN_BUFF, _excute);
                break;
            case "SubADPCTBuff":
            // Two buff types share the defence light, so removing one clears the bit even if the
            // other is still active.
            case "AccCoolRatePCTBuff":
                setLightEffect(lightEffect_t.LIGHTEFFECT_DEFENCE_BUFF, _excute);
                break;
            case "IncincibleBuff":
                setLightEffect(lightEffect_t.LIGHTEFFECT_GOD_MODE, _excute);
                break;

            case "BigRuneBuff":
                setLightEffect(lightEffect_t.LIGHTEFFECT_ATTACK_BUFF1, _excute);
                break;
        }
    }

    public void Resurgence()
    {
        // Only a robot flagged dead can revive.
        if (m_rdata.m_robotStateMachine.SURVIVALSTATE) return;
        // Saved because the new Robot's constructor zeroes byAttackTotal on the shared RobotData.
        var curexp = m_rdata.curExp;
        var byAttackNum = m_rdata.byAttackTotal;
        // The replacement is built with the same id, so it takes over this robot's RobotData and
        // state machine, and then replaces this object in the manager's table.
        m_rbMgr.robots[m_rdata.userid] = RobotFactory.CreateRobot(m_rdata.id, m_rdata.type, m_rdata.level);
        var newRobot = m_rbMgr.robots[m_rdata.userid];
        // Revives at 20% of max hp, truncated: a fixHp of 200 gives 40, a fixHp of 199 gives 39.
        newRobot.m_rdata.curhp = (int)(newRobot.m_rdata.fixHp * 0.2);
        newRobot.m_rdata.curExp = curexp;
        newRobot.m_rdata.byAttackTotal = byAttackNum;

        // The invincible buff is added before this object is destroyed, and the death buff is
        // removed afterwards, both by userid.
        m_rbMgr.AddBuffInTop(m_rdata.userid, "无敌符");
        Destroy(this);
        RobotManager.Instance.RemoveBuffInTop(m_rdata.userid, "死亡符");
    }
    /// <summary>
    /// 检查IDconflict的状态，2秒内如果有通讯，则会持续conflict状态，如果没收到通讯包，则恢复共存状态
    /// </summary>
    private void CheckIDConflict()
    {
        if (m_rdata.m_robotStateMachine.IDCONFLICT)
        {
            // The timer is zeroed only when it reaches 2 seconds and clears the conflict flag.
            m_idConflictTime += GameService.deltaTime;
            if (m_idConflictTime >= 2f)
            {
                m_rdata.m_robotStateMachine.SetRobotIdConflict(false);
                m_idConflictTime = 0.0f;
            }
        }
    }
}
