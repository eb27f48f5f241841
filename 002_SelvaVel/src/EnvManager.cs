/// <summary>
/// Singleton hub for the field devices. Start creates two runes (22, 23), two magazines (26, 27),
/// two fire points (28, 29), two time counters (30, 31) and two robot bases (8, 18), and registers
/// handlers for their uplink protocols. Each handler routes a message by userid and copies its
/// fields into the matching object; rune messages and magazine status also mark the device online
/// and zero its offline timer. Update expires any device not heard from for over 3 seconds, then
/// runs four sync methods that each post a two-entry status snapshot about once a second.
/// </summary>
public class EnvManager:GameServiceObject
{
    public AttackRune AttackRune1;
    public AttackRune AttackRune2;

    public MagazineEnv magazine1;
    public MagazineEnv magazine2;

    public FirePointEnv firePoint1;
    public FirePointEnv firePoint2;

    /// <summary>
    /// Per-sync accumulators: each sync fires when its timer passes 1 second and subtracts 1,
    /// keeping the remainder.
    /// </summary>
    public float runeTimer = 0;
    public float magazineTimer = 0;
    public float firePointTimer = 0;
    public float baseRobotDevTimer = 0;

    public TimeCounterEnv timeCount1;
    public TimeCounterEnv timeCount2;

    public BaseRobotDevice baseRoboDev1;
    public BaseRobotDevice baseRoboDev2;

    /// <summary>
    /// Seconds since each device's last message; they advance only while that device is flagged
    /// online, and the rune and magazine handlers zero them.
    /// </summary>
    public float rune1OfflineTimer;
    public float rune2OfflineTimer;

    public float firePoint1OfflineTimer;
    public float firePoint2OfflineTimer;

    public float mazagine1OfflineTimer;
    public float mazagine2OfflineTimer;

    static EnvManager m_instance;
    /// <summary>
    /// Created lazily on first access; the rune state constructors reach the manager through this
    /// property.
    /// </summary>
    public static EnvManager Instance
    {
        get
        {
            if(m_instance == null)
            {
                m_instance = new EnvManager();
            }
            return m_instance;
        }
    }
    /// <summary>
    /// Must run before Update, because the watchdog and sync methods dereference the devices
    /// created here.
    /// </summary>
    public override void Start()
    {
        // 增加子弹舱、能量机关和机器人基地的监听
        AddEvent(ProtoDef.MagazineReq, OnMagazineReq);
        AddEvent(ProtoDef.MagazineStatusReq, OnMagazineStatusReq);
        AddEvent(ProtoDef.BigAttackBuffReq, OnBigAttackBuffReq);
        AddEvent(ProtoDef.BigAttackHeartBeat, OnBigAttackHeartBeat);
        AddEvent(ProtoDef.BaseRobotDevReq, OnBaseRobotDevReq);
        AddEvent(ProtoDef.BigAttackBuffHitReq, OnBigAttackBuffHitReq);

        // Rune userIDs 22 and 23 give achievedTeamID 1 and 2; each rune is linked to the other
        // through SetAnotherBigAttackRune.
        AttackRune1 = new AttackRune(22);
        AttackRune2 = new AttackRune(23);

        AttackRune1.SetAnotherBigAttackRune(AttackRune2);
        AttackRune2.SetAnotherBigAttackRune(AttackRune1);
        
        AttackRune1.round = 0;
        AttackRune2.round = 0;

        magazine1 = new MagazineEnv(26);
        magazine2 = new MagazineEnv(27);

        firePoint1 = new FirePointEnv(28);
        firePoint2 = new FirePointEnv(29);

        timeCount1 = new TimeCounterEnv(30);
        timeCount2 = new TimeCounterEnv(31);

        // Base devices 8 and 18 read robots[7] and robots[17] in their own Update.
        baseRoboDev1 = new BaseRobotDevice(8);
        baseRoboDev2 = new BaseRobotDevice(18);

    }

