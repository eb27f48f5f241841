/*
 * GateSession keeps client sessions in a 100-slot table indexed by user id. Each SessionItem holds
 * a lock flag, a UDP endpoint and a TCP channel. Both removal paths that find a channel post a
 * status-2 ClientStatusNotifyEvent to the Game service and close the channel. ClientTcpHandler
 * calls RemoveSessionByTcpChannel when a connection drops.
 */
using DotNetty.Buffers;
using DotNetty.Common.Utilities;
using DotNetty.Transport.Channels;
using System.Net;

public class GateSession
{		
	public bool AddLockedSession(int _userid,EndPoint _udpEndPoint,IChannel _tcpChannel)
	{
        SessionItem item = new SessionItem();
        item.locked = true;
        item.userid = _userid;
        item.udpEndPoint = _udpEndPoint;
        item.tcpChannel = _tcpChannel;

        // An existing entry is never replaced, and the call returns false in that case.
        if (m_session[_userid] == null)
        {
            m_session[_userid] = item;
            return true;
        }
        return false;
    }

    public void LockSession(int _userid)
    {
        // LockSession ignores ids outside 1..99; the other methods index the table directly.
        if (_userid <= 0 || _userid >= m_maxRoomSession) return;
        if (m_session[_userid] == null) return;
        m_session[_userid].locked = true;
    }

    public SessionItem GetSession(int _userid)
    {
        return m_session[_userid];
    }

    public void UnlockSession(int _userid)
    {
        if (m_session[_userid] == null) return;
        m_session[_userid].locked = false;
    }

    public void RemoveSession(int _userid)
    {
        if (m_session[_userid] != null)
        {
            if (m_session[_userid].tcpChannel != null)
            {
                ClientStatusNotifyEvent ev = new ClientStatusNotifyEvent(_userid);
                ev.clientID = _userid;
                ev.status = 2;
                GateManager.Instance.PostEvent(ServiceID.Game, ev);

                m_session[_userid].tcpChannel.CloseAsync();
                m_session[_userid].tcpChannel = null;
            }
        }
        // The slot is cleared even when there was no channel, and then no notification is sent.
        m_session[_userid] = null;
    }

    public void RemoveSessionByTcpChannel(IChannel _channel)
    {
        if (_channel == null) return;

        // Linear scan; only the first session that uses the channel is removed.
        for (int i = 0; i < m_maxRoomSession; ++i)
        {
            if (m_session[i] != null && _channel == m_session[i].tcpChannel)
            {
                ClientStatusNotifyEvent ev = new ClientStatusNotifyEvent(i);
                ev.clientID = i;
                ev.status = 2;
                GateManager.Instance.PostEvent(ServiceID.Game, ev);

                m_session[i].tcpChannel.CloseAsync();
                m_session[i].tcpChannel = null;
                m_session[i] = null;
                return;
            }
        }
    }

    /// <summary>
    /// Drops every entry without closing its channel or notifying the Game service.
    /// </summary>
    public void ClearSession()
    {
        for (int i = 0; i < m_maxRoomSession; ++i)
        {
            m_session[i] = null;
        }
    }

    private const int m_maxRoomSession = 100;
    private const int m_maxTempSession = 100;
    SessionItem[] m_session = new SessionItem[m_maxRoomSession];
}

public class SessionItem
{
    public bool locked;
    public int userid;
    public uint robotIdentifier;
    public EndPoint udpEndPoint;
    public IChannel tcpChannel;
}
