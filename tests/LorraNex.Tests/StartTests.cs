/*
 * Starts the client host with no server and checks that it writes "1" to Record.txt, shows the
 * Ready overlay and logs its setup, then that quitting returns 0 and stops its threads.
 */
using Xunit;

namespace LorraNex.Tests;

[Collection("client")]
public class StartTests
{
    [Fact]
    public void StartsWithRecordFileAndReadyOverlayThenStopsItsThreads()
    {
        using var host = new ClientHost();
        string screen = host.ShowUntil(s => s.Contains("Ready(Clone)"));
        Assert.Contains("Ready(Clone)", screen);
        Assert.Equal("1", File.ReadAllText(Path.Combine(host.WorkDir, "Record.txt")));
        Assert.Contains("精灵管理器初始化完毕", host.Output);

        Assert.Equal(0, host.Quit());
        Assert.Contains("GameManager OnDestroy", host.Output);
        Assert.Contains("PortThread Exit", host.Output);
    }
}
