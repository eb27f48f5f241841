/// <summary>
/// On Start, restores fixHp times m_percent, truncated to int, then hands itself to
/// RobotManager.RemoveBuffInTop under the robot's user id.
/// </summary>
public class AddHPStatPCTBuff : BattleRobotBuff
{
    public float m_percent; // 回血百分比
    public AddHPStatPCTBuff(Robot robot) : base(robot)
    {
    }

    public override void Start()
    {
        int hp = (int)(m_rdata.fixHp * m_percent);
        m_robot.ChangeBlood(hp, HpChangeType.RECOVER_RFID);

        RobotManager.Instance.RemoveBuffInTop(m_rdata.userid, this);
    }
}
