/*
 * Shows one team's base robot HP and a shield label. Start uses the Inspector's teamID to pick a
 * fixed sentry slot and a fixed robotsData entry. Each Update redraws the bar when curHP changes.
 * It enables txt_shield while any buff slot holds one of two named buff keys. For a teamID other
 * than 1 or 2, nothing is bound and Update draws nothing.
 */
using UnityEngine;
using UnityEngine.UI;


public class HorizontalHPSlider : MonoBehaviour {

    public Image imgSlider;
    public Text textCurHP;
    public Text txt_shield;
    public HeadShootInfo sentry;

    private DataManager m_data;
    private int m_curHP;

    public byte teamID;

    private RobotData baseRobotData;

    // Use this for initialization
    void Start () {
        m_data = DataManager.Instance;

        m_curHP = 0;
        imgSlider.fillAmount = 0f;
        textCurHP.text = "0";

        if (teamID == 1)
        {
            sentry.SetSlotBaseInfo(7);
            baseRobotData = m_data.robotsData[8];
        }
        else if (teamID == 2)
        {
            sentry.SetSlotBaseInfo(17);
            baseRobotData = m_data.robotsData[18];
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (teamID == 1)
        {
            UpdateHP();
            UpdateSubText();
        }
        else if (teamID == 2)
        {
            UpdateHP();
            UpdateSubText();
        }
    }

    void UpdateHP()
    {
        if(baseRobotData == null)
        {
            return;
        }

        if (m_curHP != baseRobotData.curHP)
        {
            m_curHP = baseRobotData.curHP;
            textCurHP.text = string.Empty + m_curHP;
            // Float division, so 2000 of 4000 fills 0.5.
            float fillAmount = baseRobotData.curHP / (float)baseRobotData.fixHP;
            imgSlider.fillAmount = fillAmount;
        }
    }

    void UpdateSubText()
    {
        if (baseRobotData == null)
        {
            return;
        }
        for (int i = 0; i < baseRobotData.buffSlots.Length; i++)
        {
            var buff = baseRobotData.buffSlots[i];
            // Slots whose id has no BuffConfig entry, including empty ones, are skipped.
            BuffConfigItem _tmp = BuffConfig.GetBuffItem(buff.buffId);
            if (_tmp == null)
            {
                continue;
            }
            if (_tmp.buffKey == "有哨兵基地减伤符" || _tmp.buffKey == "无哨兵基地减伤符")
            {
                txt_shield.enabled = true;
                // Returns on the first match, so the label stays enabled. Reaching the loop's end
                // means no slot matched.
                return;
            }
        }
        txt_shield.enabled = false;

    }
}
