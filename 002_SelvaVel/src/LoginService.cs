/// <summary>
/// A login service that adds nothing beyond BaseService's start-up.
/// </summary>
public class LoginService: BaseService
{
    protected override void Start()
    {
        base.Start();
    }
}
