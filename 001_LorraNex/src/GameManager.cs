/*
 * Boots the client and pumps the main message queue. Awake loads the language table. Start creates
 * the process lock, data, thread pool, network and serial port singletons, loads the buff table
 * and reads the video recording flag. Each Update drains the main loop, and OnDestroy tells the
 * thread pool to stop its sub threads.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// 游戏管理器
/// </summary>
public class GameManager : MonoBehaviour
{
    private MessageLoop m_mainloop;
    private Language lanconfig;

    public GameManager()
    {
    }

    void Awake()
    {
        //开机先读取配置表
        lanconfig = Language.Instance;
    }

    void Start()
    {
        //初始化单进程锁
        SingleProcess process = SingleProcess.singleProcess;

        //游戏数据管理器
        DataManager data = DataManager.Instance;

        //线程池
        ThreadPool pool = ThreadPool.Instance;

        //主线程消息队列
        MessageLoop mainloop = ThreadPool.MainLoop;

        //子线程消息队列
        MessageLoop subloop = ThreadPool.NetLoop;

        //把当前线程的消息队列赋给m_mainloop
        m_mainloop = mainloop;

        //创建网络管理器
        NetManager netmgr = NetManager.Instance;

        //创建串口管理器
        SerialPortManager spm = SerialPortManager.Instance;

        //buff配置表
        BuffConfig.LoadConfig(Application.dataPath + "/StreamingAssets/Config/BuffConfig.csv");

        //读写是否写视频配置文件
        try
        {
            // Record.txt holds an integer for IsRecordVideo. A missing file is created holding 1,
            // and any read, parse or create error is swallowed, leaving the flag unchanged.
            if(File.Exists("./Record.txt"))
            {
                string s = File.ReadAllText("./Record.txt");
                data.IsRecordVideo = int.Parse(s);
            }
            else
            {
                FileStream fs = File.Open("./Record.txt", FileMode.CreateNew);
                TextWriter writer = new StreamWriter(fs);
                writer.Write(1);
                writer.Close();
                fs.Close();
                data.IsRecordVideo = 1;
            }
        }
        catch { }
    }
	
	// Update is called once per frame
	void Update () {
        //消息循环，批量处理消息队列中的消息
        DoMessageLoop();
	}

    void OnDestroy()
    {
        ThreadPool.Instance.ExitAllSubThread();
        Debug.Log("GameManager OnDestroy");
    }

    /// <summary>
    /// 处理消息队列中的所有消息，非线程安全
    /// </summary>
    void DoMessageLoop()
    {
        while (true)
        {
            // Drains every queued message in the same frame, handing each id and list back to the
            // main loop's SendMessage until GetMessage returns null.
            Message message = m_mainloop.GetMessage();
            if (message == null)
            {
                break;
            }

            m_mainloop.SendMessage(message.id, message.list);
        }
    }
}
