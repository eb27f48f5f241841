using FieldPeers;
using Xunit;

namespace SelvaVel.Tests;

/// <summary>Stand-in robots and client PCs of one test, each with its inbox, closed together.</summary>
public sealed class Peers : IDisposable
{
    private readonly List<IDisposable> m_peers = new List<IDisposable>();

    /// <summary>A client PC logged in as userid (60 ServerUI, 40 + robot id a player PC).</summary>
    public (FakeClient client, Inbox inbox) Client(int userid)
    {
        var client = new FakeClient(userid);
        var inbox = new Inbox();
        client.Received += inbox.Add;
        m_peers.Add(client);
        client.Login("test" + userid);
        Assert.True(inbox.Has<ClientLoginAck>(ProtoDef.LoginClientAck, a => a.result == 0));
        return (client, inbox);
    }

    /// <summary>A robot logged in and keeping its session.</summary>
    public (FieldPeer robot, Inbox inbox) Robot(int id, uint cpuId = 0, string address = null, bool login = true)
    {
        var robot = new FieldPeer(id, cpuId, address);
        var inbox = new Inbox();
        robot.Received += inbox.Add;
        m_peers.Add(robot);
        if (login)
        {
            robot.Login();
            Assert.True(inbox.Has<RobotLoginAck>(ProtoDef.RobotLoginAck, a => a.result == 0));
        }
        return (robot, inbox);
    }

    public void Dispose()
    {
        foreach (IDisposable p in m_peers) p.Dispose();
    }

    /// <summary>
    /// GM "-mode N" in a fresh working folder, which ends the server; the mode file then names the
    /// mode's tables folder, as the server ships it. Returns the working folder.
    /// </summary>
    public static string SwitchMode(int mode, string folder)
    {
        string dir = Path.Combine(Path.GetTempPath(), "selvavel-" + Guid.NewGuid().ToString("N"));
        using (var first = new ServerProcess(workDir: dir))
        using (var peers = new Peers())
        {
            var (ui, _) = peers.Client(UserID.ServerUI);
            ui.Gm("-mode " + mode);
            Assert.True(first.Process.WaitForExit(5000));
        }
        var doc = new System.Xml.XmlDocument();
        doc.Load(Path.Combine(dir, "Config", "GameModeConfigPath.xml"));
        string name = ((System.Xml.XmlElement)doc.GetElementsByTagName("configPath")[0]).GetAttribute("path");
        Assert.Equal(folder, name);
        return dir;
    }
}
