/*
 * Sets up named message loops and background worker threads. A WorkerThread starts a background
 * thread that runs its loop as soon as it is constructed; ExitThreadAsync only posts a quit
 * message. ThreadPool is a lazily created singleton. Its constructor registers loops named "ui",
 * "net" and "port", and starts network and serial port workers on the last two. The static loop
 * properties cache those lookups with double-checked locking.
 */
using System.Collections.Generic;
using System.Threading;
using System.Net.Sockets;

public class WorkerThread
{
	// 处理该线程的消息循环对象
    protected MessageLoop m_loop;
	// 真正的线程
    protected Thread m_thread;


	// 构造函数
    protected WorkerThread(MessageLoop loop)
	{
        // m_loop must be assigned before InitThread, because the new thread may call WorkerProc,
        // which reads it, at once.
        m_loop = loop;
        InitThread();
	}

	// 退出线程
	public void ExitThreadAsync ()
	{
		// Returns right after posting and does not wait for the thread to end.
		m_loop.PostMessage (MsgID.CMD_QUIT_THREAD);
	}

	// 真正执行任务的线程方法
	protected virtual void WorkerProc ()
	{
		m_loop.Run ();
	}

	// 初始化线程
	protected void InitThread() {
		m_thread = new Thread(WorkerProc);
		//设置为后台线程
		m_thread.IsBackground = true;
		m_thread.Start();
	}
}

// 单例模式
// 管理各种消息循环对象和线程
public class ThreadPool
{
	//线程池
	private ThreadPool ()
	{
        // The lock and dictionary must exist before InitThreadPool, which calls CreateMessageLoop.
        m_lockDic = new object();
        m_dic = new Dictionary<string, MessageLoop>();
		InitThreadPool ();
	}

	// 初始化线程池
	private void InitThreadPool ()
	{
		// 1.创建主(UI)线程的消息循环对象
        MessageLoop loop = CreateMessageLoop("ui");

		// 2.创建网络线程
        MessageLoop netLoop = CreateMessageLoop("net");
        // The "ui" loop above gets no worker thread here; only "net" and "port" do.
        m_netThread = new NetThread(netLoop);

        // 3.创建串口线程
        MessageLoop portLoop = CreateMessageLoop("port");
        m_portThread = new SerialPortThread(portLoop);
	}

	/// <summary>
	/// 退出所有线程
	/// </summary>
	public void ExitAllSubThread() {
		// 主线程在主窗体关闭时销毁 所以只需要退出子线程
		m_portThread.ExitThreadAsync ();
		m_netThread.ExitThreadAsync ();
		// A fixed wait instead of a join; there is no check that either thread has ended.
		Thread.Sleep (200);
	}

    /// <summary>
    /// 建立消息循环对象
    /// </summary>
    /// <param name="_name">消息循环名</param>
    public MessageLoop CreateMessageLoop(string _name)
    {
        lock (m_lockDic)
        {
            // A duplicate name returns null instead of throwing, so callers must check the result.
            // The three names used at construction are distinct.
            if (m_dic.ContainsKey(_name))
            {
                return null;
            }

            MessageLoop loop = new MessageLoop();
            m_dic.Add(_name, loop);

            return loop;
        }
    }

    /// <summary>
    /// 获取消息循环对象
    /// </summary>
    /// <param name="_name">Name.</param>
    public MessageLoop GetMessageLoop(string _name)
    {
        // No lock is taken here; an unknown name throws KeyNotFoundException.
        return m_dic[_name];
    }

	/// <summary>
	/// ThreadPool的单例属性
	/// </summary>
	public static ThreadPool Instance {
		get {
			// Double-checked locking: the lock is taken only while the instance is still null.
			if (m_ins == null) {
				lock (m_lockNew) {
					if (m_ins == null) {
						m_ins = new ThreadPool ();
					}
				}
			}
			return m_ins;
		}
	}

    #region 线程安全的获取ThreadPool的消息循环对象

    /// <summary>
    /// 主线程消息循环对象
    /// </summary>
    public static MessageLoop MainLoop
    {
        get
        {
            // Once found, the loop is cached in a static field, so later reads skip both the lock
            // and the dictionary.
            if (m_mainloop == null)
            {
                lock (m_lockMainLoop)
                {
                    if (m_mainloop == null)
                    {
                        m_mainloop = Instance.GetMessageLoop("ui");
                    }
                }

            }

            return m_mainloop;
        }
    }

    /// <summary>
    ///获取网络线程消息循环对象.
    /// </summary>
    public static MessageLoop NetLoop
    {
        get
        {
            if (m_netLoop == null)
            {
                lock (m_lockNetLoop)
                {
                    if (m_netLoop == null)
                    {
                        m_netLoop = Instance.GetMessageLoop("net");
                    }
                }
            }

            return m_netLoop;
        }
    }

    /// <summary>
    /// 获取串口线程消息循环对象.
    /// </summary>
    public static MessageLoop PortLoop {
		get {
			if (m_portLoop == null) {
				lock (m_lockPortLoop) {
					if (m_portLoop == null) {
						m_portLoop = Instance.GetMessageLoop ("port");
					}
				}
			}

			return m_portLoop;
		}
	}

	#endregion

	//单例
	private static object m_lockNew = new object(); 
	private static ThreadPool m_ins = null;

	//线程池中记录所有消息循环对象
	private object m_lockDic;
	/// <summary>
	/// Maps loop names to loops; guarded by m_lockDic in CreateMessageLoop.
	/// </summary>
	private Dictionary<string, MessageLoop> m_dic;

	//线程池中记录所有线程对象
	private WorkerThread m_portThread;
	private WorkerThread m_netThread;

	//主线程（UI线程）消息循环对象
	private static object m_lockMainLoop= new object();
	private static MessageLoop m_mainloop;

	//管理所有工作线程消息循环对象
	//网络线程消息循环对象
	private static object m_lockNetLoop = new object();
	private static MessageLoop m_netLoop;

	//串口线程消息循环对象
	private static object m_lockPortLoop = new object();
	private static MessageLoop m_portLoop;
}
