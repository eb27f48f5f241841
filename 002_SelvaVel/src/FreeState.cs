/// <summary>
/// Idle phase, progress 1: clears both teams' warning counts and the record data, and stays until
/// another caller changes the state.
/// </summary>
public class FreeState : ProgressBaseState
{
    public FreeState()
    {
        m_data.progress = 1;
        m_data.isPaused = false;
        for (int i = 0; i < 2; i++)
        {
            m_data.teamInfo[i].warning1Count = 0;
            m_data.teamInfo[i].warning2Count = 0;
        }
        ClearRecordEvent ev = new ClearRecordEvent(104);
        PostEvent(ServiceID.Record, ev);
    }

    public override void Update()
    {
    }
}
