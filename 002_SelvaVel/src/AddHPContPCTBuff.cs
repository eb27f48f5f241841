/// <summary>
/// Heals the robot at intervals: each Update adds the frame time, and once it passes CircleTime it
/// subtracts one interval and restores RecoverHPPerSec times fixHp, truncated to int.
/// </summary>
public class AddHPContPCTBuff : BattleRobotBuff
{
    private float m_time = 0;
    public float RecoverHPPerSec; // 持续回血百分比
    public float CircleTime;    // 间隔时间
    public AddHPContPCTBuff(Robot robot) : base(robot)
    {
    }

    public override void Update()
    {
        m_time += GameService.deltaTime;
        if (m_time > CircleTime)
        {
            m_time -= CircleTime;
            int hp = (int)(RecoverHPPerSec * (m_rdata.fixHp));
            m_robot.ChangeBlood(hp, HpChangeType.RECOVER_RFID);
        }
    }
}
