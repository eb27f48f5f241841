/// <summary>
/// Freeze phase, progress 4: tells the record service to clear its data, then counts FreezeTime
/// before switching to BattleState.
/// </summary>
public class FreezeState : ProgressBaseState
{
    private float m_time = 0f;

    public FreezeState()
    {
        m_data.progress = 4;
        m_data.isPaused = false;
        ClearRecordEvent ev = new ClearRecordEvent(104);
        PostEvent(ServiceID.Record, ev);
    }

    public override void Update()
    {
        m_time += GameService.deltaTime;
        m_data.passTime = m_time;
        m_data.leftTime = ServerProgressConfig.FreezeTime - m_data.passTime;
        if (!(m_time < (float)ServerProgressConfig.FreezeTime))
        {
            // On the tick that switches, leftTime can read slightly below zero.
            m_time -= ServerProgressConfig.FreezeTime;
            m_parent.SetState(typeof(BattleState));
        }
    }
}
