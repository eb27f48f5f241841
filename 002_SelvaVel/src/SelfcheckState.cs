/// <summary>
/// Self-check phase, progress 3: counts up its own timer, publishes passTime and leftTime each
/// tick, and hands over to FreezeState once SelfcheckTime has passed.
/// </summary>
public class SelfcheckState : ProgressBaseState
{
    private float m_time = 0f;

    public SelfcheckState()
    {
        m_data.progress = 3;
        m_data.isPaused = false;
    }

    public override void Update()
    {
        m_time += GameService.deltaTime;
        m_data.passTime = m_time;
        m_data.leftTime = ServerProgressConfig.SelfcheckTime - m_data.passTime;
        if (!(m_time < (float)ServerProgressConfig.SelfcheckTime))
        {
            m_time -= ServerProgressConfig.SelfcheckTime;
            m_parent.SetState(typeof(FreezeState));
        }
    }
}
