/*
 * A diagnostic that logs the event queue lengths of the game and gate services about once a
 * second. Start must run before Update so that both services are resolved.
 */
using System;
using System.Collections.Generic;

public class EventQueReport : GameServiceObject
{
    private BaseService m_gameSvc;

    private BaseService m_gateSvc;

    private float m_time;

    public override void Start()
    {
        m_gameSvc = ServiceManager.GetService(ServiceID.Game);
        m_gateSvc = ServiceManager.GetService(ServiceID.Gate);
    }

    public override void Update()
    {
        m_time += GameService.deltaTime;
        if (!(m_time <= 1f))
        {
            Shell.LogWarning("GameService Queue Count : " + m_gameSvc.m_evloop.queEvent.Count);
            Shell.LogWarning("GateService Queue Count : " + m_gateSvc.m_evloop.queEvent.Count);
            // Resetting to zero drops the overshoot, so each interval runs slightly over one
            // second.
            m_time = 0f;
        }
    }
}
