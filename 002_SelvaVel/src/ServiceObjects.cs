/// <summary>
/// Each subclass passes a fixed service id to ServiceObject, which registers the object with that
/// service's update loop and routes its events there; RecordManager, for example, derives from the
/// id-7 class.
/// </summary>
public class ChatServiceObject : ServiceObject
{
    public ChatServiceObject() : base(5) { }
}

public class DataSyncServiceObject : ServiceObject
{
    public DataSyncServiceObject() : base(6) { }
}

public class GameServiceObject : ServiceObject
{
    public GameServiceObject() : base(2) { }
}

public class GateServiceObject : ServiceObject
{
    public GateServiceObject() : base(1) { }
}

public class LoginServiceObject : ServiceObject
{
    public LoginServiceObject() : base(4) { }
}

public class RecordServiceObject : ServiceObject
{
    public RecordServiceObject() : base(7) { }
}

public class SQLServiceObject : ServiceObject
{
    public SQLServiceObject() : base(3) { }
}