    public override void Update()
    {
        // With 0.1 s frames, a rune last heard at time 0 goes offline in the frame its timer
        // reaches about 3.1 s. A heartbeat or buff message in between zeroes the timer.
        if(AttackRune1.online==1)
        {
            rune1OfflineTimer += Shell.deltaTime;
            if(rune1OfflineTimer>3)
            {
                AttackRune1.online = 0;
            }
        }

        if(AttackRune2.online==1)
        {
            rune2OfflineTimer += Shell.deltaTime;
            if(rune2OfflineTimer>3)
            {
                AttackRune2.online = 0;
            }
        }


        if(magazine1.online==1)
        {
            mazagine1OfflineTimer += Shell.deltaTime;
            if (mazagine1OfflineTimer>3)
            {
                magazine1.online = 0;
                // Going offline also clears the magazine's error codes, so old fault codes are not
                // published afterwards.
                magazine1.priErrorCode = 0;
                magazine1.subErrorCode = 0;
            }
        }

        if (magazine2.online == 1)
        {
            mazagine2OfflineTimer += Shell.deltaTime;
            if (mazagine2OfflineTimer > 3)
            {
                magazine2.online = 0;
                magazine2.priErrorCode = 0;
                magazine2.subErrorCode = 0;
            }
        }

        // Fire points use the same 3-second expiry as runes, without clearing errorCode.
        if(firePoint1.online==1)
        {
            firePoint1OfflineTimer += Shell.deltaTime;
            if(firePoint1OfflineTimer>3)
            {
                firePoint1.online = 0;
            }
        }

        if(firePoint2.online==1)
        {
            firePoint2OfflineTimer += Shell.deltaTime;
            if(firePoint2OfflineTimer>3)
            {
                firePoint2.online = 0;
            }
        }

        // The sync methods run after the watchdog, so a device expired this frame is already
        // reported offline.
        SyncRuneStatus();
        SyncMagazineStatus();   // 同步子弹仓
        SyncFirePointStatus();  // 同步火力点口包
        SyncBaseRobotDevStatus(); //同步机器人基地状态
    }

    #region Sync
    public void SyncRuneStatus()
    {
        // Every rune state constructor also calls this method, so each state change advances
        // runeTimer by an extra deltaTime and can bring a snapshot forward.
        runeTimer += Shell.deltaTime;

        if(runeTimer>1)
        {
            // Subtracting 1 rather than zeroing keeps the overshoot: a timer at 1.05 sends and
            // carries 0.05.
            runeTimer--;

            AttackRuneStatusSyncData proto;
            proto = new AttackRuneStatusSyncData();
            proto.attackRuneStatus = new AttackRuneStatus[2];

            proto.attackRuneStatus[0] = new AttackRuneStatus();
            // Entry 0 is rune 22 and entry 1 is rune 23; status is the logicState code 0–7, not
            // the remoteState sent to the device.
            proto.attackRuneStatus[0].status = AttackRune1.curState.logicState;
            proto.attackRuneStatus[0].online = AttackRune1.online;
            proto.attackRuneStatus[0].teamid = (byte)AttackRune1.achievedTeamID;
            // round and achievedTeamID are narrowed to byte; team ids are 1 and 2 here.
            proto.attackRuneStatus[0].round = (byte)AttackRune1.round;

            proto.attackRuneStatus[1] = new AttackRuneStatus();
            proto.attackRuneStatus[1].status = AttackRune2.curState.logicState;
            proto.attackRuneStatus[1].online = AttackRune2.online;
            proto.attackRuneStatus[1].teamid = (byte)AttackRune2.achievedTeamID;
            proto.attackRuneStatus[1].round = (byte)AttackRune2.round;

            PostProto(ProtoDef.RuneSyncAck, proto, 105);
        }
    }

