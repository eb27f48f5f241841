/*
 * Draws the own robot's HP bar and numbers from DataManager.rdata, and refreshes only when fixHP
 * or curHP differs from the cached value. A drop in HP fires the subHPTrans transition. The fill
 * is curHP/fixHP, or full when fixHP is 0. The fill picks the colour: green at half or more,
 * yellow from a quarter to half, red below a quarter.
 */
using UnityEngine;
using UnityEngine.UI;
using LantalixDataStruct;

public class HPSlider : MonoBehaviour {

    public Text textMaxHP;
    public Text textNowHP;
    public Image imgNowHP;
    public Color colorGreen;
    public Color colorYellow;
    public Color colorRed;

    public TransitionalObject subHPTrans;

    private DataManager m_data;
    /// <summary>
    /// These starting values only last until the first Update compares them with rdata and
    /// overwrites them.
    /// </summary>
    int m_maxHP = 5000;	//最大血量 
    int m_nowHP = 3200;	//当前血量 

	// Use this for initialization
	void Start () {
        m_data = DataManager.Instance;
    }
	
	// Update is called once per frame
	void Update () {
        if (m_data.rdata.fixHP != m_maxHP) {
            m_maxHP = m_data.rdata.fixHP;
            // D4 pads with zeros to four digits, so 800 shows as 0800.
            textMaxHP.text = "    /" + m_maxHP.ToString("D4");
        }
        if (m_nowHP != m_data.rdata.curHP) {
            // Keeps the previous value so a drop can be told apart from a rise.
            int cacheNowHP = m_nowHP;
            m_nowHP = m_data.rdata.curHP;
            if (m_nowHP <= 0)
            {
                Debug.Log("current HP is 0");
            }
            textNowHP.text = string.Empty + m_nowHP.ToString("D4");
            //血量减少时，触发血量渐变
            if (m_nowHP < cacheNowHP)
            {
                subHPTrans.TriggerTransition();
            }
            if (m_data.rdata.fixHP == 0)
            {
                imgNowHP.fillAmount = 1f;
            }
            else {
                // The float cast avoids integer division, so 1200 of 5000 gives 0.24, which is in
                // the red band.
                float fillAmount = m_data.rdata.curHP / (float)m_data.rdata.fixHP;
                imgNowHP.fillAmount = fillAmount;
            }
            //设置颜色
            if (imgNowHP.fillAmount >= 0.5f)
            {
                imgNowHP.color = colorGreen;
                textNowHP.color = colorGreen;
            }
            else if(imgNowHP.fillAmount >= 0.25f && imgNowHP.fillAmount < 0.5f)
            {
                imgNowHP.color = colorYellow;
                textNowHP.color = colorYellow;
            }
            else if(imgNowHP.fillAmount < 0.25f)
            {
                imgNowHP.color = colorRed;
                textNowHP.color = colorRed;
            }
        }
    }
}
