/// <summary>
/// Lazily created singleton whose constructor reads the Instance of each other game manager and
/// factory in a fixed order. Its frame hooks are empty, and a private frame-rate logger is fed by
/// GameService.deltaTime.
/// </summary>
public class GameManager : GameServiceObject
{
    private static GameManager m_instance;
    public static GameManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameManager();
            }
            return m_instance;
        }
    }

    private float m_frameTime = 0;
    private int m_frameCount = 0;
    private int m_passTime = 0;
    private GameManager()
    {
        // Each local only reads an Instance property, so whatever those getters set up happens
        // here, in this order, on first use.
        RobotConfigTabFactory config = RobotConfigTabFactory.Instance;
        ConfigManager configMgr = ConfigManager.Instance;
        RobotFactory robotFactory = RobotFactory.Instance;
        EnvManager envManager = EnvManager.Instance;
        //buff工厂类
        BuffFactory buffFac = BuffFactory.Instance;
        RobotManager robMgr = RobotManager.Instance;
        GMManager GM = GMManager.Instance;
        ChallengeManager chaMgr = ChallengeManager.Instance;
        GameProgress progress = GameProgress.Instance;
        ServerClientManager clientMgr = ServerClientManager.Instance;
        DataSyncManager dataMgr = DataSyncManager.Instance;
        ShootDelayTestMgr shootMgr = ShootDelayTestMgr.Instance;
    }

    public override void OnDestroy()
    {
    }

    public override void Update()
    {
    }

    /// <summary>
    /// Adds each frame's seconds, and whenever more than one second builds up it takes one off and
    /// logs the average frames per elapsed second. At steady 0.02 s frames the first log shows
    /// about 50.
    /// </summary>
    private void OnFPS()
    {
        m_frameTime += GameService.deltaTime;
        if(m_frameTime > 1)
        {
            m_frameTime--;
            m_passTime++;
            Shell.LogWarning("FPS : {0}", m_frameCount / (float)m_passTime);
        }
        m_frameCount++;
    }
}
