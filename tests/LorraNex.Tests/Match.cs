extern alias server;
using server::FieldPeers;
using SelvaVel.Tests;
using Xunit;

namespace LorraNex.Tests;

/// <summary>
/// A running match for the client's display: the server, the referee's ServerUI, stand-in robots,
/// and the client host logged in (from Login.bin) as robot 1's player PC.
/// </summary>
public sealed class Match : IDisposable
{
    public readonly ServerProcess Server = new ServerProcess(logSink: false);
    public readonly FakeClient Ui;
    public readonly ClientHost Host;
    private readonly Dictionary<int, FieldPeer> m_robots = new Dictionary<int, FieldPeer>();

    public Match(params int[] robots) : this(null, robots) { }

    /// <summary>A match whose client finds record in its Record.txt, when it is given.</summary>
    public Match(string record, params int[] robots)
    {
        Ui = new FakeClient(60);
        Ui.Login("ServerUI");
        foreach (int id in robots) Robot(id);
        Host = new ClientHost(dir =>
        {
            File.WriteAllBytes(Path.Combine(dir, "Login.bin"), new byte[] { 1 });
            if (record != null) File.WriteAllText(Path.Combine(dir, "Record.txt"), record);
        });
        Assert.Contains("状态：登录成功", Host.ShowUntil(s => s.Contains("状态：登录成功")));
    }

    /// <summary>Robot id, logged in when it is first asked for.</summary>
    public FieldPeer Robot(int id)
    {
        if (m_robots.TryGetValue(id, out FieldPeer robot)) return robot;
        robot = new FieldPeer(id);
        m_robots[id] = robot;
        robot.Login();
        return robot;
    }

    /// <summary>A GM command, then the screen once it shows all the texts.</summary>
    public string Gm(string command, params string[] texts)
    {
        Ui.Gm(command);
        return Shows(texts);
    }

    public string Shows(params string[] texts)
    {
        string screen = Host.ShowUntil(s => texts.All(s.Contains));
        foreach (string t in texts) Assert.True(screen.Contains(t), "no " + t + " in\n" + screen);
        return screen;
    }

    public void Dispose()
    {
        Host.Dispose();
        foreach (FieldPeer r in m_robots.Values) r.Dispose();
        Ui.Dispose();
        Server.Dispose();
    }
}
