/*
 * Provides a message queue with integer-keyed handlers. Any thread can PostMessage under the lock.
 * The thread that calls Run drains the queue, polling every 10 ms while it is empty, and passes
 * each message through SendMessage to the delegate registered for its id. Run stops when it
 * dequeues CMD_QUIT_THREAD. SendMessage can also be called directly to run the handlers at once on
 * the calling thread.
 */
using System.Collections.Generic;
using System.Threading;


#region 主线程循环类：System.Delegate消息队列

public class Message
{
    public int id;
    public object[] list;
}

/// <summary>
/// 消息中转器EventDispatcher
/// 原理：关键在于集合: Dictionary<int, Delegate> ，通过MessageId 去取得方法,objs 为参数，调用即可。
///	 注：使用System.Delegate 代替Action方法，可用于带ref、out等参数的函数
/// </summary>
public class MessageLoop
{
    private Queue<Message> m_que;
    private object m_lockObj;
    private Dictionary<int, System.Delegate> m_dic;

    public MessageLoop()
    {
        m_que = new Queue<Message>(200);
        m_lockObj = new object();
        m_dic = new Dictionary<int, System.Delegate>();
    }

    //①绑定到字典，只可添加目标方法
    public void RegisterMessage(int msgid, System.Delegate del)
    {
        if (del == null)
        {
            return;
        }

        if (m_dic.ContainsKey(msgid))
        {
            // A second registration for the same id is chained into a multicast delegate. Both
            // handlers then run in registration order with the same arguments.
            m_dic[msgid] = System.Delegate.Combine(m_dic[msgid], del);
        }
        else
        {
            m_dic.Add(msgid, del);
        }
    }

    //绑定消息，不重复注册同一个监听
    public void RegisterMessageNotRepeat(int msgid, System.Delegate del)
    {
        if (del == null)
        {
            return;
        }

        // Skips the new delegate whenever any handler is already registered for msgid, whatever
        // that handler is.
        if (m_dic.ContainsKey(msgid))
        {
            return;
        }
        else
        {
            m_dic.Add(msgid, del);
        }
    }

    public void RemoveMessage(int msgid)
    {
        if (m_dic.ContainsKey(msgid))
        {
            // Drops every handler chained under this id, not just one.
            m_dic.Remove(msgid);
        }
    }

    //②此中枢分发事件的方法,处理子线程往主线程发送的消息,从字典中取出方法并调用
    public bool SendMessage(int msgid, params object[] list)
    {
        if (m_dic.ContainsKey(msgid))
        {
            // DynamicInvoke needs the argument count and types to match the delegate. For example,
            // an Action<TcpClient> handler needs exactly one TcpClient posted. Ids with no handler
            // are ignored, and true is returned either way.
            m_dic[msgid].DynamicInvoke(list);
        }
        return true;
    }

    //把消息加入队列

    public bool PostMessage(int msgid, params object[] list)
    {
        Message msg = new Message();
        msg.id = msgid;
        msg.list = list;

        lock (m_lockObj)
        {
            m_que.Enqueue(msg);
        }

        return true;
    }

    //②取消息队列
    public Message GetMessage()
    {

        lock (m_lockObj)
        {
            if (m_que.Count == 0)
            {
                return null;
            }
            else
            {
                return m_que.Dequeue();
            }
        }
    }

    public void ClearMessageQueue()
    {
        lock (m_lockObj)
        {
            if ((m_que != null) && (m_que.Count > 0))
            {
                m_que.Clear();
            }
        }
    }

    //查看下一个消息
    public Message PeekMessage()
    {
        lock (m_lockObj)
        {
            if (m_que.Count == 0)
            {
                return null;
            }
            else
            {
                return m_que.Peek();
            }
        }
    }

    //②Loop主循环 读取队列中的消息
    public void Run()
    {
        while (true)
        {
            Message msg = GetMessage();
            if (msg == null)
            {
                Thread.Sleep(10);
                continue;
            }


            if (msg.id == MsgID.CMD_QUIT_THREAD)
            {
                break;
            }
            SendMessage(msg.id, msg.list);
        }
    }
}
#endregion
