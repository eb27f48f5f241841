/*
 * A singleton registry that holds services in an array indexed by service id. Init registers each
 * service and calls its Init. Run then starts one background thread per registered service,
 * running its WorkProc. Init must come before Run. GetService reads the static instance directly,
 * so Instance must have been accessed first.
 */
using System.Threading;

public class ServiceManager
{
    private static ServiceManager m_instance;
    public BaseService[] m_svcArr = new BaseService[MAX_SERVICE];

    public const int MAX_SERVICE = 100;

    private ServiceManager() { }

    public static ServiceManager Instance
    {
        get
        {
            // Lazy creation with no locking.
            if (m_instance == null) m_instance = new ServiceManager();
            return m_instance;
        }
    }

    public static BaseService GetService(int svcid)
    {
        // m_instance stays null until Instance has been read, and svcid must lie in 0..99.
        return m_instance.m_svcArr[svcid];
    }

    public void Init()
    {
        AddService(ServiceID.Gate, new GateService());
        AddService(ServiceID.Game, new GameService());
        AddService(ServiceID.SQL, new SQLService());
        AddService(ServiceID.Login, new LoginService());
        AddService(ServiceID.Chat, new ChatService());
        // The DataSync slot stays empty; the loops below skip null slots.
        AddService(ServiceID.Record, new RecordService());

        var serviceArr = m_svcArr;
        for (int i = 0; i < serviceArr.Length; ++i)
        {
            if (serviceArr[i]!=null)
            {
                serviceArr[i].Init();
            }
        }
    }

    public void AddService(int svcid, BaseService svc)
    {
        m_svcArr[svcid] = svc;
        // svcid must be below MAX_SERVICE, or the array store throws.
        svc.SvcID = svcid;
        svc.SvcName = svc.GetType().Name;
    }

    public void Run()
    {
        var serviceArr = m_svcArr;
        for (int i = 0; i < serviceArr.Length; ++i)
        {
            if (serviceArr[i] != null)
            {
                var svc = serviceArr[i];
                var th = new Thread(svc.WorkProc);
                svc.m_thread = th;
                // Background threads do not keep the process alive, which is why CloseServer waits
                // on them explicitly.
                th.IsBackground = true;
                th.Start();
            }
        }
    }
}
