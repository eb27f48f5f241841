/*
 * Mirrors DataManager's preparation countdown and pause flag onto two child Text labels that Start
 * finds by name. Each frame it compares its cached values against DataManager and rewrites text or
 * colors only when they change. The pause flag switches both labels between a yellow color and a
 * cyan color, each with its own caption.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PreparingWidget : MonoBehaviour
{
    DataManager m_data;

    Text textTime;
    Text currentState;

    /// <summary>
    /// Starting at -1 makes the first Update write the time unless the countdown is also -1.
    /// </summary>
    int m_time = -1;
    bool isPaused;

    private void Start()
    {
        m_data = DataManager.Instance;

        textTime = transform.Find("TextTime").GetComponent<Text>();
        currentState = transform.Find("TextLabel").GetComponent<Text>();

        // Starting false leaves the labels in their scene colors until the pause flag first turns
        // true.
        isPaused = false;
    }
    private void Update()
    {
        if(m_time != m_data.PrepareCountDownTime)
        {
            m_time = m_data.PrepareCountDownTime;
            // Formats seconds as m:ss, so 185 gives 3:05.
            textTime.text = string.Format("{0}:{1:D2}", m_time / 60, m_time % 60);
        }

        if(isPaused != m_data.isPaused)
        {
            isPaused = m_data.isPaused;
            if (isPaused)
            {
                textTime.color = new Color(0.9607843f, 0.8039216f, 0.011764706f);
                currentState.color = new Color(0.9607843f, 0.8039216f, 0.011764706f);
                currentState.text = "技术暂停";
            }
            else
            {
                textTime.color = new Color(0.56078434f, 1, 0.9647059f);
                currentState.color = new Color(0.56078434f, 1, 0.9647059f);
                currentState.text = "三分钟准备";
            }
        }
    }
}
