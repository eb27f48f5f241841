/*
 * Client-side networking front end used from the main thread. It is a singleton created on first
 * access, and its constructor registers connect and disconnect handlers on ThreadPool.MainLoop.
 * Most public calls only post commands to ThreadPool.NetLoop for the network thread instead of
 * doing socket work here. SendProto wraps each payload in a ProtoClientHeader before posting it,
 * and the Marshal helpers convert between structs and byte arrays for that framing.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Net.NetworkInformation;
using UnityEngine;

public class NetManager{

    private DataManager m_data;
    static NetManager m_Ins = null;

    private string m_ip;
    private int m_port;

    //初始化轮询消息监听,监听线程的内容
    private NetManager()
    {
        m_data = DataManager.Instance;
        ThreadPool.MainLoop.RegisterMessage(MsgID.CMD_CONNECT_SUCCESS, (System.Action<TcpClient>)OnConnectSuccess);
        ThreadPool.MainLoop.RegisterMessage(MsgID.CMD_DISCONNECT_SUCCESS, (System.Action)OnDisconnectSuccess);
    }

    /// <summary>
    /// Created on first access. Creating it registers the MainLoop handlers, so those handlers
    /// exist only once Instance has been read.
    /// </summary>
    public static NetManager Instance
    {
        get {
            if (m_Ins == null){
                m_Ins = new NetManager();
            }
            return m_Ins;
        }
    }
    /// <summary>
    /// 获取本机IP地址
    /// </summary>
    /// <returns>IP v4 Address</returns>
    public string GetLocalIP()
    {
        string address = string.Empty;
        System.Net.IPAddress[] ips = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList;
        foreach (System.Net.IPAddress ip in ips)
        {
            // Overwrites the result on each IPv4 match, so the last IPv4 address in the host's
            // list wins. An empty string is returned when there is none.
            if (ip.AddressFamily.ToString() == "InterNetwork") //获取IPV4的IP地址
            {
                address = ip.ToString();
            }
        }
        return address;
    }

    // 结构体转换为数组
    public byte[] StructToBytes(object structObj)
    {
        int rawsize = Marshal.SizeOf(structObj);
        byte[] rawdatas = new byte[rawsize];

        IntPtr buffer = Marshal.AllocHGlobal(rawsize);
        Marshal.StructureToPtr(structObj, buffer, false);

        Marshal.Copy(buffer, rawdatas, 0, rawsize);
        Marshal.FreeHGlobal(buffer);

        return rawdatas;
    }

    // 数组转为结构体
    public object BytesToStruct(byte[] bytes, int startIndex, System.Type type)
    {
        //得到结构体的大小
        int size = Marshal.SizeOf(type);
        //byte数组长度小于结构体的大小
        if (size > bytes.Length - startIndex)
        {
            //返回空
            return null;
        }
        //分配结构体大小的内存空间
        IntPtr structPtr = Marshal.AllocHGlobal(size);
        //将byte数组拷贝到分配好的内存空间
        Marshal.Copy(bytes, startIndex, structPtr, size);
        // 将内存空间转换为目标结构体
        object obj = Marshal.PtrToStructure(structPtr, type);
        //释放内存空间
        Marshal.FreeHGlobal(structPtr);
        // 返回结构体
        return obj;
    }

    public int GetUDPHeaderLen()
    {
        return Marshal.SizeOf(typeof(ProtoClientHeader)); 
    }

    public int GetV3HeaderLen()
    {
        return Marshal.SizeOf(typeof(ProtoV3Header));
    }

    // 发送协议到udp模块，用于转发 ID命令对应的值，byrte[data]命令
    public void SendProto(int msgid, byte[] data)
    {
        // 拼上IP收发头
        ProtoClientHeader clientheader = new ProtoClientHeader();
        // The header holds a fixed prefix 0xf1, the message id, the payload length and the
        // client's user id. The id and the length are both narrowed to ushort.
        clientheader.prefix = 0xf1;
        clientheader.protoid = (ushort)msgid;                                         // 压入命令
        clientheader.datalen = (ushort)data.Length;                                   // 压入数据长度
        clientheader.sender_id = DataManager.Instance.ClientUserID;                                   // 客户can软件的id是0,web的用户ID
        clientheader.receiver_id = 0;                                                 // 暂时没发意义. 选手机端ID

        // The buffer is the header followed by the payload. With a header of H marshaled bytes and
        // a 40-byte payload, the posted array is H+40 bytes, with the payload starting at index H.
        byte[] clientBytes = Instance.StructToBytes(clientheader);

        // 将ip头+协议内容封包
        byte[] buffer = new byte[data.Length + Marshal.SizeOf(typeof(ProtoClientHeader))];

        // 将ip头数据拷贝到buffer
        Array.Copy(clientBytes, 0, buffer, 0, clientBytes.Length);

        // 将真正数据拷贝到buffer
        Array.Copy(data, 0, buffer, clientBytes.Length, data.Length);

        // 发送消息到子线程的协议消息队列
        ThreadPool.NetLoop.PostMessage(MsgID.CMD_SEND_PROTO, buffer);
    }

    /// <summary>
    /// 连接
    /// </summary>
    /// <param name="serverIp">server ip</param>
    /// <param name="port">server port</param>
    public void Connect(string serverIp, int port)
    {
        m_ip = serverIp;
        m_port = port;
        // The network thread's CMD_START_CONNECT handler receives the ip string and the port as
        // its two arguments.
        ThreadPool.NetLoop.PostMessage(MsgID.CMD_START_CONNECT, serverIp, port);
    }

    void OnConnectSuccess(TcpClient client)
    {
        Debug.Log("Connect Server Success");
    }

    public void CloseConnect()
    {
        ThreadPool.NetLoop.PostMessage(MsgID.CMD_CLOSE_CONNECT);
        // Unlike the post above, SendMessage runs the UI_LOGIN_STATUS handlers right away on the
        // calling thread with the not-logged-in text. It does not wait for the network thread to
        // process the close.
        ThreadPool.MainLoop.SendMessage(MsgID.UI_LOGIN_STATUS, "未登录");
    }

    void OnDisconnectSuccess()
    {
        Debug.Log("Disconnect Server");
        ThreadPool.NetLoop.PostMessage(MsgID.CMD_STOP_LISTEN_UDP);

        // Only a logged-in status is reset to normal, and other states are kept. CMD_RESET_ALL
        // then runs its handlers synchronously.
        if (m_data.LoginStatus == DataManager.LOGIN_STATUS_LOGINED)
        {
            m_data.LoginStatus = DataManager.LOGIN_STATUS_NORMAL;
        }
        ThreadPool.MainLoop.SendMessage(MsgID.CMD_RESET_ALL);
    }

    public void StartListenUDPPort()
    {
        ThreadPool.NetLoop.PostMessage(MsgID.CMD_START_LISTEN_UDP);
    }

    public void StopListenUDPPort()
    {
        ThreadPool.NetLoop.PostMessage(MsgID.CMD_STOP_LISTEN_UDP);
    }
}
