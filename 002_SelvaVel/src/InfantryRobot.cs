/// <summary>
/// Robot subtype that only hands id, type and level to Robot.
/// </summary>
public class InfantryRobot : Robot
{

    public InfantryRobot(int id, int type, int level) : base(id, type, level)
    {
    }
}
