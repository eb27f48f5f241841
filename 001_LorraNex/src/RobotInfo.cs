/*
 * Shows the local robot's level and experience bar. It polls DataManager every frame and updates
 * only on change, and a rise in level also spawns a LevelUp effect under this object's
 * grandparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class RobotInfo : MonoBehaviour
{
    public Text levelText;
    public GameObject LevelUp;
    public Image ExpSlider;
  
    byte m_level;
    float m_exp;
    DataManager m_dataMgr;

    void Start()
    {
        m_level = 1;
        m_dataMgr = DataManager.Instance;
    }

    void Update()
    {
        // Level 0 is ignored, and because the cache starts at 1, reaching level 1 spawns no
        // effect.
        if (m_level != m_dataMgr.rdata.level && m_dataMgr.rdata.level!=0)
        {
            // Only a rise spawns the effect; a lower level just updates the text.
            if (m_dataMgr.rdata.level>m_level)
            {
                Instantiate(LevelUp, transform.parent.parent);
            }
            m_level = m_dataMgr.rdata.level;
            levelText.text = string.Empty+m_level;
        }

        if (m_exp != m_dataMgr.rdata.exp)
        {
            m_exp = m_dataMgr.rdata.exp;
            if (m_dataMgr.rdata.levelUpExp !=0)
            {
                // For example, 150 of 300 experience fills half the bar; a zero levelUpExp leaves
                // the bar empty.
                ExpSlider.fillAmount = m_exp / m_dataMgr.rdata.levelUpExp;
            }
            else
            {
                ExpSlider.fillAmount = 0;
            }
        }
    }
}
