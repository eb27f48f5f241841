using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rescue progress fill over a 5 s window.
/// </summary>
public class RescueMask : MonoBehaviour {

    public Image imgFill;

    DataManager m_data;
    float m_helpCD;
    float m_helpTime;

    // Use this for initialization
    void Start () {
        m_data = DataManager.Instance;
        m_helpCD = 5f;
        m_helpTime = 0f;
        imgFill.fillAmount = 0f;
    }
	
	// Update is called once per frame
	void Update () {
        m_helpTime += Time.deltaTime;
        // Not clamped or reset; e.g. after 2.5 s the fill is 0.5, and Image.fillAmount caps it at
        // 1.
        imgFill.fillAmount = m_helpTime / m_helpCD;
    }
}
