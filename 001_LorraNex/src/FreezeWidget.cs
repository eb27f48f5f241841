/*
 * Shows a freeze countdown image by copying a sprite from a prefabFreeze entry chosen by
 * DataManager's PrepareCountDownTime.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FreezeWidget : MonoBehaviour
{
    public Image imgCountDown;
    public GameObject[] prefabFreeze;

    DataManager m_data;
    int m_time;

    private void Start()
    {
        m_time = 5;
        imgCountDown.sprite = prefabFreeze[4].GetComponent<Image>().sprite;

        m_data = DataManager.Instance;
    }
    private void Update()
    {
        if (m_time != m_data.PrepareCountDownTime)
        {
            m_time = m_data.PrepareCountDownTime;
            // A time t shows prefabFreeze[t-1], so 3 picks element 2, and values outside 1 to 5
            // keep the last sprite.
            if (m_time >= 1 && m_time <= 5)
                imgCountDown.sprite = prefabFreeze[m_time - 1].GetComponent<Image>().sprite;
        }
    }
}
