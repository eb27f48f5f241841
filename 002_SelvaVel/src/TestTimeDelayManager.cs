/*
 * Runs downlink and uplink delay tests for robots 1–8 and 11–18. Each start call rebuilds 20
 * RobotTimeDelay trackers and writes a fresh CSV file with its header row. It then either starts
 * sending packets or sends the start ack for uplink. Incoming acks and reports are routed by
 * userid to the tracker at that index. Uplink data is echoed back as TestTimeDelayUpDataAck.
 */
using System;
using System.IO;
public class TestTimeDelayManager : GameServiceObject
{
    private static TestTimeDelayManager m_instance;
    public static TestTimeDelayManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new TestTimeDelayManager();
            }
            return m_instance;
        }
    }

    public int waitMilliSeconds = 0;
    public int packageCount = 0;
    public RobotTimeDelay[] robotsDelay;
    public string downTestPath;
    public string upTestPath;
    public override void Start()
    {
        AddEvent(ProtoDef.TestTimeDelayDownDataAck, OnTestTimeDelayDownAck);
        AddEvent(ProtoDef.TestTimeDelayDownRecord, OnTestTimeDelayDownRecord);
        AddEvent(ProtoDef.TestTimeDelayUpData, OnTestTimeDelayUpData);
        AddEvent(ProtoDef.TestTimeDelayUpRecord, OnTestTimeDelayUpRecord);
    }

    /// <summary>
    /// Earlier trackers are destroyed first. The 20 new ones are indexed 0–19 with robotId equal to
    /// the index, though only 1–8 and 11–18 are driven.
    /// </summary>
    private void InitRobotTimeDelay()
    {
        if(robotsDelay != null)
        {
            for (int i = 0; i < robotsDelay.Length; i++)
            {
                if(robotsDelay[i] != null)
                    Destroy(robotsDelay[i]);
            }
        }
        robotsDelay = new RobotTimeDelay[20];
        for (int i = 0; i < robotsDelay.Length; i++)
        {
            robotsDelay[i] = new RobotTimeDelay();
            robotsDelay[i].robotId = i;
        }
    }

    /// <summary>
    /// 开始下行延时测试
    /// </summary>
    /// <param name="_count">发包数量</param>
    /// <param name="_millisec">发包间隔时间 (e.g:50ms)</param>
    public void StartDownTestDelay(int _count, int _millisec)
    {
        InitRobotTimeDelay();
        // The interval is written in seconds. For example, count 100 and 50 ms give "down-(100c
        // 0.05i)" followed by the timestamp and ".csv".
        downTestPath = string.Format("down-({0}c {1}i){2}.csv", _count, _millisec / 1000f, System.DateTime.Now.ToString("yyy-MM-dd-HH-mm-ss"));
        // Deleting first makes AppendAllText start a new file instead of extending an old one.
        if (File.Exists(downTestPath))
        {
            File.Delete(downTestPath);
        }
        // Writes the header row with 12 columns, using the system default encoding.
        File.AppendAllText(downTestPath, string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}\n", "机器人id", "时间", "发包总量", "时间间隔(s)", "串口丢包率", "wifi丢包率", "上行丢包数", "总丢包数(ms)", "总丢包率(Server)", "串口延时(ms)", "平均延时(Server)", "wifi丢包序号"), System.Text.Encoding.Default);
        SendTestData(_count, _millisec);
    }
    public void StartUpTestDelay(int _count, int _millisec)
    {
        InitRobotTimeDelay();
        upTestPath = string.Format("up-({0}c {1}i){2}.csv", _count, _millisec / 1000f, System.DateTime.Now.ToString("yyy-MM-dd-HH-mm-ss"));
        if (File.Exists(upTestPath))
        {
            File.Delete(upTestPath);
        }
        // The uplink header has 11 columns.
        File.AppendAllText(upTestPath, string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}\n", "机器人id", "时间", "发包总量", "时间间隔(s)", "总延时(主控ms)", "串口延时(ms)", "串口丢包数量", "串口丢包率", "wifi丢包数量", "wifi丢包率", "wifi丢包序号"), System.Text.Encoding.Default);
        SendTestStartUpAck(_count, _millisec);
    }

    private void SendTestData(int _count, int _millisec)
    {
        for (int i = 1; i <= 8; i++)
        {
            robotsDelay[i].StartSendPackage(_count, _millisec);
        }
        for (int i = 11; i <= 18; i++)
        {
            robotsDelay[i].StartSendPackage(_count, _millisec);
        }
    }

    #region 服务端发包 & 客户端ack

    void OnTestTimeDelayDownAck(RecvProtoEvent ev)
    {
        TestTimeDelayDownData proto = ev.proto as TestTimeDelayDownData;

        // userid indexes the array directly, so it must be 0–19 after a test has started.
        // Otherwise this throws IndexOutOfRangeException or NullReferenceException.
        robotsDelay[ev.userid].RecvAck(proto);


    }

    void OnTestTimeDelayDownRecord(RecvProtoEvent ev)
    {
        TestTimeDelayDownRecord proto = ev.proto as TestTimeDelayDownRecord;
        robotsDelay[ev.userid].RecvDownReport(proto);
    }
    #endregion

    #region client发包 & server返回
    public void SendTestStartUpAck(int _cout, int _inteval)
    {
        for (int i = 1; i <= 8; i++)
        {
            robotsDelay[i].SendTestStartUpAck(_cout, _inteval);
        }
        for (int i = 11; i <= 18; i++)
        {
            robotsDelay[i].SendTestStartUpAck(_cout, _inteval);
        }
    }

    void OnTestTimeDelayUpData(RecvProtoEvent ev)
    {
        // Echoes the received payload back to the same userid, so the robot can time the round
        // trip.
        PostProto(ProtoDef.TestTimeDelayUpDataAck, ev.proto, ev.userid);
    }

    void OnTestTimeDelayUpRecord(RecvProtoEvent ev)
    {
        TestTimeDelayUpRecord proto = ev.proto as TestTimeDelayUpRecord;
        robotsDelay[ev.userid].RecvUpReport(proto);
    }
    #endregion
}
