/*
 * Shows a 0–1 value as a row of child Image segments: lit segments are opaque and the rest fade to
 * alpha 0.1. Raising Value shows at once, while lowering it drains at 1.6 per second, so going
 * from full to empty takes 0.625 s. Every child must carry an Image.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 进度条控制脚本
/// </summary>
public class CellSlider : MonoBehaviour
{
    Image[] imgList;
    float m_targetValue;
    public float Value
    {
        get
        {
            return m_targetValue;
        }
        set
        {
            m_targetValue = value;
            if (m_targetValue > 1)
            {
                m_targetValue = 1;
            }

            if (m_targetValue < 0)
            {
                m_targetValue = 0;
            }
        }
    }

    Color m_colorTrans = new Color(1, 1, 1, 0.1f);
    Color m_colorNormal = new Color(1, 1, 1, 1);

    /// <summary>
    /// Starts at 1 while Start sets the target to 0, so the bar drains from full when it first
    /// appears.
    /// </summary>
    float m_value = 1;

    // Use this for initialization
    void Start()
    {
        imgList = new Image[transform.childCount];
        int index = 0;

        foreach (Transform trans in transform)
        {
            imgList[index] = trans.GetComponent<Image>();
            index++;
        }

        for (int i = 0; i < imgList.Length; i++)
        {
            imgList[i].color = m_colorNormal;
        }
        Value = 0;
    }

    void Update()
    {
        if (m_value < m_targetValue)
        {
            m_value = m_targetValue;

            if (m_value > m_targetValue)
            {
                m_value = m_targetValue;
            }
            ShowSliderProgress();
        }
        else if (m_value > m_targetValue)
        {
            m_value -= Time.deltaTime / 0.625f;
            if (m_value < m_targetValue)
            {
                m_value = m_targetValue;
            }
            ShowSliderProgress();
        }

    }

    // 显示进度条进度
    void ShowSliderProgress()
    {
        // Truncates, so with 10 segments a value of 0.47 lights 4.
        int onIndex = (int)(m_value * imgList.Length);
        for (int i = 0; i < onIndex; i++)
        {
            imgList[i].color = m_colorNormal;
        }
        for (int i = onIndex; i < imgList.Length; i++)
        {
            imgList[i].color = m_colorTrans;
        }
    }
}
