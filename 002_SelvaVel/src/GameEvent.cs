/// <summary>
/// Event classes for EventLoop: each constructor passes a fixed EventDef id to BaseEvent, and some
/// add fields that handlers read once the event is dispatched under that id.
/// </summary>
public class NotifyGameProgressEvent : BaseEvent
{
    public int progress;

    public NotifyGameProgressEvent()
        : base(EventDef.NotifyGameProgress)
    {
    }
}

public class AttackAchievedEvent : BaseEvent
{
    public byte teamID;
    public byte runeType;

    public AttackAchievedEvent()
        : base(EventDef.AttackBuffAchieved)
    {
    }
}

public class BigAttackUnAchievedEvent : BaseEvent
{
    public byte teamID;
    public byte runeType;

    public BigAttackUnAchievedEvent()
        : base(EventDef.BigAttackBuffUnAchieved)
    {
    }
}


public class RobotDeathEvent : BaseEvent
{
    /// <summary>
    /// Death and resurgence events pass the affected robot's user id to the base constructor
    /// instead of carrying it in a field of their own.
    /// </summary>
    public RobotDeathEvent(int _userid) : base(EventDef.RobotDeath, _userid) { }
}

public class RobotResurgenceEvent : BaseEvent
{
    public RobotResurgenceEvent(int _userid) : base(EventDef.RobotResurgence, _userid) { }
}

public class GameJudgeWinDirectEvent : BaseEvent
{
    public int teamId;

    public GameJudgeWinDirectEvent()
        : base(EventDef.JudgeWinDirect)
    {
    }
}


public class PauseGameEvent : BaseEvent
{
    public PauseGameEvent() : base(EventDef.PauseGame) { }
}

public class ResumeGameEvent : BaseEvent
{
    public ResumeGameEvent() : base(EventDef.ResumeGame) { }
}
