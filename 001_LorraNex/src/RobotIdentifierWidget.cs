/*
 * Shows the local robot's side, number, role icon and level badge. Update polls DataManager every
 * frame and compares it with cached bytes. A new robot ID redraws the ID and role, a new type
 * redraws the role, and a new level swaps the level prefab under this transform. IDs 1–8 are drawn
 * as red and 11–18 as blue.
 */
using UnityEngine;
using UnityEngine.UI;

public class RobotIdentifierWidget : MonoBehaviour
{
    public Color colorRed;
    public Color colorBlue;

    public Sprite spRedHero;
    public Sprite spRedInfantry;
    public Sprite spRedSapper;
    public Sprite spRedPlane;

    public Sprite spBlueHero;
    public Sprite spBlueInfantry;
    public Sprite spBlueSapper;
    public Sprite spBluePlane;

    public Image imgHeadFrame;
    public Image imgHeadIcon;

    public Text textRobotID;
    public Text textRobotType;



    /// <summary>
    /// These caches start at 0, so the first nonzero data value triggers a redraw.
    /// </summary>
    byte m_robotID;
    byte m_robotType;

    byte m_robotLevel;

    DataManager m_data;

    public GameObject prefab_level1, prefab_level2, prefab_level3;
    GameObject level;

	void Start () 
    {
        m_data = DataManager.Instance;
        textRobotID.text = Language.GetString("请登录");
        textRobotType.text = Language.GetString("角色:无");
	}
	
	void Update () 
    {
        if(m_robotID != m_data.rdata.robotID)
        {
            m_robotID = m_data.rdata.robotID;

            SetRobotID(m_robotID);
            // Passing the type here redraws the role with the new side's sprites even when the
            // type itself did not change.
            SetRobotType(m_data.rdata.robotType);
        }
        if(m_robotType != m_data.rdata.robotType)
        {
            m_robotType = m_data.rdata.robotType;
            SetRobotType(m_robotType);
        }
        // robotsData is indexed with the cached ID, which is 0 until data arrives, so robotsData
        // must hold that index.
        if (m_robotLevel != m_data.robotsData[m_robotID].level)
        {
            m_robotLevel = m_data.robotsData[m_robotID].level;
            // Only one badge exists at a time: the old one is destroyed before level 1, 2 or 3
            // adds its own, and any other level just removes it.
            if (m_robotLevel == 1)
            {
                if(level != null)
                {
                    Destroy(level);
                }

                level = Instantiate(prefab_level1, transform, false);
            }
            else if (m_robotLevel == 2)
            {
                if (level != null)
                {
                    Destroy(level);
                }

                level = Instantiate(prefab_level2, transform, false);
            }
            else if (m_robotLevel == 3)
            {
                if (level != null)
                {
                    Destroy(level);
                }

                level = Instantiate(prefab_level3, transform, false);
            }
            else
            {
                if (level != null)
                {
                    Destroy(level);
                }
            }
        }


	}

    void SetRobotID(int id)
    {  
        // IDs outside 1–20 are ignored. IDs 9, 10, 19 and 20 pass this check but match neither
        // side, so the display is left as it was.
        if (id <= 0 || id > 20)
        {
            return;
        }

        if(id >= 1 && id <= 8)
        {
            imgHeadFrame.color = Color.red;
            textRobotID.color = colorRed;
            textRobotType.color = colorRed;
            textRobotID.text = Language.GetString("红方") + "R" + id;

        }
        else if(id >= 11 && id <= 18)
        {
            imgHeadFrame.color = Color.blue;
            textRobotID.color = colorBlue;
            textRobotType.color = colorBlue;
            // Blue IDs are renumbered from 1, so ID 12 is shown as "B2".
            textRobotID.text = Language.GetString("蓝方") + "B" + (id - 11 + 1);
        }
    }

    void SetRobotType(byte robotType)
    {  
        Sprite spHeroR=null, spInfantryR=null, spSapperR=null, spPlaneR=null;
        // Any ID up to 8, including 0, uses red sprites, and all others use blue.
        if (m_robotID <= 8)
        {
            spHeroR = spRedHero;
            spInfantryR = spRedInfantry;
            spSapperR = spRedSapper;
            spPlaneR = spRedPlane;
        }
        else
        {
            spHeroR = spBlueHero;
            spInfantryR = spBlueInfantry;
            spSapperR = spBlueSapper;
            spPlaneR = spBluePlane;
        }
        // Types other than 1, 2, 3 and 5 leave both the role text and the icon unchanged.
        switch (robotType)
        {
            case 2:
                textRobotType.text = Language.GetString("角色") + ":" + Language.GetString("英雄");
                imgHeadIcon.sprite = spHeroR;
                break;
            case 1:      
                textRobotType.text = Language.GetString("角色") + ":" + Language.GetString("步兵");
                imgHeadIcon.sprite = spInfantryR;
                break;
            case 3:   
                textRobotType.text = Language.GetString("角色") + ":" + Language.GetString("工程车");
                imgHeadIcon.sprite = spSapperR;
                break;
            case 5:
                textRobotType.text = Language.GetString("角色") + ":" + Language.GetString("无人机");
                imgHeadIcon.sprite = spPlaneR;
                break;
        }
    }
}