   // 子弹仓数据发送
    public void SyncMagazineStatus()
    {
        magazineTimer += Shell.deltaTime;

        if(magazineTimer > 1)
        {
            magazineTimer--;

            MagazineStatusSyncData proto;
            proto = new MagazineStatusSyncData();
            proto.magazineStatus = new MagazineStatus[2];//2:红蓝双方

            proto.magazineStatus[0] = new MagazineStatus();
            proto.magazineStatus[0].status =(byte)magazine1.status;
            proto.magazineStatus[0].online = magazine1.online;
            // Bullet counts are narrowed to ushort for the message.
            proto.magazineStatus[0].curBullet = (ushort)magazine1.m_CurBullesNumber;
            proto.magazineStatus[0].TotalBullet = (ushort)magazine1.m_TotalBulletsNumber;
            proto.magazineStatus[0].priErrorCode = magazine1.priErrorCode;
            proto.magazineStatus[0].subErrorCode = magazine1.subErrorCode;

            proto.magazineStatus[1] = new MagazineStatus();
            proto.magazineStatus[1].status = (byte)magazine2.status;
            proto.magazineStatus[1].online = magazine2.online;
            proto.magazineStatus[1].curBullet = (ushort)magazine2.m_CurBullesNumber;
            proto.magazineStatus[1].TotalBullet = (ushort)magazine2.m_TotalBulletsNumber;
            proto.magazineStatus[1].priErrorCode = magazine2.priErrorCode;
            proto.magazineStatus[1].subErrorCode = magazine2.subErrorCode;

            PostProto(ProtoDef.MagazineSyncAck, proto, 105);
        }
    }

    // 火力点状态发送
    public void SyncFirePointStatus()
    {
        firePointTimer += Shell.deltaTime;

        if(firePointTimer > 1)
        {
            firePointTimer--;

            FirePointStatusSyncData proto;
            proto = new FirePointStatusSyncData();
            proto.firePointStatus = new FirePointStatus[2];

            proto.firePointStatus[0] = new FirePointStatus();
            proto.firePointStatus[0].status = (byte)firePoint1.status;
            proto.firePointStatus[0].online = firePoint1.online;
            proto.firePointStatus[0].curRobot = firePoint1.robotid;
            proto.firePointStatus[0].currentHp = (ushort)firePoint1.currentHP;
            proto.firePointStatus[0].totalHp = (ushort)firePoint1.totalHP;
            proto.firePointStatus[0].errorCode = firePoint1.errorCode;

            proto.firePointStatus[1] = new FirePointStatus();
            proto.firePointStatus[1].status = (byte)firePoint2.status;
            proto.firePointStatus[1].online = firePoint2.online;
            proto.firePointStatus[1].curRobot = firePoint2.robotid;
            proto.firePointStatus[1].currentHp = (ushort)firePoint2.currentHP;
            proto.firePointStatus[1].totalHp = (ushort)firePoint2.totalHP;
            proto.firePointStatus[1].errorCode = firePoint2.errorCode;

            PostProto(ProtoDef.FirePointSyncAck, proto, 105);
        }
    }

