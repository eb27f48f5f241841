public class ResultOfGamingAndBasePerish : BaseResultCondition
{
    public override void ExcCalculateGameResult()
    {
        // A base at zero HP loses. If neither base is at zero, Winner keeps the tie that the battle
        // started with.
        if (m_data.robots[8].curhp == 0 && m_data.robots[18].curhp == 0)
        {
            m_data.Winner = Winner.TIE;
        }
        else if (m_data.robots[8].curhp == 0)
        {
            m_data.Winner = Winner.BLUE;
        }
        else if (m_data.robots[18].curhp == 0)
        {
            m_data.Winner = Winner.RED;
        }
    }
}
