/// <summary>
/// A service that takes the SQLManager singleton at start and destroys it when the service closes.
/// </summary>
public class SQLService : BaseService
{
    public SQLManager sqlManager;

    protected override void Start()
    {
        sqlManager = SQLManager.Instance;
        base.Start();
    }

    public override void OnCloseService()
    {
        ServiceObject.Destroy(sqlManager);
    }
}
