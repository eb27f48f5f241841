/*
 * Keeps one game's records in a MyContainer and derives statistics from them as events arrive. HP
 * changes, attacks, robot status and warnings are appended. A hit-value request returns per-team
 * and per-robot damage to the game service, and a robot death starts a killer search plus a death
 * notification with per-cause HP shares. A game info event posts the whole container to the SQL
 * service and nulls m_container, so recording stops until a clear event installs a fresh one.
 * Robot ids 1–8 and 11–18 form the two teams, and per-robot arrays have 20 slots indexed by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;

/// <summary>
/// One warning notification, copied field by field from the event so the container holds its own
/// object.
/// </summary>
public class WarningNotifyRecord
{
    public int gameID;
    public float gameTime;
    public int punishType;
    public int teamID;

    public int robotID;
}

/// <summary>
/// All record lists of one game; the constructor makes every list empty rather than null so
/// handlers can append at once, and the whole object is what the SQL service receives.
/// </summary>
public class MyContainer
{
    public List<AttackSrcData> AtkSrcList;
    public List<DamageSrcData> DmgSrcList;
    public GameInfoData gameInfoData;
    public List<RobotStatusData> robotStatusDataList;
    public List<WarningNotifyRecord> warningData;
    public MyContainer()
    {
        AtkSrcList = new List<AttackSrcData>();
        DmgSrcList = new List<DamageSrcData>();
        gameInfoData = new GameInfoData();
        robotStatusDataList = new List<RobotStatusData>();
        warningData = new List<WarningNotifyRecord>();
    }
}

public class RecordManager : RecordServiceObject
{

    private static RecordManager m_instance = null;

    public static RecordManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new RecordManager();
            }
            return m_instance;
        }
    }
    /// <summary>
    /// Null between a game info submission and the next clear; every recording handler checks it
    /// first and drops the event while it is null.
    /// </summary>
    public MyContainer m_container = null;

    /// <summary>
    /// The base constructor registers the manager with service 7's update loop, and each AddEvent
    /// binds one event id to one handler.
    /// </summary>
    private RecordManager() : base()
    {
        m_container = new MyContainer();
        AddEvent(EventDef.HPChangeRecord, new Action<HPChangedRecordEvent>(OnHPChangeRecord));
        AddEvent(EventDef.RobotsHitValReq, new Action<RobotsHitValReqEvent>(OnRobotsHitValEventReq));
        AddEvent(EventDef.GameInfoDataReq, new Action<GameInfoDataReqEvent>(OnGameInfoDataReq));
        AddEvent(EventDef.RobotStatusReq, new Action<RobotStatusReqEvent>(OnRobotStatusReq));
        AddEvent(EventDef.AttackSrcDataReq, new Action<AttackSrcDataReqEvent>(OnAttackSrcDataReq));
        AddEvent(EventDef.ClearRecordReq, new Action<ClearRecordEvent>(OnClearRecord));
        AddEvent(EventDef.WarningRecordReq, new Action<WarningNotifyRecordEvent>(OnWarningNotifyRecord));
    }

    private void OnClearRecord(ClearRecordEvent ev)
    {
        // Replaces the container instead of clearing it, so a container already posted to the SQL
        // service keeps its contents and recording resumes after a submission.
        m_container = new MyContainer();
    }

    private void OnAttackSrcDataReq(AttackSrcDataReqEvent ev)
    {
        if (m_container == null) return;
        m_container.AtkSrcList.Add(ev.attackSrcData);

    }

    private void OnRobotStatusReq(RobotStatusReqEvent ev)
    {
        if (m_container == null) return;
        m_container.robotStatusDataList.Add(ev.robotStatusData);
    }
    private void OnGameInfoDataReq(GameInfoDataReqEvent ev)
    {
        if (m_container == null) return;
        m_container.gameInfoData = ev.gameInfoData;
        SqlDataRecordEvent sqldata_ev = new SqlDataRecordEvent(0);
        sqldata_ev.data = m_container;
        // The posted event carries this same container object; nulling the field below means later
        // events no longer change what was posted.
        PostEvent(ServiceID.SQL, sqldata_ev);

        m_container = null;
    }
    private void OnRobotsHitValEventReq(RobotsHitValReqEvent ev)
    {
        if (m_container == null) return;
        float _redHits = 0.0F;
        float _blueHits = 0.0F;
        float[] eachOne = GetAllRobotsHitsVal(out _redHits, out _blueHits);
        RobotsHitValAckEvent res_ev = new RobotsHitValAckEvent(101);
        res_ev.BlueHits = _blueHits;
        res_ev.RedHits = _redHits;
        res_ev.EachOneBeHitedVals = eachOne;
        PostEvent(ServiceID.Game, res_ev);
    }

    private void OnHPChangeRecord(HPChangedRecordEvent ev)
    {
        if (m_container == null) return;
        // Recording first makes this death the last entry of DmgSrcList, marked fatal, which both
        // the lookup below and StatisticInjuryRatio rely on.
        RecordHp(ev);

        if (ev.mainType == RecordType.ROBOT_DEATH)
        {
            DamageSrcData _dmgdata = m_container.DmgSrcList[m_container.DmgSrcList.Count() - 1];
            SrcCheckData checkdata = new SrcCheckData();
            // Game-time windows around the fatal hit: damage from 10 before the hit up to it,
            // attacks from 2 before.
            float foretimeDmgSrc = 10.0f;
            float backtimeDmgSrc = 0.0f;
            float foretimeAtkSrc = 2.0f;
            float backtimeAtkSrc = 0.0f;
            FillSrcCheckData(checkdata, _dmgdata, foretimeDmgSrc, backtimeDmgSrc, foretimeAtkSrc, backtimeAtkSrc);
            // Deaths from crashes, offline modules, overheating, penalties and similar causes are
            // not hits, so the search first looks back for a hit on the dying robot.
            if (ev.hpchangeType == HpChangeType.MODULE_OFFLINE || ev.hpchangeType == HpChangeType.OVER_POWER 
                || ev.hpchangeType == HpChangeType.HIT_CRASH || ev.hpchangeType == HpChangeType.OVER_HEAT
                || ev.hpchangeType == HpChangeType.OVER_SPEED || ev.hpchangeType == HpChangeType.WIFI_OFFLINE
                || ev.hpchangeType == HpChangeType.WARNING || ev.hpchangeType == HpChangeType.OVER_FREQ
                || ev.hpchangeType == HpChangeType.SERVER_KILL)
            {
                // This search reads the live container for the last hit's window, so it runs here
                // and not on the thread pool.
                CalculateCrashSrc(checkdata);
            }
            else
            {

                // Hit deaths are scored on a pool thread that reads the window lists
                // FillSrcCheckData built as new lists, and the result is posted from that thread.
                ThreadPool.QueueUserWorkItem(CalculateDamageSrc, checkdata);
            }
            // The per-cause shares are computed on this thread whichever branch ran, so the death
            // notification may go out before the killer is known.
            hp_change_detail_pct detailVals = StatisticInjuryRatio(ev.userid);

            SendDeathStatistics(ev.userid, ev.hpchangeType, detailVals);
        }
    }

    /// <summary>
    /// Adds up the HP changes of the dying robot's current life by cause, starting at the fatal
    /// last entry and walking back over that robot's records to its previous fatal one, then
    /// divides by the total. Example: bullet -50, crash -30 and a fatal bullet -20 give byattack
    /// -70, bycrash -30 and a sum of -100, so the shares are 0.7 and 0.3. A zero or positive total
    /// leaves the raw sums. An empty list or a non-fatal last entry returns all zeros.
    /// </summary>
    private hp_change_detail_pct StatisticInjuryRatio(int robotId)
    {
        hp_change_detail_pct detail = new hp_change_detail_pct();
        int dmgLen = m_container.DmgSrcList.Count;
        if (dmgLen <= 0)
        {
            return detail;
        }
        if (!m_container.DmgSrcList[dmgLen - 1].bFatal)
        {
            return detail;
        }
        SetInjuryDetailVal(ref detail, m_container.DmgSrcList[dmgLen - 1]);
        // Skips other robots' records and stops at this robot's earlier death, so damage from a
        // previous life is not counted.
        for (int i = m_container.DmgSrcList.Count - 2; i >= 0; --i)
        {
            if (m_container.DmgSrcList[i].userId != robotId)
            {
                continue;
            }
            if (m_container.DmgSrcList[i].bFatal)
            {
                break;
            }
            SetInjuryDetailVal(ref detail, m_container.DmgSrcList[i]);
        }
        float sum = detail.byattack + detail.bycrash + detail.bykill + detail.bymoduleoffline + detail.byoverfreq + detail.byoverheat
            + detail.byoverpower + detail.byoverspeed + detail.bypunish + detail.bywifioffline;
        if (sum < 0.0f)
        {
            detail.byattack = detail.byattack / sum;
            detail.bycrash = detail.bycrash / sum;
            detail.bykill = detail.bykill / sum;
            detail.bymoduleoffline = detail.bymoduleoffline / sum;
            detail.byoverfreq = detail.byoverfreq / sum;
            detail.byoverheat = detail.byoverheat / sum;
            detail.byoverpower = detail.byoverpower / sum;
            detail.byoverspeed = detail.byoverspeed / sum;
            detail.bypunish = detail.bypunish / sum;
            detail.bywifioffline = detail.bywifioffline / sum;
        }
        return detail;
    }


    /// <summary>
    /// The three hit types all count as attack; any type not listed adds nothing.
    /// </summary>
    private void SetInjuryDetailVal(ref hp_change_detail_pct detail, DamageSrcData dmgData)
    {
        switch (dmgData.hpChangeType)
        {
            case HpChangeType.HIT_BULLET:
            case HpChangeType.HIT_GOLF:
            case HpChangeType.HIT_GUN:
                detail.byattack += dmgData.hpChange;
                break;
            case HpChangeType.HIT_CRASH:
                detail.bycrash += dmgData.hpChange;
                break;
            case HpChangeType.MODULE_OFFLINE:
                detail.bymoduleoffline += dmgData.hpChange;
                break;
            case HpChangeType.OVER_FREQ:
                detail.byoverfreq += dmgData.hpChange;
                break;
            case HpChangeType.OVER_HEAT:
                detail.byoverheat += dmgData.hpChange;
                break;
            case HpChangeType.OVER_POWER:
                detail.byoverpower += dmgData.hpChange;
                break;
            case HpChangeType.OVER_SPEED:
                detail.byoverspeed += dmgData.hpChange;
                break;
            case HpChangeType.SERVER_KILL:
                detail.bykill += dmgData.hpChange;
                break;
            case HpChangeType.WARNING:
                detail.bypunish += dmgData.hpChange;
                break;
            case HpChangeType.WIFI_OFFLINE:
                detail.bywifioffline += dmgData.hpChange;
                break;
        }
    }

    /// <summary>
    /// Both casts to byte keep only the low 8 bits, so ids and types above 255 would not survive.
    /// </summary>
    private void SendDeathStatistics(int userID, int hpchangeType, hp_change_detail_pct detail)
    {
        RobotDeathNotify msg = new RobotDeathNotify();
        msg.deathReason = (byte)hpchangeType;
        msg.robotId = (byte)userID;
        msg.detail = detail;
        PostProto(ProtoDef.RobotDeathAck, msg, 105);
    }
    private void OnWarningNotifyRecord(WarningNotifyRecordEvent ev)
    {
        if (m_container == null) return;
        WarningNotifyRecord data = new WarningNotifyRecord();
        data.gameID = ev.warningNotify.gameID;
        data.gameTime = ev.warningNotify.gameTime;
        data.punishType = ev.warningNotify.punishType;
        data.teamID = ev.warningNotify.teamID;
        data.robotID = ev.warningNotify.robotID;
        m_container.warningData.Add(data);
    }

    /// <summary>
    /// Copies the target, time, type and position from the damage record and builds both windows
    /// with spans of 10 and 2 before the record's time and none after. Example: a hit at 100 takes
    /// damage records from 90 to 100 and attack records from 98 to 100.
    /// </summary>
    private void FillSrcCheckData(SrcCheckData _resdata, DamageSrcData _dmgdata, float foretimeDmgSrc, float backtimeDmgSrc, float foretimeAtkSrc, float backtimeAtkSrc)
    {
        _resdata.targetRobotId = _dmgdata.userId;
        _resdata.beHitTime = _dmgdata.gametime;
        _resdata.hitType = _dmgdata.hpChangeType;
        _resdata.gps = _dmgdata.gps;
        _resdata.listDmg = GetDmgSrcDataAccordingTime(_dmgdata.gametime, 10.0f, 0.0f);
        _resdata.listAtk = GetAttackSrcDataAccordingTime(_dmgdata.gametime, 2.0f, 0.0f);
    }

    /// <summary>
    /// bFatal marks the death record, which StatisticInjuryRatio uses as the boundary between one
    /// life and the next.
    /// </summary>
    private void RecordHp(HPChangedRecordEvent ev)
    {
        if (m_container == null) return;
        DamageSrcData dmgSrcData = new DamageSrcData();
        dmgSrcData.gameID = ev.gameID;
        dmgSrcData.userId = ev.userid;
        dmgSrcData.gametime = ev.hpChangeTime;
        dmgSrcData.hpChangeType = ev.hpchangeType;
        dmgSrcData.hpChange = ev.hpchange;
        dmgSrcData.dir = ev.dir;
        dmgSrcData.gps = ev.gps;
        dmgSrcData.bFatal = ev.mainType == RecordType.ROBOT_DEATH;
        RecordDamageSrc(dmgSrcData);
    }
    private void RecordDamageSrc(DamageSrcData data)
    {
        if (m_container == null) return;
        m_container.DmgSrcList.Add(data);
    }

    /// <summary>
    /// Scores each attack by an enemy robot that has the same hit type as the fatal hit. It
    /// compares the distance from the attack position to the hit position with speed times elapsed
    /// time, scores the inverse of the mismatch and keeps each attacker's best in sum[userId].
    /// Example: an attack at (0,0) and a hit at (3,4) give a distance of 5; speed 10 over 0.4 time
    /// expects 4, a mismatch of 1 and a score of 1. The top id is reported, or 0 when there is no
    /// candidate; strict greater-than keeps the lowest id on a tie.
    /// </summary>
    private void CalculateDamageSrc(object _data)
    {
        int indexRestul = 0;
        float[] sum = new float[20];
        SrcCheckData param = _data as SrcCheckData;
        List<AttackSrcData> listAtk = param.listAtk;
        int deathRobotId = param.targetRobotId;
        int deathTeamId = GetTeamId(deathRobotId);
        float beHitTime = param.beHitTime;

        foreach (AttackSrcData item in listAtk)
        {
            int atkTeamId = GetTeamId(item.userId);
            if (atkTeamId == deathTeamId)
            {
                continue;
            }
            if (item.hitType != param.hitType)
            {
                continue;
            }
            float dstatk = (float)Math.Sqrt(Math.Pow(item.x - param.gps.x, 2.0) + Math.Pow(item.y - param.gps.y, 2.0));
            float detsatkhit = Math.Abs(dstatk - item.speed*(beHitTime - item.gametime));
            float val = 0.0F;
            if (detsatkhit == 0.0F)
            {
                // An exact match would divide by zero, so it gets a fixed large score instead.
                val = 65535;
            }
            else
            {
                val = 1.0F / detsatkhit;
            }
            if (sum[item.userId] < val)
            {
                sum[item.userId] = val;
            }
        }
        for (int i = 0; i < sum.Length; ++i)
        {
            if (sum[i] > sum[indexRestul])
            {

                indexRestul = i;
            }
        }
        OnCalcuCompleted(indexRestul, deathRobotId);
    }

    /// <summary>
    /// Looks for a hit on the dying robot in the damage window before the death. That window is
    /// built from the end of DmgSrcList backwards, so scanning from its last element finds the
    /// earliest-appended hit in it first. The found hit gets its own windows and is scored by
    /// CalculateDamageSrc; with no hit, 0 is reported.
    /// </summary>
    private void CalculateCrashSrc(object _data)
    {
        float[] sum = new float[20];
        SrcCheckData param = _data as SrcCheckData;
        List<DamageSrcData> listDmg = param.listDmg;
        int deathRobotId = param.targetRobotId;
        DamageSrcData _data_ = null;
        for (int i = listDmg.Count() - 1; i >= 0; --i)
        {
            if (listDmg[i].userId == deathRobotId)
            {
                if (listDmg[i].hpChangeType == HpChangeType.HIT_BULLET || listDmg[i].hpChangeType == HpChangeType.HIT_GOLF ||
                    listDmg[i].hpChangeType == HpChangeType.HIT_GUN)
                {
                    _data_ = listDmg[i];
                    break;
                }
            }
        }
        if (_data_ != null)
        {
            SrcCheckData _temp = new SrcCheckData();
            FillSrcCheckData(_temp, _data_, 10.0F, 0.0F, 2.0F, 0.0F);
            CalculateDamageSrc(_temp);
        }
        else
        {
            OnCalcuCompleted(0, deathRobotId);
        }
    }

    /// <summary>
    /// Team 1 for ids 1–8, team 2 for 11–18, and 0 for anything else, such as robot 9.
    /// </summary>
    private int GetTeamId(int robotId)
    {
        int res = 0;
        if (robotId >= 1 && robotId <= 8) res = 1;
        else if (robotId >= 11 && robotId <= 18) res = 2;
        return res;
    }

    private int GetDmgScrLogIndex(int userid)
    {
        int logindex = -1;
        for (int i = m_container.DmgSrcList.Count - 1; i >= 0; --i)
        {
            if (m_container.DmgSrcList[i].userId == userid)
            {
                logindex = i;
                break;
            }
        }
        return logindex;
    }

    /// <summary>
    /// Clears three lists in place while warningData and gameInfoData stay; a null m_container
    /// after a submission would throw here.
    /// </summary>
    public void ClearAll()
    {
        m_container.AtkSrcList.Clear();
        m_container.DmgSrcList.Clear();
        m_container.robotStatusDataList.Clear();
        Shell.LogInfo("Clear Record");
    }
    /// <summary>
    /// Walks outward from logIndex, first back while entries lie within foretime of it, then
    /// forward while within backtime, stopping at the first entry outside, so the list must be
    /// ordered by game time. Example: times 1, 5, 8, 9 with logIndex 3 and foretime 3 give 9 and 8,
    /// then 5 is 4 back and ends the scan.
    /// </summary>
    private List<AttackSrcData> GetAttackSrcData(int logIndex, float foretime, float backtime)
    {
        List<AttackSrcData> res = new List<AttackSrcData>();
        for (int i = logIndex; i >= 0; --i)
        {
            float dettime = m_container.AtkSrcList[logIndex].gametime - m_container.AtkSrcList[i].gametime;
            if (dettime <= foretime)
            {
                res.Add(m_container.AtkSrcList[i]);
            }
            else
            {
                break;
            }
        }
        for (int i = logIndex + 1; i < m_container.AtkSrcList.Count; ++i)
        {
            float dettime = m_container.AtkSrcList[i].gametime - m_container.AtkSrcList[logIndex].gametime;
            if (dettime <= backtime)
            {
                res.Add(m_container.AtkSrcList[i]);
            }
            else
            {
                break;
            }
        }
        return res;
    }

    /// <summary>
    /// Int counts select this overload and float times select the one above. Indices are clamped to
    /// the list: logIndex 2, forecount 5 and backcount 3 on four entries take indices 0 to 2 and
    /// then 3.
    /// </summary>
    public List<AttackSrcData> GetAttackSrcData(int logIndex, int forecount, int backcount)
    {
        List<AttackSrcData> res = new List<AttackSrcData>();

        int start = logIndex - forecount;
        if (start < 0)
        {
            start = 0;
        }
        for (int i = start; i <= logIndex; ++i)
        {
            res.Add(m_container.AtkSrcList[i]);
        }
        int end = logIndex + backcount;
        if (end > m_container.AtkSrcList.Count - 1)
        {
            end = m_container.AtkSrcList.Count - 1;
        }
        for (int i = logIndex + 1; i <= end; ++i)
        {
            res.Add(m_container.AtkSrcList[i]);
        }
        return res;
    }

    /// <summary>
    /// Scans from the newest entry and keeps those within [timeIndex - foretime, timeIndex +
    /// backtime]. Entries later than the window are skipped, and the first one earlier than it ends
    /// the scan, so the result is newest first.
    /// </summary>
    public List<AttackSrcData> GetAttackSrcDataAccordingTime(float timeIndex, float foretime, float backtime)
    {

        List<AttackSrcData> res = new List<AttackSrcData>();
        for (int i = m_container.AtkSrcList.Count() - 1; i >= 0; --i)
        {
            if (m_container.AtkSrcList[i].gametime >= timeIndex - foretime
                && m_container.AtkSrcList[i].gametime <= timeIndex + backtime)
            {
                res.Add(m_container.AtkSrcList[i]);
            }
            else if (m_container.AtkSrcList[i].gametime < timeIndex - foretime)
            {
                break;
            }
        }
        return res;
    }

    private List<DamageSrcData> GetDamageSrcData(int logIndex, float foretime, float backtime)
    {
        List<DamageSrcData> res = new List<DamageSrcData>();
        for (int i = logIndex; i >= 0; --i)
        {
            float dettime = m_container.DmgSrcList[logIndex].gametime - m_container.DmgSrcList[i].gametime;
            if (dettime <= foretime)
            {
                res.Add(m_container.DmgSrcList[i]);
            }
            else
            {
                break;
            }
        }
        for (int i = logIndex + 1; i < m_container.DmgSrcList.Count; ++i)
        {
            float dettime = m_container.DmgSrcList[i].gametime - m_container.DmgSrcList[logIndex].gametime;
            if (dettime <= backtime)
            {
                res.Add(m_container.DmgSrcList[i]);
            }
            else
            {
                break;
            }
        }
        return res;
    }

    public List<DamageSrcData> GetDamageSrcData(int logIndex, int forecount, int backcount)
    {
        List<DamageSrcData> res = new List<DamageSrcData>();

        int start = logIndex - forecount;
        if (start < 0)
        {
            start = 0;
        }
        for (int i = start; i <= logIndex; ++i)
        {
            res.Add(m_container.DmgSrcList[i]);
        }
        int end = logIndex + backcount;
        if (end > m_container.DmgSrcList.Count - 1)
        {
            end = m_container.DmgSrcList.Count - 1;
        }
        for (int i = logIndex + 1; i <= end; ++i)
        {
            res.Add(m_container.DmgSrcList[i]);
        }
        return res;
    }

    public List<DamageSrcData> GetDmgSrcDataAccordingTime(float timeIndex, float foretime, float backtime)
    {

        List<DamageSrcData> res = new List<DamageSrcData>();
        for (int i = m_container.DmgSrcList.Count() - 1; i >= 0; --i)
        {
            if (m_container.DmgSrcList[i].gametime >= timeIndex - foretime
                && m_container.DmgSrcList[i].gametime <= timeIndex + backtime)
            {
                res.Add(m_container.DmgSrcList[i]);
            }
            else if (m_container.DmgSrcList[i].gametime < timeIndex - foretime)
            {
                break;
            }
        }
        return res;
    }

    /// <summary>
    /// Counts only bullet, golf and gun hits, adding the absolute HP change to the hit robot's slot
    /// and to one total by id range: ids 1–8 add to _blueHits and 11–18 to _redHits. Example: robot
    /// 3 taking -20 and -30 from bullets ends with eachHits[3] = 50 and _blueHits = 50.
    /// </summary>
    private float[] GetAllRobotsHitsVal(out float _redHits, out float _blueHits)
    {
        _redHits = 0.0F;
        _blueHits = 0.0F;
        float[] eachHits = new float[20];
        List<DamageSrcData> dataSrc = m_container.DmgSrcList;
        for (int i = 0; i < dataSrc.Count; ++i)
        {
            if (!(dataSrc[i].hpChangeType == HpChangeType.HIT_BULLET
               || dataSrc[i].hpChangeType == HpChangeType.HIT_GOLF
               || dataSrc[i].hpChangeType == HpChangeType.HIT_GUN))
            {
                continue;
            }
            if (dataSrc[i].userId >= 1 && dataSrc[i].userId <= 8)
            {
                _blueHits += Math.Abs(dataSrc[i].hpChange);
            }
            if (dataSrc[i].userId >= 11 && dataSrc[i].userId <= 18)
            {
                _redHits += Math.Abs(dataSrc[i].hpChange);
            }
            eachHits[dataSrc[i].userId] += Math.Abs(dataSrc[i].hpChange);
        }
        return eachHits;
    }

    /// <summary>
    /// Id 0 means no killer was found, and the final id is then drawn from the other team; the
    /// event carries both the found and the final id. A dead robot outside both ranges keeps 0.
    /// </summary>
    private void OnCalcuCompleted(int murdererid, int deathid)
    {
        int truemurderer = murdererid;
        if (murdererid == 0)
        {
            if (deathid >= 1 && deathid <= 8)
            {
                murdererid = GuessRandomMurder(11, 17);
            }
            else if (deathid >= 11 && deathid <= 18)
            {
                murdererid = GuessRandomMurder(1, 7);
            }
        }
        Shell.LogSuc("Robot[{0}] is killed by Robot[{1}], the true one is Robot[{2}]", deathid, murdererid, truemurderer);
        RobotDeathKillerNotifyEvent ack_ev = new RobotDeathKillerNotifyEvent(murdererid);
        ack_ev.deathRtId = deathid;
        ack_ev.originMurderId = truemurderer;
        ack_ev.finalmurdererId = murdererid;
        PostEvent(ServiceID.Game, ack_ev);
    }

    /// <summary>
    /// Random.Next excludes its upper bound, so (11, 17) yields 11 to 16 and (1, 7) yields 1 to 6.
    /// </summary>
    private int GuessRandomMurder(int from, int to)
    {
        int res = 0;
        Random r = new Random();
        res = r.Next(from, to);
        return res;
    }
}
