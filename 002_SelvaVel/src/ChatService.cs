/*
 * Drives a chat service thread in fixed 20 ms frames. Each pass runs the update loop, dispatches
 * queued events until the frame budget is used, sleeps off the remainder and stores the measured
 * frame length in the static deltaTime. Start picks up the ChatManager singleton before running
 * the base start.
 */
using System;
using System.Threading;

public class ChatService: BaseService
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        m_mgr = ChatManager.Instance;
        base.Start();
    }

    public override void RunUpdateLoop()
    {
        BaseEvent ev = null;
        DateTime oldTime;
        TimeSpan deltaTimeSpan;
        double diffTime = 0;
        while (true)
        {
            oldTime = DateTime.Now;

            m_updloop.Update();
            
            while ((ev = m_evloop.GetEvent()) != null)
            {
                // Event id 0 stops the thread's loop outright and leaves any later events in the
                // queue.
                if (ev.id == 0) return;
                m_evloop.SendEvent(ev);
                deltaTimeSpan = DateTime.Now - oldTime;
                if (deltaTimeSpan.TotalMilliseconds >= 20.0)
                    break;
            }

            deltaTimeSpan = DateTime.Now - oldTime;
            diffTime = deltaTimeSpan.TotalMilliseconds;

            if (diffTime < 20.0)
            {
                Thread.Sleep(20 - (int)diffTime);
            }

            deltaTimeSpan = DateTime.Now - oldTime;
            diffTime = deltaTimeSpan.TotalMilliseconds;
            if (diffTime > 20.0)
                diffTime = 20.0;
            deltaTime = (float)diffTime / 1000.0f;
        }
    }


    private ChatManager m_mgr = null;
    public static float deltaTime = 0;
}
