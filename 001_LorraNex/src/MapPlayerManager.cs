/*
 * Creates the minimap markers and runs an on/off timer for the spirit flag. Update scans ids from
 * 1 up to E_ID.Max. It spawns a MapPlayer for each robot with positive HP and no marker, enlarges
 * the own robot's marker and hides the other team's. Each marker then handles its own movement and
 * death. SetSpiritTime clears SpiritEnable and starts a one-shot timer whose OnSpiritReward sets
 * it again. If a destroy time is set, OnSpiritDestroy later clears the flag and restarts that
 * first timer.
 */
using UnityEngine;
using LantalixDataStruct;

public class MapPlayerManager : MonoBehaviour
{
    public GameObject prefabPlayer;

    GameObject[] players;

    public Sprite spRedPlayer;
    public Sprite spBluePlayer;
    public Sprite spDead;
    public Sprite spRedTextFrame;
    public Sprite spBlueTextFrame;
    public Sprite spDeadTextFrame;

    DataManager m_data;
    RobotData[] m_robotsData;

    /// <summary>
    /// Set in the constructor, so it refers to the component constructed most recently.
    /// </summary>
    static MapPlayerManager instance = null;
    public static MapPlayerManager Instance
    {
        get { return instance; }
    }
    private MapPlayerManager ()
    {
        instance = this;
    }

    bool m_SpiritEnable;

    bool m_WarningSignal;
    public bool WarningSignal
    {
        get { return m_WarningSignal; }
        set { m_WarningSignal = value; }
    }

    public UnityTimer timer;
    public UnityTimer timerDestroy;

    void Awake()
    {
        m_WarningSignal = false;
        m_SpiritEnable = true;
        m_DestroyTime = 0f;
    }

    void Start()
    {
        m_data = DataManager.Instance;
        m_robotsData = m_data.robotsData;
        // Indexed directly by robot id; Update never touches slot 0.
        players = new GameObject[(int)E_ID.Max];
    }
    /// <summary>
    /// Sample setup: the spirit is off for 5 s, then on for 3 s, repeating.
    /// </summary>
    void DemoInStart()
    {
        SetSpiritTime(5f);
        SetDestroyTime(3f);
    }
    /// <summary>
    /// Mouse buttons set sample values. Left sets WarningSignal. Right and middle restart the
    /// spirit timer at 0 or 2 seconds, with no destroy phase.
    /// </summary>
    void DemoInUpdate()
    {
        if (Input.GetMouseButtonDown(0))
        {
            WarningSignal = true;
        }
        if (Input.GetMouseButtonDown(1))
        {
            SetSpiritTime(0f);
            SetDestroyTime(0f);
        }
        if (Input.GetMouseButtonDown(2))
        {
            SetSpiritTime(2f);
            SetDestroyTime(0f);
        }
    }

    void Update()
    {
        bool autoFlag = false;

        // A destroyed marker compares equal to null in Unity, so a robot whose HP rises above 0
        // again gets a new marker.
        for (int i = 1; i < (int)E_ID.Max; i++)
        {
            if (players[i] == null && m_robotsData[i].curHP > 0)
            {
                autoFlag = true;
                players[i] = Instantiate(prefabPlayer, transform, false);
                players[i].GetComponent<MapPlayer>().RobotID = (byte)i;
                if (m_data.rdata.robotID == i)
                {
                    // Enlarges the own robot's marker by 30%.
                    players[i].transform.localScale *= 1.3f;
                }
                //模式屏蔽
                if (DataManager.Instance.ClientTeamID == 1 && i >= 11 && i <= 18)
                {
                    players[i].SetActive(false);
                }
                else if (DataManager.Instance.ClientTeamID == 2 && i >= 1 && i <= 8)
                {
                    players[i].SetActive(false);
                }
            }
        }
        // After any new marker, moves the own marker to sibling index 30. Later siblings draw on
        // top of earlier ones.
        if (autoFlag && players[m_data.rdata.robotID] != null)
        {
            players[m_data.rdata.robotID].transform.SetSiblingIndex(30);
        }

    }

    float m_DestroyTime;

    public void SetSpiritTime(float t_during)
    {
        // Kills any running timer first, so only one reward is pending at a time.
        SpiritEnable = false;
        if (timer != null)
        {
            timer.Kill();
        }
        timer = new UnityTimer(t_during, false, OnSpiritReward, null);
        timer.Start();
    }
    public void SetDestroyTime(float t_during)
    {
        m_DestroyTime = t_during;
    }
    //删除状态时开启1次性计时器
    public void OnSpiritReward(object _obj)
    {
        SpiritEnable = true;
        if (timerDestroy != null)
        {
            timerDestroy.Kill();
        }
        // A destroy time of 0 leaves the spirit enabled until the next SetSpiritTime.
        if (m_DestroyTime != 0f)
        {
            timerDestroy = new UnityTimer(m_DestroyTime, false, OnSpiritDestroy, null);
            timerDestroy.Start();
        }
    }
    //创建状态时开启1次性计时器
    public void OnSpiritDestroy(object _object)
    {
        SpiritEnable = false;
        // Reuses the first timer and its duration, which makes a loop. With times 5 and 3, the
        // flag is off for 5 s, on for 3 s, off for 5 s, and so on.
        timer.Reset();
        timer.Start();
    }
    #region 屏蔽敌方机器人信息
    public void SetViewVisible(bool bVisible)
    {
        // 屏蔽对方的地图信息
        if (DataManager.Instance.ClientTeamID == 1)
        {
            // Shows or hides the other team's markers, skipping slots that have none.
            for (int i = 11; i < (int)E_ID.Max - 2; i++)
            {
                if (players.Length > 0 && players[i] != null)
                {
                    players[i].SetActive(bVisible);
                }
            }
        }
        else if (DataManager.Instance.ClientTeamID == 2)
        {
            for (int i = 1; i < (int)E_ID.Max - 10; i++)
            {
                if (players.Length > 0 && players[i] != null)
                {
                    players[i].SetActive(bVisible);
                }
            }
        }
    }
    #endregion

    public bool SpiritEnable
    {
        get { return m_SpiritEnable; }
        set { m_SpiritEnable = value; }
    }
}
