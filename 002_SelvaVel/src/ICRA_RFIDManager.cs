/*
 * Tracks which robot is standing on the ICRA big-rune RFID card and grants the rune once that
 * robot has held the card long enough. The first robot whose official big-rune buff read arrives
 * claims the card, and each later read from that robot resets a presence timer. Every frame,
 * Update releases the card if 2 seconds pass without a read, adds to the hold time while the card
 * is held, and after 5 seconds activates the rune for that robot's team. A progress notification
 * for the free, prepare, freeze, self-check or battle-validate phase clears all of this state.
 */
using System;

public class ICRA_RFIDManager : GameServiceObject
{
    RobotManager m_RobotMgr;
    DataManager m_data;

    const float m_fixICRABigRuneTime = 5;
    /// <summary>
    /// Seconds since the holder's last card read; each read resets it, and reaching 2 releases the
    /// card.
    /// </summary>
    float passTime_ICRA_BigRune = 0;

    /// <summary>
    /// User id of the robot holding the card, or 0 when no robot holds it.
    /// </summary>
    int m_RobotIdHoldOnICRABigRune = 0;
    /// <summary>
    /// User id of the robot that activated the rune; while it is non-zero, Update and card reads do
    /// nothing until a progress reset clears it.
    /// </summary>
    int m_RobotIdAchieveICRABigRune = 0;

    bool bStepOnRFID = false;

    /// <summary>
    /// Hold time gathered while the card is held; reaching m_fixICRABigRuneTime completes the
    /// activation.
    /// </summary>
    float m_holdtime = 0;


    public ICRA_RFIDManager() : base()
    {
    }

    public override void Start()
    {
        m_RobotMgr = RobotManager.Instance;
        m_data = DataManager.Instance;

        AddEvent(ProtoDef.RfidReq, OnRfidReq);

        AddEvent(EventDef.NotifyGameProgress, new Action<NotifyGameProgressEvent>(OnNotifyGameProgress));
    }

    public override void OnDestroy()
    {
        RemoveEvent(ProtoDef.RfidReq, OnRfidReq);

        RemoveEvent(EventDef.NotifyGameProgress, new Action<NotifyGameProgressEvent>(OnNotifyGameProgress));
    }

    public override void Update()
    {
        // After activation all tracking stops until a progress notification clears the winner.
        if (m_RobotIdAchieveICRABigRune != 0) return;
        CheckRobotLeaveICRABigRuneRFID();

        // Because && short-circuits, hold time grows only while the card is held; with a read
        // every frame at 60 fps, activation comes after about 300 frames.
        if (bStepOnRFID && Keep5Sec())
        {
            m_RobotIdAchieveICRABigRune = m_RobotIdHoldOnICRABigRune;
            ICRABigRuneActived();
        }
        // A release sets the hold time back to zero, so a robot that returns must hold the card
        // for a full 5 seconds again.
        if (!bStepOnRFID)
            m_holdtime = 0;


    }

