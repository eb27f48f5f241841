/*
 * Heals a sapper robot by a fraction of its fixed HP at a steady rate once it has gone m_limitTime
 * seconds without being hit. Time counts only during the battle phase and while the robot has
 * joined; a hit or the start of battle restarts the wait.
 */
using System;

public class RestorePCTBuff : BattleRobotBuff
{
    public float m_limitTime;
    public float m_restorePerSec;
    public float m_perSec;

    float m_time;
    float m_timeRestore;

    SapperRobot m_parent;
    DataManager m_data = DataManager.Instance;


    public bool bHit = false;

    public RestorePCTBuff(Robot robot)
        : base(robot)
    {
        // The holder must be a SapperRobot, since bHitted and ChangeBlood are reached through
        // m_parent.
        m_parent = m_robot as SapperRobot;
        AddEvent(EventDef.NotifyGameProgress, OnNotifyGameProgress);
    }

    public override void Start()
    {
        Reset();
    }

    void OnNotifyGameProgress(NotifyGameProgressEvent ev) {
        if (ev.progress == GameProgressType.BATTLE) {
            Reset();
        }
    }

    public override void Update()
    {
        if(m_data.progress != (GameProgressType.BATTLE) 
            || !m_parent.m_rdata.m_robotStateMachine.JOINSTATE) {
            return;
        }
        m_time += GameService.deltaTime;
        if (m_parent.bHitted)
        {
            Reset();
        }
        else if (m_time >= m_limitTime)
        {
            RestoreHp();
        }
    }

    void Reset()
    {
        m_parent.bHitted = false;
        m_time = 0f;
        // Starting the tick timer at m_perSec makes the first restore fire on the first frame
        // after the delay.
        m_timeRestore = m_perSec;
    }

    void RestoreHp()
    {
        m_timeRestore += GameService.deltaTime;
        if (m_timeRestore >= m_perSec)
        {
            m_timeRestore -= m_perSec;
            // Each tick heals Round(fixHp * m_restorePerSec); for example, 400 * 0.02 gives 8 HP.
            int changeVal = (int)Math.Round(m_rdata.fixHp * m_restorePerSec);
            m_parent.ChangeBlood(changeVal, HpChangeType.RECOVER_SAPPER, 0);
        }
    }

    public override void OnDestroy()
    {
        RemoveEvent(EventDef.NotifyGameProgress, OnNotifyGameProgress);
    }
}
