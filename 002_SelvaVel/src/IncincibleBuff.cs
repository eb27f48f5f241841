/// <summary>
/// Makes every hit deal zero damage until elapsed time passes RemainTime, then removes itself;
/// CDTime shows the seconds left, and a negative RemainTime never expires.
/// </summary>
public class IncincibleBuff : BattleRobotBuff
{
    private float m_time;

    public IncincibleBuff(Robot robot) : base(robot) { }

    public override float CalculateDamage(float _damageVal)
    {
        return 0.0f;
    }

    public override void Update()
    {
        if (RemainTime < 0)
            return;
        m_time += GameService.deltaTime;
        CDTime = RemainTime - m_time;
        if (m_time > RemainTime)
        {
            m_time -= RemainTime;
            RobotManager.Instance.RemoveBuffInTop(m_rdata.userid, this);
        }
    }
}
