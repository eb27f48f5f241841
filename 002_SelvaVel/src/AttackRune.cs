/*
 * Drives one rune target as a state machine. curState holds a BaseRuneState subclass whose
 * logicState is 0–3 for the small rune and 4–7 for the big one. EnvManager feeds in device data
 * (online flag, round count, display numbers) and hits, which OnHit turns into transitions. Update
 * runs each frame: it pushes the state to the device every 0.5 seconds and, only while progress is
 * 5, runs the timed transitions. Every change goes through SetState, which destroys the old state,
 * builds the new one by reflection and sends it at once.
 */
using System;

public class AttackRune:GameServiceObject
{
    public EnvManager envManager;
    public int userID;
    public DataManager m_data;
    public Robot robotRFID;

    public BaseRuneState curState=null;
    public int round = 0;
    public int[] displayNums;

    public int achievedTeamID;

    public AttackRune anotherRune;
    public float updateTimer = 0f;

    public byte online=0;// 扳手是否在线
    public byte beHit = 0;// 0表示未被击打 1表示被击打

    public AttackRune(int _userid)
    {
        m_data = DataManager.Instance; 
        envManager = EnvManager.Instance;
        userID = _userid;
        displayNums = new int[6];
        // Rune 22 maps to team 1 and rune 23 to team 2; the Achieved states copy this value into
        // their AttackAchievedEvent.
        achievedTeamID = userID - 22 + 1;

        AddEvent(EventDef.NotifyGameProgress, OnNotifyGameProgress);

        InitAttackRune();
    }
    public void SetAnotherBigAttackRune(AttackRune _rune)
    {
        anotherRune = _rune;
    }
    public void InitAttackRune()
    {
        if (curState != null)
        {
            Destroy(curState);
        }
        curState = new SmallAttackRuneDisable(this);
    }

    private void OnNotifyGameProgress(NotifyGameProgressEvent ev)
    {
        // Progress 2, 4 or 6 drops the rune back to small Disable, whatever state it was in.
        if(ev.progress==2||ev.progress == 4 || ev.progress == 6)
        {
            SetState(typeof(SmallAttackRuneDisable));
        }
    }

    public void SetState(Type type)
    {
        Destroy(curState);
        try
        {
            // Activator calls the state's constructor that takes an AttackRune; that constructor
            // sets the codes and countdown, logs and syncs. A constructor that throws arrives
            // wrapped, hence InnerException.
            curState = Activator.CreateInstance(type,new object[] {this }) as BaseRuneState;
            SendRuneProto();
        }
        catch(Exception e)
        {
            Shell.LogError("错误原因 : " + e.InnerException.Message);
            Shell.LogError(e.InnerException.StackTrace);
        }
    }

    public void SetStateById(int status_id)
    {
        // Ids 0 to 7 match the logicState each state class sets; any other id leaves the state
        // unchanged.
        switch (status_id)
        {
            case 0:
                SetState(typeof(SmallAttackRuneDisable));
                break;
            case 1:
                SetState(typeof(SmallAttackRuneAvailable));
                break;
            case 2:
                SetState(typeof(SmallAttackRuneActivating));
                break;
            case 3:
                SetState(typeof(SmallAttackRuneAchieved));
                break;
            case 4:
                SetState(typeof(BigAttackRuneDisable));
                break;
            case 5:
                SetState(typeof(BigAttackRuneAvailable));
                break;
            case 6:
                SetState(typeof(BigAttackRuneActivating));
                break;
            case 7:
                SetState(typeof(BigAttackRuneAchieved));
                break;
            default:
                break;
        }
    }
    public override void Update()
    {
        updateTimer += Shell.deltaTime;
        // Subtracting 0.5 keeps the remainder: with 0.2 s frames the timer reaches 0.6, sends, and
        // carries 0.1 forward.
        if (updateTimer > 0.5f)
        {
            updateTimer -= 0.5f;
            SendRuneProto();
        }
        switch (m_data.progress)
        {
            case 5:
                // After BigFirstCD, any small state (logic 0–3) becomes big Disable and this
                // frame's checks are skipped. On the next frame CheckBigDisable sees the same
                // passTime and moves the rune to Available.
                if (curState.logicState <= 3 && m_data.passTime >= AttackRuneConfig.BigFirstCD)
                {
                    SetState(typeof(BigAttackRuneDisable));
                    break;
                }
                // Each check returns unless curState has its code, but a state set by an earlier
                // check is seen by later ones in the same frame: a new SmallAchieved loses one
                // deltaTime at once.
                CheckSmallDisable();
                CheckSmallAvailable();
                CheckSmallActivating();
                CheckSmallAchieved();
                CheckBigDisable();
                CheckBigAvailable();
                CheckBigActivating();
                CheckBigAchieved();
                break;
            default:
                break;
        }
    }

