/*
 * Opens the server's endpoints in a fixed order. It first adds and unlocks numbered sessions on
 * the gate for the sensor, log and map endpoints, then binds one TCP listener and two UDP sockets
 * with DotNetty. Each bind waits on its task, and a failure is logged inside its own step without
 * stopping the later ones.
 */
using System;
using DotNetty.Buffers;
using DotNetty.Transport.Bootstrapping;
using DotNetty.Transport.Channels;
using DotNetty.Transport.Channels.Sockets;

public class NetworkingInitHandler
{
    /// <summary>
    /// Set from GateManager.Instance at construction; every session registration and stored channel
    /// below goes through this one gate.
    /// </summary>
    public GateManager gate = null;

    public NetworkingInitHandler()
    {
        this.gate = GateManager.Instance;
    }

    public void InitNetworking()
    {
        InitEnvSession();
        InitLogSession();
        InitMapSession();
        InitClientTcp();
        InitRobotUdp();
        InitClientUdp();
        Shell.LogSuc("Networking Start");
    }

    void InitEnvSession()
    {
        //打开1号增加弹丸弹匣的传感器的插槽
        gate.m_session.AddLockedSession(26, gate.EP_MAGZINE1, null);
        gate.m_session.UnlockSession(26);
        //打开2号增加弹丸弹匣的传感器的插槽
        gate.m_session.AddLockedSession(27, gate.EP_MAGZINE2, null);
        gate.m_session.UnlockSession(27);
        gate.m_session.AddLockedSession(30, gate.EP_TIMECOUNT1, null);
        gate.m_session.UnlockSession(30);
        gate.m_session.AddLockedSession(31, gate.EP_TIMECOUNT2, null);
        gate.m_session.UnlockSession(31);
        gate.m_session.AddLockedSession(22, gate.EP_ATTACKRUNE1, null);
        gate.m_session.UnlockSession(22);
        gate.m_session.AddLockedSession(23, gate.EP_ATTACKRUNE2, null);
        gate.m_session.UnlockSession(23);
    }

    void InitLogSession()
    {
        gate.m_session.AddLockedSession(66, gate.EP_SERVER_LOG, null);
        gate.m_session.UnlockSession(66);
    }

    void InitMapSession()
    {
        gate.m_session.AddLockedSession(67, gate.EP_SERVER_MAP, null);
        gate.m_session.UnlockSession(67);
    }

    void InitClientTcp()
    {
        try
        {
            // A single group is passed to Group, so the same event loops accept connections and
            // run the accepted child channels.
            var bossGroup = new MultithreadEventLoopGroup();

            var bootstrap = new ServerBootstrap();
            bootstrap.Group(bossGroup)
                .Channel<TcpServerSocketChannel>()
                .Option(ChannelOption.TcpNodelay, true)
                .ChildHandler(new ActionChannelInitializer<ISocketChannel>(OnClientTcpAccepted));
            var task = bootstrap.BindAsync(15862);
            // Wait blocks until the bind on 15862 completes; a failed bind rethrows here, wrapped
            // in an AggregateException, and only its stack trace is logged.
            task.Wait();
        }
        catch (Exception ex)
        {
            Shell.LogError("{0}", ex.StackTrace);
        }
    }

    void InitRobotUdp()
    {

        try
        {
            var group = new MultithreadEventLoopGroup();
            var bootstrap = new Bootstrap();
            // SoBroadcast lets this datagram socket send to broadcast addresses; the handler goes
            // on the bound channel itself, as a datagram bootstrap has no child channels.
            bootstrap.Group(group)
                    .Channel<SocketDatagramChannel>()
                    .Option(ChannelOption.SoBroadcast, true)
                    .Handler(new ActionChannelInitializer<IChannel>(OnRobotUdpInitComplete));
            // Waiting here means a failed bind on 62101 throws into the catch below.
            var task = bootstrap.BindAsync(62101);
            task.Wait();
        }
        catch (Exception ex)
        {
            Shell.LogError(ex.Message);
        }
    }

    void InitClientUdp()
    {
        try
        {
            var group = new MultithreadEventLoopGroup();
            var bootstrap = new Bootstrap();
            bootstrap.Group(group)
                    .Channel<SocketDatagramChannel>()
                    .Option(ChannelOption.SoBroadcast, true)
                    .Handler(new ActionChannelInitializer<IChannel>(OnClientUdpInitComplete));
            var task = bootstrap.BindAsync(62102);
            task.Wait();
        }
        catch (Exception ex)
        {
            Shell.LogError(ex.Message);
        }
    }


    /// <summary>
    /// Runs once per accepted TCP connection, so each connection gets a new ClientTcpHandler
    /// instance.
    /// </summary>
    void OnClientTcpAccepted(ISocketChannel channel)
    {
        IChannelPipeline pipeline = channel.Pipeline;
        pipeline.AddLast(new ClientTcpHandler());

    }

    void OnRobotUdpInitComplete(IChannel channel)
    {
        
        Shell.LogWarning("OnRobotUdpInitComplete over");
        // The bound robot channel is stored on the gate before its handler is added; the client
        // UDP channel below is stored the same way.
        gate.m_udpRobot = channel;
        IChannelPipeline pipeline = channel.Pipeline;
        pipeline.AddLast(new RobotUdpHandler());

    }

    void OnClientUdpInitComplete(IChannel channel)
    {
        gate.m_udpClient = channel;
        IChannelPipeline pipeline = channel.Pipeline;
        pipeline.AddLast(new ClientUdpHandler());
    }
}
