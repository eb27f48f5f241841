/*
 * Shows one category's share of the total HP change as a percentage text and a fill bar. Init sets
 * the label and colour, and the label text then selects which RTSHpChangeVal field is read. While
 * connected, values are recomputed only when the total changes. Disconnecting resets the display
 * and the cached total.
 */
using UnityEngine;
using UnityEngine.UI;

public class HPDetailItem : MonoBehaviour {
	public Image slider_value;
	public Text txt_value;
	public Text txt_label;
	public Image img_color;

	private Color color;

	private int m_value;
	/// <summary>
	/// Caches the total from the last refresh; when it matches the live total, the recompute is
	/// skipped.
	/// </summary>
	private int all;

	private DataManager m_data;



	// Use this for initialization
	void Start () {
		m_data = DataManager.Instance;
	}
	
	// Update is called once per frame
	void Update () {
		UpdateValue ();
	}

	public void Init(string _label , Color _color)
	{
		color = _color;
		txt_label.text = _label;
		txt_value.text = "0";
		slider_value.fillAmount = 0;
		img_color.color = color;
		slider_value.color = color;
	}

	/// <summary>
	/// 更新当前数值
	/// </summary>
	private void UpdateValue()
	{
		if (!m_data.rdata.robotStatus.connState) {
			Reset ();
			return;
		}
		if (all == m_data.rdata.RTSHpChangeVal.all) {
			return;
		}
		all = m_data.rdata.RTSHpChangeVal.all;
		// If the label matches no case, m_value keeps its previous value.
		switch (txt_label.text) {
		case "被攻击":
			m_value = m_data.rdata.RTSHpChangeVal.byattack;
			break;
		case "超功率":
			m_value = m_data.rdata.RTSHpChangeVal.byoverpower;
			break;
		case "超热量":
			m_value = m_data.rdata.RTSHpChangeVal.byoverheat;
			break;
		case "超速":
			m_value = m_data.rdata.RTSHpChangeVal.byoverspeed;
			break;
		case "模块":
			m_value = m_data.rdata.RTSHpChangeVal.bymoduleoffline;
			break;
		case "警告":
			m_value = m_data.rdata.RTSHpChangeVal.bypunish;
			break;
		case "杀死":
			m_value = m_data.rdata.RTSHpChangeVal.bykill;
			break;
		case "撞击":
			m_value = m_data.rdata.RTSHpChangeVal.bycrash;
			break;
		case "wifi":
			m_value = m_data.rdata.RTSHpChangeVal.bywifioffline;
			break;
		}
		UpdateValueText ();
		UpdateValueSlider ();
	}

	private void UpdateValueText()
	{
		// Absolute values are used, so the sign of the change does not matter. For example, all
		// -40 and part -10 give 10/40*100, shown as "25". The int cast truncates, so 1/3 gives
		// "33".
		int all = Mathf.Abs (m_data.rdata.RTSHpChangeVal.all);
		if (all == 0) {
			txt_value.text = "0";
		} else {
			int par = Mathf.Abs (m_value);
			float value = (float)par / all * 100;
            txt_value.text = string.Empty + (int)value;
		}
	}

	private void UpdateValueSlider()
	{
		int all = Mathf.Abs (m_data.rdata.RTSHpChangeVal.all);
		if (all == 0) {
			slider_value.fillAmount = 0;
		} else {
			int par = Mathf.Abs (m_value);
			// For example, 10 of 40 gives a fill of 0.25.
			float value = (float)par / all;
			slider_value.fillAmount = value;
		}
	}

	private void Reset()
	{
		// Clearing the cached total lets the next connected frame refresh, unless the live total
		// is 0.
		all = 0;
		txt_value.text = "0";
		slider_value.fillAmount = 0;
	}
}
