using System;
using System.Threading;

/// <summary>
/// One service runs on its own thread: Awake, Start, its update loop, then OnCloseService.
/// Other threads reach it only through its event queue.
/// </summary>
public class BaseService
{
    public int SvcID;
    public string SvcName;
    public Thread m_thread;
    public EventLoop m_evloop = new EventLoop();
    public UpdateLoop m_updloop = new UpdateLoop();

    public virtual void Init() { }

    protected virtual void Awake() { }

    protected virtual void Start() { }

    public virtual void OnCloseService() { }

    public void WorkProc()
    {
        try
        {
            Awake();
            Start();
        }
        catch (Exception e)
        {
            Shell.LogError(SvcName + " 启动失败 : " + e.Message);
        }
        RunUpdateLoop();
        OnCloseService();
    }

    /// <summary>
    /// The 20 ms tick of GameService: update, events for up to 20 ms, then sleep the rest. An event
    /// with id 0 returns.
    /// </summary>
    public virtual void RunUpdateLoop()
    {
        BaseEvent ev = null;
        DateTime oldTime;
        double diffTime = 0;
        while (true)
        {
            oldTime = DateTime.Now;
            m_updloop.Update();
            while ((ev = m_evloop.GetEvent()) != null)
            {
                if (ev.id == 0) return;
                m_evloop.SendEvent(ev);
                if ((DateTime.Now - oldTime).TotalMilliseconds >= 20.0)
                    break;
            }
            diffTime = (DateTime.Now - oldTime).TotalMilliseconds;
            if (diffTime < 20.0)
            {
                Thread.Sleep(20 - (int)diffTime);
            }
        }
    }

    public void PostEvent(int svcid, BaseEvent ev)
    {
        BaseService svc = ServiceManager.GetService(svcid);
        if (svc != null)
        {
            svc.m_evloop.PostEvent(ev);
        }
    }

    public void PostProto(SendProtoEvent ev)
    {
        m_evloop.PostEvent(ev);
    }
}
