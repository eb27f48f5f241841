using System.Net.Sockets;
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

        using var client = new TcpClient();
        client.Connect("127.0.0.1", 15862);
        Assert.True(client.Connected);

        Assert.Equal(0, server.Stop());
        Assert.Contains("服务器退出", server.Stdout);
    }
}
