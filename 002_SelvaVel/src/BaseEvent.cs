/// <summary>
/// Base for events passed between services: id is the event kind, and the one-argument constructor
/// leaves userid at 0. SendProtoEvent always uses the SendProto id, while RecvProtoEvent uses its
/// protocol id as the event id.
/// </summary>
public abstract class BaseEvent
{
    public readonly int id;
    public readonly int userid;

    public BaseEvent(int _id)
    {
        id = _id;
    }

    public BaseEvent(int _id, int _userid)
    {
        id = _id;
        userid = _userid;
    }
}

public class SendProtoEvent : BaseEvent
{
    public readonly int protoid;
    public object proto;
    public byte module_type = 1;
    public byte module_id = 0;

    public SendProtoEvent(int _protoid, int _userid) : base(EventDef.SendProto, _userid)
    {
        protoid = _protoid;
    }
}

public class RecvProtoEvent : BaseEvent
{
    public object header;
    public object proto;

    public RecvProtoEvent(int _protoid, int _userid) : base(_protoid, _userid)
    {
    }
}
