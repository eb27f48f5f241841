/// <summary>
/// Multiplies incoming damage by m_subPercent, so 100 with 1.5 becomes 150, while counting time
/// against its own m_remainTime and updating CDTime. A negative m_remainTime never expires, and on
/// expiry the buff is removed by buffid rather than by instance.
/// </summary>
public class SubDEFDebuff : BattleRobotBuff
{
    private float m_time;
    public float m_remainTime;
    public float m_subPercent;
    public SubDEFDebuff(Robot robot)
        : base(robot)
    {

    }

    public override float CalculateDamage(float _damageVal)
    {
        return _damageVal * m_subPercent;
    }

    public override void Update()
    {
        if (m_remainTime < 0)
            return;
        m_time += GameService.deltaTime;
        CDTime = m_remainTime - m_time;

        if (m_time > m_remainTime)
        {
            // On expiry the effect is removed from the holder's whole team, 102 red or 103 blue.
            if (m_rdata.userid < 11)
                RobotManager.Instance.RemoveBuffInTop(102, this.buffid);
            else if(m_rdata.userid >= 11 &&m_rdata.userid < 103)
                RobotManager.Instance.RemoveBuffInTop(103, this.buffid);
        }
    }
}