    bool Keep5Sec()
    {
        m_holdtime += GameService.deltaTime;
        if (m_holdtime >= m_fixICRABigRuneTime)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void OnRfidReq(RecvProtoEvent ev)
    {
        var req = (RobotRfidData)ev.proto;

        // A card that is not official is logged and dropped before its type is read.
        if (req.ifOffocoal != (int)UtilityDefine.RFID_CARD_TYPE.IS_OFFICIAL)
        {
            Shell.LogError("非官方RFID卡,不做处理");
            return;
        }

        switch (req.type)
        {
            case (int)UtilityDefine.RFID_CARD_TYPE.ICRA_BIG_RUNE:
                StepOn_ICRA_BigRune_Card(req.effect, req.data, ev.userid);
                break;
            default:
                break;
        }
    }

    private void OnNotifyGameProgress(NotifyGameProgressEvent ev)
    {
        if (ev.progress == GameProgressType.FREE || ev.progress == GameProgressType.PREPARE ||
            ev.progress == GameProgressType.FREEZE || ev.progress == GameProgressType.SELFCHECK ||
            ev.progress == GameProgressType.BATTLE_VALIDATE)
        {
            m_RobotIdHoldOnICRABigRune = 0;
            m_RobotIdAchieveICRABigRune = 0;
            bStepOnRFID = false;
            m_holdtime = 0;
        }
    }

    private void StepOn_ICRA_BigRune_Card(int effect, byte[] data, int robotuid)
    {
        // Reads that arrive after activation are ignored.
        if (m_RobotIdAchieveICRABigRune != 0) return;

        switch (effect)
        {
            case (int)UtilityDefine.RFID_CARD_EFFECT.BUFF:

                // Only the first robot to step on the card claims it; reads from any other robot
                // are ignored until the holder is released.
                if (m_RobotIdHoldOnICRABigRune == 0)
                {
                    m_RobotIdHoldOnICRABigRune = robotuid;
                    bStepOnRFID = true;
                    passTime_ICRA_BigRune = 0;
                    Shell.LogInfo(string.Format("robots {0} on ICRA_BigRine_RFID", robotuid));
                }
                else
                {
                    if (m_RobotIdHoldOnICRABigRune == robotuid)
                    {
                        bStepOnRFID = true;
                        passTime_ICRA_BigRune = 0;
                    }
                }

                break;
        }
    }

    /// <summary>
    /// 检查离开RFID卡的机器人
    /// </summary>
    private void CheckRobotLeaveICRABigRuneRFID()
    {
        passTime_ICRA_BigRune += GameService.deltaTime;
        // Release takes 2 seconds with no read from the holder, about 120 frames at 60 fps.
        if (passTime_ICRA_BigRune >= 2.0f && (m_RobotIdHoldOnICRABigRune != 0))
        {
            Shell.LogInfo(string.Format("robots {0} leave ICRA_BigRine_RFID", m_RobotIdHoldOnICRABigRune));
            bStepOnRFID = false;
            m_RobotIdHoldOnICRABigRune = 0;
        }
    }

    private void ICRABigRuneActived()
    {
        Shell.LogSuc("大符激活成功");
        // Ids 1 to 8 count as red and 11 to 18 as blue. The winning team gets the positive buff
        // and the other team the negative one, and only the winning team gets the buff
        // notification. Any other id activates nothing, yet it still blocks further activation.
        if (m_RobotIdAchieveICRABigRune >= 1 && m_RobotIdAchieveICRABigRune <= 8)   //红方成功
        {
            m_RobotMgr.AddBuffInTop(UserID.ROBOTS_RED_ALL, "ICRA小能量正符");
            m_RobotMgr.AddBuffInTop(UserID.ROBOTS_BLUE_ALL, "ICRA小能量反符");

            ICRARobotBuffAck msg = new ICRARobotBuffAck();
            msg.CmdID = (int)UtilityDefine.ICRA_IMFORMATION.buffAddInfo;
            msg.buffType = (int)UtilityDefine.ICRA_BUFFTYPE.deduceDmg;
            msg.buffAddition = (int)UtilityDefine.ICRA_ADDITION.deduceDmg;

            PostProto(ProtoDef.ICRARobotBuffAck, msg, UserID.ROBOTS_RED_ALL);
        }
        else if (m_RobotIdAchieveICRABigRune >= 11 && m_RobotIdAchieveICRABigRune <= 18)   //蓝方成功
        {
            m_RobotMgr.AddBuffInTop(UserID.ROBOTS_BLUE_ALL, "ICRA小能量正符");
            m_RobotMgr.AddBuffInTop(UserID.ROBOTS_RED_ALL, "ICRA小能量反符");

            ICRARobotBuffAck msg = new ICRARobotBuffAck();
            msg.CmdID = (int)UtilityDefine.ICRA_IMFORMATION.buffAddInfo;
            msg.buffType = (int)UtilityDefine.ICRA_BUFFTYPE.deduceDmg;
            msg.buffAddition = (int)UtilityDefine.ICRA_ADDITION.deduceDmg;

            PostProto(ProtoDef.ICRARobotBuffAck, msg, UserID.ROBOTS_BLUE_ALL);
        }
    }
}
