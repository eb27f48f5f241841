/// <summary>
/// Keeps one robot's connection, join, survival, death sub-state and fault flags, mirrors join and
/// survival into its RobotData, and broadcasts a RobotStatusNotify to all clients after each
/// change. Join state follows connection state except while progress is BATTLE or WAIT_SURE, when
/// it stays frozen; ManualUpdateRtMachineByGameProgress lets it catch up afterwards. Each setter
/// ignores a value equal to the current one, and losing join clears the fault and survival flags.
/// </summary>
public class RobotStatusMachine : GameServiceObject
{
    private RobotData m_rdata;
    private DataManager m_data;
    private bool m_connState;
    private bool m_joinState;
    private bool m_survivalState;

    //死亡子状态变量
    private int m_deathSubState;

    private bool m_wifiWeak;
    private bool m_moduleOnline;
    private bool m_batteryLow;
    private bool m_idConflict;

    public bool CONNCETSTATE { get { return m_connState; } }
    public bool JOINSTATE { get { return m_joinState; } }
    public bool SURVIVALSTATE { get { return m_survivalState; } }
    /// <summary>
    /// These property setters change their fields without calling UpdateRobotStatus, so nothing is
    /// copied to RobotData or sent. The SetRobot methods do both.
    /// </summary>
    public int DEATHSUBSTATE { get { return m_deathSubState; } set { m_deathSubState = value; } }
    public bool WIFIWeak { get { return m_wifiWeak; } set { m_wifiWeak = value; } }
    public bool MODULEONLINE { get { return m_moduleOnline; } set { m_moduleOnline = value; } }
    public bool BATTERYLOW { get { return m_batteryLow; } set { m_batteryLow = value; } }
    /// <summary>
    /// Read-only here; SetRobotIdConflict is its only writer.
    /// </summary>
    public bool IDCONFLICT { get { return m_idConflict; } }

    public RobotStatusMachine(RobotData _robotdata)
    {
        m_rdata = _robotdata;
        m_data = DataManager.Instance;
    }

    public override void Start()
    {
        // Start sets the initial state and copies it to RobotData, but sends no notice.
        InitialState();
    }

    //设置初始化状态
    private void InitialState()
    {
        m_connState = false;
        m_joinState = false;
        m_survivalState = false;
        // Hp is forced to 0, so the robot starts neither joined nor alive.
        m_rdata.curhp = 0;
        CopyToRobotData();
    }

    // RobotData keeps the same facts for its readers: joinStatus is non-zero once joined, and
    // surviveStatus is 0 alive, 1 waiting for rebirth, 2 dead (punished or with no rebirth).
    private void CopyToRobotData()
    {
        m_rdata.joinStatus = (byte)(m_joinState ? 1 : 0);
        if (m_survivalState)
            m_rdata.surviveStatus = 0;
        else if (m_deathSubState == RobotDeathType.Normal || m_deathSubState == RobotDeathType.DeathByServerKill || m_rdata.curRebornCD == -1)
            m_rdata.surviveStatus = 2;
        else
            m_rdata.surviveStatus = 1;
    }

    public void ManualUpdateRtMachineByGameProgress()
    {
        //GameProgress.GAME_PROGRESS_BATTLE 和 GAME_PROGRESS_WAIT_SURE 不修改加入状态
        bool closed = false;
        if(m_data.progress == GameProgress.GAME_PROGRESS_BATTLE || m_data.progress == GameProgress.GAME_PROGRESS_WAIT_SURE)
            closed = true;
        
        // Brings join up to date with connection once progress has left the frozen phases.
        // Example: a robot that disconnected during BATTLE keeps join true; when this runs in a
        // later phase, join becomes false, the survival and fault flags are cleared, and a notice
        // is sent.
        if (!closed && !(m_connState == m_joinState))
        {
            m_joinState = m_connState;

            if(!m_joinState)
            {
                m_wifiWeak = false;
                m_moduleOnline = false;
                m_batteryLow = false;
                m_survivalState = false;
            }

            UpdateRobotStatus();
        }
    }

