/*
 * At Start, creates the HP detail rows under this object and gives each row the label and colour
 * at the same index of itemNames and colors.
 */
using UnityEngine;

public class HPDetailManager : MonoBehaviour {
    

    public GameObject prefab_item;
	private GameObject[] items;

	public Color[] colors;

	private string[] itemNames = {"被攻击" , "超功率" , "超热量" , "超速" , "模块" , "警告" , "杀死" , "撞击" , "wifi" };

	// Use this for initialization
	void Start () {
		CreateItems ();
	}

	private void CreateItems() {
		items = new GameObject[8];
		// The loop makes eight rows, so colors must hold at least eight entries; only itemNames 0
		// to 7 are used.
		for (int i = 0; i < 8; ++i) {
			items [i] = Instantiate (prefab_item, transform, false);
			var comp = items [i].GetComponent<HPDetailItem> ();
			comp.Init (itemNames [i], colors[i]);
		}
	}
}
