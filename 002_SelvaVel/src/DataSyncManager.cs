/*
 * Periodically packs match state into protocol messages and posts them to clients. The singleton's
 * Start caches DataManager and RobotManager, and Update adds each frame's time to three counters:
 * every 0.1 s it sends the robot and team sync plus the minimap positions, every 3 s the team
 * names and logos, and, only in game mode 3, every 0.5 s the technical challenge student data.
 * Each sender builds a fresh message and hands it to PostProto with a ProtoDef id and a number;
 * robot ids 1 to 8 and 11 to 18 are mapped onto one 16-slot array.
 */
using System;
using System.Text;

#region 服务器向客户端发送数据
public class DataSyncManager : GameServiceObject
{
    /// <summary>
    /// Cached in Start; supplies every robot and team value packed into messages except buff slots.
    /// </summary>
    DataManager m_data;
    /// <summary>
    /// Cached in Start; used only for the robot buff slots.
    /// </summary>
    RobotManager m_rbMgr;
    /// <summary>
    /// Time since the last 0.1 s robot and minimap send; reset to 0 after each send.
    /// </summary>
    float syncDataTimeCount = 0;
    /// <summary>
    /// Time since the last 3 s team info send; reset to 0 after each send.
    /// </summary>
    float teamDataTimeCount = 0;
    /// <summary>
    /// Time since the last 0.5 s student data send; it only grows while GameMode is 3.
    /// </summary>
    float techStudentDataTimeCount = 0;
    static DataSyncManager m_instance;
#pragma warning disable RECS0024
    public static DataSyncManager Instance
#pragma warning restore RECS0024
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new DataSyncManager();
            }
            return m_instance;
        }
    }
    /// <summary>
    /// Private, so Instance is the only way to get the object.
    /// </summary>
    private DataSyncManager() { }
    /// <summary>
    /// Must run before the first Update, which reads m_data without a null check.
    /// </summary>
    public override void Start()
    {
        m_data = DataManager.Instance;
        m_rbMgr = RobotManager.Instance;
    }
    public override void Update()
    {
        // 每0.1s发送一次队伍、机器人数据
        syncDataTimeCount += GameService.deltaTime;
        // Resetting to 0 drops the overshoot: at 0.016 s per frame the count reaches 0.112 on the
        // seventh frame, so sends come about every 0.112 s rather than 0.1 s, and at most one send
        // happens per frame.
        if (syncDataTimeCount >= 0.1f)
        {
            syncDataTimeCount = 0;
            OnSendDataToClients();
            OnSendMapSync();
        }

        // 每3s发送一次队伍信息数据（客户端需要用作判断连接状态）
        teamDataTimeCount += GameService.deltaTime;
        if (teamDataTimeCount >= 3.0f)
        {
            teamDataTimeCount = 0;
            OnSendTeamDataToClients();
        }
        // 3 equals GameModeType.TECH_CHANLLENGE_MODE.
        if (m_data.GameMode == 3) // 成长挑战赛模式
        {
            techStudentDataTimeCount += GameService.deltaTime;
            if (techStudentDataTimeCount >= 0.5f)
            {
                // Subtracting 0.5 keeps the remainder, so over many frames this send averages one
                // per 0.5 s, unlike the two timers above that reset to 0.
                techStudentDataTimeCount -= 0.5f;
                OnSendTechChanllengeStudentData();
            }
        }
    }

    /// <summary>
    /// Copies at most target.Length bytes of the UTF-8 text into the start of target: a 70-byte
    /// name fills all 64 bytes of team_name and its last 6 bytes are dropped, while a shorter one
    /// leaves the rest of the freshly allocated array at 0.
    /// </summary>
    private static void CopyUtf8(string text, byte[] target)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        Array.Copy(bytes, 0, target, 0, Math.Min(bytes.Length, target.Length));
    }

    /// <summary>
    /// 发送队伍信息数据到客户端
    /// </summary>
    private void OnSendTeamDataToClients()
    {
        TeamNameAndLogos syncData = new TeamNameAndLogos();
        syncData.totalRound = m_data.totalRound;
        syncData.currentRound = m_data.currentRound;
        syncData.teamsInfo = new TeamNameAndLogo[2];
        // Exactly two teams are packed, entries 0 and 1 of m_data.teamInfo, into fixed buffers of
        // 64 bytes for names, emblem and logo and 8 for team_draw.
        for (int i = 0; i < 2; i++)
        {
            syncData.teamsInfo[i] = new TeamNameAndLogo();
            syncData.teamsInfo[i].team_name = new byte[64];
            syncData.teamsInfo[i].team_draw = new byte[8];
            syncData.teamsInfo[i].emblem = new byte[64];
            syncData.teamsInfo[i].college_name = new byte[64];
            syncData.teamsInfo[i].college_logo = new byte[64];
            syncData.teamsInfo[i].team_id = m_data.teamInfo[i].team_id;
            // A null string skips the copy, leaving that buffer all zero.
            if(m_data.teamInfo[i].team_name != null) CopyUtf8(m_data.teamInfo[i].team_name, syncData.teamsInfo[i].team_name);
            if (m_data.teamInfo[i].team_draw != null) CopyUtf8(m_data.teamInfo[i].team_draw, syncData.teamsInfo[i].team_draw);
            if (m_data.teamInfo[i].emblem != null) CopyUtf8(m_data.teamInfo[i].emblem, syncData.teamsInfo[i].emblem);
            if (m_data.teamInfo[i].college_name != null) CopyUtf8(m_data.teamInfo[i].college_name, syncData.teamsInfo[i].college_name);
            if (m_data.teamInfo[i].college_logo != null) CopyUtf8(m_data.teamInfo[i].college_logo, syncData.teamsInfo[i].college_logo);
            syncData.teamsInfo[i].score = m_data.teamInfo[i].score;
        }

        PostProto(ProtoDef.TeamNameAndLogoAck, syncData, 60);
    }

    /// <summary>
    /// Fills one sync entry for a robot, reading robot fields from DataManager and buff slots from
    /// RobotManager under the same userid; the entry is passed by ref so the writes land in the
    /// caller's array element itself.
    /// </summary>
    void ConstructRobotProto(ref RobotSyncData robotsSyncData, int userid)
    {
        robotsSyncData.userid = (ushort)m_data.robots[userid].userid;
        robotsSyncData.curhp = (ushort)m_data.robots[userid].curhp;
        robotsSyncData.voltage = m_data.robots[userid].voltage;
        robotsSyncData.current = m_data.robots[userid].current;
        robotsSyncData.rssi = m_data.robots[userid].rssi;
        robotsSyncData.curPower = m_data.robots[userid].curPower;
        robotsSyncData.cachePower = m_data.robots[userid].cachePower;

        robotsSyncData.curSmallSpeed = m_data.robots[userid].curSmallSpeed;
        robotsSyncData.curSmallFreq = m_data.robots[userid].curSmallFreq;
        robotsSyncData.curSmallHeatEnergy = m_data.robots[userid].curSmallHeatEnergy;
        robotsSyncData.curSmallHeatEnergyCoolRate = m_data.robots[userid].curSmallHeatEnergyCoolRate;

        robotsSyncData.curBigSpeed = m_data.robots[userid].curBigSpeed;
        robotsSyncData.curBigFreq = m_data.robots[userid].curBigFreq;
        robotsSyncData.curBigHeatEnergy = m_data.robots[userid].curBigHeatEnergy;
        robotsSyncData.curBigHeatEnergyCoolRate = m_data.robots[userid].curBigHeatEnergyCoolRate;

        robotsSyncData.curExp = m_data.robots[userid].curExp;
        robotsSyncData.byAttackTotal = m_data.robots[userid].byAttackTotal;
        robotsSyncData.murderId = m_data.robots[userid].murderId;
        robotsSyncData.wifiModule = m_data.robots[userid].wifiModule;

        //RFID
        robotsSyncData.rfidNum = m_data.robots[userid].rfidNum;
        robotsSyncData.rfid0 = m_data.robots[userid].rfid0;
        robotsSyncData.rfid1 = m_data.robots[userid].rfid1;

        //bloodbar
        robotsSyncData.bloodNum = 3;
        robotsSyncData.blood0 = m_data.robots[userid].blood0;
        robotsSyncData.blood1 = m_data.robots[userid].blood1;
        robotsSyncData.blood2 = m_data.robots[userid].blood2;

        //shootDetect
        robotsSyncData.shooterDetectNum = (byte)(m_data.robots[userid].smallShooterNum + m_data.robots[userid].bigShooterNum);
        robotsSyncData.shooterDetect0 = m_data.robots[userid].shooterDetect0;
        robotsSyncData.shooterDetect1 = m_data.robots[userid].shooterDetect1;
        robotsSyncData.shooterDetect2 = m_data.robots[userid].shooterDetect2;

        //UWB
        robotsSyncData.uwbNum = m_data.robots[userid].uwbNum;
        robotsSyncData.uwb = m_data.robots[userid].uwb;
        //strike
        robotsSyncData.strikeNum = m_data.robots[userid].amorNum;
        robotsSyncData.strike0 = m_data.robots[userid].strike0;
        robotsSyncData.strike1 = m_data.robots[userid].strike1;
        robotsSyncData.strike2 = m_data.robots[userid].strike2;
        robotsSyncData.strike3 = m_data.robots[userid].strike3;
        robotsSyncData.strike4 = m_data.robots[userid].strike4;
        robotsSyncData.strike5 = m_data.robots[userid].strike5;
        robotsSyncData.strike6 = m_data.robots[userid].strike6;
        robotsSyncData.strike7 = m_data.robots[userid].strike7;
        robotsSyncData.strike8 = m_data.robots[userid].strike8;
        robotsSyncData.strike9 = m_data.robots[userid].strike9;
        //Camera
        robotsSyncData.cameraNum = m_data.robots[userid].cameraTxNum;
        robotsSyncData.camera = m_data.robots[userid].camera;
        // Recover
        robotsSyncData.RebornRFID = m_data.robots[userid].RebornRFID;

        robotsSyncData.x = m_data.robots[userid].x;
        robotsSyncData.y = m_data.robots[userid].y;
        robotsSyncData.z = m_data.robots[userid].z;
        robotsSyncData.compass = (ushort)m_data.robots[userid].compass;

        //custom
        robotsSyncData.coustomData1 = m_data.robots[userid].customData1;
        robotsSyncData.coustomData2 = m_data.robots[userid].customData2;
        robotsSyncData.coustomData3 = m_data.robots[userid].customData3;

        //Pass data
        robotsSyncData.mask = m_data.robots[userid].mask;
        robotsSyncData.rtsDmgData = m_data.robots[userid].rtsData.detail;

        //Buff
        int count = 8;
        robotsSyncData.buffSlot.buffArray = new BuffItem[count];
        for (int i = 0; i < count; i++)
        {
            if (m_rbMgr.robots[userid].buffSlots[i] == null) { continue; }
            else
            {
                // buffid is cast to byte; the BuffID constants run from 1 to 25.
                robotsSyncData.buffSlot.buffArray[i].buffId = (byte)m_rbMgr.robots[userid].buffSlots[i].buffid;
                robotsSyncData.buffSlot.buffArray[i].cdTime = m_rbMgr.robots[userid].buffSlots[i].CDTime;
            }
        }
    }

    /// <summary>
    /// 发送比赛数据到客户端
    /// </summary>
    private void OnSendDataToClients()
    {
        ServerSync syncData = new ServerSync();

        //Team Info
        syncData.passTime = m_data.passTime;
        syncData.leftTime = m_data.leftTime;
        syncData.teaminfo = new TeamInfo[2];
        for (int iIdx = 0; iIdx < 2; iIdx++)
        {
            // A null team entry is skipped and goes out with default values.
            if (m_data.teamInfo[iIdx] == null)
                continue;
            syncData.teaminfo[iIdx].CurrentHP = (uint)m_data.teamInfo[iIdx].currentHP;
            syncData.teaminfo[iIdx].TotalHP = (uint)m_data.teamInfo[iIdx].totalHP;
            syncData.teaminfo[iIdx].Warning1Count = (ushort)m_data.teamInfo[iIdx].warning1Count;
            syncData.teaminfo[iIdx].Warning2Count = (ushort)m_data.teamInfo[iIdx].warning2Count;
            syncData.teaminfo[iIdx].TotalHurt = (ushort)m_data.teamInfo[iIdx].totalHurt;
        }

        //Robot info
        syncData.robotsSyncData = new RobotSyncData[16];

        //红方
        for (int userIdx = 1; userIdx <= 8; userIdx++)
        {
            // Red user ids 1 to 8 fill slots 0 to 7.
            int idx = userIdx - 1;
            if (m_data.robots[userIdx] == null)
                continue;
            ConstructRobotProto(ref syncData.robotsSyncData[idx], userIdx);
        }
        //蓝方
        for (int userIdx = 11; userIdx <= 18; userIdx++)
        {
            // Blue user ids 11 to 18 map to slots 8 to 15 (11 − 3 = 8, 18 − 3 = 15), so both teams
            // share one 16-entry array with no gap; a null robot leaves its slot at default.
            int idx = userIdx - 3;
            if (m_data.robots[userIdx] == null)
                continue;
            ConstructRobotProto(ref syncData.robotsSyncData[idx], userIdx);
        }

        PostProto(ProtoDef.ServerSyncAck, syncData, 105);
    }

    private void OnSendTechChanllengeStudentData()
    {
        TechStudentDataSyncToClient syncData;
        // Six slots are sent; a source array longer than six throws IndexOutOfRangeException in
        // the copy, and a shorter one leaves the remaining slots at default.
        syncData.studentData = new TechChanllengeStudentDataFromApp[6];
        for (int i = 0; i < m_data.TechChanllengeStudentData.Length; i++)
        {
            syncData.studentData[i] = m_data.TechChanllengeStudentData[i];
        }
        PostProto(ProtoDef.TechStudentDataSync, syncData, 62);
        PostProto(ProtoDef.TechStudentDataSync, syncData, 61);
    }

    /// <summary>
    /// 发送小地图数据到客户端
    /// </summary>
    private void OnSendMapSync()
    {
        ServerMapSync syncData = new ServerMapSync();
        // Unlike OnSendDataToClients, each of the 16 entries gets a new RobotMapData before the
        // null check, so absent robots go out as default entries.
        syncData.MapData = new RobotMapData[16];
        syncData.yaw_offset = m_data.CourtYawOffset;

        //红方机器人数据
        int idx;
        for (int userIdx = 1; userIdx <= 8; userIdx++)
        {
            idx = userIdx - 1;
            syncData.MapData[idx] = new RobotMapData();
            if (m_data.robots[userIdx] == null)
                continue;
            // Join and alive flags come from the robot's state machine, while x, y and compass are
            // the same values sent in the full robot sync.
            syncData.MapData[idx].joinstate = m_data.robots[userIdx].m_robotStateMachine.JOINSTATE;
            syncData.MapData[idx].isAlive = m_data.robots[userIdx].m_robotStateMachine.SURVIVALSTATE;
            syncData.MapData[idx].x = m_data.robots[userIdx].x;
            syncData.MapData[idx].y = m_data.robots[userIdx].y;
            syncData.MapData[idx].yaw = m_data.robots[userIdx].compass;
        }

        //蓝方机器人数据
        for (int userIdx = 11; userIdx <= 18; userIdx++)
        {
            // Same 11 to 18 onto 8 to 15 mapping as in OnSendDataToClients.
            idx = userIdx - 3;
            syncData.MapData[idx] = new RobotMapData();
            if (m_data.robots[userIdx] == null)
                continue;
            syncData.MapData[idx].joinstate = m_data.robots[userIdx].m_robotStateMachine.JOINSTATE;
            syncData.MapData[idx].isAlive = m_data.robots[userIdx].m_robotStateMachine.SURVIVALSTATE;
            syncData.MapData[idx].x = m_data.robots[userIdx].x;
            syncData.MapData[idx].y = m_data.robots[userIdx].y;
            syncData.MapData[idx].yaw = m_data.robots[userIdx].compass;
        }

        PostProto(ProtoDef.ServerMapSync, syncData, 67);
    }

}
#endregion
