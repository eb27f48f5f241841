/*
 * Shows a pulsing low-HP overlay for the local robot during battle. Play creates the overlay and
 * Stop removes it, and a non-null LowBloodAlarmObj marks the alarm as playing. The alarm is
 * stopped whenever HP is 0, max HP is 0 or the game is out of battle.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LowBloodAlarm : MonoBehaviour {

    public GameObject LowBloodAlarmPre;
    private GameObject LowBloodAlarmObj;
    DataManager m_data;
    // Use this for initialization
    void Start ()
    {
        LowBloodAlarmObj = null;
        m_data = DataManager.Instance;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(m_data.rdata.curHP != 0 && m_data.rdata.fixHP != 0 && m_data.GameProgressStatus == GameProgressType.BATTLE)
        {
            // Example: fixHP 500 gives a threshold of 100, so curHP 100 starts the alarm and 101
            // stops it. The null checks keep Play and Stop from running twice.
            if (m_data.rdata.curHP <= (int)(m_data.rdata.fixHP * 0.2f) && LowBloodAlarmObj == null)
            {
                Play();
            }
            else if (m_data.rdata.curHP > (int)(m_data.rdata.fixHP * 0.2) && LowBloodAlarmObj != null)
            {
                Stop();
            }
        }
        else if (LowBloodAlarmObj != null)
        {
            Stop();
        }
	}

    void Play()
    {
        LowBloodAlarmObj = Instantiate(LowBloodAlarmPre, transform);
        // Fades alpha to 0.3 over one second and back, looping forever (-1 loops, yoyo). Stop
        // kills this tween before destroying the object.
        LowBloodAlarmObj.GetComponent<Image>().DOFade(0.3f, 1).SetLoops(-1, LoopType.Yoyo);
    }
    void Stop()
    {
        LowBloodAlarmObj.GetComponent<Image>().DOKill();
        Destroy(LowBloodAlarmObj);
        LowBloodAlarmObj = null;
    }
}
