/// <summary>
/// Timeout rule that compares the two bases: the higher curhp of robot 8 (red) or robot 18 (blue)
/// wins. Equal bases fall back to total HP over ids 1–8 against 11–18.
/// </summary>
public class ResultOfTimeOutAndBasePerish : BaseResultCondition
{
    public override void ExcCalculateGameResult()
    {
        if (m_data.robots[8].curhp > m_data.robots[18].curhp)
        {
            m_data.Winner = Winner.RED;
        }
        else if (m_data.robots[8].curhp < m_data.robots[18].curhp)
        {
            m_data.Winner = Winner.BLUE;
        }
        else
        {
            // Example: both bases at 200, with a red sum of 900 and a blue sum of 750, gives RED;
            // equal sums tie.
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
}
