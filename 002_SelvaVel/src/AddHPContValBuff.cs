/// <summary>
/// Restores a fixed m_recoverHP each time the accumulated frame time passes m_circleTime, keeping
/// the leftover time, so at most one heal fires per Update.
/// </summary>
public class AddHPContValBuff : BattleRobotBuff
{
    private float m_time = 0;
    public int m_recoverHP;// 持续回血值
    public float m_circleTime;    // 间隔时间
    public AddHPContValBuff(Robot robot) : base(robot)
    {
    }

    public override void Update()
    {
        m_time += GameService.deltaTime;
        if (m_time > m_circleTime)
        {
            m_time -= m_circleTime;
            m_robot.ChangeBlood(m_recoverHP, HpChangeType.RECOVER_RFID);
        }
    }
}
