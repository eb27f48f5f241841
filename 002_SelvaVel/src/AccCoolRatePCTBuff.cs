/// <summary>
/// Scales both cooling rates on start and divides them back on destroy (a buff destroyed before it
/// started, as one that found no slot, changes nothing); a zero percent yields
/// infinity on removal, and any other change to the rates in between is scaled too.
/// </summary>
public class AccCoolRatePCTBuff : BattleRobotBuff
{
    public float m_coolPercent;    // 冷却增加百分比
    public AccCoolRatePCTBuff(Robot robot) : base(robot)
    {
    }
    public override void Start()
    {
        m_rdata.curSmallHeatEnergyCoolRate *= m_coolPercent;
        m_rdata.curBigHeatEnergyCoolRate *= m_coolPercent;
    }
    public override void OnDestroy()
    {
        if (!m_started) return;
        m_rdata.curSmallHeatEnergyCoolRate /= m_coolPercent;
        m_rdata.curBigHeatEnergyCoolRate /= m_coolPercent;
    }
}
