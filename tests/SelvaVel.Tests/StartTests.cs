/*
 * Starts the server, checks that it logs to the sink and answers a TCP client login and a UDP
 * robot login, and exits with code 0 and its exit line on standard output. A second test takes UDP
 * 62101 first and expects the bind failure to be logged.
 */
using Xunit;

namespace SelvaVel.Tests;

[Collection("server")]
public class StartTests
{
    [Fact]
    public void ServerComesUpListensAndLogsToTheSink()
    {
        using var server = new ServerProcess();
        Assert.True(server.WaitLog("Networking Start"), server.Stdout);

        using (var peers = new Peers())
        {
            peers.Client(UserID.ServerUI);   // TCP 15862 answers the login with result 0
            peers.Robot(1);                  // UDP 62101 likewise
        }

        Assert.Equal(0, server.Stop());
        Assert.Contains("服务器退出", server.Stdout);
    }

    [Fact]
    public void ARobotPortInUseIsReported()
    {
        // The port is held for the whole test, so the server's robot socket cannot bind it.
        using var taken = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Any, 62101));
        using var server = new ServerProcess();
        Assert.True(server.WaitLog("Address already in use"), server.Stdout);
    }
}
