/// <summary>
/// Robot subtype whose constructor only forwards id, type and level to Robot.
/// </summary>
public class BaseStationRobot : Robot
{
    public BaseStationRobot(int id, int type, int level) : base(id, type, level)
    {
    }
}
