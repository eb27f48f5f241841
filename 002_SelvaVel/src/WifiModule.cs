/// <summary>
/// Holds a reference to its robot and adds no behavior.
/// </summary>
public class WifiModule : GameServiceObject
{
    private Robot m_robot;
    public WifiModule(Robot robot)
    {
        m_robot = robot;
    }
};
