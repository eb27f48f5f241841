/// <summary>
/// Timeout rule by total remaining HP over ids 1–8 against 11–18, bases included. For example, 900
/// against 750 gives RED, and equal sums tie.
/// </summary>
public class ResultOfTimeOutAndAccordingTotal : BaseResultCondition
{
    public override void ExcCalculateGameResult()
    {
        int teamOneAllHp = 0;
        int teamTwoAllHp = 0;
        for (int i = 1; i <= 8; i++)
        {
            teamOneAllHp += m_data.robots[i].curhp;
        }
        for (int j = 11; j <= 18; j++)
        {
            teamTwoAllHp += m_data.robots[j].curhp;
        }
        if (teamOneAllHp > teamTwoAllHp)
        {
            m_data.Winner = Winner.RED;
        }
        else if (teamOneAllHp < teamTwoAllHp)
        {
            m_data.Winner = Winner.BLUE;
        }
        else
        {
            m_data.Winner = Winner.TIE;
        }
    }
}