    public void SetConnectionState(bool isConnected)
    {
        if(m_connState == isConnected)
            return;
        m_connState = isConnected;

        bool closed = false;
        // During BATTLE or WAIT_SURE only m_connState changes, yet a notice is still sent. Clients
        // therefore see the new connection state while join and survival stay as they were.
        if (m_data.progress == GameProgress.GAME_PROGRESS_BATTLE || m_data.progress == GameProgress.GAME_PROGRESS_WAIT_SURE)
        {
            closed = true;
        }
        
		//为了解决：比赛中WiFi通信恢复，但是在状态机中打印的结果和成员变量却未有变化
        if (closed)//保留这中情况下的状态值，恢复团队总控可见的连接状态值
        {
            Shell.LogWarning("InBattle");
        }
        else
        {
            m_joinState = m_connState;
        }
        
        // The flags are cleared whenever the robot is not joined. This includes a connection
        // change during a frozen phase for a robot that never joined.
        if(!m_joinState)
        {
            m_wifiWeak = false;
            m_moduleOnline = false;
            m_batteryLow = false;
            m_survivalState = false;
        }
        UpdateRobotStatus();
    }
    

    public void SetRobotSurvivalState(bool isSurvival)
    {
        // A robot that has not joined cannot change survival; its hp is only forced to 0, and no
        // notice is sent.
        if(m_joinState)
        {
            if (m_survivalState == isSurvival)
                return;
            m_survivalState = isSurvival;
            UpdateRobotStatus();
        }
        else
        {
            if(m_rdata.curhp > 0)
            {
                m_rdata.curhp = 0;
            }
        }
        
    }

    public void SetSubStateInDeath(int substate)
    {
        // The death sub-state is ignored while the robot is alive. Changing it can move
        // surviveStatus between 1 and 2 through CopyToRobotData.
        if (m_survivalState)
            return;
        if (substate != m_deathSubState)
        {
            m_deathSubState = substate;
            UpdateRobotStatus();
        }
    }

    public void SetRobotWifiWeak(bool isWeak)
    {
        if(m_wifiWeak != isWeak)
        {
            m_wifiWeak = isWeak;
            UpdateRobotStatus();
        }
    }

    public void SetRobotModuleOnline(bool bOnline)
    {
        if(m_moduleOnline != bOnline)
        {
            m_moduleOnline = bOnline;
            UpdateRobotStatus();
        }
    }

    public void SetRobotBatteryLow(bool isLow)
    {
        if(m_batteryLow != isLow)
        {
            m_batteryLow = isLow;
            UpdateRobotStatus();
        }
    }

    public void SetRobotIdConflict(bool isConflict)
    {
        if(m_idConflict != isConflict)
        {
            m_idConflict = isConflict;
            UpdateRobotStatus();
        }
    }
    
    //状态刷新，立即推送
    public void UpdateRobotStatus()
    {
        // Copying before sending keeps RobotData consistent with the notice that goes out.
        CopyToRobotData();
        SendRobotStatusProto();
    }

    //推送给主控
    private void SendRobotStatusProto()
    {
        RobotStatusNotify robotStatus = new RobotStatusNotify();
        robotStatus.robotUserId = m_rdata.userid;
        robotStatus.connState = m_connState;
        robotStatus.joinState = m_joinState;
        robotStatus.moduleOnline = m_moduleOnline;
        robotStatus.survivalState = m_survivalState;
        robotStatus.deathSubState = m_deathSubState;
        robotStatus.idConflict = m_idConflict;
        robotStatus.batteryLow = m_batteryLow;
        robotStatus.wifiWeak = m_wifiWeak;
        PostProto(ProtoDef.RobotStatusNotifiy, robotStatus, UserID.CLIENTS_ALL);
    }
}
