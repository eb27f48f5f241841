/// <summary>
/// Timeout rule: the higher base HP between robots 8 and 18 wins. When the bases are equal, the
/// larger of RedHits and BlueHits decides, and equal hits tie.
/// </summary>
public class ResultOfTimeOutAndFirstBaseHpThenAllHits : BaseResultCondition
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
            // These totals are the ones BattleValidateState stores from the hit reply before it
            // settles.
            float redHits = m_data.RedHits;
            float blueHits = m_data.BlueHits;
            if (redHits > blueHits)
            {
                m_data.Winner = Winner.RED;
            }
            else if (redHits < blueHits)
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
