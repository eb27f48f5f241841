/*
 * At Start, creates the top bar's six red and six blue head-shot slots under each side's grid and
 * gives them ids 1–6 and 11–16 through HeadShootInfo.SetSlotBaseInfo. It also holds the sprite
 * references and publishes itself as a singleton in Awake.
 */
using UnityEngine;

public class TopWidget : MonoBehaviour
{
	public GameObject prefab_red_headshoot;
	public GameObject prefab_blue_headshoot;

	public Transform grid_red;
	public Transform grid_blue;

	/// <summary>
	/// Filled in Start; null before it runs. Slot i holds id i + 1 for red and i + 11 for blue.
	/// </summary>
	[HideInInspector]public GameObject[] arr_red;
	[HideInInspector]public GameObject[] arr_blue;

    public Sprite red_hero;
    public Sprite red_sapper;
    public Sprite red_infantry;
    public Sprite red_guard;
    public Sprite red_airPlane;

    public Sprite blue_hero;
    public Sprite blue_sapper;
    public Sprite blue_infantry;
    public Sprite blue_guard;
    public Sprite blue_airPlane;

    public Sprite gray_hero;
    public Sprite gray_sapper;
    public Sprite gray_infantry;
    public Sprite gray_guard;
    public Sprite gray_airPlane;

    public Sprite spUnconnected;

    public Sprite robot_level1;
    public Sprite robot_level2;
    public Sprite robot_level3;

	//单例
	private static TopWidget m_instance;
	/// <summary>
	/// Set in Awake; it stays null until a TopWidget wakes, and the last one to wake wins.
	/// </summary>
	public static TopWidget Instance { get {return m_instance;} }

	void Awake()
	{
		m_instance = this;
	}
	// Use this for initialization
	void Start ()
	{
		arr_red = new GameObject[6];
		arr_blue = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			GameObject go_red = Instantiate (prefab_red_headshoot, grid_red, false);
			arr_red [i] = go_red;
			arr_red [i].GetComponent<HeadShootInfo> ().SetSlotBaseInfo (i + 1);
			GameObject go_blue = Instantiate (prefab_blue_headshoot, grid_blue, false);
			arr_blue [i] = go_blue;
			arr_blue [i].GetComponent<HeadShootInfo> ().SetSlotBaseInfo (i + 11);
		}
	}
}
