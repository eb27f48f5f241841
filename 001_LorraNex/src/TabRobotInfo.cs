/*
 * One slot row in the tab panel for the robot id given by SetSlotBaseInfo. Each frame it reads
 * robotsData[robotid] and refreshes the HP bar, frame colour, level badge, portrait and eliminated
 * marker. HP and level are cached and redrawn only when they change; the other parts are redone
 * every frame. Ids below 10 are red and ids from 10 up are blue. The row for rdata.robotID is
 * framed green.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabRobotInfo : MonoBehaviour
{
	public Text txt_name;

    /// <summary>
    /// 机器人头像
    /// </summary>
    public Image img_head;

    /// <summary>
    /// 血量条
    /// </summary>
	public Image img_hp_slider;

	///血量条背景
	public Image img_hp_back;

    /// <summary>
    /// 血量值
    /// </summary>
    public Text txt_hp;
    /// <summary>
    ///机器人界面身份标记边框
    /// </summary>
    public Image img_frame;
	/// <summary>
	/// Shown in place of the HP bar when curHP is 0; hidden at Start.
	/// </summary>
	public Text txt_eliminated;


    /// <summary>
    ///机器人等级prefab
    /// </summary>
    public GameObject prefab_level1;
    public GameObject prefab_level2;
    public GameObject prefab_level3;
    /// <summary>
    /// The badge instance currently spawned, which is destroyed before a new one replaces it.
    /// </summary>
    private GameObject level;

    private TabPanel tabpanel;
	private DataManager m_data;
    private SpritesManager m_sp;

	/// <summary>
	/// The robotid.槽位 ID
	/// </summary> 
	public int robotid;

    ///本地数据
    private int cur_level;
	/// <summary>
	/// Starts at 0, so an initial curHP of 0 never writes txt_hp. UpdateFrame also reads this
	/// field.
	/// </summary>
	private int cur_hp;

	// Use this for initialization
	void Start ()
	{
		tabpanel = TabPanel.Instance;
		m_data = DataManager.Instance;
        m_sp = SpritesManager.Instance;
		txt_eliminated.gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update ()
	{
        // UpdateHP must run before UpdateFrame, because the frame colour depends on the cur_hp
        // value refreshed here.
        UpdateHP ();
        UpdateFrame();
        UpdateLevel();
        UpdateHead();
		UpdateEliminated ();
	}

	/// <summary>
	/// 更新当前HP
	/// </summary>
	private void UpdateHP ()
	{
		if (cur_hp == m_data.robotsData [robotid].curHP) {
			return;
		}

		cur_hp = m_data.robotsData [robotid].curHP;
		// For example, curHP 300 and fixHP 500 give a fill of 0.6 and the text "300/500".
		if (cur_hp == 0) {
			img_hp_slider.fillAmount = 0;
		} else if (m_data.robotsData [robotid].fixHP == 0) {
			img_hp_slider.fillAmount = 0;
		} else {
			img_hp_slider.fillAmount = (float)cur_hp / m_data.robotsData [robotid].fixHP;
		}
		txt_hp.text = (string.Empty + (cur_hp) + "/" + m_data.robotsData[robotid].fixHP);
	}

	/// <summary>
	/// 更新frame颜色
	/// </summary>
	private void UpdateFrame ()
	{
        // A disconnected robot gets a blank grey portrait; the early return leaves the frame
        // colour as it was.
        if (!m_data.robotsData [robotid].robotStatus.connState)
        {
            img_head.sprite = null;
            img_head.color = Color.gray;
            return;
        }
        img_head.color = Color.white;
        // Uses the cached cur_hp from UpdateHP, not the live value.
        if (cur_hp == 0) {//灰色状态 消灭
			img_frame.color = Color.gray;
		} else {// 红方状态 蓝方状态 我方状态
			if (robotid < 10) {
				img_frame.color = Color.red;
			} else {
				img_frame.color = Color.blue;
			}
			// Checked after the side colour, so the robot matching rdata.robotID is framed green
			// whichever side it is on.
			if (robotid == m_data.rdata.robotID) {
				img_frame.color = Color.green;
			}
		}
	}

    private void UpdateLevel()
    {
        // cur_level starts at 0, so a level of 0 never spawns a badge. A level outside 1 to 3
        // removes the old badge and adds none.
        if (cur_level == m_data.robotsData[robotid].level)
        {
            return;
        }
        
        cur_level = m_data.robotsData[robotid].level;
        if (level != null)
        {
            Destroy(level);
        }
        switch(cur_level)
        {
            case 1:
                // The badge is parented to this row.
                level = Instantiate(prefab_level1, transform, false);
                break;
            case 2:
                level = Instantiate(prefab_level2, transform, false);
                break;
            case 3:
                level = Instantiate(prefab_level3, transform, false);
                break;
        }
    }

    /// <summary>
    /// 选择机器人头像
    /// </summary>
    private void UpdateHead()
    {
        // A disconnected robot keeps the portrait UpdateFrame cleared.
        if (!m_data.robotsData[robotid].robotStatus.connState) return;
        // Reads the live curHP; a robot at 0 HP gets the grey portrait for its type.
        if (m_data.robotsData[robotid].curHP == 0)
        {
            switch (m_data.robotsData[robotid].robotType)
            {
                // Type 0x80 and any unlisted type leave the current sprite unchanged.
                case 0x02:
                    img_head.sprite = m_sp.GetSprite("Gray_hero_head");
                    break;
                case 0x01:
                    img_head.sprite = m_sp.GetSprite("Gray_infantry_head");
                    break;
                case 0x03:
                    img_head.sprite = m_sp.GetSprite("Gray_sapper_head");
                    break;
                case 0x04:
                    img_head.sprite = m_sp.GetSprite("Gray_sentry_head");
                    break;
                case 0x05:
                    img_head.sprite = m_sp.GetSprite("Gray_plane_head");
                    break;
                case 0x80:
                    break;
            }
        }
        else
        {
            // The side follows the same id split as the frame colour: ids below 10 use red
            // sprites.
            if (robotid < 10)
            {
                switch (m_data.robotsData[robotid].robotType)
                {
                    case 0x02:
                        img_head.sprite = m_sp.GetSprite("Red_hero_head");
                        break;
                    case 0x01:
                        img_head.sprite = m_sp.GetSprite("Red_infantry_head");
                        break;
                    case 0x03:
                        img_head.sprite = m_sp.GetSprite("Red_sapper_head");
                        break;
                    case 0x04:
                        img_head.sprite = m_sp.GetSprite("Red_sentry_head");
                        break;
                    case 0x05:
                        img_head.sprite = m_sp.GetSprite("Red_plane_head");
                        break;
                    case 0x80:
                        break;
                }
            }
            else
            {
                switch (m_data.robotsData[robotid].robotType)
                {
                    case 0x02:
                        img_head.sprite = m_sp.GetSprite("Blue_hero_head");
                        break;
                    case 0x01:
                        img_head.sprite = m_sp.GetSprite("Blue_infantry_head");
                        break;
                    case 0x03:
                        img_head.sprite = m_sp.GetSprite("Blue_sapper_head");
                        break;
                    case 0x04:
                        img_head.sprite = m_sp.GetSprite("Blue_sentry_head");
                        break;
                    case 0x05:
                        img_head.sprite = m_sp.GetSprite("Blue_plane_head");
                        break;
                    case 0x80:
                        break;
                }
            }
        }
    }

	private void UpdateEliminated ()
	{
		// Uses the live curHP and sets all three objects every frame, so the row follows HP going
		// back above 0.
		if (m_data.robotsData [robotid].curHP == 0) {
			img_hp_slider.gameObject.SetActive (false);
			txt_eliminated.gameObject.SetActive (true);
			img_hp_back.gameObject.SetActive(false);
		} else {
			img_hp_back.gameObject.SetActive(true);
			img_hp_slider.gameObject.SetActive (true);
			txt_eliminated.gameObject.SetActive (false);
		}
	}
	/// <summary>
	/// 设置槽位属性
	/// </summary>
	/// <param name="_robotid">Robotid.</param>
	public void SetSlotBaseInfo (int _robotid)
	{
		// Called right after Instantiate, before Start has run, so tabpanel is fetched here if it
		// is not set yet. For example, 3 gives "R3" and 13 gives "B3".
		robotid = _robotid;
		if (tabpanel == null) {
			tabpanel = TabPanel.Instance;
		}
		if (robotid < 10) {
            txt_name.text = "R" + robotid;
		} else {
			txt_name.text = "B" + (robotid - 10);
		}
	}
}
