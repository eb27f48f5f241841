using System;
using System.Collections.Generic;

/// <summary>
/// An object that lives in one service: the service's update loop calls Start once and then Update
/// every tick, and its event loop calls the handlers it adds.
/// </summary>
public class ServiceObject
{
    public bool m_started = false;
    public bool m_destroyed = false;
    public bool m_enable = true;
    public int InnerID;

    private readonly int m_svcid;

    public ServiceObject(int svcid)
    {
        m_svcid = svcid;
        InnerID = Service.m_updloop.RegisterGameObject(this);
    }

    private BaseService Service
    {
        get { return ServiceManager.GetService(m_svcid); }
    }

    public virtual void Start() { }

    public virtual void Update() { }

    public virtual void OnDestroy() { }

    public static void Destroy(ServiceObject obj)
    {
        if (obj == null || obj.m_destroyed)
            return;
        obj.m_destroyed = true;
        obj.OnDestroy();
        obj.Service.m_updloop.RemoveGameObject(obj);
    }

    protected static void SetActive(ServiceObject obj, bool active)
    {
        if (obj != null)
            obj.m_enable = active;
    }

    /// <summary>
    /// Also tells the gate which service owns the id, so that network messages of that id reach it.
    /// </summary>
    protected void AddEvent(int id, Delegate del)
    {
        Service.m_evloop.AddEvent(id, del);
        Register_AddEvent_SvcID_Event ev = new Register_AddEvent_SvcID_Event();
        ev.protoid = id;
        ev.svcid = m_svcid;
        PostEvent(ServiceID.Gate, ev);
    }

    protected void RemoveEvent(int id, Delegate del)
    {
        Service.m_evloop.RemoveEvent(id, del);
    }

    public void PostEvent(int svcid, BaseEvent ev)
    {
        Service.PostEvent(svcid, ev);
    }

    protected void SendEvent(BaseEvent ev)
    {
        Service.m_evloop.SendEvent(ev);
    }

    protected void PostProto(int protoid, object proto, int userid)
    {
        SendProtoEvent ev = new SendProtoEvent(protoid, userid);
        ev.proto = proto;
        PostProto(ev);
    }

    protected void PostProto(SendProtoEvent ev)
    {
        PostEvent(ServiceID.Gate, ev);
    }
}

/// <summary>
/// Keeps the objects of one update loop in insertion order. A removed object leaves a hole, so the
/// ids of the others stay valid and an object may be added or removed while the loop iterates.
/// </summary>
public class ServiceObjectContainer
{
    private List<ServiceObject> m_objs = new List<ServiceObject>();

    public ServiceObject GetGameObject(int id)
    {
        return id >= 0 && id < m_objs.Count ? m_objs[id] : null;
    }

    public int Add(ServiceObject obj)
    {
        m_objs.Add(obj);
        return m_objs.Count - 1;
    }

    public void RemoveAt(int id)
    {
        m_objs[id] = null;
    }

    public IEnumerable<ServiceObject> GetIterator()
    {
        for (int i = 0; i < m_objs.Count; i++)
        {
            if (m_objs[i] != null)
                yield return m_objs[i];
        }
    }
}
