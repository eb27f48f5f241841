/*
 * Drives the client host against a real server process and checks what its screen shows: a login
 * by hand, the auto-login kept in Login.bin, and the GM box. Each test starts and disposes of its
 * own server and host. The "client" collection keeps these tests from running in parallel with the
 * other client tests.
 */
using System.Net.Sockets;
using SelvaVel.Tests;
using Xunit;

namespace LorraNex.Tests;

/// <summary>The client's link to the real server: log in and out, the GM console.</summary>
[Collection("client")]
public class ServerLinkTests
{
    private const string Login = "Canvas/LoginWidget/";

    /// <summary>
    /// Builds a ShowUntil predicate that holds once the screen contains every one of the texts;
    /// given no texts, it holds at once.
    /// </summary>
    private static Func<string, bool> Shows(params string[] texts)
    {
        return screen => texts.All(screen.Contains);
    }

    [Fact]
    public void LogsInByHandWithNoNameThenAnotherLoginOfTheSameIdIsRefused()
    {
        using var server = new ServerProcess(logSink: false);
        using var host = new ClientHost();
        // As the asserts below check, picking robot 8 by hand is saved to Login.bin as the single
        // byte 13, and the server logs user id 53.
        host.Do("pick " + Login + "DropRobotID 8");
        host.Do("click " + Login + "BtnLogin");
        string screen = host.ShowUntil(Shows("状态：登录成功", "Logout"));
        Assert.Contains("TextLoginStatus [text \"状态：登录成功\" RGBA(0, 1, 0, 1)]", screen);
        Assert.Contains("ImgSig [image login_sig", screen);
        Assert.Contains("ImgLoginSig [image connect", screen);
        Assert.Contains("ImgBlue [image team_blue", screen);
        Assert.DoesNotContain("ImgRed", screen);
        Assert.Contains("client_login  userid : 53", server.Stdout);
        Assert.Equal(new byte[] { 13 }, File.ReadAllBytes(Path.Combine(host.WorkDir, "Login.bin")));

        // logged out, the same robot's PC logs in from elsewhere (again while the server still holds
        // the client's session: the ack's result is refused); the client's own login is refused
        host.Do("click " + Login + "BtnLogin");
        host.ShowUntil(Shows("状态：未登录"));
        byte[] frame = new byte[28], ack = new byte[64];
        new byte[] { 0xF1, 0, 53, 101, 0, 21, 0 }.CopyTo(frame, 0);
        frame[27] = 53;
        // Each try opens a fresh connection, sends the same frame and needs more than 8 bytes
        // back. It repeats up to 20 times, 100 ms apart, until byte 7 of the ack is 0, because the
        // server can still hold the client's session for a while after the logout.
        TcpClient other = null;
        for (int i = 0; i < 20 && (other == null || ack[7] != 0); i++)
        {
            other?.Dispose();
            Thread.Sleep(100);
            other = new TcpClient("127.0.0.1", 15862);
            other.GetStream().Write(frame);
            Assert.True(other.GetStream().Read(ack) > 7);
        }
        // The last connection stays open for the rest of the test, so the other login stays in
        // place.
        using var taken = other;
        Assert.Equal(0, ack[7]);
        host.Do("type " + Login + "InputRobotName " + new string('R', 20));   // cut to the 16 bytes the request holds
        host.Do("click " + Login + "BtnLogin");
        Assert.Contains("状态：登录角色已存在", host.ShowUntil(Shows("状态：登录角色已存在")));
    }

    [Fact]
    public void AutoLoginFromLoginBinReturnsAfterTheServerRestartsButNotAfterLogoutByHand()
    {
        // This server is not in a using because the test stops it partway through, to see the
        // client drop and then log in again.
        var server = new ServerProcess(logSink: false);
        using var host = new ClientHost(dir => File.WriteAllBytes(Path.Combine(dir, "Login.bin"), new byte[] { 3 }));
        Assert.Contains("Label [text \"R3\"", host.ShowUntil(Shows("状态：登录成功")));
        Assert.Contains("client_login  userid : 43", server.Stdout);
        Assert.Contains("ImgRed [image team_red", host.ShowUntil(Shows("ImgRed")));

        server.Dispose();
        Assert.Contains("ImgLoginSig [image disconnect", host.ShowUntil(Shows("状态：未登录", "ImgLoginSig [image disconnect")));
        using var restarted = new ServerProcess(logSink: false);
        // After the restart, the client has up to 8 s to log in again on its own.
        host.ShowUntil(Shows("状态：登录成功"), 8000);
        Assert.Contains("client_login  userid : 43", restarted.Stdout);

        host.Do("click " + Login + "BtnLogin");
        Assert.Contains("Text [text \"Login\"", host.ShowUntil(Shows("状态：未登录", "Text [text \"Login\"")));
        // This waits well past the time the reconnect took above, to show that a logout by hand
        // keeps the auto-login from returning.
        Thread.Sleep(4000);
        Assert.Contains("状态：未登录", host.ShowUntil(Shows("状态：未登录")));
    }

    [Fact]
    public void GmBoxOpensOnReturnAndSendsAShortCommand()
    {
        using var server = new ServerProcess(logSink: false);
        using var host = new ClientHost();
        host.Do("click " + Login + "BtnLogin");
        host.ShowUntil(Shows("状态：登录成功"));
        host.Do("hold Return");
        host.Do("release Return");
        host.ShowUntil(Shows("GMGround(Clone)"));
        host.Do("type Canvas/GMGround(Clone)/InputField -pre");
        host.Do("click Canvas/GMGround(Clone)/Button");
        // The server's stdout is polled every 50 ms, for up to 5 s, for the stage that -pre leads
        // to.
        var sw = System.Diagnostics.Stopwatch.StartNew();
        while (!server.Stdout.Contains("GameProgress State : PrepareState") && sw.ElapsedMilliseconds < 5000) Thread.Sleep(50);
        Assert.Contains("GameProgress State : PrepareState", server.Stdout);
        Assert.DoesNotContain("GMGround(Clone)", host.ShowUntil(s => !s.Contains("GMGround(Clone)")));
    }
}