    private void CheckSmallDisable()
    {
        if (curState.logicState != 0) return;
        if(m_data.progress==5 && m_data.passTime >= AttackRuneConfig.SmallFirstCD)
        {
            SetState(typeof(SmallAttackRuneAvailable));
        }
    }

    private void CheckSmallAvailable()
    {
    }

    private void CheckSmallActivating()
    {
        if (curState.logicState != 2) return;
        curState.remain_time -= Shell.deltaTime;

        // A round count of 5 or more reported by the device takes priority over the timeout, even
        // in the frame the countdown runs out.
        if (round >= 5)
        {
            SetState(typeof(SmallAttackRuneAchieved));
        }
        else if (curState.remain_time < 0)
        {
            SetState(typeof(SmallAttackRuneAvailable));
        }
    }

    private void CheckSmallAchieved()
    {
        if (curState.logicState != 3) return;
        curState.remain_time -= Shell.deltaTime;
        if (curState.remain_time < 0)
        {
            SetState(typeof(SmallAttackRuneDisable));
        }
    }

    private void CheckBigDisable()
    {
        if(curState.logicState!=4) return;
        if(m_data.progress==5 && m_data.passTime >= AttackRuneConfig.BigFirstCD)
        {
            SetState(typeof(BigAttackRuneAvailable));
        }
    }

    private void CheckBigAvailable()
    {
    }

    private void CheckBigActivating()
    {
        if (curState.logicState != 6) return;
        curState.remain_time -= Shell.deltaTime;
        if (round >= 5)
        {
            SetState(typeof(BigAttackRuneAchieved));
        }
        else if (curState.remain_time < 0)
        {
            SetState(typeof(BigAttackRuneAvailable));
        }
    }

    private void CheckBigAchieved()
    {
        if (curState.logicState != 7) return;
        curState.remain_time -= Shell.deltaTime;
        if(curState.remain_time <0)
        {
            SetState(typeof(BigAttackRuneDisable));
        }
    }

    public void OnHit()
    {
        // Hits in the Disable and Achieved states (0, 3, 4, 7) fall through and change nothing.
        switch (curState.logicState)
        {
            case 1:
                SetState(typeof(SmallAttackRuneActivating));
                break;
            case 2:
                // A hit while activating restarts the countdown with SmallChangeCircle, not the
                // SmallResetCircle the state started with.
                curState.remain_time = AttackRuneConfig.SmallChangeCircle;
                break;
            case 5:
                SetState(typeof(BigAttackRuneActivating));
                break;
            case 6:
                curState.remain_time = AttackRuneConfig.BigResetCircle;
                break;
        }
    }

    public void SendRuneProto()
    {
        tMainBuffDownLinkData data;
        data = new tMainBuffDownLinkData();

        // version is runeType and status is the remoteState: 0 Disable, 1 Available, 2 Activating,
        // 3 Achieved.
        data.version = curState.runeType;
        data.status = curState.remoteState;
        if (curState.runeType == 0)
        {
            data.switchtime = (byte)AttackRuneConfig.SmallChangeCircle;
        }
        else
        {
            data.switchtime = (byte)AttackRuneConfig.BigChangeCircle;
        }

        PostProto(ProtoDef.BigAttackBuffAck, data, userID);
    }
}
