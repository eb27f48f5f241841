/// <summary>
/// Takes health from a robot whose armor or shooter modules are offline. Update adds frame time
/// while the game is not paused. Each time GlobeConfig.OfflineCheckTime has passed, it runs one
/// check. That check only counts in battle, while the robot is joined, alive and connected. It
/// turns the offline counts into one ChangeBlood call, then runs the death check and the hit
/// record.
/// </summary>
public class DeviceModule : GameServiceObject
{
    private Robot m_robot;
    private RobotData m_rdata;
    private DataManager m_data;
    private float m_time;

    public DeviceModule(Robot robot)
    {
        m_robot = robot;
        m_rdata = m_robot.m_rdata;
        m_data = DataManager.Instance;
    }

    public override void Update()
    {
        if(m_data.isPaused) return;
        m_time += GameService.deltaTime;
        if (m_time >= GlobeConfig.OfflineCheckTime)
        {
            // Subtracting instead of zeroing keeps the leftover time, so checks stay on a fixed
            // cadence, and one Update runs at most one check.
            m_time -= GlobeConfig.OfflineCheckTime;
            OnCheckModuleOffline();
        }
    }

    private void OnCheckModuleOffline()
    {
        if (m_data.progress != GameProgressType.BATTLE) return;
        if (!m_rdata.m_robotStateMachine.JOINSTATE|| !m_rdata.m_robotStateMachine.SURVIVALSTATE ||
            !m_rdata.m_robotStateMachine.CONNCETSTATE) return;
        int armorOfflineNum = 0;//装甲模块离线个数
        int shooterOfflineNum = 0;//武器离线个数
        if (m_rdata.amorNum > 0)
        {
            for (int i = 0; i < m_rdata.amorNum; i++)
            {
                if (!m_rdata.amorOnline[i])
                {
                    armorOfflineNum++;
                }
            }
        }
        if (m_rdata.smallShooterNum >= 1)
        {
            if (!m_rdata.smallShooterOnline)
            {
                shooterOfflineNum++;
            }
        }
        if (m_rdata.bigShooterNum >= 1)
        {
            if (!m_rdata.bigShooterOnline)
            {
                shooterOfflineNum++;
            }
        }
        if ((armorOfflineNum == 0 && shooterOfflineNum == 0)) return;
        // Example: two armor slots and the big shooter offline give 2 × StrikeOfflineSubHp +
        // SpeedOfflineSubHp, which ChangeBlood receives negated.
        int damage = armorOfflineNum * GlobeConfig.StrikeOfflineSubHp + shooterOfflineNum * GlobeConfig.SpeedOfflineSubHp;
        if (damage > 0)
        {
            var realValue = m_robot.ChangeBlood(-damage, HpChangeType.MODULE_OFFLINE);
            var die = m_robot.Proc_OnDeath(HpChangeType.MODULE_OFFLINE);
            m_robot.Proc_HitRecord((int)CoreRecordType.Maim, realValue, HpChangeType.MODULE_OFFLINE, die);
        }
    }


};
