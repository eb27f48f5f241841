/*
 * Keeps DataManager in step with the server and turns some messages into screen effects. Start
 * registers fourteen handlers on ThreadPool.MainLoop; each handler copies a message's fields into
 * DataManager.Instance, mostly into robotsData under the id that RobotID gives for an array slot.
 * Own-robot deaths and match results start a fresh sequence after releasing the running one, while
 * warnings, hits, first blood, judge messages and over-limit notices go to the widgets ClientScene
 * wired into the public fields. Server log lines are passed on through the main loop as
 * UI_SHOW_MESSAGE rather than shown here directly.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// The battle screen's widgets and running sequences, beside BattleState on the same object. It
/// takes the server's messages from the ui loop into DataManager, which the widgets show, and
/// starts the effects, popups and sequences they call for.
/// </summary>
public class BattlePanel : MonoBehaviour
{
    /// <summary>
    /// Only one death sequence runs at a time; OnRobotDeath releases it before making a new one.
    /// </summary>
    public RobotDeathSequence destroySeq;
    /// <summary>
    /// Replaced the same way by each result message.
    /// </summary>
    public ResultSequence m_resultSeq;
    public BuffWidget buffWidget;
    public HitHintWidget hitHintWidget;
    public MiddlePopupWidget middlePopupWidget;
    public MessageWidget msgWidget;
    public WarningWidget warningWidget;
    /// <summary>
    /// Instantiated for warning type 1; type 2 uses the next field.
    /// </summary>
    public GameObject prefabWarningLevel1;
    public GameObject prefabWarningLevel2;

    /// <summary>
    /// Set in Start, before the handlers are registered, so any message reaching a handler finds it
    /// set.
    /// </summary>
    private DataManager m_data;
    /// <summary>
    /// Made on the first over-heat and reused afterwards.
    /// </summary>
    private OverHeatMask m_overHeatMask;

    void Start()
    {
        m_data = DataManager.Instance;
        MessageLoop loop = ThreadPool.MainLoop;
        loop.RegisterMessage(ProtoDef.CurGameProgressAck, new Action<CurrentProgress>(OnGameProgress));
        loop.RegisterMessage(ProtoDef.FirstSyncAck, new Action<FirstSync>(OnFirstSync));
        loop.RegisterMessage(ProtoDef.ServerSyncAck, new Action<ServerSync>(OnServerSync));
        loop.RegisterMessage(ProtoDef.ServerBaseSyncAck, new Action<ServerBaseSync>(OnServerBaseSync));
        loop.RegisterMessage(ProtoDef.RobotStatusNotifiy, new Action<RobotStatusNotify>(OnRobotStatus));
        loop.RegisterMessage(ProtoDef.RobotDeathAck, new Action<RobotDeathNotify>(OnRobotDeath));
        loop.RegisterMessage(ProtoDef.ResultDataAck, new Action<ResultDataInfo>(OnResult));
        loop.RegisterMessage(ProtoDef.RuneSyncAck, new Action<AttackRuneStatusSyncData>(OnRuneSync));
        loop.RegisterMessage(ProtoDef.HitNotify, new Action<HitNotify>(OnHit));
        loop.RegisterMessage(ProtoDef.FirstBlood, new Action<first_blood>(OnFirstBlood));
        loop.RegisterMessage(ProtoDef.WarningAck, new Action<WarningNotify>(OnWarning));
        loop.RegisterMessage(ProtoDef.OverLimit, new Action<OverLimitNotify>(OnOverLimit));
        loop.RegisterMessage(ProtoDef.JudgeMessage, new Action<JudgeMessage>(OnJudgeMessage));
        loop.RegisterMessage(ProtoDef.ServerLogNotify, new Action<ServerLogNotify>(OnServerLog));
    }

    /// <summary>Robot ids 1–8 come in slots 0–7 and 11–18 in slots 8–15.</summary>
    static int RobotID(int slot)
    {
        // Slot 7 gives id 8 and slot 8 gives id 11, skipping 9 and 10.
        return slot < 8 ? slot + 1 : slot + 3;
    }

    void OnGameProgress(CurrentProgress progress)
    {
        m_data.isPaused = progress.isPaused;
        // The pause flag is copied on every message, but BattleState changes only when the stage
        // differs, so a repeated stage is not entered again.
        if (progress.curProgress != m_data.GameProgressStatus)
        {
            BattleState.Instance.SetState(progress.curProgress);
        }
    }

    /// <summary>What a client gets at its login: the stage and the robots' states.</summary>
    void OnFirstSync(FirstSync sync)
    {
        // The login data is wrapped as a CurrentProgress so it goes through the same stage check.
        OnGameProgress(new CurrentProgress { curProgress = sync.battleFirstData.progress, isPaused = sync.battleFirstData.isPaused });
        foreach (RobotStatusNotify status in sync.robotstatus)
        {
            // Entries whose robotUserId is 0 or below are skipped.
            if (status.robotUserId > 0) OnRobotStatus(status);
        }
    }

    void OnServerSync(ServerSync sync)
    {
        // leftTime counts down the battle only in the BATTLE stage; in any other stage it goes to
        // the preparation countdown.
        if (m_data.GameProgressStatus == GameProgressType.BATTLE)
        {
            m_data.GameCountDownTime = (int)sync.leftTime;
        }
        else
        {
            m_data.PrepareCountDownTime = (int)sync.leftTime;
        }
        for (int i = 0; i < sync.robotsSyncData.Length; i++)
        {
            RobotSyncData s = sync.robotsSyncData[i];
            RobotData r = m_data.robotsData[RobotID(i)];
            r.curHP = s.curhp;
            r.curPower = s.curPower;
            r.cachePower = s.cachePower;
            r.smallSpeed = s.curSmallSpeed;
            r.smallFrequence = s.curSmallFreq;
            r.smallCurHeat = s.curSmallHeatEnergy;
            r.bigSpeed = s.curBigSpeed;
            r.bigFrequence = s.curBigFreq;
            r.bigCurHeat = s.curBigHeatEnergy;
            r.exp = s.curExp;
            r.byAttackTotal = s.byAttackTotal;
            r.murderId = s.murderId;
            // The compass heading travels in the w component beside the x, y, z position.
            r.position = new Vector4(s.x, s.y, s.z, s.compass);
            r.customData1 = s.coustomData1;
            r.customData2 = s.coustomData2;
            r.customData3 = s.coustomData3;
            r.mask = s.mask;
            r.RTSHpChangeVal = s.rtsDmgData;
            r.buffSlots = s.buffSlot.buffArray;

            RobotModuleStatus m = r.robotModule;
            m.wifiModule = s.wifiModule;
            m.rfidNum = s.rfidNum;
            m.rfid[0] = s.rfid0;
            m.rfid[1] = s.rfid1;
            m.bloodNum = s.bloodNum;
            m.blood[0] = s.blood0;
            m.blood[1] = s.blood1;
            m.blood[2] = s.blood2;
            m.shooterDetectNum = s.shooterDetectNum;
            m.shooterDetect[0] = s.shooterDetect0;
            m.shooterDetect[1] = s.shooterDetect1;
            m.shooterDetect[2] = s.shooterDetect2;
            m.uwbNum = s.uwbNum;
            m.uwb = s.uwb;
            m.strikeNum = s.strikeNum;
            bool[] strikes = { s.strike0, s.strike1, s.strike2, s.strike3, s.strike4, s.strike5, s.strike6, s.strike7, s.strike8, s.strike9 };
            // The ten strike flags are copied into the existing m.strike from index 0, so that
            // array needs room for at least ten.
            strikes.CopyTo(m.strike, 0);
            m.cameraNum = s.cameraNum;
            m.camera = s.camera;
        }
    }

    void OnServerBaseSync(ServerBaseSync sync)
    {
        for (int i = 0; i < sync.robotsBaseSyncData.Length; i++)
        {
            RobotBaseDataSync s = sync.robotsBaseSyncData[i];
            RobotData r = m_data.robotsData[RobotID(i)];
            r.robotID = (byte)RobotID(i);
            // Slots 0–7 belong to team 1 and slots 8 onward to team 2.
            r.teamID = (byte)(i < 8 ? 1 : 2);
            r.robotType = s.type;
            r.level = s.level;
            r.fixHP = s.fixHp;
            r.fixPower = s.fixPower;
            r.smallFixSpeed = s.fixSmallSpeed;
            r.smallFixHeat = s.fixSmallHeatEnergy;
            r.bigFixSpeed = s.fixBigSpeed;
            r.bigFixHeat = s.fixBigHeatEnergy;
            r.levelUpExp = s.fixExpUpgradeNeed;
            r.fixRebornCD = s.fixRebornCD;
        }
    }

    void OnRobotStatus(RobotStatusNotify status)
    {
        // Here robotUserId indexes robotsData directly, without the slot mapping.
        RobotStatus s = m_data.robotsData[status.robotUserId].robotStatus;
        s.connState = status.connState;
        s.joinState = status.joinState;
        s.survivalState = status.survivalState;
        s.deathSubState = status.deathSubState;
        s.wifiWeak = status.wifiWeak;
        s.moduleOnline = status.moduleOnline;
        s.batteryLow = status.batteryLow;
        s.idConflict = status.idConflict;
    }

    void OnRobotDeath(RobotDeathNotify death)
    {
        m_data.robotsData[death.robotId].hpChangeDetailPct = death.detail;
        // The damage detail is stored for any robot, but the death sequence plays only for this
        // client's robot.
        if (death.robotId == m_data.rdata.robotID)
        {
            if (destroySeq != null) destroySeq.Release();
            destroySeq = new RobotDeathSequence(transform);
        }
    }

    void OnResult(ResultDataInfo result)
    {
        m_data.ResultInfo = result;
        m_data.WinTeamID = result.winner;
        m_data.ScoreRed = result.ScoreRed;
        m_data.ScoreBlue = result.ScoreBlue;
        if (m_resultSeq != null) m_resultSeq.Release();
        m_resultSeq = new ResultSequence();
    }

    void OnRuneSync(AttackRuneStatusSyncData sync)
    {
        m_data.attackRuneStatus = sync.attackRuneStatus;
    }

    void OnHit(HitNotify hit)
    {
        if (hit.robotId == m_data.rdata.robotID)
        {
            // Hits on other robots are ignored; armorNumber selects the effect.
            hitHintWidget.PlayHitEffect(hit.armorNumber);
        }
    }

    void OnFirstBlood(first_blood blood)
    {
        middlePopupWidget.ShowFirstBlood(blood.diedRobotID);
    }

    /// <summary>A warning to this client's team shows the panel of its level.</summary>
    void OnWarning(WarningNotify warning)
    {
        if (warning.team != m_data.ClientTeamID) return;
        // Type 1 gives level 1, type 2 gives level 2, and any other type shows nothing.
        GameObject prefab = warning.type == 1 ? prefabWarningLevel1 : warning.type == 2 ? prefabWarningLevel2 : null;
        if (prefab == null) return;
        GameObject panel = Instantiate(prefab, transform, false);
        // Moved to the first sibling index, so in the UI it draws behind the panel's other
        // children.
        panel.transform.SetSiblingIndex(0);
    }

    /// <summary>The robot went over a limit: the warning names it, and too much heat flashes the screen.</summary>
    void OnOverLimit(OverLimitNotify notify)
    {
        // The warning text is looked up by notify.type, so every over-limit shows one.
        warningWidget.Play(HpChangeType.HpChangeDescription[notify.type]);
        if (notify.type == HpChangeType.OVER_HEAT)
        {
            if (m_overHeatMask == null)
            {
                m_overHeatMask = UIWidgetFactory.Instance.CreateOverHeatMask().GetComponent<OverHeatMask>();
            }
            m_overHeatMask.PlayEffect();
        }
    }

    void OnJudgeMessage(JudgeMessage message)
    {
        // The bytes are decoded as UTF-8 and trailing NUL characters removed before display.
        msgWidget.AddMessage(Encoding.UTF8.GetString(message.message).TrimEnd('\0'), 0);
    }

    /// <summary>A server log line: green and red keep their colour, the others show white.</summary>
    void OnServerLog(ServerLogNotify log)
    {
        // colorID 1 is sent as 2 and 2 as 1; every other id becomes 0.
        int color = log.colorID == 1 ? 2 : log.colorID == 2 ? 1 : 0;
        ThreadPool.MainLoop.SendMessage(MsgID.UI_SHOW_MESSAGE, Encoding.UTF8.GetString(log.log).TrimEnd('\0'), color);
    }
}
