/*
 * Shows one robot gauge as a number, a fill and a colour. widgetType picks speed (1), heat (2) or
 * power (3) from DataManager's robot data, and Update refreshes the display only when that value
 * changes. The fill is the value over its cap, and UpdateTextColor reads the fill back to choose
 * white, yellow or red.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressWidget : MonoBehaviour 
{
    public Text textValue;
    public Text textLabel;
    public Color colorWhite;
    public Color colorYellow;
    public Color colorRed;

    public int widgetType;
    private float m_value;
    
    float m_maxSpeed;
    float m_maxHeat;
    float m_maxPower;

    DataManager m_data;
    public CellSlider slider;

    void Start () 
    {
        // -1 makes the first Update refresh, unless the data value is itself -1.
        m_value = -1;
        textValue.text = "-1";

        m_data = DataManager.Instance;
    }
	
	void Update () 
    {
        // Caps are read every frame, but the fill is recomputed only when the current value
        // changes.
        m_maxSpeed = m_data.rdata.smallFixSpeed;
        m_maxHeat = m_data.rdata.smallFixHeat;
        m_maxPower = m_data.rdata.fixPower;

        if (widgetType == 1 && m_value != m_data.rdata.smallSpeed)
        {
            m_value = m_data.rdata.smallSpeed;
            // "F1" keeps one decimal, so 12.34 is shown as "12.3".
            textValue.text = m_value.ToString("F1");
            // A zero cap gives an empty fill instead of a division by zero.
            if (m_maxSpeed != 0)
            {
                slider.Value = m_value / m_maxSpeed;
            }
            else
            {
                slider.Value = 0;
            }
            UpdateTextColor();
        }
        else if (widgetType == 2 && m_value != m_data.rdata.smallCurHeat)
        {
            m_value = m_data.rdata.smallCurHeat;
            textValue.text = m_value.ToString("F1");
            if (m_maxHeat != 0)
            {
                slider.Value = m_value / m_maxHeat;
            }
            else
            {
                slider.Value = 0;
            }
            UpdateTextColor();
        }
        else if (widgetType == 3 && m_value != m_data.rdata.curPower)
        {
            m_value = m_data.rdata.curPower;
            textValue.text = m_value.ToString("F1");
            if (m_maxPower != 0)
            {
                slider.Value = m_value / m_maxPower;
            }
            else
            {
                slider.Value = 0;
            }
            UpdateTextColor();
        }
	}

    void UpdateTextColor()
    {
        float percent = slider.Value;
        Color textColor = Color.clear;
        // The limits work out to about 0.586 and 0.862: a value of 6 with a cap of 10 gives 0.6,
        // which is yellow, and 9 of 10 gives red.
        if (percent < 0.34f / 0.58f)
        {
            textColor = colorWhite;
        }

        else if (percent < 0.5f / 0.58f)
        {
            textColor = colorYellow;
        }
        else
        {
            textColor = colorRed;
        }

        textValue.color = textColor;
        textLabel.color = textColor;
    }
}
