/*
 * Counts down the rebirth cooldown read from DataManager at Start, shrinking the fill and showing
 * the whole seconds left, then destroys itself once the time runs out. Start moves it to last
 * sibling, so it draws over its siblings whatever position its creator gave it.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaitRebirthMask : MonoBehaviour
{
    DataManager m_data;

    public Image imgFill;
    public Text textFill;
    public Image imgBk;

    float m_rebirthCD;
    float m_rebirthTime;

    void Start()
    {
        m_data = DataManager.Instance;
        this.transform.SetAsLastSibling();
        m_rebirthCD = m_data.rdata.fixRebornCD;
        m_rebirthTime = m_data.rdata.fixRebornCD;
        textFill.text = string.Empty;
    }

    void Update()
    {
        m_rebirthTime -= Time.deltaTime;
        if(m_rebirthTime < 0)
        {
            m_rebirthTime = 0;
            Destroy(this.gameObject);
            return;
        }
        if(m_rebirthCD <= 0)
        {
            imgFill.fillAmount = 0;
            return;
        }

        imgFill.fillAmount = (m_rebirthTime / m_rebirthCD);
        // The seconds are rounded up, so 4.2 seconds left is shown as 5.
        textFill.text = string.Format("{0}秒后你将可以在复活区复活", Mathf.CeilToInt(m_rebirthTime));
    }
}
