/*
 * Sets up one robot entry of the result panel by choosing a head sprite by type and team and
 * writing a name label. The sprites come from the ResultPanel found in Awake. ResultPanel assigns
 * RobotID before robotType, because the setter applies the sprite immediately using the ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultRobotInfo : MonoBehaviour
{
    public byte RobotID;
    private byte m_robotType;
    private ResultPanel m_panel;

    public Image imgHead;
    public Text textName;
    private string m_robotName;
    public byte robotType
    {
        get
        {
            return m_robotType;
        }
        set
        {
            if (m_robotType != value)
            {
                m_robotType = value;
            }
            // The sprite is reapplied even when the type is unchanged, so assigning the same value
            // still refreshes it.
            SetRobotType_Internal(m_robotType);
        }
    }

    void SetRobotType_Internal(byte type)
    {
        switch (type)
        {
            case RobotType.HERO:
                {
                    // IDs 1 to 5 take the red sprites and any other ID the blue ones; a type
                    // outside the three cases leaves the sprite as it is.
                    if (RobotID >= 1 && RobotID <= 5)
                    {
                        imgHead.sprite = m_panel.spRedHero;
                    }
                    else
                    {
                        imgHead.sprite = m_panel.spBlueHero;
                    }
                    break;
                }
            case RobotType.INFANTRY:
                {
                    if (RobotID >= 1 && RobotID <= 5)
                    {
                        imgHead.sprite = m_panel.spRedInfantry;
                    }
                    else
                    {
                        imgHead.sprite = m_panel.spBlueInfantry;
                    }
                    break;
                }
            case RobotType.SAPPER:
                {
                    if (RobotID >= 1 && RobotID <= 5)
                    {
                        imgHead.sprite = m_panel.spRedSapper;
                    }
                    else
                    {
                        imgHead.sprite = m_panel.spBlueSapper;
                    }
                    break;
                }
        }
    }

    void Awake()
    {
        // The item sits under the grid, which sits under the panel; Awake runs during Instantiate
        // for an active prefab, so m_panel is set before robotType is assigned.
        m_panel = transform.parent.parent.GetComponent<ResultPanel>();
    }

    // Use this for initialization
    void Start()
    {
        if (m_robotType != RobotType.INVALID)
        {
            // 设置机器人名字
            if (RobotID >= 1 && RobotID <= 8)
            {
                textName.text = "R" + RobotID;
            }
            else if (RobotID >= 11 && RobotID <= 18)
            {
                // Blue IDs are shifted by 10 for display, so ID 13 shows as B3.
                textName.text = "B" + (RobotID - 10);
            }
        }
    }
}
