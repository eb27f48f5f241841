/*
 * Shows the game countdown as minutes and seconds, rewriting the text only when the value changes;
 * 125 seconds shows as "2:05".
 */
using UnityEngine;
using UnityEngine.UI;

public class FightTimeWidget : MonoBehaviour {
    public Text textTime;

    private DataManager m_data;
    private int m_gameTime;

	// Use this for initialization
	void Start () {
        m_gameTime = 0;
        textTime.text = "0:00";
        m_data = DataManager.Instance;
	}
	
	// Update is called once per frame
	void Update () {
	    if(m_gameTime != m_data.GameCountDownTime)
        {
            m_gameTime = m_data.GameCountDownTime;
            textTime.text = string.Format("{0}:{1:D2}", m_gameTime / 60, m_gameTime % 60);
        }
	}
}
