/// <summary>
/// Restores m_recoverHP once on Start, then hands itself to RobotManager.RemoveBuffInTop under the
/// robot's user id.
/// </summary>
public class AddHPStatValBuff : BattleRobotBuff
{
    public int m_recoverHP; // 回血数
    public AddHPStatValBuff(Robot robot) : base(robot)
    {
    }

    public override void Start()
    {
        m_robot.ChangeBlood(m_recoverHP, HpChangeType.RECOVER_RFID);

        RobotManager.Instance.RemoveBuffInTop(m_rdata.userid, this);
    }
}
