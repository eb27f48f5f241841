/*
 * Runs the gate service's thread loop at a fixed frame of about 20 ms. Each pass runs the update
 * loop, then dispatches queued events until the queue is empty or 20 ms of the pass have been
 * used. It then sleeps out the rest of the frame. The frame's length, capped at 20 ms, is
 * published in seconds through the static deltaTime. An event with id 0 ends the loop.
 */
using System;
using System.Threading;

public class GateService : BaseService
{
    private GateManager m_mgr = null;
    public static float deltaTime = 0;

    protected override void Awake()
    {
        base.Awake();
    }

    public override void Init()
    {
        m_mgr = GateManager.Instance;
        base.Init();
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void OnCloseService()
    {
        ServiceObject.Destroy(m_mgr);
    }

    public override void RunUpdateLoop()
    {  
        BaseEvent ev = null;
        DateTime now = new DateTime();
        TimeSpan deltaSpan = new TimeSpan();
        double deltaMilliSeconds = 0;
        while (true)
        {
            now = DateTime.Now;
            m_updloop.Update();

            while (true)
            {
                ev = m_evloop.GetEvent();
                if (ev == null) break;
                // Returning here ends RunUpdateLoop, which is how the loop stops.
                if (ev.id == 0) return;
                m_evloop.SendEvent(ev);

                deltaSpan = DateTime.Now - now;
                // The event budget is capped so that a long queue cannot delay the next update
                // past the frame.
                if (deltaSpan.TotalMilliseconds >= 20) break;
            }

            deltaSpan = DateTime.Now - now;
            deltaMilliSeconds = deltaSpan.TotalMilliseconds;
            if (deltaMilliSeconds < 20.0f)
            {
                // Example: a pass that took 7.4 ms truncates to 7 and sleeps 13 ms.
                Thread.Sleep(20 - (int)deltaMilliSeconds);
            }

            deltaSpan = DateTime.Now - now;
            deltaMilliSeconds = deltaSpan.TotalMilliseconds;
            // The clamp keeps deltaTime at no more than 0.02 s; a 35 ms pass still reports 0.02.
            if (deltaMilliSeconds > 20.0f) deltaMilliSeconds = 20.0;
            deltaTime = ((float)deltaMilliSeconds) / 1000f;
        }

    }
}
