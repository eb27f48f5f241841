/// <summary>
/// Holds one fire point's state (HP, status, robot id, error code, online flag), which EnvManager
/// publishes and times out.
/// </summary>
public class FirePointEnv:GameServiceObject
{
    public int userID;
    public int currentHP;
    public int totalHP;
    public byte online = 0;

    public int status;

    public ushort errorCode;//错误码

    public byte robotid = 0;

    private DataManager m_data = DataManager.Instance;

    public FirePointEnv(int _userID)
    {
        userID = _userID;
    }
}
