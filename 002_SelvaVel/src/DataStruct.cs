/// <summary>
/// Plain data holders: a damage record with game, time, user, position, hit and HP-change fields,
/// and a position-with-yaw record.
/// </summary>
public class DamageSrcData
{
    public int gameID;
    public float gametime;
    public int userId;
    public GPS gps;
    public int hpChangeType;
    public int dir;
    public float gunYaw;
    public int hpChange;
    public bool bFatal;
}

public class GPS
{
    public float x;
    public float y;
    public float z;
    public float yaw;
}
