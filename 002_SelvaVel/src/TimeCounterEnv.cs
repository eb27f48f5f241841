/// <summary>
/// Reports the current progress number and elapsed phase time to client userID about once a second,
/// in every phase. It uses the same accumulate-and-subtract timer as the phases.
/// </summary>
public class TimeCounterEnv : GameServiceObject
{
    private DataManager m_data;

    public int userID;

    public float m_time = 0f;

    private const float CircleTime = 1f;

    public TimeCounterEnv(int _userID)
    {
        userID = _userID;
        m_data = DataManager.Instance;
        Shell.LogInfo("TimeCounterEnv[{0}] Create Success.", userID);
    }

    public override void Update()
    {
        m_time += GameService.deltaTime;
        if (!(m_time < 1f))
        {
            m_time -= 1f;
            SendTimeCounterProto();
        }
    }

    private void SendTimeCounterProto()
    {
        tTimeCounterLinkData content = default;
        content.gameProgress = (ushort)m_data.progress;
        // passTime is truncated to whole seconds, so 12.8 is sent as 12.
        content.passtime = (ushort)m_data.passTime;
        PostProto(ProtoDef.TimeCountAck, content, userID);
    }
}
