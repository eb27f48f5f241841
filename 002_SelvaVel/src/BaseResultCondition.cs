/// <summary>
/// Base for the settlement rules; each subclass overrides ExcCalculateGameResult to set Winner in
/// the shared data.
/// </summary>
public abstract class BaseResultCondition
{
    protected DataManager m_data;

    private RobotManager m_robotMgr;

    public BaseResultCondition()
    {
        m_data = DataManager.Instance;
        m_robotMgr = RobotManager.Instance;
    }

    public virtual void ExcCalculateGameResult()
    {
    }
}
