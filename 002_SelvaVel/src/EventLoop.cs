/*
 * Queues events from any thread and dispatches each one to the delegates registered for its id.
 * Handlers are kept as one combined delegate per id, in an array indexed by event id. PostEvent
 * and GetEvent share the queue under one lock. Run loops forever on its calling thread: it sleeps
 * 10 ms when the queue is empty, skips id 0 and hands every other event to SendEvent, which logs
 * handler exceptions instead of letting them end the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

public class EventLoop
{
    public const int MAX_QUE_EVENT_NUM = 1000;

    private object m_lock = new object();

    public Queue<BaseEvent> queEvent = new Queue<BaseEvent>(MAX_QUE_EVENT_NUM);
    protected Delegate[] m_funArr = new Delegate[EventDef.MAX_EVENTID];

    public EventLoop()
    {
        
    }

    public void AddEvent(int id, Delegate del)
    {
        if(m_funArr[id] == null)
        {
            m_funArr[id] = del;
        }
        else
        {
            m_funArr[id] = Delegate.Combine(m_funArr[id], del);
        }
    }

    public void RemoveEvent(int id, Delegate del)
    {
        if (m_funArr[id] == null)
        {
            return;
        }
        // Delegate.Remove returns null once the last handler is gone, so the slot empties and
        // GetAllEvents stops listing the id.
        m_funArr[id] = Delegate.Remove(m_funArr[id], del);
    }

    public void RemoveAllEvent(int id)
    {
        if (m_funArr[id] == null)
        {
            return;
        }
        m_funArr[id] = null;
    }

    public void PostEvent(BaseEvent ev)
    {
        lock (m_lock)
        {
            queEvent.Enqueue(ev);
            
            // The event is enqueued before this check, so a full queue still takes it; the check
            // only logs, and the queue keeps growing past 1000.
            if (queEvent.Count >= MAX_QUE_EVENT_NUM)
            {
                Shell.LogErrorOnConsole("Queue is Full");
                return;
            }
        }
    }

    public BaseEvent GetEvent()
    {
        lock (m_lock)
        {
            if (queEvent.Count > 0)
            {
                return queEvent.Dequeue();

            }
        }
        return null;
    }

    public void SendEvent(BaseEvent ev)
    {
        try
        {
            if (m_funArr[ev.id] != null)
            {
                m_funArr[ev.id].DynamicInvoke(ev);
            }
        }
        catch (Exception e)
        {
            if (ev != null)
            {
                Shell.LogError("事件ID : " + ev.id);
            }

            // DynamicInvoke wraps a handler's exception in a TargetInvocationException, so the
            // inner exception holds the real message and stack.
            Exception inner = e.InnerException ?? e;
            Shell.LogError("错误原因 : " + inner.Message);
            Shell.LogError(inner.StackTrace);
        }
    }

    public int[] GetAllEvents()
    {
        List<int> ids = new List<int>();
        for (int i = 0; i < m_funArr.Length; i++)
        {
            if (m_funArr[i] != null)
                ids.Add(i);
        }

        return ids.ToArray();
    }

    public void Run()
    {
        BaseEvent ev = null;

        while (true)
        {
            ev = GetEvent();
            if (ev == null)
            {
                Thread.Sleep(10);
                continue;
            }

            if (ev.id == 0)
            {
                continue;
            }

            SendEvent(ev);
        }
    }

}