    // 机器人基地状态响应
    private void SyncBaseRobotDevStatus()
    {
        baseRobotDevTimer += Shell.deltaTime;


        if (baseRobotDevTimer > 1)
        {
            baseRobotDevTimer--;

            BaseRobotDevStatusSyncData proto;
            proto = new BaseRobotDevStatusSyncData();
            proto.baseRobotDevStatus = new BaseRobotDevStatus[2];

            proto.baseRobotDevStatus[0] = new BaseRobotDevStatus();
            // Reports baseRobotUpStatus, the state the base device last sent, not the commanded
            // baseRobotStatus.
            proto.baseRobotDevStatus[0].status = baseRoboDev1.baseRobotUpStatus;
            // online is the robot's joinStatus that BaseRobotDevice.Update copies, narrowed to
            // byte.
            proto.baseRobotDevStatus[0].online = (byte)baseRoboDev1.online;
            proto.baseRobotDevStatus[0].base_moto_one_status = baseRoboDev1.base_moto_one_status;
            proto.baseRobotDevStatus[0].base_moto_one_block_status = baseRoboDev1.base_moto_one_block_status;
            proto.baseRobotDevStatus[0].base_moto_one_online_status = baseRoboDev1.base_moto_one_online_status;
            proto.baseRobotDevStatus[0].base_moto_two_status = baseRoboDev1.base_moto_two_status;
            proto.baseRobotDevStatus[0].base_moto_two_block_status = baseRoboDev1.base_moto_two_block_status;
            proto.baseRobotDevStatus[0].base_moto_two_online_status = baseRoboDev1.base_moto_two_online_status;
            proto.baseRobotDevStatus[0].base_moto_three_status = baseRoboDev1.base_moto_three_status;
            proto.baseRobotDevStatus[0].base_moto_three_block_status = baseRoboDev1.base_moto_three_block_status;
            proto.baseRobotDevStatus[0].base_moto_three_online_status = baseRoboDev1.base_moto_three_online_status;

            proto.baseRobotDevStatus[1] = new BaseRobotDevStatus();
            proto.baseRobotDevStatus[1].status = baseRoboDev2.baseRobotUpStatus;
            proto.baseRobotDevStatus[1].online = (byte)baseRoboDev2.online;
            proto.baseRobotDevStatus[1].base_moto_one_status = baseRoboDev2.base_moto_one_status;
            proto.baseRobotDevStatus[1].base_moto_one_block_status = baseRoboDev2.base_moto_one_block_status;
            proto.baseRobotDevStatus[1].base_moto_one_online_status = baseRoboDev2.base_moto_one_online_status;
            proto.baseRobotDevStatus[1].base_moto_two_status = baseRoboDev2.base_moto_two_status;
            proto.baseRobotDevStatus[1].base_moto_two_block_status = baseRoboDev2.base_moto_two_block_status;
            proto.baseRobotDevStatus[1].base_moto_two_online_status = baseRoboDev2.base_moto_two_online_status;
            proto.baseRobotDevStatus[1].base_moto_three_status = baseRoboDev2.base_moto_three_status;
            proto.baseRobotDevStatus[1].base_moto_three_block_status = baseRoboDev2.base_moto_three_block_status;
            proto.baseRobotDevStatus[1].base_moto_three_online_status = baseRoboDev2.base_moto_three_online_status;

            PostProto(ProtoDef.BaseRobotDevSyncAck, proto, 105);
        }

    }
    #endregion

    #region Response
    // 收到子弹仓状态
    private void OnMagazineStatusReq(RecvProtoEvent ev)
    {
        // Assumes the event carries a tMagazineUpStatus, since any other proto type makes the cast
        // throw InvalidCastException. Userids other than 26 and 27 are ignored.
        tMagazineUpStatus proto = (tMagazineUpStatus)ev.proto;

        if(ev.userid == 26)
        {
            // These become the primary and sub error codes published by SyncMagazineStatus until
            // the device goes quiet.
            magazine1.priErrorCode = proto.priManazineStatus;
            magazine1.subErrorCode = proto.subManazineStatus;
            magazine1.online = 1;
            mazagine1OfflineTimer = 0;
        }
        else if(ev.userid ==27)
        {
            magazine2.priErrorCode = proto.priManazineStatus;
            magazine2.subErrorCode = proto.subManazineStatus;
            magazine2.online = 1;
            mazagine2OfflineTimer = 0;
        }

    }

    // 收到剩余子弹
    private void OnMagazineReq(RecvProtoEvent ev)
    {
        // Only updates the current bullet count; it does not refresh the magazine's online flag or
        // timer.
        tMagazineUpLinkData proto = (tMagazineUpLinkData)ev.proto;

        if(ev.userid==26)
        {
            magazine1.m_CurBullesNumber = proto.bullets;
        }
        else if(ev.userid==27)
        {
            magazine2.m_CurBullesNumber = proto.bullets;
        }
    }

