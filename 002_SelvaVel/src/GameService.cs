/*
 * Runs the game thread on a 20 ms cadence. Each pass calls the update loop, drains events while
 * time remains, sleeps out what is left and writes the frame length in seconds to the static
 * deltaTime, which GameManager reads for its frame counter. Start first obtains the GameManager
 * singleton.
 */
using System;
using System.Threading;

public class GameService: BaseService
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        m_mgr = GameManager.Instance;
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
            // Clamped above, so a 35 ms frame still reports 0.02. With 7.6 ms of work the
            // truncating cast gives a 13 ms sleep.
            deltaTime = (float)diffTime / 1000.0f;
        }
    }


    private GameManager m_mgr = null;
    public static float deltaTime = 0;
}
