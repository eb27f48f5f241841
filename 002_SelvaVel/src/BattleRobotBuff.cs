/// <summary>
/// Binds a buff to a Robot and caches its RobotData; CalculateDamage returns damage unchanged and
/// ResetTime does nothing unless a subclass overrides them.
/// </summary>
public abstract class BattleRobotBuff : BaseBuff
{
    protected Robot m_robot;
    protected RobotData m_rdata;

    public BattleRobotBuff(Robot robot)
    {
        m_robot = robot;
        m_rdata = m_robot.m_rdata;
    }
    public virtual float CalculateDamage(float _damageVal)
    {
        return _damageVal;
    }
    public virtual void ResetTime()
    {

    }
}
