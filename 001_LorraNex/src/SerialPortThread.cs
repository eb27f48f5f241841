/*
 * Worker thread that owns the serial port. Its loop polls a native device lookup about once a
 * second to open or close the port automatically. It also runs the OpenPort, ClosePort, SendProto
 * and SendInputStatus requests posted to PortLoop. Each status change goes back to MainLoop as a
 * PortStatus string, and SendInputStatus wraps an input sample in a CRC-checked frame before
 * writing it.
 */
using System;
using System.Threading;
using System.IO.Ports;
using UnityEngine;
using System.Runtime.InteropServices;

public class SerialPortThread : WorkerThread
{
    ProtoManager m_protoMgr;

    SerialPort m_curPort;

    byte[] m_cache = new byte[1024 * 10];
    object m_lockCache = new object();
    int m_len;

    DateTime m_lastTime = DateTime.Now;

    ushort m_curSeq;
    
    /// <summary>
    /// Native lookup in the DeviceInfo library; its result is used as a COM port number.
    /// </summary>
    [DllImport("DeviceInfo")]
    public static extern int GetDjiSerialPort();

    public SerialPortThread(MessageLoop loop)
        :base(loop)
    {
    }

    protected override void WorkerProc()
    {
        m_protoMgr = ProtoManager.Instance;

        m_loop.RegisterMessage(MsgID.OpenPort, (System.Action<string>)OnOpenPort);
        m_loop.RegisterMessage(MsgID.ClosePort, (System.Action)OnClosePort);
        m_loop.RegisterMessage(MsgID.SendProto, (System.Action<byte[]>)OnSendProto);
        m_loop.RegisterMessage(MsgID.SendInputStatus, (System.Action<Input_Device_Status>)OnSendInputStatus);
        

        Message msg = null;
        // Each pass runs the timer check and then at most one message, and a handler's exception
        // is swallowed so the loop keeps running.
        while (true)
        {
            try
            {
                OnTimeTick();

                msg = m_loop.GetMessage();
                if (msg == null)
                {
                    // Sleep(0) yields instead of blocking, so the timer check keeps running while
                    // the queue is empty.
                    Thread.Sleep(0);
                    continue;
                }
                if (msg.id == MsgID.Quit)
                {
                    OnQuitThread();
                    break;
                }
                m_loop.SendMessage(msg.id, msg.list);
            }
            catch { }
        }
        Debug.Log("PortThread Exit");
    }

    void OnQuitThread()
    {
        //close com
        OnClosePort();
    }

    void OnTimeTick()
    {
        DateTime tick = DateTime.Now;
        // Limits device polling to at most once per second.
        if ((tick - m_lastTime).TotalMilliseconds > 1000)
        {
            m_lastTime = tick;
            OnCheckDeviceNodes();
        }
    }

    void OnOpenPort(string portname)
    {
        // Any open port is closed first, so only one port is held at a time.
        if (m_curPort != null)
        {
            OnClosePort();
        }
        try
        {
            string usename = portname;
            // The text after the first three characters must be a number, as in COM12; otherwise
            // Parse throws and the catch reports OpenFailed.
            string TS = portname.Substring(3);
            int PortNum = Int32.Parse(TS);
            // Port numbers 10 and up are opened through the \\?\ device path, so COM12 becomes
            // \\?\COM12; the status message still uses the plain name.
            if (PortNum >= 10)
            {
                usename = "\\\\?\\" + portname;
            }
            m_curPort = new SerialPort(usename);
            //BaudRate应与电控底盘的设置一致
            m_curPort.BaudRate = 921600;
            m_curPort.DataBits = 8;
            m_curPort.Parity = Parity.None;
            m_curPort.StopBits = StopBits.One;
            m_curPort.ReadTimeout = 30;
            m_curPort.WriteTimeout = 30;
            Thread.Sleep(100);
            m_curPort.Open();
            ThreadPool.MainLoop.PostMessage(MsgID.PortStatus, "Connected : " + portname);

        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
            if (m_curPort != null)
            {
                m_curPort.Dispose();
            }
            m_curPort = null;
            ThreadPool.MainLoop.PostMessage(MsgID.PortStatus, "OpenFailed : " + portname);
        }
    }

