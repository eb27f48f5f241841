/// <summary>
/// Stuns the robot: its control module is powered off on creation and powered up again once elapsed
/// time passes RemainTime, when the buff removes itself.
/// </summary>
public class GiddyBuff : BattleRobotBuff
{
    private float m_time;
    public GiddyBuff(Robot robot)
        : base(robot)
    {
        m_robot.controlModule.PowerOff();
    }

    public override void Update()
    {
        m_time += GameService.deltaTime;
        if (m_time > RemainTime)
        {
            m_robot.controlModule.PowerUp();
            RobotManager.Instance.RemoveBuffInTop(m_rdata.userid, this);
        }
    }

}
