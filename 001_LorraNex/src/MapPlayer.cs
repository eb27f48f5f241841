/*
 * Draws the minimap marker for one robot. Awake looks up the parent MapPlayerManager for sprites
 * and map size, so the marker must be created under one. Setting RobotID picks red or blue art, a
 * label and a start position from the id range. Each Update reads robotsData[RobotID]. While HP is
 * positive and x, y or w has changed, it scales the field position to map pixels. When HP first
 * reaches zero, it switches to the dead sprites and destroys itself 2 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using LantalixDataStruct;

public class MapPlayer : MonoBehaviour {

    public Image m_imgIcon;
    public Image m_imgTextFrame;
    public Text m_textID;

	RectTransform selfTrans;
	RectTransform iconTrans;
	private MapPlayerManager mapPlayerMgr;

    byte m_robotID;
    public byte RobotID
    {
        get { return m_robotID; }
        set { SetRobotID(value); }
    }
    private RectTransform mapTrans;
    DataManager m_data;
    Vector4 m_savePos;
    /// <summary>
    /// Field size used to scale positions: x 14 of 28 on a map 300 wide lands at 150.
    /// </summary>
    Vector2 groundSize = new Vector2(28f, 15f);

	bool m_alive;

    void Awake()
    {
        m_alive = true;
        m_robotID = 0;
        m_data = DataManager.Instance;
        mapPlayerMgr = GetComponentInParent<MapPlayerManager>();
        iconTrans = m_imgIcon.gameObject.GetComponent<RectTransform>();
        selfTrans = gameObject.GetComponent<RectTransform>();
        mapTrans = mapPlayerMgr.GetComponent<RectTransform>();
    }
    void SetRobotID(byte _id)
    {
        m_robotID = _id;
        // Ids 1 to 8 are red, labelled R1 to R8. Ids 11 to 18 are blue with 10 taken off, so 13
        // shows B3. Other ids keep the prefab's look.
        if (m_robotID >= 1 && m_robotID <= 8)
        {
            m_imgIcon.sprite = mapPlayerMgr.spRedPlayer;
            m_imgTextFrame.sprite = mapPlayerMgr.spRedTextFrame;
            m_textID.text = "R" + m_robotID;
            selfTrans.anchoredPosition = new Vector2(33, 33);
        }
        else if (m_robotID >= 11 && m_robotID <= 18)
        {
            m_imgIcon.sprite = mapPlayerMgr.spBluePlayer;
            m_imgTextFrame.sprite = mapPlayerMgr.spBlueTextFrame;
            m_textID.text = "B" + (m_robotID - 10);
            selfTrans.anchoredPosition = new Vector2(313, 150);
        }
    }

    void SetRobotDead()
    {
        m_imgIcon.sprite = mapPlayerMgr.spDead;
        m_imgTextFrame.sprite = mapPlayerMgr.spDeadTextFrame;
        Destroy(gameObject, 2f);
    }

    void Update()
    {
        // Compares x, y and w of the stored Vector4; z is not checked.
        if (m_data.robotsData[m_robotID].curHP > 0 &&
            (m_data.robotsData[m_robotID].position.x != m_savePos.x || m_data.robotsData[m_robotID].position.y != m_savePos.y 
            || m_data.robotsData[m_robotID].position.w != m_savePos.w))
        {
            m_savePos = m_data.robotsData[m_robotID].position;
            Vector2 mapSize = mapTrans.sizeDelta;
            Vector2 vecMapPos = new Vector2(m_savePos.x / groundSize.x * mapSize.x, m_savePos.y / groundSize.y * mapSize.y);
            selfTrans.anchoredPosition = vecMapPos;
        }
		else if (m_data.robotsData[m_robotID].curHP <= 0 && m_alive)
		{
			m_alive = false;
			SetRobotDead ();
		}
    }
}
