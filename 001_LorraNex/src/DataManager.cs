using UnityEngine;

public class DataManager {
    private static DataManager m_Ins;

    public const string LOGIN_LOCAL_IP = "127.0.0.1";

    /// <summary>
    /// The server's address, from ./ServerIP.txt in the working folder; a missing file is
    /// written with this machine's address.
    /// </summary>
    public static string LOGIN_SERVER_IP
    {
        get
        {
            if (!System.IO.File.Exists("./ServerIP.txt"))
            {
                System.IO.File.WriteAllText("./ServerIP.txt", LOGIN_LOCAL_IP);
            }
            return System.IO.File.ReadAllText("./ServerIP.txt").Trim();
        }
    }
    public const int LOGIN_PORT = 15862;

    /// <summary>
    /// LoginStatus only ever holds one of these three values.
    /// </summary>
    public const int LOGIN_STATUS_NORMAL = 0;       //没登录
    public const int LOGIN_STATUS_LOGINED = 1;      //已登录
    public const int LOGIN_STATUS_DISCONNECTED = 2;     //已断开连接

    /// <summary>
    /// 客户端当前登录状态，防止多次发送登录请求
    /// </summary>
    public int LoginStatus;

    /// <summary>
    /// 逻辑上的客户端ID
    /// </summary>
    public byte ClientIndexID;

    /// <summary>
    /// 客户端的唯一操作ID
    /// </summary>
    public byte ClientUserID;

    /// <summary>
    /// 客户端ID所属的队伍
    /// </summary>
    public byte ClientTeamID;

    /// <summary>
    /// 版本号
    /// </summary>
    public string Version = "11.11";
    /// <summary>
    /// 自己机器人的数据
    /// </summary>
    public RobotData rdata;

    /// <summary>
    /// Indexed directly by robot ID, with red 1-6 and blue 11-16, so any ID used must be below 20.
    /// </summary>
    public RobotData[] robotsData = new RobotData[20];

    /// <summary>
    /// 客户端版本号
    /// </summary>
    public uint ClientVersion
    {
        // A fixed four-byte value. BitConverter reads it in the machine's byte order.
        get { return System.BitConverter.ToUInt32(new byte[] { 0x17, 0x00, 0x00, 0x03 }, 0); }
    }

    /// <summary>
    /// 当前进行到的比赛阶段
    /// </summary>
    public int GameProgressStatus;

    /// <summary>
    /// 是否正在比赛暂停中
    /// </summary>
    public bool isPaused;

    /// <summary>
    /// 比赛准备阶段倒计时
    /// </summary>
    public int PrepareCountDownTime;
    /// <summary>
    /// 比赛阶段倒计时
    /// </summary>
    public int GameCountDownTime;

    public int ScoreRed;
    public int ScoreBlue;

    /// <summary>
    /// 胜利队伍的ID,1:红队 2:蓝队 3：平局
    /// </summary>
    public byte WinTeamID;

    /// <summary>
    /// 比赛结束的原因：:0：正常结束 1：哨兵死亡 2：英雄机器人死亡
    /// </summary>
    public byte GameOverReason;

    /// <summary>
    /// 场上资源点占领状态
    /// </summary>
    public AttackRuneStatus[] attackRuneStatus;

    /// <summary>
    /// 是否录制视频
    /// </summary>
    public int IsRecordVideo;

    /// <summary>
    /// 血量低于20%的警报层3,每局比赛选手只触发一次
    /// </summary>
    public bool WarningLevel4 = false;

    /// <summary>
    /// 设置界面是否正在打开
    /// </summary> 
    public bool IsSettingPanelOpening = false;

    public ResultDataInfo ResultInfo = new ResultDataInfo();

    private DataManager()
    {
        // Every slot is filled, so rdata and robotsData entries are never null. rdata points at
        // slot 0 until Login picks a robot.
        for(int i = 0; i < robotsData.Length; i++)
        {
            robotsData[i] = new RobotData();
        }
        rdata = robotsData[0];

        // Always exactly two entries.
        attackRuneStatus = new AttackRuneStatus[2];
        for (int i = 0; i < 2; i++)
        {
            attackRuneStatus[i] = new AttackRuneStatus();
        }
    }

    /// <summary>
    /// 单例
    /// </summary>
    public static DataManager Instance
    {
        get 
        {
            // Created on first access to Instance. Every caller then shares this one object.
            if (m_Ins == null)
            {
                m_Ins = new DataManager();
            }
            return m_Ins;
        }
    }
}
