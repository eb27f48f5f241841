/// <summary>
/// A negative RemainTime means no countdown; otherwise each Update adds frame time, sets CDTime to
/// the time left (RemainTime 30 after 10 s gives 20), and removes the buff once elapsed time
/// exceeds RemainTime.
/// </summary>
public class BigRuneBuff : BattleRobotBuff
{
    private float m_time;
    public BigRuneBuff(Robot robot) : base(robot)
    {
    }
    public override void Update()
    {
        if (this.RemainTime < 0)
        {
            return;
        }
        else
        {
            m_time += GameService.deltaTime;
            this.CDTime = this.RemainTime - m_time;
            if (m_time > this.RemainTime)
            {
                m_time -= this.RemainTime;
                RobotManager.Instance.RemoveBuffInTop(m_rdata.userid, this);
            }
        }
    }
}
