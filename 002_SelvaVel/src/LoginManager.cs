/// <summary>
/// Lazily creates one shared LoginManager on first access to Instance. The base constructor
/// registers it with service 4's update loop, and its Start, Update and OnDestroy do nothing.
/// </summary>
public class LoginManager : LoginServiceObject
{

    private static LoginManager m_instance = null;

    public static LoginManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new LoginManager();
            }
            return m_instance;
        }
    }

    private LoginManager() : base()
    {
    }

    public override void Start()
    {
    }

    public override void OnDestroy()
    {
    }

    public override void Update()
    {
    }

}
