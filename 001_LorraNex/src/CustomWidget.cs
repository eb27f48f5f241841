/*
 * Shows three float values and a six-bit flag mask from DataManager's robot data. Start zeroes the
 * caches to match the "0" texts and creates six indicators from the red prefab. Each frame, Update
 * rewrites a text only when its value changed. When the mask changes, each indicator is set green
 * or red from its bit.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 显示机器人的客户端显示数据
/// </summary>
public class CustomWidget : MonoBehaviour
{
    public Text textCustomData1;
    float m_customData1;

    public Text textCustomData2;
    float m_customData2;

    public Text textCustomData3;
    float m_customData3;

    /// <summary>
    /// Starts at 0 to match the all-red indicators, so a mask of 0 needs no redraw.
    /// </summary>
    byte m_custonData4;

    public GameObject greenPre, redPre;

    Sprite greenSprite, redSprite;


    Image[] customData4ImageArr;

    public Transform customDataGrid;

    DataManager m_data;

    // Use this for initialization
    void Start()
    {
        m_customData1 = 0;
        textCustomData1.text = "0";

        m_customData2 = 0;
        textCustomData2.text = "0";

        m_customData3 = 0;
        textCustomData3.text = "0";

        m_custonData4 = 0;


        greenSprite = greenPre.GetComponent<Image>().sprite;
        redSprite = redPre.GetComponent<Image>().sprite;

        customData4ImageArr = new Image[6];

        for (int i = 0; i < 6; i++)
        {
            GameObject obj = GameObject.Instantiate(redPre, customDataGrid);
            customData4ImageArr[i] = obj.GetComponent<Image>();
        }

        m_data = DataManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_customData1 != m_data.rdata.customData1)
        {
            m_customData1 = m_data.rdata.customData1;
            textCustomData1.text = string.Empty + m_customData1;
        }

        if (m_customData2 != m_data.rdata.customData2)
        {
            m_customData2 = m_data.rdata.customData2;
            textCustomData2.text = string.Empty + m_customData2;
        }

        if (m_customData3 != m_data.rdata.customData3)
        {
            m_customData3 = m_data.rdata.customData3;
            textCustomData3.text = string.Empty + m_customData3;
        }

        if (m_custonData4 != m_data.rdata.mask)
        {
            m_custonData4 = m_data.rdata.mask;
            // Only the low six bits are used. Mask 0x05 gives bits 1,0,1,0,0,0, so indicators 0
            // and 2 turn green.
            byte[] arrBit = GetBitValues(m_custonData4);
            for (int i = 0; i < 6; i++)
            {
                if (arrBit[i] == 1)
                {
                    customData4ImageArr[i].sprite = greenSprite;
                }
                else
                {
                    customData4ImageArr[i].sprite = redSprite;
                }
            }
        }
    }

    /// <summary>
    /// 获取字节的二进制值，从低位到高位，共八位
    /// </summary>
    /// <param name="srcValue"></param>
    /// <returns></returns>
    byte[] GetBitValues(byte srcValue)
    {
        // Index 0 holds the lowest bit; each of the eight passes takes bit 0 and shifts right.
        byte[] ret = new byte[8];
        for (byte count = 0; count <= 7; count++)
        {
            if (count == 0xff)
            {
                break;
            }

            ret[count] = (byte)(srcValue & 1);
            srcValue >>= 1;
        }

        return ret;
    }
}
