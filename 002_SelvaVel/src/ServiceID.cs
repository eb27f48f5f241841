/// <summary>
/// Fixed service ids, used as slot indices into ServiceManager's service array.
/// </summary>
public class ServiceID
{
    public const int Gate = 1;
    public const int Game = 2;
    public const int SQL = 3;
    public const int Login = 4;
    public const int Chat = 5;
    public const int DataSync = 6;
    public const int Record = 7;
}