    // 收到扳手的响应
    public void OnBigAttackBuffReq(RecvProtoEvent ev)
    {
        // A buff message counts as a sign of life, like a heartbeat, and also carries round and
        // display numbers.
        tMainBuffUpLinkData proto = (tMainBuffUpLinkData)ev.proto;

        if (ev.userid == 22)
        {
            AttackRune1.online = 1;
            rune1OfflineTimer = 0;

            // CheckSmallActivating and CheckBigActivating compare this device round count with 5
            // to declare the rune achieved.
            AttackRune1.round = proto.round;

            // random0 to random4 fill displayNums[1] to [5]; index 0 is not written here.
            AttackRune1.displayNums[1] = proto.random0;
            AttackRune1.displayNums[2] = proto.random1;
            AttackRune1.displayNums[3] = proto.random2;
            AttackRune1.displayNums[4] = proto.random3;
            AttackRune1.displayNums[5] = proto.random4;
        }
        else if(ev.userid == 23)
        {
            AttackRune2.online = 1;
            rune2OfflineTimer = 0;

            AttackRune2.round = proto.round;

            AttackRune2.displayNums[1] = proto.random0;
            AttackRune2.displayNums[2] = proto.random1;
            AttackRune2.displayNums[3] = proto.random2;
            AttackRune2.displayNums[4] = proto.random3;
            AttackRune2.displayNums[5] = proto.random4;
        }
    }

    // 收到扳手的心跳
    public void OnBigAttackHeartBeat(RecvProtoEvent ev)
    {
        // Heartbeats only refresh liveness; they carry no data and do not touch the state or
        // round.
        if(ev.userid==22)
        {
            AttackRune1.online = 1;
            rune1OfflineTimer = 0;
        }
        else if(ev.userid==23)
        {
            AttackRune2.online = 1;
            rune2OfflineTimer = 0;
        }
    }

    /// <summary>
    /// A hit on a rune's target: an available rune starts activating, an activating one keeps on.
    /// </summary>
    public void OnBigAttackBuffHitReq(RecvProtoEvent ev)
    {
        // Hit reports from userids other than 22 and 23 are dropped; OnHit ignores hits in the
        // Disable and Achieved states.
        if (ev.userid == 22)
        {
            AttackRune1.OnHit();
        }
        else if (ev.userid == 23)
        {
            AttackRune2.OnHit();
        }
    }

    // 收到机器人基地状态响应
    public void OnBaseRobotDevReq(RecvProtoEvent ev)
    {
        // Copies the reported base status and all nine motor fields into the matching
        // BaseRobotDevice, for SyncBaseRobotDevStatus to publish.
        baseShellStatus proto = (baseShellStatus)ev.proto;

        if (ev.userid == 8)
        {
            baseRoboDev1.baseRobotUpStatus = proto.base_status;
            baseRoboDev1.base_moto_one_status = proto.base_moto_one_status;
            baseRoboDev1.base_moto_one_block_status = proto.base_moto_one_block_status;
            baseRoboDev1.base_moto_one_online_status = proto.base_moto_one_online_status;
            baseRoboDev1.base_moto_two_status = proto.base_moto_two_status;
            baseRoboDev1.base_moto_two_block_status = proto.base_moto_two_block_status;
            baseRoboDev1.base_moto_two_online_status = proto.base_moto_two_online_status;
            baseRoboDev1.base_moto_three_status = proto.base_moto_three_status;
            baseRoboDev1.base_moto_three_block_status = proto.base_moto_three_block_status;
            baseRoboDev1.base_moto_three_online_status = proto.base_moto_three_online_status;
        }
        else if(ev.userid ==18)
        {
            baseRoboDev2.baseRobotUpStatus = proto.base_status;
            baseRoboDev2.base_moto_one_status = proto.base_moto_one_status;
            baseRoboDev2.base_moto_one_block_status = proto.base_moto_one_block_status;
            baseRoboDev2.base_moto_one_online_status = proto.base_moto_one_online_status;
            baseRoboDev2.base_moto_two_status = proto.base_moto_two_status;
            baseRoboDev2.base_moto_two_block_status = proto.base_moto_two_block_status;
            baseRoboDev2.base_moto_two_online_status = proto.base_moto_two_online_status;
            baseRoboDev2.base_moto_three_status = proto.base_moto_three_status;
            baseRoboDev2.base_moto_three_block_status = proto.base_moto_three_block_status;
            baseRoboDev2.base_moto_three_online_status = proto.base_moto_three_online_status;
        }
    }
    #endregion
}
