/// <summary>
/// Event types that services exchange. Each constructor passes a fixed EventDef id to BaseEvent, so
/// a receiver can tell the kind by id alone, and the public fields are the payload a sender fills
/// in after construction. QuitThreadEvent and Register_AddEvent_SvcID_Event use the one-argument
/// base, which leaves userid at 0. The two HP record classes share the HPChangeRecord id and differ
/// only in mainType.
/// </summary>
public class QuitThreadEvent : BaseEvent
{
    public QuitThreadEvent() : base(EventDef.QuitThread)
    {
    }
}


public class RobotLoginReqEvent:BaseEvent
{
    public System.Net.EndPoint endPoint;
    public byte robotType;
    public uint robotIdentifier;
    public RobotLoginReqEvent(int _userid):base(EventDef.RobotLoginReq,_userid)
    {
    }
}

public class RobotLoginCompleteEvent:BaseEvent
{
    public RobotLoginCompleteEvent(int _userid):base(EventDef.RobotLoginComplete,_userid)
    {
    }
}

public class RobotLoginInitEvent:BaseEvent
{
    public int type;
    public RobotLoginInitEvent(int _userid):base(EventDef.RobotLoginInit,_userid)
    {
    }
}

public class ClientLoginInitEvent : BaseEvent
{
    public ClientLoginInitEvent(int _userid) : base(EventDef.ClientLoginInit, _userid)
    {
    }
}

/// <summary>
/// Has its own id, RemoveRobotSession, distinct from the RemoveSession id of the next class.
/// </summary>
public class RemoveRobotSessionEvent:BaseEvent
{
    public RemoveRobotSessionEvent(int _userid):base(EventDef.RemoveRobotSession,_userid)
    {
    }
}

public class RemoveSessionEvent : BaseEvent
{
    public RemoveSessionEvent(int _userid) : base(EventDef.RemoveSession, _userid)
    {
    }
}


/// <summary>
/// Unlike the robot login request, this one carries the DotNetty channel as well as the endpoint.
/// </summary>
public class ClientLoginReqEvent : BaseEvent
{
    public DotNetty.Transport.Channels.IChannel channel;
    public System.Net.EndPoint endPoint;

    public ClientLoginReqEvent(int _userid) : base(EventDef.ClientLoginReq, _userid)
    {
    }
}

public class ClientLoginCompleteEvent : BaseEvent
{
    public ClientLoginCompleteEvent(int _userid) : base(EventDef.ClientLoginComplete, _userid)
    {
    }
}

public class Register_AddEvent_SvcID_Event : BaseEvent
{
    public int protoid;
    public int svcid;
    public Register_AddEvent_SvcID_Event() : base(EventDef.Register_AddEvent_SvcID)
    {
    }
}

//机器人受伤记录
public abstract class HPChangedRecordEvent : BaseEvent
{
    /// <summary>
    /// Set once by the subclass constructor, 1 for RecordHpEvent and 3 for RecordDeathEvent; it is
    /// the only field that separates the two, because both share the same event id.
    /// </summary>
    public readonly int mainType;
    //比赛ID
    public int gameID;
    //比赛时间
    public float hpChangeTime;
    //扣血类型
    public int hpchangeType;
    //扣血数值
    public int hpchange;
    public int dir;
    public GPS gps;

    public HPChangedRecordEvent(int _userid, int _maintype) : base(EventDef.HPChangeRecord, _userid)
    {
        mainType = _maintype;
    }
}

public class RecordHpEvent : HPChangedRecordEvent
{
    public RecordHpEvent(int _userid) : base(_userid, 1)
    {
    }
}
public class RecordDeathEvent : HPChangedRecordEvent
{
    public RecordDeathEvent(int _userid) : base(_userid, 3)
{
}
}

public class RobotsHitValReqEvent : BaseEvent
{
    public RobotsHitValReqEvent(int _userid) : base(EventDef.RobotsHitValReq, _userid)
    {
    }
}

public class RobotsHitValAckEvent : BaseEvent
{
    /// <summary>
    /// Carries the damage totals that DataManager keeps under the same names; EachOneBeHitedVals is
    /// an array reference, so whatever array is assigned is shared with the receiver, not copied.
    /// </summary>
    public float[] EachOneBeHitedVals;
    public float RedHits;
    public float BlueHits;

    public RobotsHitValAckEvent(int _userid) : base(EventDef.RobotsHitValAck, _userid)
    {
    }
}

public class GameInfoDataReqEvent : BaseEvent
{
    public GameInfoData gameInfoData;

    public GameInfoDataReqEvent(int _userid) : base(EventDef.GameInfoDataReq, _userid)
    {
    }
}

public class RobotStatusReqEvent : BaseEvent
{
    public RobotStatusData robotStatusData;

    public RobotStatusReqEvent(int _userid) : base(EventDef.RobotStatusReq, _userid)
    {
    }
}

public class AttackSrcDataReqEvent : BaseEvent
{
    public AttackSrcData attackSrcData;

    public AttackSrcDataReqEvent(int _userid) : base(EventDef.AttackSrcDataReq, _userid)
    {
    }
}

public class ClearRecordEvent : BaseEvent
{
    public ClearRecordEvent(int _userid) : base(EventDef.ClearRecordReq, _userid)
    {
    }
}
public class RobotDeathKillerNotifyEvent : BaseEvent
{
    public int deathRtId;
    public int finalmurdererId;
    public int originMurderId;
    public RobotDeathKillerNotifyEvent(int _userid) : base(EventDef.RobotMurdererNotify, _userid)
    {
    }
}

public class WarningNotifyRecordEvent : BaseEvent
{
    public WarningNotifyRecord warningNotify;

    public WarningNotifyRecordEvent(int _userid) : base(EventDef.WarningRecordReq, _userid)
    {
    }
}

public class ClientStatusNotifyEvent : BaseEvent
{
    public int clientID;

    public int status;

    public ClientStatusNotifyEvent(int _userid) : base(EventDef.ClientStatusNotify, _userid)
    {
    }
}

public class SqlDataRecordEvent : BaseEvent
{
    /// <summary>
    /// SQLManager registers for this id and writes the game info, HP changes, robot statuses,
    /// attack sources and warnings in one transaction; every list in data must be non-null, or the
    /// whole record is rolled back.
    /// </summary>
    public MyContainer data;

    public SqlDataRecordEvent(int _userid) : base(EventDef.SqlDataRecord, _userid)
    {
    }
}

public class RobotLoginFailEvent : BaseEvent
{
    public int robotID;
    public uint cpuID;

    public RobotLoginFailEvent(int _userid) : base(EventDef.RobotLoginFail, _userid)
    {
    }
}
