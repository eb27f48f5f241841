/*
 * Drives the countdown buff icon. Setting BuffID caches the buff's remainTime from BuffConfig as
 * the total. Each LeftTime assignment redraws the border fill as left/total and the text as whole
 * seconds, so BuffID must be set first.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffShowWithCD : MonoBehaviour
{
    public Image BorderImage;
    public Image InnerImage;
    public Text TxtCD;

    private int m_buffID;

    public int BuffID
    {
        get
        {
            return m_buffID;
        }
        set
        {
            m_buffID = value;
            SetterID();
        }
    }

    private float m_totalTime;

    public float LeftTime
    {
        set
        {
            m_leftTime = value;
            UpdateCD();
        }
    }
    private float m_leftTime;
    void SetterID()
    {
        BuffConfigItem item = BuffConfig.GetBuffItem(m_buffID);
        m_totalTime = item.remainTime;
    }

    void UpdateCD()
    {
        if (m_totalTime == 0)
        {
            BorderImage.fillAmount = 0;
            TxtCD.text = string.Empty + 0;
            return;
        }
        // With remainTime 10 and a left time of 3.7, the fill is 0.37 and the text is "3".
        BorderImage.fillAmount = m_leftTime / m_totalTime;
        TxtCD.text = string.Empty + Mathf.FloorToInt(m_leftTime);
    }
}
