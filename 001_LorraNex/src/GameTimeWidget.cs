/*
 * Shows the match countdown as minutes:seconds, plus the client's team colour, by polling
 * DataManager each frame. Update redraws only when GameCountDownTime, or a nonzero ClientTeamID,
 * differs from the cached copy.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTimeWidget : MonoBehaviour {

    public Image imgBlue;
    public Image imgRed;
    public Text textTime;

    DataManager m_data;
    int m_seconds;
    byte m_teamID;

	// Use this for initialization
	void Start () {
        m_teamID = 1;
        m_seconds = 0;
        textTime.text = "0:00";
        m_data = DataManager.Instance;
    }
	
	// Update is called once per frame
	void Update () {
        //时间
        if (m_seconds != m_data.GameCountDownTime)
        {
            m_seconds = m_data.GameCountDownTime;
            SetTime(m_seconds);
        }
        //队伍
        if (m_data.ClientTeamID != 0 && m_teamID != m_data.ClientTeamID)
        {
            m_teamID = m_data.ClientTeamID;
            if (m_teamID == 1)
            {
                SetTeamColor("red");
            }
            else if (m_teamID == 2)
            {
                SetTeamColor("blue");
            }
        }
    }

    // 游戏剩余时间(倒计时)
    public void SetTime(int seconds)
    {
        m_seconds = seconds;
        // Integer division and remainder split the total, and D2 pads the seconds, so 125 shows as
        // 2:05.
        textTime.text = string.Format("{0}:{1:D2}", seconds / 60, seconds % 60);        
    }

    // 队伍
    public void SetTeamColor(string strColor)
    {
        if (strColor == "blue")
        {
            imgBlue.gameObject.SetActive(true);
            imgRed.gameObject.SetActive(false);
        }
        else
        {
            imgBlue.gameObject.SetActive(false);
            imgRed.gameObject.SetActive(true);
        }
    }
}
