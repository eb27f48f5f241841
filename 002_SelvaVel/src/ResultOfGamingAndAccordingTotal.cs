/// <summary>
/// Used while time remains: a team loses when robots 1 to 7 or 11 to 17 all have zero HP. Ids 8 and
/// 18 are excluded.
/// </summary>
public class ResultOfGamingAndAccordingTotal : BaseResultCondition
{
    public override void ExcCalculateGameResult()
    {
        int teamOneAllHp = 0;
        int teamTwoAllHp = 0;
        for (int i = 1; i < 8; i++)
        {
            teamOneAllHp += m_data.robots[i].curhp;
        }
        for (int i = 11; i < 18; i++)
        {
            teamTwoAllHp += m_data.robots[i].curhp;
        }
        // If both teams still have HP, Winner keeps the tie that the battle started with.
        if (teamOneAllHp == 0 && teamTwoAllHp == 0)
        {
            m_data.Winner = Winner.TIE;
        }
        else if (teamOneAllHp == 0)
        {
            m_data.Winner = Winner.BLUE;
        }
        else if (teamTwoAllHp == 0)
        {
            m_data.Winner = Winner.RED;
        }
    }
}
