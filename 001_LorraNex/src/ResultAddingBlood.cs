/*
 * Animates an HP bar and number counting up from 0 to the target given by SetTarget, which must be
 * called before Start, since Start decides from those values whether to animate. With
 * m_bTextAdding false, the text shows the final value at once while the bar still fills.
 */
using UnityEngine;
using UnityEngine.UI;
public class ResultAddingBlood : MonoBehaviour
{
    private int m_targetHP;
    private int m_maxHp;
    private int m_curHp;
    public Image imgSlider;
    public Text textCurHp;
    public bool m_bTextAdding;
    private bool m_bloodAdding;

    public void SetTarget(int _targetHp, int _maxHp)
    {
        m_targetHP = _targetHp;
        m_maxHp = _maxHp;
    }

    // Use this for initialization
    void Start()
    {
        if (imgSlider != null)
        {
            imgSlider.fillAmount = 0f;
        }

        if (textCurHp != null)
        {
            textCurHp.text = "0";
        }

        // A zero target or zero maximum leaves the bar empty, and the zero-maximum case also keeps
        // Update from dividing by it.
        if (m_targetHP == 0 || m_maxHp == 0)
        {
            m_bloodAdding = false;
        }
        else
        {
            m_bloodAdding = true;
        }
        if(!m_bTextAdding)
        {        
            textCurHp.text = string.Empty + m_targetHP;
        }

        // Only objects that also carry ResultRobotInfo get the destroyed label in place of a zero.
        if(m_targetHP == 0 && GetComponent<ResultRobotInfo>() != null)
        {
            textCurHp.text = "已被摧毁";
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // 血量递增
        if (m_bloodAdding && m_curHp < m_targetHP)
        {
            // Each frame adds 40% of max HP per second, at least 1. For example, max 500 at a 0.02
            // s frame adds 4, filling a full bar in about 2.5 s; the clamp below ends the
            // animation exactly at the target.
            m_curHp += Mathf.Max(1, (int)(0.4f*m_maxHp * Time.deltaTime));
            if (m_curHp >= m_targetHP)
            {
                m_curHp = m_targetHP;
                m_bloodAdding = false;
            }

            // 血量条增加
            if (imgSlider != null)
            {
                imgSlider.fillAmount = m_curHp / (float)m_maxHp;
            }

            // 血量显示添加
            if (textCurHp != null && m_bTextAdding)
            {
                textCurHp.text = string.Empty + m_curHp;
            }
        }
    }
}
