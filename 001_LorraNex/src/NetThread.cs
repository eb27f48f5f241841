/// <summary>
/// The server link of the "net" loop.
/// </summary>
public class NetThread : WorkerThread
{
    public NetThread(MessageLoop loop) : base(loop)
    {
    }
}