    void OnClosePort()
    {
        // With no port open it still reports a disconnect, so the main thread's state ends up
        // disconnected.
        if (m_curPort == null)
        {
            ThreadPool.MainLoop.PostMessage(MsgID.PortStatus, "Disconnected : Exception");
            return;
        }
        string portName = string.Empty;
        try
        {
            if (m_curPort != null)
            {
                portName = m_curPort.PortName;
            }
            if (m_curPort != null && m_curPort.IsOpen)
            {
                m_curPort.Close();
            }
            m_curPort.Dispose();
        }
        catch { }
        // Cleared even if Close or Dispose threw, so the next device poll can reopen the port.
        m_curPort = null;
        ThreadPool.MainLoop.PostMessage(MsgID.PortStatus, "Disconnected : " + portName);
    }

    public void OnCheckDeviceNodes()
    {
        //获取设备串口号，没有则返回-1

        int PortNum = GetDjiSerialPort();

        // The device is gone while a port is held, so it is closed; only whether a number exists
        // is checked, not whether it matches the open port.
        if (m_curPort != null && PortNum == -1)
        {
            OnClosePort();
            return;
        }


        if (m_curPort == null && PortNum != -1)
        {
            string portname = "COM" + PortNum;
            OnOpenPort(portname);
        }
    }

    /// <summary>
    /// Frame layout: a header with CRC8 in its last byte, a body prefix with the command id and
    /// sequence 0, the Input_Device_Status bytes, then a CRC16 over everything before it.
    /// </summary>
    public void OnSendInputStatus(Input_Device_Status obj)
    {
        int protolen = Marshal.SizeOf(typeof(Input_Device_Status));
        int bodyhdrlen = Marshal.SizeOf(typeof(Data_Body_Prefix));

        CommonHeader_V1 hdr = new CommonHeader_V1();
        hdr.hdr_flag = 0x5A;
        // Stored as a byte, so the body prefix plus payload must stay under 256 bytes.
        hdr.length = (byte)(bodyhdrlen + protolen);
        hdr.protocol_version = 0x01;
        byte[] hdrArr = NetManager.Instance.StructToBytes(hdr);
        hdrArr[hdrArr.Length - 1] = CRCCheck.GetCRC8(hdrArr, hdrArr.Length - 1);

        //alloc buf
        int totallen = hdrArr.Length + bodyhdrlen + protolen + 2;
        byte[] sendbytes = new byte[totallen];
        //搬移帧头
        Array.Copy(hdrArr, sendbytes, hdrArr.Length);

        Data_Body_Prefix bodyhdr = new Data_Body_Prefix();
        bodyhdr.cmd_id = ProtoDef.C2R_Input_Device_Status;
        bodyhdr.sequence_number = 0;
        byte[] bodyhdrArr = NetManager.Instance.StructToBytes(bodyhdr);

        //搬移协议头
        Array.Copy(bodyhdrArr, 0, sendbytes, hdrArr.Length, bodyhdrArr.Length);


        //搬移INPUT_STATUS
        byte[] inputArr = NetManager.Instance.StructToBytes(obj);
        Array.Copy(inputArr, 0, sendbytes, bodyhdrArr.Length + hdrArr.Length, inputArr.Length);

        //crc16
        ushort crc16 = CRCCheck.GetCRC16(sendbytes, sendbytes.Length - 2);
        // Little-endian: a CRC of 0x1234 is written as 0x34 then 0x12.
        sendbytes[totallen - 2] = (byte)(crc16 & 0xff);
        sendbytes[totallen - 1] = (byte)((crc16 >> 8) & 0xff);
        OnSendProto(sendbytes);
    }

    void OnSendProto(byte[] package)
    {
        try
        {
            // Writes are skipped when no port is open, and a failed write closes the port, which
            // reports Disconnected.
            if (m_curPort != null && m_curPort.IsOpen)
            {
                m_curPort.Write(package, 0, package.Length);
            }
        }
        catch { OnClosePort(); }
    }
}
