using System;

public class BattleState : ProgressBaseState
{
    private float m_time = 0f;

    public BattleState()
    {
        // Entering battle resets the warnings and the winner and starts a new game id and start
        // time. The record service is also told to clear its data.
        m_data.progress = 5;
        m_data.isPaused = false;
        m_data.Winner = Winner.TIE;
        for (int i = 0; i < 2; i++)
        {
            m_data.teamInfo[i].warning1Count = 0;
            m_data.teamInfo[i].warning2Count = 0;
        }
        // The game id is the system tick count, so it is not unique across machine restarts.
        m_data.game_id = Environment.TickCount;
        m_data.gameStartTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        ClearRecordEvent ev = new ClearRecordEvent(0);
        PostEvent(ServiceID.Record, ev);
    }

    public override void Update()
    {
        m_time += GameService.deltaTime;
        m_data.passTime = m_time;
        m_data.leftTime = ServerProgressConfig.BattleTime - m_data.passTime;
        // When the battle time runs out, validation starts with bJudge false, so the configured
        // result rule is applied.
        if (!(m_time < (float)ServerProgressConfig.BattleTime))
        {
            m_time -= ServerProgressConfig.BattleTime;
            m_parent.SetState(typeof(BattleValidateState), false);
        }
    }
}
