/// <summary>
/// Keeps a dead robot in its death state until it may revive. First a countdown, set from the
/// robot's current reborn cooldown, must elapse. Then the robot must stand on its side's recovery
/// position for five seconds, after which Update calls the robot's Resurgence through RobotManager.
/// The death sub-state moves to CanRelive and then Reliving, and is set back to Normal when the
/// buff is destroyed.
/// </summary>
public class DeathDurationBuff : BattleRobotBuff
{
    float recoverNeedTime;

    float m_CountTime = 0f; 
    float m_fiveSecTime = 0f;

    bool canReborn = false;

    DataManager m_data = DataManager.Instance;

    bool bRFID = false; 

    public DeathDurationBuff(Robot robot)
        : base(robot)
    {
        recoverNeedTime = m_rdata.curRebornCD;
    }

    public override void Update()
    {

        // The && short-circuits, so standing time is only counted once the cooldown has passed.
        if (CheckCanReborn() && CheckStepOnRFID()) {
            Shell.LogSuc("Robot {0}成功复活", m_rdata.userid);
            Resurgence();
        }
    }


    public override void OnDestroy()
    {
        m_robot.m_rdata.m_robotStateMachine.SetSubStateInDeath(RobotDeathType.Normal);
    }

    bool CheckCanReborn()
    {
        m_CountTime += GameService.deltaTime;
        if (m_CountTime >= recoverNeedTime)
        {
            m_robot.m_rdata.m_robotStateMachine.SetSubStateInDeath(RobotDeathType.CanRelive);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ids 1 to 7 check recovery position 1 and ids 11 to 17 check position 2. Leaving the position
    /// resets the five-second count, while canReborn stays set once it is set.
    /// </summary>
    bool CheckStepOnRFID() {
        if (m_rdata.userid >= 1 && m_rdata.userid <= 7)
        {
            if(m_data.robotOnRecoveryPos1 != null && m_data.robotOnRecoveryPos1.m_rdata.userid == m_rdata.userid) {
                bRFID = true;
            } else {
                bRFID = false;
            }
        } else if(m_rdata.userid >= 11 && m_rdata.userid <= 17) {
            if(m_data.robotOnRecoveryPos2 != null && m_data.robotOnRecoveryPos2.m_rdata.userid == m_rdata.userid) {
                bRFID = true;
            } else {
                bRFID = false;
            }
        }
        if(bRFID) {
            m_fiveSecTime += GameService.deltaTime;
            if(m_fiveSecTime >= 5f) {
                m_fiveSecTime -= 5f;
                canReborn = true;
            }
            if(CheckCanReborn())
                m_robot.m_rdata.m_robotStateMachine.SetSubStateInDeath(RobotDeathType.Reliving);
        } else {
            m_fiveSecTime = 0f;
        }
        return bRFID && canReborn;
    }

    void Resurgence()
    {
        RobotManager.Instance.robots[m_rdata.userid].Resurgence();
    }
}
