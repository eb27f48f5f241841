/// <summary>
/// Cuts incoming damage by the fraction SubAdPct, so 100 with 0.3 becomes 70, until elapsed time
/// passes RemainTime. ResetTime restarts that count, and a negative RemainTime never expires.
/// </summary>
public class SubADPCTBuff : BattleRobotBuff
{
    private float m_time;
    public float SubAdPct;
    public SubADPCTBuff(Robot robot) : base(robot) { }

    public override float CalculateDamage(float _damageVal)
    {
        float newVal = _damageVal * (1 - SubAdPct);
        return newVal;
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

    public override void ResetTime()
    {
        m_time = 0.0f;
    }
}
