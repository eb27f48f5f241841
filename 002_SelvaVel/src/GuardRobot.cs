/// <summary>
/// Robot subtype that just passes id, type and level to the Robot constructor.
/// </summary>
public class GuardRobot : Robot
{

    public GuardRobot(int id, int type, int level) : base(id, type, level)
    {
    }
}
