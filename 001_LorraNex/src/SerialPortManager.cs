/*
 * Main-thread side of the serial link. OpenPort and ClosePort post requests to the port thread,
 * which replies on MainLoop with PortStatus strings. OnUpdatePortStatus parses those replies into
 * IsConnected and CurPortName, which UI widgets poll.
 */
using System;
using UnityEngine;
using System.Threading;
using System.IO.Ports;

public class SerialPortManager
{
    private bool m_isConnected;
    public bool IsConnected
    {
        get
        {
            return m_isConnected;
        }
    }

    private string m_curPortName;
    public string CurPortName
    {
        get
        {
            return m_curPortName;
        }
    }

    private static SerialPortManager m_Ins;
    public static SerialPortManager Instance
    {
        get
        {
            // Created on first access; the constructor registers the PortStatus handler, so
            // MainLoop must exist by then.
            if (m_Ins == null)
            {
                m_Ins = new SerialPortManager();
            }
            return m_Ins;
        }
    }

    private SerialPortManager()
    {
        Debug.Log("SerialPortManager");
        m_isConnected = false;
        ThreadPool.MainLoop.RegisterMessage(MsgID.PortStatus, (System.Action<string>)OnUpdatePortStatus);
    }
    public void OpenPort(string portname)
    {
        ThreadPool.PortLoop.PostMessage(MsgID.OpenPort, new object[] { portname });
    }

    public void ClosePort()
    {
        ThreadPool.PortLoop.PostMessage(MsgID.ClosePort, new object[] { });
    }

    void OnUpdatePortStatus(string info)
    {
        // "Connected : COM3" sets connected and strips the 12-character prefix to leave COM3; any
        // other reply, such as OpenFailed or Disconnected, clears both.
        if (info.StartsWith("Connected"))
        {
            m_isConnected = true;
            int prelen = "Connected : ".Length;
            m_curPortName = info.Substring(prelen);
        }
        else
        {
            m_isConnected = false;
            m_curPortName = string.Empty;
        }
    }
}
