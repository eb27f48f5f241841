/*
 * Logs this client in as a robot. Start registers handlers on the main loop for the login reply
 * and for a new connection, and turns on manual mode when Login.bin is missing. While manual mode
 * is off and the client is not logged in, Update retries every three seconds using the robot ID
 * stored in Login.bin. Login sets the client IDs and robot data, stores the ID back to Login.bin
 * and connects. The connect handler sends the login request, and the reply handler reports the
 * result and, on success, marks the client logged in.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.IO;

public class LoginManager : MonoBehaviour
{
    public HPSlider hpslider;
    private DataManager m_data;
    private float m_time = 0f;

    private byte m_robotID;
    private string m_robotName;
    private bool m_bManual;

    private static LoginManager m_instance;
    public LoginManager()
    {
        // Instance returns the most recently constructed LoginManager.
        m_instance = this;
        m_bManual = false;
    }

    public bool Manual
    {
        get { return m_bManual; }
        set { m_bManual = value; }
    }

    public static LoginManager Instance
    {
        get
        {
            return m_instance;
        }
    }

	// Use this for initialization
	void Start () {
        m_data = DataManager.Instance;
        //如果直接双击可执行文件打开游戏
        //检测是否已有登录配置文件，如果没有的话直接进入手动登陆模式
        if (!System.IO.File.Exists("./Login.bin"))
        {
            m_bManual = true;
        }

        ThreadPool.MainLoop.RegisterMessage(ProtoDef.LoginClientAck, new Action<ClientLoginAck>(OnLoginResult));
        ThreadPool.MainLoop.RegisterMessage(NetDef.NetNewClientConnected, new Action<TcpClient>(OnConnectSuccess));
    }

    // Update is called once per frame
    void Update () {

        m_time += Time.deltaTime;
        if(m_time >= 3)         //3秒尝试自动登录一次。因为网络问题，需要间隔一段时间
        {
            // Reset to zero, so any time past three seconds is dropped.
            m_time = 0f;
            if (!m_bManual && m_data.LoginStatus == DataManager.LOGIN_STATUS_NORMAL)
            {
                LoginByConfig();
            }
        }
	}

    private void LoginByConfig()
    {
        FileStream loginInfo = File.Open("./Login.bin", FileMode.Open);
        // Only the first byte is read. An empty file makes ReadByte return -1, which the cast
        // turns into 255.
        byte robotID = (byte)loginInfo.ReadByte();
        loginInfo.Close();
        string robotName = string.Empty;
        // IDs 1–6 become RED1–RED6 and 11–16 become BLUE1–BLUE6; any other ID logs in with an
        // empty name.
        if (robotID >= 1 && robotID <= 6)
        {
            robotName = "RED" + robotID;
        }
        else if (robotID >= 11 && robotID <= 16)
        {
            robotName = "BLUE" + (robotID - 10);
        }
        Login(robotID, robotName);
    }

    /// <summary>
    /// 机器人登录
    /// </summary>
    public void Login(byte robotID, string robotName)
    {
        m_robotID = robotID;
        m_robotName = robotName;

        m_data.ClientIndexID = m_robotID;
        if (robotID >= 1 && robotID <= 6)
        {
            m_data.ClientTeamID = 1;
        }
        else if (robotID >= 11 && robotID <= 16)
        {
            m_data.ClientTeamID = 2;
        }
        // The user ID is 40 plus the robot ID, so robot 13 gets team 2 and user ID 53.
        m_data.ClientUserID = (byte)(40 + m_robotID);
        // robotID indexes the 20-entry robotsData, so it must be below 20.
        m_data.rdata = m_data.robotsData[robotID];
        m_data.rdata.robotID = robotID;

        //写到配置文件
        FileStream loginInfo = File.Open("./Login.bin", FileMode.OpenOrCreate);
        // Only the first byte is overwritten, matching what LoginByConfig reads back.
        loginInfo.Seek(0, SeekOrigin.Begin);
        loginInfo.WriteByte(m_robotID);
        loginInfo.Close();

        NetManager.Instance.Connect(DataManager.LOGIN_SERVER_IP, DataManager.LOGIN_PORT);
    }

    /// <summary>
    /// 连接成功回调
    /// </summary>
    /// <param name="client"></param>
    private void OnConnectSuccess(TcpClient client)
    {
        // A connection that arrives after login sends nothing.
        if (DataManager.Instance.LoginStatus == DataManager.LOGIN_STATUS_LOGINED)
        {
            return;
        }
        ClientLoginReq login = new ClientLoginReq();
        login.client_name = new byte[16];
        byte[] byte_name = System.Text.Encoding.ASCII.GetBytes(m_robotName);
        // The name is zero-padded into a 16-byte field; a longer ASCII name is cut at 16 bytes.
        Array.Copy(byte_name, login.client_name, Math.Min(byte_name.Length, login.client_name.Length));
        login.user_id = DataManager.Instance.ClientUserID;
        login.client_version = DataManager.Instance.ClientVersion;
        // The team is set again from rdata.robotID, here over the ranges 1–8 and 11–18.
        if (m_data.rdata.robotID >= 1 && m_data.rdata.robotID <= 8)
        {
            DataManager.Instance.ClientTeamID = 1;
        }
        else if (m_data.rdata.robotID >= 11 && m_data.rdata.robotID <= 18)
        {
            DataManager.Instance.ClientTeamID = 2;
        }
        Debug.Log("发送登录协议时的 user id" + login.user_id);
        NetManager.Instance.SendProto(ProtoDef.LoginClientReq, ProtoManager.StructToBytes(login));
    }

    /// <summary>
    /// 登录返回协议处理
    /// </summary>
    /// <param name="loginack"></param>
    private void OnLoginResult(ClientLoginAck loginack)
    {
        if (loginack.result == 0)
        {
            Debug.Log("Login : Success");
            NetManager.Instance.StartListenUDPPort();
            m_data.LoginStatus = DataManager.LOGIN_STATUS_LOGINED;
            ThreadPool.MainLoop.SendMessage(InnerDef.InnerLoginManagerLoginPanelLoginResult, "登录成功");
        }
        else if (loginack.result == 1)
        {
            Debug.Log("Login : Failed With Already Exists");
            ThreadPool.MainLoop.SendMessage(InnerDef.InnerLoginManagerLoginPanelLoginResult, "登录角色已存在");
        }
        else if (loginack.result == 2)
        {
            Debug.Log("Login : Failed With Server Denied");
            ThreadPool.MainLoop.SendMessage(InnerDef.InnerLoginManagerLoginPanelLoginResult, "服务器拒绝");
        }
        else       //返回未知
        {
            Debug.Log("Login : Failed With Unknown Error");
            ThreadPool.MainLoop.SendMessage(InnerDef.InnerLoginManagerLoginPanelLoginResult, "未知错误");
        }

        // Any reply clears manual mode. After a failure LoginStatus stays normal, so Update
        // retries from Login.bin every three seconds.
        m_bManual = false;
    }

    /// <summary>
    /// 退出系统
    /// </summary>
    public void Logout()
    {
        NetManager.Instance.CloseConnect();
        NetManager.Instance.StopListenUDPPort();
        m_data.LoginStatus = DataManager.LOGIN_STATUS_NORMAL;
    }
}
