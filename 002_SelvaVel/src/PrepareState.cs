/// <summary>
/// Preparation phase, progress 2: publishes elapsed and remaining time each tick and moves to
/// SelfcheckState once PrepareTime is reached. For example, 10.02 seconds against a PrepareTime of
/// 10 switches.
/// </summary>
public class PrepareState : ProgressBaseState
{
    private float m_time = 0f;

    public PrepareState()
    {
        m_data.progress = 2;
        m_data.isPaused = false;
    }

    public override void Update()
    {
        m_time += GameService.deltaTime;
        m_data.passTime = m_time;
        m_data.leftTime = ServerProgressConfig.PrepareTime - m_data.passTime;
        if (!(m_time < (float)ServerProgressConfig.PrepareTime))
        {
            m_time -= ServerProgressConfig.PrepareTime;
            m_parent.SetState(typeof(SelfcheckState));
        }
    }
}
