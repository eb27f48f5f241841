/*
 * Exercises the referee tools through GM commands and client requests. Downlink and uplink delay
 * tests are checked against the CSV reports they write in the working folder, and the shoot delay
 * test through its log lines. Simulated hits are checked by HP and HitNotify count, the log sink
 * by colour and length limit, robot config and query exchanges by their answers, and the mode 3
 * tech challenge by its relay between a challenge client and robot 1.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using FieldPeers;
using Xunit;

namespace SelvaVel.Tests;

/// <summary>The referee's tools: delay tests, simulated hits, the log sink, and the smaller robot jobs.</summary>
[Collection("server")]
public class ToolTests
{
    [Fact]
    public void DelayTestsWriteTheRobotsReportsToTheirFiles()
    {
        using var server = new ServerProcess();
        using var peers = new Peers();
        var (ui, _) = peers.Client(UserID.ServerUI);
        var (robot, robotInbox) = peers.Robot(1);
        var (gap, _) = peers.Robot(2);

        gap.Dispose();   // robot 2 is away for the first two downlink packets
        // Requests 4 downlink packets at 0.2 s, as the report name "down-(4c 0.2i)" shows.
        ui.Gm("-down 4 0.2");
        // Robot 2 returns only once packet 2 has reached robot 1, so it misses packets 1 and 2.
        Assert.True(robotInbox.Has<TestTimeDelayDownData>(ProtoDef.TestTimeDelayDownData, d => d.seq == 2));
        // A fresh peer for id 2 is created without logging in.
        peers.Robot(2, login: false);
        Assert.True(robotInbox.Has<TestTimeDelayDownData>(ProtoDef.TestTimeDelayDownComplete, d => d.seq == 4));
        Assert.Equal(4, robotInbox.Count(ProtoDef.TestTimeDelayDownData));
        // The report holds a header and one row per robot, 3 lines in all.
        string[] down = Rows(server.WorkDir, "down-(4c 0.2i)*.csv", 3);
        string[] full = down.Single(r => r.StartsWith("1,")).Split(','), missed = down.Single(r => r.StartsWith("2,")).Split(',');
        // Robot 1's row has 4 in column 2, 0 in column 7 and an empty column 11.
        Assert.Equal(("4", "0", ""), (full[2], full[7], full[11]));
        // robot 2 reports the numbers it missed: all that the server lost, none lost on the way up
        Assert.Equal(("0.5", "0", "2", "1 2"), (missed[5], missed[6], missed[7], missed[11]));

        ui.Gm("-up 3 0.1");
        // The interval of 0.1 s arrives as 100.
        Assert.True(robotInbox.Has<TestTimeDelayUpStartAck>(ProtoDef.TestTimeDelayUpStart, a => a.count == 3 && a.interval == 100));
        string[] up = Rows(server.WorkDir, "up-(3c 0.1i)*.csv", 3).Single(r => r.StartsWith("1,")).Split(',');
        Assert.Equal(3, robotInbox.Count(ProtoDef.TestTimeDelayUpDataAck));
        Assert.Equal(("3", "0", ""), (up[2], up[8], up[10]));   // every packet echoed
        Assert.InRange(int.Parse(up[4]), 1, 1000);              // the mean round trip the robot timed
    }

    /// <summary>The rows after the header of the delay report, once there are count lines.</summary>
    private static string[] Rows(string dir, string pattern, int count)
    {
        var sw = System.Diagnostics.Stopwatch.StartNew();
        string[] lines = Array.Empty<string>();
        while (sw.ElapsedMilliseconds < 5000 && (lines = Directory.GetFiles(dir, pattern).Select(File.ReadAllLines).SingleOrDefault() ?? lines).Length < count)
            Thread.Sleep(50);
        Assert.Equal(count, lines.Length);
        return lines.Skip(1).ToArray();
    }

    [Fact]
    public void ShootDelayTestTimesEachClickToTheRobotsShot()
    {
        using var server = new ServerProcess();
        using var peers = new Peers();
        var (pc, _) = peers.Client(41);
        var (robot, _) = peers.Robot(1);

        // Flag 1 starts the shoot test and flag 2 ends it. The click sent between them is matched
        // to robot 1's next shot, so the end log reports 1.
        pc.Send(ProtoDef.ShootTestStart, new ShootTestStart { flag = 1 });
        Assert.True(server.WaitLog("Robot[1] 射击延时测试开始"));
        pc.Send(ProtoDef.ShootTestSeq, new ShootTestSeq());
        Thread.Sleep(100);
        robot.Fire(1, 15);
        Assert.True(server.WaitLog("Robot[1] 射击延时:"));
        pc.Send(ProtoDef.ShootTestStart, new ShootTestStart { flag = 2 });
        Assert.True(server.WaitLog("Robot[1] 射击延时测试结束 次数:1"));
    }

    [Fact]
    public void SimulatedHitsHitTheRobotAtTheirIntervalsAndStopAtZeroHp()
    {
        using var server = new ServerProcess();
        using var peers = new Peers();
        var (ui, inbox) = peers.Client(UserID.ServerUI);
        peers.Robot(1);

        ui.Gm("-hitsmall 1 3");
        Assert.True(server.WaitLog("Hit End"));
        // Three small hits take robot 1 from 200 to 170, 10 each.
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[0].curhp == 170));
        Assert.Equal(3, inbox.Count(ProtoDef.HitNotify));
        inbox.Clear();
        ui.Gm("-hitbig 1 5");
        // Each big hit takes 100: 170 becomes 70, then 0 on the next.
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[0].curhp == 70));
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[0].curhp == 0, 3000));
        Thread.Sleep(1500);
        // Only 2 of the 5 big hits are notified, because the hits stop once HP is 0.
        Assert.Equal(2, inbox.Count(ProtoDef.HitNotify));
    }

    [Fact]
    public void LogLinesReachTheSinkWithTheirColourUnlessTooLong()
    {
        using var server = new ServerProcess();
        using var peers = new Peers();
        var (ui, _) = peers.Client(UserID.ServerUI);
        Assert.True(server.WaitLog("client_login  userid : 60"));
        ui.Gm("-warning red 1");
        Thread.Sleep(100);
        ui.Gm("-magzine red 10");
        Thread.Sleep(100);
        // "x" is not a number, so the command fails and the parse error is logged.
        ui.Gm("-kill x");
        Assert.True(server.WaitLog("错误原因 : The input string 'x' was not in a correct format."));
        Thread.Sleep(300);
        // Each line type keeps its colour id: login 1, warning 3, error 2, manual reload 0.
        Assert.Equal(1, server.LogColour("client_login  userid : 60"));
        Assert.Equal(3, server.LogColour("Wanning Team:red, Level:1"));
        Assert.Equal(2, server.LogColour("错误原因 : The input string 'x'"));
        Assert.Equal(0, server.LogColour("加弹机构[26]手动加弹 : 10"));
        // the stack trace that follows is longer than 256 bytes: console only
        Assert.Contains("GMManager.KillRobotDel", server.Stdout);
        // The trace reaches standard output but never the sink, even after 500 ms.
        Assert.False(server.WaitLog("GMManager.KillRobotDel", 500));
    }

    [Fact]
    public void RobotsGetTheirConfigTableAnswerQueriesAndSendCustomData()
    {
        using var server = new ServerProcess();
        using var peers = new Peers();
        var (ui, inbox) = peers.Client(UserID.ServerUI);
        var (robot, robotInbox) = peers.Robot(1);

        // The config table request carries no payload.
        robot.Send(ProtoDef.ConfigTabReq, null);
        Assert.True(robotInbox.Has<RobotInitCfgTab>(ProtoDef.ConfigTabAck, t => t.healthCalc.healthPointStart == 200 && t.moudleNum.smallStrikeNum == 4));
        Assert.True(server.WaitLog("SendRototConfig [robotid : 1] [robotType : 1]"));

        // The robot's loader and app versions come back in the server's log.
        ui.Gm("-query 1");
        Assert.True(server.WaitLog("Send Query Info"));
        Assert.True(server.WaitLog("Loader Version:main_controller 0.0.0.1"));
        Assert.True(server.WaitLog("Ack App Version:0.0.0.2"));

        robot.Send(ProtoDef.CustomDataReq, new student_custom { data_0 = 1.5f, data_1 = 2.5f, data_2 = 3.5f, mask = 7 });
        // The three floats and mask 7 appear unchanged in robot 1's sync slot.
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[0].coustomData1 == 1.5f && s.robotsSyncData[0].coustomData3 == 3.5f && s.robotsSyncData[0].mask == 7));
    }

    [Fact]
    public void ModeSwitchRestartsIntoTheTechChallengeWhichRelaysBetweenRobotsAndItsClients()
    {
        // Mode 3 switches to the Tech folder; this test owns the returned folder and deletes it in
        // finally.
        string dir = Peers.SwitchMode(3, "Tech");
        try
        {
            using var server = new ServerProcess(workDir: dir);
            using var peers2 = new Peers();
            var (challenge, inbox) = peers2.Client(UserID.ChallengeClient_Red);
            var (robot, robotInbox) = peers2.Robot(1);
            challenge.Send(ProtoDef.TechRoboCtrlReq, new TechRoboCtrlReq { custom_cmd = 0x1234, robots_id = 1 });
            // custom_cmd 0x1234 arrives low byte first, 0x34 then 0x12, followed by robot id 1.
            Assert.True(robotInbox.Has<TechSeverToDevice_t>(ProtoDef.TechRobotDeviceCtrlAck, d => d.userData[0] == 0x34 && d.userData[1] == 0x12 && d.userData[2] == 1));
            byte[] data = new byte[64];
            data[0] = 42;
            robot.Send(ProtoDef.TechRobotDeviceUploadReq, new TechDeviceToServer_t { userData = data });
            // The 42 sent in the robot's first data byte appears in studentData[1].
            Assert.True(inbox.Has<TechStudentDataSyncToClient>(ProtoDef.TechStudentDataSync, s => s.studentData[1].data_arr[0] == 42));
            challenge.Send(ProtoDef.TechRoboEmer, new TechRoboEmer { robot_id = 1 });
            // The emergency request for robot 1 ends with robot 1 logged as offline.
            Assert.True(server.WaitLog("Robot 1  has Offline"));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }
}
