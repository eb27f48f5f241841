/*
 * Routes outgoing protocol messages to robots and clients by userid, and keeps the
 * event-to-service map that the UDP handlers use to forward incoming messages. Start sets up
 * networking and creates the two login handlers. OnSendProto picks an encoder and a set of targets
 * from userid ranges and group ids 101–108. Each single-target send then looks up the session in
 * m_session. The normal send methods skip locked sessions, while the _Force variants reach them.
 * m_udpRobot and m_udpClient carry the datagrams, and OnDestroy closes both and waits.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

using DotNetty.Buffers;
using DotNetty.Transport.Bootstrapping;
using DotNetty.Transport.Channels;
using DotNetty.Transport.Channels.Sockets;


public class GateManager : GateServiceObject
{
	public const int MAX_CHANNEL_NUM = 1000;
	public const int UDP_PORT_ROBOT = 62101;
	public const int UDP_PORT_CLIENT = 62102;
	public const int TCP_PORT_ROBOT = 15861;
	public const int TCP_PORT_CLIENT = 15862;

	public RobotLoginHandler robotLoginHandler;
	public ClientLoginHandler clientLoginHandler;

    #region singleton

    static GateManager m_instance;
	/// <summary>
	/// Created on first access. The login handlers and UDP handlers all reach this one shared
	/// instance through this property.
	/// </summary>
	public static GateManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new GateManager();
			}
			return m_instance;
		}
	}
	#endregion

	/// <summary>
	/// Maps an event id to a service id. Every entry is 0 until OnRegister_AddEvent_SvcID fills it.
	/// </summary>
	public int[] m_evmapArr = new int[EventDef.MAX_EVENTID];

    public IPEndPoint EP_MAGZINE1 = DeviceAddressConfig.GetEndPoint("EP_MAGZINE1");
    public IPEndPoint EP_MAGZINE2 = DeviceAddressConfig.GetEndPoint("EP_MAGZINE2");

    public IPEndPoint EP_ATTACKRUNE1 = DeviceAddressConfig.GetEndPoint("EP_ATTACKRUNE1");
    public IPEndPoint EP_ATTACKRUNE2 = DeviceAddressConfig.GetEndPoint("EP_ATTACKRUNE2");

    public IPEndPoint EP_TIMECOUNT1 = DeviceAddressConfig.GetEndPoint("EP_TIMECOUNT1");
    public IPEndPoint EP_TIMECOUNT2 = DeviceAddressConfig.GetEndPoint("EP_TIMECOUNT2");

    /// <summary>
    /// These are loopback endpoints on ports 62103 (log) and 62104 (map), derived as
    /// UDP_PORT_CLIENT plus 1 and plus 2.
    /// </summary>
    public IPEndPoint EP_SERVER_LOG = new IPEndPoint(IPAddress.Parse("127.0.0.1"), UDP_PORT_CLIENT + 1);
    public IPEndPoint EP_SERVER_MAP = new IPEndPoint(IPAddress.Parse("127.0.0.1"), UDP_PORT_CLIENT + 2);
    public IPEndPoint EP_CLIENT_MULTICAST = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 17642);
    public IPEndPoint EP_ROBOT_BROADCAST = DeviceAddressConfig.GetEndPoint("EP_ROBOT_BROADCAST");

    public GateSession m_session = new GateSession();

	public IChannel m_udpRobot = null;
	public IChannel m_udpClient = null;

	/// <summary>
	/// The constructor is private, so Instance is the only way to get a GateManager.
	/// </summary>
	GateManager()
	{
		AddEvent(EventDef.Register_AddEvent_SvcID, OnRegister_AddEvent_SvcID);
		AddEvent(EventDef.SendProto, OnSendProto);
		AddEvent(EventDef.RemoveSession, OnRemoveSession);
    }

	public override void Start()
	{
        NetworkingInitHandler networkingInitHandler = new NetworkingInitHandler();
        // Networking is set up before the login handlers exist.
        networkingInitHandler.InitNetworking();

		robotLoginHandler = new RobotLoginHandler();
		clientLoginHandler = new ClientLoginHandler();
    }


	public override void Update()
	{
    }


	public override void OnDestroy()
	{
		// Each close is waited on, so both channels are closed when OnDestroy returns.
		if(m_udpRobot != null)
		{
			Task closeAsyncTask = m_udpRobot.CloseAsync();
			closeAsyncTask.Wait();
		}
		if(m_udpClient != null)
		{
			Task closeAsyncTask = m_udpClient.CloseAsync();
			closeAsyncTask.Wait();
		}
	}


	/// <summary>
	/// There is no bounds check: an id outside 0 to MAX_EVENTID-1 throws IndexOutOfRangeException,
	/// and an unregistered id returns 0.
	/// </summary>
	public int GetEventServiceID(int eventid)
	{
		return m_evmapArr[eventid];
	}

	void OnRegister_AddEvent_SvcID(Register_AddEvent_SvcID_Event ev)
	{
		// Zero marks "unset", so a registration with protoid 0 or svcid 0 is ignored, as is a null
		// event.
		if(ev == null || ev.protoid == 0 || ev.svcid == 0)
			return;
		m_evmapArr[ev.protoid] = ev.svcid;
	}

	void OnSendProto(SendProtoEvent ev)
	{
		if(ev == null)
			return;
		// Branches are tested in order. Userid 20 matches this first branch and goes to
		// SendRobotProto, so the environment branch really covers 21–31 and 104. For example, 25
		// goes to SendEnvProto, 66 to log, 67 to map, and 105 falls through to SendClientProto.
		if((ev.userid >= 0 && ev.userid <= 20) 
		|| ev.userid == 101
		|| ev.userid == 102
		|| ev.userid == 103)
		{
			SendRobotProto(ev);
		}
		else if((ev.userid >= 20 && ev.userid < 32)
		|| ev.userid == 104)
		{
			SendEnvProto(ev);
		}
		else if(ev.userid == 66)
		{
			SendLogProto(ev);
		}
		else if(ev.userid == 67)
		{
            SendMapProto(ev);
		}
		else
		{
			SendClientProto(ev);
		}
	}
    
	public void SendClientProto(SendProtoEvent ev)
	{
		// The message is encoded once, and each target gets its own Copy of the buffer, so writes
		// do not share read indexes.
		IByteBuffer buffer = ProtoClientEncoder.Encode(ev);
		// Group ids expand to fixed client lists. 105 sends to 17 clients: 60, 41–46, 51–56,
		// 63–64, 61 and 62. 106 sends to 41–46 and 51–56, 107 to 41–46 and 108 to 51–56. Any other
		// id of 100 or more sends nothing.
		if(ev.userid < 100)
		{
			SendClientTcp(ev.userid, buffer.Copy());
		}
		else if(ev.userid == 105)
		{
			SendClientTcp(60, buffer.Copy());

			for(int i = 41; i <= 46; i++)
			{
				SendClientTcp(i, buffer.Copy());
			}
			for(int i = 51; i <= 56; i++)
			{
				SendClientTcp(i, buffer.Copy());
			}
			for(int i = 63; i <= 64; i++)
			{
                SendClientTcp(i, buffer.Copy());
            }
            SendClientTcp(61, buffer.Copy());
            SendClientTcp(62, buffer.Copy());
        }
        else if (ev.userid == 106)
        {
            for (int i = 41; i <= 46; i++)
            {
                SendClientTcp(i, buffer.Copy());
            }
            for (int i = 51; i <= 56; i++)
            {
                SendClientTcp(i, buffer.Copy());
            }
        }
        else if(ev.userid == 107)
        {
            for (int i = 41; i <= 46; i++)
            {
                SendClientTcp(i, buffer.Copy());
            }
        }
        else if (ev.userid == 108)
        {
            for (int i = 51; i <= 56; i++)
            {
                SendClientTcp(i, buffer.Copy());
            }
        }
    }

	void SendEnvProto(SendProtoEvent ev)
	{
		IByteBuffer buffer = null;
        // QueryInfo uses the query encoder, whose header carries fixed robot, receiver and sender
        // fields. Every other id uses ProtoV3Encoder.
        if(ev.protoid == ProtoDef.QueryInfo)
        {
            buffer = ProtoV3QueryEncoder.Encode(ev);
            Shell.LogWarning("Send Query Info");
        }
        else
        {
            buffer = ProtoV3Encoder.Encode(ev);
        }

        if (ev.userid < 100)
		{
			SendRobotUdp(ev.userid, buffer.Copy());
		}
		else if(ev.userid == 104)
		{
			// Group 104 sends to the 11 devices 21 through 31.
			for (int i = 21; i < 32; i++)
			{
				SendRobotUdp(i, buffer.Copy());
			}
		}
	}

	public void SendRobotProto(SendProtoEvent ev)
	{
		IByteBuffer buffer = null;
        if (ev.protoid == ProtoDef.QueryInfo)
        {
            buffer = ProtoV3QueryEncoder.Encode(ev);
            Shell.LogWarning("Send Query Info");
        }
        else
        {
            buffer = ProtoV3Encoder.Encode(ev);
        }
        // Group 101 sends to the 16 robots 1–8 and 11–18, 102 to 1–8 only and 103 to 11–18 only.
        if (ev.userid < 100)
		{
			SendRobotUdp(ev.userid, buffer.Copy());
		}
		else if(ev.userid == 101)
		{
			for (int i = 1; i <= 8; i++)
			{
				SendRobotUdp(i, buffer.Copy());
			}
			for (int i = 11; i <= 18; i++)
			{
				SendRobotUdp(i, buffer.Copy());
			}
		}
		else if(ev.userid == 102)
		{
			for (int i = 1; i <= 8; i++)
			{
				SendRobotUdp(i, buffer.Copy());
			}			
		}
		else if(ev.userid == 103)
		{
			for (int i = 11; i <= 18; i++)
			{
				SendRobotUdp(i, buffer.Copy());
			}			
		}
    }

    public void SendLogProto(SendProtoEvent ev)
    {
        IByteBuffer buffer = null;

        buffer = ProtoClientEncoder.Encode(ev);
        // Log messages go by client UDP to the address stored in session 66, not to EP_SERVER_LOG.
        SendClientUdp(66, buffer.Copy());
    }

    public void SendMapProto(SendProtoEvent ev)
    {
        IByteBuffer buffer = null;

        buffer = ProtoClientEncoder.Encode(ev);
        SendClientUdp(67, buffer.Copy());
    }


    #region client
    /// <summary>
    /// Sends nothing for ids of 100 or more, a missing session, a locked session or a session
    /// without a TCP channel.
    /// </summary>
    public void SendClientTcp(int _userid, IByteBuffer sendBuffer)
    {
        if (_userid >= 100)
            return;
        SessionItem item = m_session.GetSession(_userid);
        if (item != null && !item.locked)
        {
            if (item.tcpChannel != null)
            {
                item.tcpChannel.WriteAndFlushAsync(sendBuffer);
            }
        }
    }

    public void SendClientUdp(int _userid, IByteBuffer sendBuffer)
    {
        if (_userid >= 100)
            return;
        // Only this client UDP send checks that the channel exists before it looks up the session.
        if (m_udpClient == null)
            return;
        SessionItem item = m_session.GetSession(_userid);
        if (item != null && !item.locked)
        {
            if (item.udpEndPoint != null)
            {
                DatagramPacket packet = new DatagramPacket(sendBuffer, item.udpEndPoint);
                m_udpClient.WriteAndFlushAsync(packet);
            }
        }
    }

    /// <summary>
    /// Unlike SendClientTcp, this ignores the lock, so it can reach a session that is still
    /// mid-login.
    /// </summary>
    public void SendClientTcp_Force(int _userid, IByteBuffer sendBuffer)
    {
        if (_userid >= 100)
            return;
        SessionItem item = m_session.GetSession(_userid);
        if (item != null)
        {
            if (item.tcpChannel != null)
            {
                item.tcpChannel.WriteAndFlushAsync(sendBuffer);
            }
        }
    }

    public void SendClientUdp_Force(int _userid, IByteBuffer sendBuffer)
    {
        if (_userid >= 100)
            return;
        SessionItem item = m_session.GetSession(_userid);
        if (item != null)
        {
            if (item.udpEndPoint != null)
            {
                DatagramPacket packet = new DatagramPacket(sendBuffer, item.udpEndPoint);
                m_udpClient.WriteAndFlushAsync(packet);
            }
        }
    }

    /// <summary>
    /// Sends one datagram to EP_CLIENT_MULTICAST over the client UDP channel, with no session
    /// lookup.
    /// </summary>
    public void SendClientUdpMulticast(IByteBuffer sendBuffer)
    {
        DatagramPacket packet = new DatagramPacket(sendBuffer, EP_CLIENT_MULTICAST);
        m_udpClient.WriteAndFlushAsync(packet);
    }
    #endregion


    #region robot
    public void SendRobotTcp(int _userid, IByteBuffer sendBuffer)
    {
        if (_userid >= 100)
            return;
        SessionItem item = m_session.GetSession(_userid);
        if (item != null && !item.locked)
        {
            if (item.tcpChannel != null)
            {
                item.tcpChannel.WriteAndFlushAsync(sendBuffer);
            }
        }
    }

    /// <summary>
    /// Robot datagrams go out on m_udpRobot to the address stored in the session.
    /// </summary>
    public void SendRobotUdp(int _userid, IByteBuffer sendBuffer)
    {
        if (_userid >= 100)
            return;
        SessionItem item = m_session.GetSession(_userid);
        if (item != null && !item.locked)
        {
            if (item.udpEndPoint != null)
            {
                DatagramPacket packet = new DatagramPacket(sendBuffer, item.udpEndPoint);
                m_udpRobot.WriteAndFlushAsync(packet);
            }
        }
    }

    public void SendRobotTcp_Force(int _userid, IByteBuffer sendBuffer)
    {
        if (_userid >= 100)
            return;
        SessionItem item = m_session.GetSession(_userid);
        if (item != null)
        {
            if (item.tcpChannel != null)
            {
                item.tcpChannel.WriteAndFlushAsync(sendBuffer);
            }
        }
    }

    /// <summary>
    /// The lock is ignored here. RobotLoginHandler uses this to send login acks while the session
    /// is still locked.
    /// </summary>
    public void SendRobotUdp_Force(int _userid, IByteBuffer sendBuffer)
    {
        if (_userid >= 100)
            return;
        SessionItem item = m_session.GetSession(_userid);
        if (item != null)
        {
            if (item.udpEndPoint != null)
            {
                DatagramPacket packet = new DatagramPacket(sendBuffer, item.udpEndPoint);
                m_udpRobot.WriteAndFlushAsync(packet);
            }
        }
    }

    /// <summary>
    /// The target address comes from the EP_ROBOT_BROADCAST entry in DeviceAddressConfig.
    /// </summary>
    public void SendRobotUdpBroadcast(IByteBuffer sendBuffer)
    {
        DatagramPacket packet = new DatagramPacket(sendBuffer, EP_ROBOT_BROADCAST);
        m_udpRobot.WriteAndFlushAsync(packet);
    }
    #endregion


    void OnRemoveSession(RemoveSessionEvent ev)
	{
        m_session.RemoveSession(ev.userid);
    }
}
