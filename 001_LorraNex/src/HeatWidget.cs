/*
 * Copies current and maximum heat from DataManager.rdata into a fill bar and a "current/max"
 * label, updating only on change. Both branches skip drawing while the maximum is not positive,
 * which avoids dividing by zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeatWidget : MonoBehaviour {

    public Image imgslider;
    public Text textHeat;

    float m_heat;	//当前热量
    float MaxHeat = 1500f;	//最大热量

    DataManager m_data;

    // Use this for initialization
    void Start () {
        m_heat = 0f;
        m_data = DataManager.Instance;
        textHeat.text = "0/0";
    }
	
	// Update is called once per frame
	void Update () {
        // A new maximum redraws with the cached heat, so heat 300 over 600 fills 0.5 and reads
        // 300/600.
        if (MaxHeat != m_data.rdata.smallFixHeat) {
            MaxHeat = m_data.rdata.smallFixHeat;
            if (MaxHeat > 0f)
            {
                imgslider.fillAmount = m_heat / MaxHeat;
                textHeat.text = string.Empty + m_heat.ToString("F0") + "/" + MaxHeat.ToString("F0");
            }
        }
        if (m_heat != m_data.rdata.smallCurHeat) {
            m_heat = m_data.rdata.smallCurHeat;
            if (MaxHeat > 0f)
            {
                imgslider.fillAmount = m_heat / MaxHeat;
                textHeat.text = string.Empty + m_heat.ToString("F0") + "/" + MaxHeat.ToString("F0");
            }
        }
    }
}
