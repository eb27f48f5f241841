using UnityEngine;
using UnityEngine.UI;

public class RobotRelivingWidget : MonoBehaviour {
    public Image Slider;
    const float m_fixTime = 5f * 1000;     //5seconds
    private System.DateTime m_time;
	// Use this for initialization
	void Start () {
        m_time = System.DateTime.Now;
	}
	
	// Update is called once per frame
	void Update () {
        // Progress runs on wall-clock time, so pausing or changing the time scale does not slow
        // it. 2500 ms gives half fill.
        float percent = (float)(System.DateTime.Now - m_time).TotalMilliseconds / m_fixTime;
        if (percent >= 1f)
        {
            percent = 1f;
        }
        float val = Mathf.Lerp(0f, 1f, percent);
        Slider.fillAmount = val;
	}
}
