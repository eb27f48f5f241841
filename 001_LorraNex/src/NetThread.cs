using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;

/// <summary>
/// The server link of the "net" loop. It connects over TCP, writes the framed messages NetManager
/// posts, and reads the server's frames (0xF1, 7-byte header, payload; a frame may span reads and
/// several may share one), posting each to the ui loop under its proto id with its struct. It also
/// listens on the UDP ports the server sends client data to (log 62103, map 62104).
/// </summary>
public class NetThread : WorkerThread
{
    public const int UDP_PORT_LOG = 62103;
    public const int UDP_PORT_MAP = 62104;

    private TcpClient m_tcp;
    private UdpClient[] m_udp;

    public NetThread(MessageLoop loop) : base(loop)
    {
    }

    protected override void WorkerProc()
    {
        m_loop.RegisterMessage(MsgID.CMD_START_CONNECT, new Action<string, int>(OnConnect));
        m_loop.RegisterMessage(MsgID.CMD_SEND_PROTO, new Action<byte[]>(OnSendProto));
        m_loop.RegisterMessage(MsgID.CMD_CLOSE_CONNECT, new Action(OnClose));
        m_loop.RegisterMessage(MsgID.CMD_START_LISTEN_UDP, new Action(OnStartListenUDP));
        m_loop.RegisterMessage(MsgID.CMD_STOP_LISTEN_UDP, new Action(OnStopListenUDP));
        m_loop.Run();
        OnClose();
        OnStopListenUDP();
    }

    void OnConnect(string ip, int port)
    {
        OnClose();
        TcpClient tcp = new TcpClient();
        tcp.NoDelay = true;
        try
        {
            tcp.Connect(ip, port);
        }
        catch (SocketException e)
        {
            Debug.Log("Connect Server Failed : " + e.Message);
            tcp.Dispose();
            return;
        }
        m_tcp = tcp;
        ThreadPool.MainLoop.PostMessage(MsgID.CMD_CONNECT_SUCCESS, tcp);
        Thread reader = new Thread(() => ReadTcp(tcp));
        reader.IsBackground = true;
        reader.Start();
    }

    void OnSendProto(byte[] frame)
    {
        try
        {
            if (m_tcp != null) m_tcp.GetStream().Write(frame, 0, frame.Length);
        }
        catch (Exception e) when (e is System.IO.IOException || e is InvalidOperationException || e is ObjectDisposedException)
        {
            Debug.Log("Send Failed : " + e.Message);
        }
    }

    /// <summary>Closed here, so the reader posts no disconnect.</summary>
    void OnClose()
    {
        TcpClient tcp = m_tcp;
        m_tcp = null;
        if (tcp != null) tcp.Dispose();
    }

    void ReadTcp(TcpClient tcp)
    {
        byte[] buf = new byte[1 << 16];
        int have = 0;
        try
        {
            NetworkStream stream = tcp.GetStream();
            int n;
            while ((n = stream.Read(buf, have, buf.Length - have)) > 0)
            {
                have += n;
                int used = Decode(buf, have);
                Array.Copy(buf, used, buf, 0, have - used);
                have -= used;
            }
        }
        catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException || e is InvalidOperationException) { }
        if (m_tcp == tcp)
        {
            m_tcp = null;
            tcp.Dispose();
            ThreadPool.MainLoop.PostMessage(MsgID.CMD_DISCONNECT_SUCCESS);
        }
    }

    /// <summary>
    /// Posts each whole frame in buf[0, count) as 002's ProtoClientDecoder decodes it; returns the
    /// bytes used, so that a partial frame waits for the next read.
    /// </summary>
    static int Decode(byte[] buf, int count)
    {
        int headerLen = ProtoManager.GetPCHeaderLen();
        int pos = 0;
        while (count - pos >= headerLen)
        {
            if (buf[pos] != 0xF1)
            {
                pos++;
                continue;
            }
            ProtoClientHeader header = (ProtoClientHeader)ProtoManager.BytesToStruct(buf, pos, typeof(ProtoClientHeader));
            if (count - pos < headerLen + header.datalen) break;
            Type type = ProtoDef.GetType(header.protoid);
            if (type != null && header.datalen >= Marshal.SizeOf(type))
            {
                ThreadPool.MainLoop.PostMessage(header.protoid, ProtoManager.BytesToStruct(buf, pos + headerLen, type));
            }
            pos += headerLen + header.datalen;
        }
        return pos;
    }

    void OnStartListenUDP()
    {
        if (m_udp != null) return;
        try
        {
            m_udp = new UdpClient[] { new UdpClient(UDP_PORT_LOG), new UdpClient(UDP_PORT_MAP) };
        }
        catch (SocketException e)
        {
            Debug.Log("UDP Listen Failed : " + e.Message);
            return;
        }
        foreach (UdpClient udp in m_udp)
        {
            UdpClient u = udp;
            Thread reader = new Thread(() => ReadUdp(u));
            reader.IsBackground = true;
            reader.Start();
        }
    }

    void OnStopListenUDP()
    {
        if (m_udp == null) return;
        foreach (UdpClient udp in m_udp) udp.Dispose();
        m_udp = null;
    }

    static void ReadUdp(UdpClient udp)
    {
        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
        try
        {
            while (true)
            {
                byte[] data = udp.Receive(ref from);
                Decode(data, data.Length);
            }
        }
        catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
    }
}
