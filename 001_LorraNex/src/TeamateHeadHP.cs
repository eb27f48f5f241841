/*
 * Draws one teammate's head icon with an HP fill for the robot at index robotid in DataManager's
 * robotsData. When the robot type changes, it swaps the alive and dead sprites taken from the
 * TeamatesHP component on the parent and reloads the max HP. When current HP changes, it refills
 * the bar and colours the ID text by side, turning it grey at zero HP.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamateHeadHP : MonoBehaviour
{
    public Image hpslider;
    public Image imgDead;
    public Text textID;

    public int robotid;

    DataManager m_data;
    TeamatesHP m_teamates;

    /// <summary>
    /// -1 forces the first Update to refill the bar.
    /// </summary>
    int m_hp = -1;
    /// <summary>
    /// This value is used until the type first changes, so while the type stays 0 the bar divides
    /// by 2000.
    /// </summary>
    int m_maxHp = 2000;

    /// <summary>
    /// Starts at 0, so a robot whose type is 0 never takes the type branch and keeps the prefab
    /// sprites.
    /// </summary>
    byte robotType;

    void Start()
    {
        m_data = DataManager.Instance;
        // Requires TeamatesHP on the parent; robots with IDs up to 8 use its red sprites and all
        // others use blue.
        m_teamates = transform.parent.GetComponent<TeamatesHP>();
        textID.color = Color.gray;
    }

    void Update()
    {
        if(robotType != m_data.robotsData[robotid].robotType)
        {
            robotType = m_data.robotsData[robotid].robotType;

            switch(robotType)
            {
                case 2:
                    if(robotid <= 8)
                    {
                        hpslider.sprite = m_teamates.spHeroRedAlive;
                    }
                    else
                    {
                        hpslider.sprite = m_teamates.spHeroBlueAlive;
                    }

                    imgDead.sprite = m_teamates.spHeroDead;
                    break;
                case 1:
                    if (robotid <= 8)
                    {
                        hpslider.sprite = m_teamates.spInfantryRedAlive;
                    }
                    else
                    {
                        hpslider.sprite = m_teamates.spInfantryBlueAlive;
                    }

                    imgDead.sprite = m_teamates.spInfantryDead;
                    break;
                case 3:
                    if (robotid <= 8)
                    {
                        hpslider.sprite = m_teamates.spSapperRedAlive;
                    }
                    else
                    {
                        hpslider.sprite = m_teamates.spSapperBlueAlive;
                    }

                    imgDead.sprite = m_teamates.spSapperDead;
                    break;
                case 5:
                    if (robotid <= 8)
                    {
                        hpslider.sprite = m_teamates.spSapperRedAlive;
                    }
                    else
                    {
                        hpslider.sprite = m_teamates.spSapperBlueAlive;
                    }

                    imgDead.sprite = m_teamates.spSapperDead;
                    break;
                default:
                    m_maxHp = 2000;

                    if (robotid <= 8)
                    {
                        hpslider.sprite = m_teamates.spInfantryRedAlive;
                    }
                    else
                    {
                        hpslider.sprite = m_teamates.spInfantryBlueAlive;
                    }

                    imgDead.sprite = m_teamates.spInfantryDead;
                    break;
            }

            // Max HP is reloaded on each type change, but the fill updates only when current HP
            // next changes.
            m_maxHp = m_data.robotsData[robotid].fixHP;
        }

        if(m_hp != m_data.robotsData[robotid].curHP)
        {
            m_hp = m_data.robotsData[robotid].curHP;
            if(m_maxHp == 0)
            {
                hpslider.fillAmount = 0;
            }
            else
            {
                // For example, 500 of 2000 HP gives a fill of 0.25; the float cast keeps integer
                // division from rounding it to 0.
                hpslider.fillAmount = m_hp / (float)m_maxHp;
            }

            // Zero HP greys the ID; otherwise IDs 1–8 go red, 11–18 go blue, and other IDs keep
            // their last colour.
            if(m_hp == 0)
            {
                textID.color = Color.gray; 
            }
            else
            {
                if (robotid >= 1 && robotid <= 8)
                {
                    textID.color = ColorRed;
                }
                else if (robotid >= 11 && robotid <= 18)
                {
                    textID.color = ColorBlue;
                }
            }

        }
    }

    /// <summary>
    /// The RGB parts are in the 0–1 range, and alpha defaults to 1.
    /// </summary>
    static Color ColorRed = new Color(0.99215f, 0.28627f, 0.24706f);
    static Color  ColorBlue = new Color(0f, 0.56863f, 0.98824f);
}
