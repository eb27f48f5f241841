/// <summary>
/// Holds the fields shared by all buffs; setting RemainTime also resets CDTime to the same value,
/// which DataSyncManager sends per buff slot.
/// </summary>
public abstract class BaseBuff : GameServiceObject
{
    public string buffKey;
    public int buffid;
    public int commonExist;
    private float remainTime;
    public float CDTime;
    public float RemainTime
    {
        get
        {
            return remainTime;
        }
        set
        {
            remainTime = value;
            CDTime = remainTime;
        }
    }
}
