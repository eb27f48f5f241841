/*
 * Drives the tab panel. It shows both scores and both base HP values, and creates six slot rows
 * per side. Scores and base HP are cached and redrawn only when they change. Base data comes from
 * robotsData entries 8 for red and 18 for blue. Awake publishes the instance so that slot rows can
 * find the panel. Start needs the DataManager and SpritesManager instances to exist.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 * Tab面板 
 * -双方积分
 * -双方槽位的信息 详细信息 总（血量 状态） 
 * -基地血量 状态
 */

public class TabPanel: MonoBehaviour
{

    public Text txt_redName;
	public Text txt_blueName;

	public Text txt_redScore;
	public Text txt_blueScore;

	public Text txt_red_baseHP;
	public Text txt_blue_baseHP;

	public Image slider_red_baseHP;
	public Image slider_blue_baseHP;

	public GameObject prefab_red;
	public GameObject prefab_blue;

	public Transform grid_red;
	public Transform grid_blue;

	GameObject[] arr_red;
	GameObject[]arr_blue;

	private DataManager m_data;
    private SpritesManager m_sp;

	/// <summary>
	/// These caches start at 0, so a score or HP of 0 at start never writes its text, and the
	/// scene's initial text stays until the value changes.
	/// </summary>
	private int red_score;
	private int blue_score;

	private int red_base_hp;
	private int blue_base_hp;


	///单例
	private static TabPanel m_instance;
	/// <summary>
	/// Set in Awake; it stays null until a TabPanel wakes, and the last one to wake wins.
	/// </summary>
	public static TabPanel Instance {
		get {
			return m_instance;
		}
	}

	// Use this for initialization
	void Awake () {
		m_instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		m_data = DataManager.Instance;
        m_sp = SpritesManager.Instance;
		CreateRobotInfo ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		UpdateRedScore ();
		UpdateBlueScore ();
		UpdateRedBaseHP ();
		UpdateBlueBaseHP ();
	}

	/// <summary>
	/// 更新红方积分
	/// </summary>
	private void UpdateRedScore()
	{
		if (red_score == m_data.ScoreRed) {
			return;
		}
		red_score = m_data.ScoreRed;
		txt_redScore.text =string.Empty+ red_score;
	}

	/// <summary>
	/// 更新蓝方积分
	/// </summary>
	private void UpdateBlueScore()
	{
		if (blue_score == m_data.ScoreBlue) {
			return;
		}
		blue_score = m_data.ScoreBlue;
		txt_blueScore.text =string.Empty+ blue_score;
	}

	/// <summary>
	/// 更新红方基地血量
	/// </summary>
	private void UpdateRedBaseHP ()
	{
		if (red_base_hp == m_data.robotsData [8].curHP) {
			return;
		}
		red_base_hp = m_data.robotsData [8].curHP;
        if (red_base_hp == 0)
        {
            slider_red_baseHP.fillAmount = 0;
        }
        // Guards the division below when the maximum HP is 0.
        if (m_data.robotsData [8].fixHP == 0)
        {
			slider_red_baseHP.fillAmount = 0;
		} else {
			// For example, curHP 1500 and fixHP 2000 give a fill of 0.75 and the text "1500/2000".
			slider_red_baseHP.fillAmount = (float)red_base_hp / m_data.robotsData [8].fixHP;
		}

		txt_red_baseHP.text = (string.Empty + (red_base_hp) + "/" + m_data.robotsData[8].fixHP);
	}

	/// <summary>
	/// 更新蓝方基地血量
	/// </summary>
	private void UpdateBlueBaseHP ()
	{
		if (blue_base_hp == m_data.robotsData [18].curHP) {
			return;
		}
		blue_base_hp = m_data.robotsData [18].curHP;
        if (blue_base_hp == 0)
        {
            slider_blue_baseHP.fillAmount = 0;
        }
        if (m_data.robotsData [18].fixHP == 0)
        {
			slider_blue_baseHP.fillAmount = 0;
		} else {
			// Same calculation as for red, using entry 18.
			slider_blue_baseHP.fillAmount = (float)blue_base_hp / m_data.robotsData [18].fixHP;
		}

		txt_blue_baseHP.text = (string.Empty + (blue_base_hp) + "/" + m_data.robotsData[18].fixHP);
	}
	/// <summary>
	/// 构造槽位
	/// </summary>
	private void CreateRobotInfo ()
	{
		arr_red = new GameObject[6];
		arr_blue = new GameObject[6];

		// Red slots get ids 1 to 6 and blue slots 11 to 16; TabRobotInfo labels them R1–R6 and
		// B1–B6.
		for (int i = 0; i < 6; i++) {
			GameObject go_red = Instantiate (prefab_red, grid_red, false);
			arr_red [i] = go_red;
			arr_red [i].GetComponent<TabRobotInfo> ().SetSlotBaseInfo (i + 1);
			GameObject go_blue = Instantiate (prefab_blue, grid_blue, false);
			arr_blue [i] = go_blue;
			arr_blue [i].GetComponent<TabRobotInfo> ().SetSlotBaseInfo (i + 11);
		}
	}
}
