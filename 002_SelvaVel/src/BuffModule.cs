/// <summary>
/// Stores the robot passed to its constructor and defines no other behaviour.
/// </summary>
public class BuffModule : GameServiceObject
{
    private Robot m_robot;

    public BuffModule(Robot robot)
    {
        m_robot = robot;
    }
}
