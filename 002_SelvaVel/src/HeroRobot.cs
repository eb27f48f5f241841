/// <summary>
/// Robot subtype with no members beyond a constructor forwarding to Robot.
/// </summary>
public class HeroRobot : Robot
{
    public HeroRobot(int id, int type, int level) : base(id, type, level)
    {
    }
}
