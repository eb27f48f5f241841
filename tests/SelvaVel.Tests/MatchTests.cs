using System.Text;
using FieldPeers;
using Xunit;

namespace SelvaVel.Tests;

/// <summary>The match: its stages, hits, deaths and results, driven by GM commands and stand-in robots.</summary>
[Collection("server")]
public class MatchTests
{
    /// <summary>
    /// Returns true once a progress message with this stage and pause flag has arrived within the
    /// timeout; a timeout of 0 looks once.
    /// </summary>
    private static bool Stage(Inbox inbox, int progress, bool paused = false, int timeoutMs = 5000)
    {
        return inbox.Has<CurrentProgress>(ProtoDef.CurGameProgressAck, p => p.curProgress == progress && p.isPaused == paused, timeoutMs);
    }

    [Fact]
    public void StagesFollowGmCommandsAndTheConfiguredTimers()
    {
        // Prepare, self-check and freeze last 1 s each and the battle lasts 3 s, so -pre moves
        // through stages 2 to 5 on the timers alone.
        using var server = new ServerProcess(config =>
        {
            foreach (string stage in new[] { "prepare_time", "selfcheck_time", "freeze_time" })
                ServerProcess.StageTime(config, stage, 1);
            ServerProcess.StageTime(config, "battle_time", 3);
        });
        using var peers = new Peers();
        var (ui, inbox) = peers.Client(UserID.ServerUI);

        ui.Gm("-pre");
        Assert.True(Stage(inbox, 2));
        Assert.True(Stage(inbox, 3));
        Assert.True(Stage(inbox, 4));
        Assert.True(Stage(inbox, 5));
        ui.Gm("-pause");
        Assert.True(Stage(inbox, 5, true));
        // Paused for 3.5 s, longer than the 3 s battle, the server must not have reached stage 6.
        // After -resume the battle runs out and stage 6 follows.
        Thread.Sleep(3500);
        Assert.False(Stage(inbox, 6, false, 0));
        inbox.Clear();
        ui.Gm("-resume");
        Assert.True(Stage(inbox, 5, false));
        Assert.True(Stage(inbox, 6, false, 5000));

        inbox.Clear();
        // Each command below jumps straight to its own stage, using the same numbers the timers
        // went through above.
        ui.Gm("-free");
        Assert.True(Stage(inbox, 1));
        ui.Gm("-check");
        Assert.True(Stage(inbox, 3));
        ui.Gm("-start");
        Assert.True(Stage(inbox, 4));
        ui.Gm("-battle");
        Assert.True(Stage(inbox, 5));
        ui.Gm("-validate");
        Assert.True(Stage(inbox, 6));
        Assert.True(server.WaitLog("GameProgress State : BattleValidateState"));
    }

    [Fact]
    public void HitInBattleLowersHpInTheSyncsAndIsNotified()
    {
        using var server = new ServerProcess();
        using var peers = new Peers();
        var (ui, inbox) = peers.Client(UserID.ServerUI);
        var (robot, robotInbox) = peers.Robot(1);
        peers.Robot(11);
        ui.Gm("-battle");
        Assert.True(Stage(inbox, 5));
        Thread.Sleep(300);

        // A hit on armor 2 reports hit type 1 and costs 10 (200 to 190). The change appears in the
        // robot and team syncs, in the robot's own data and in the log.
        robot.Hit(1, 2);
        Assert.True(inbox.Has<HitNotify>(ProtoDef.HitNotify, h => h.robotId == 1 && h.onHitType == 1 && h.armorNumber == 2));
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[0].curhp == 190 && s.teaminfo[0].CurrentHP == 190));
        Assert.True(robotInbox.Has<robots_data_sync>(ProtoDef.RobotDataSyncAck, s => s.progress == 5 && s.robot.curhp == 190));
        Assert.True(server.WaitLog("Robot[1] 扣血值:-10 扣血类型:小子弹 装甲id:2"));
    }

    [Fact]
    public void DeathGivesFirstBloodTheDeathReportAKillerAndRebirthOnThePad()
    {
        using var server = new ServerProcess(config =>
        {
            string file = Path.Combine(config, "RobotDataConfig.csv");
            // Sets column 18 of the row that starts "1,Infantary," to 1 before the server reads
            // the file.
            File.WriteAllLines(file, File.ReadAllLines(file).Select(l => l.StartsWith("1,Infantary,") ? ReplaceColumn(l, 18, "1") : l));
        });
        using var peers = new Peers();
        var (ui, inbox) = peers.Client(UserID.ServerUI);
        var (victim, _) = peers.Robot(1);
        var (other, _) = peers.Robot(4);
        var (killer, _) = peers.Robot(11);
        ui.Gm("-battle");
        Assert.True(Stage(inbox, 5));
        Thread.Sleep(300);

        // The killer fires first. The twenty hits then take robot 1 from 200 to 0, the sync names
        // robot 11 as the killer, and robot 11's level rises above 1.
        killer.Fire(1, 15);
        for (int i = 0; i < 20; i++) victim.Hit(1, 0);
        Assert.True(inbox.Has<first_blood>(ProtoDef.FirstBlood, f => f.diedRobotID == 1));
        Assert.True(inbox.Has<RobotDeathNotify>(ProtoDef.RobotDeathAck, d => d.robotId == 1));
        Assert.True(inbox.Has<RobotStatusNotify>(ProtoDef.RobotStatusNotifiy, s => s.robotUserId == 1 && !s.survivalState));
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[0].murderId == 11));
        Assert.True(inbox.Has<ServerBaseSync>(ProtoDef.ServerBaseSyncAck, s => s.robotsBaseSyncData[8].level > 1));
        Assert.True(server.WaitLog("Robot[1]死亡"));

        var card = new RobotRfidData { type = RfidInfo.CARDINFO_TYPE_WIFI_AP, ifOffocoal = 1, effect = 0, data = new byte[5] };
        card.data[0] = (byte)WIFI_AP_DATA_TYPE.WIFITYPE_RESUME_HP;
        // The revive card is sent every 500 ms, up to 16 times, until the server logs the revival.
        // The robot then comes back with 40 HP.
        for (int i = 0; i < 16 && !server.WaitLog("Robot 1成功复活", 0); i++)
        {
            victim.Send(ProtoDef.RfidReq, card);
            Thread.Sleep(500);
        }
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[0].curhp == 40));
        Assert.True(inbox.Has<RobotStatusNotify>(ProtoDef.RobotStatusNotifiy, s => s.robotUserId == 1 && s.survivalState, 2000));

        // the second death's report counts only the losses since the first
        ui.Gm("-kill 1");
        // After the revival, robot 1's only loss is the server kill, so bykill is 1 and byattack
        // is 0.
        Assert.True(inbox.Has<RobotDeathNotify>(ProtoDef.RobotDeathAck, d => d.robotId == 1 && d.detail.bykill == 1 && d.detail.byattack == 0));

        // a death with no shot behind it goes to the last robot that hit it
        killer.Fire(1, 15);
        Thread.Sleep(100);
        other.Hit(1, 0);
        Thread.Sleep(200);
        // After robot 11 fires and robot 4 takes a hit, the log must name robot 11 as the killer
        // when the server kills robot 4.
        ui.Gm("-kill 4");
        Assert.True(server.WaitLog("Robot[4] is killed by Robot[11], the true one is Robot[11]"));
    }

    private static string ReplaceColumn(string line, int column, string value)
    {
        // Splits on every comma, so column is a 0-based field index.
        string[] c = line.Split(',');
        c[column] = value;
        return string.Join(",", c);
    }

    private static string Reason(ResultDataInfo r)
    {
        // Decodes the reason bytes as UTF-8 and drops trailing zero bytes before comparing.
        return Encoding.UTF8.GetString(r.gameOverReason).TrimEnd('\0');
    }

    [Fact]
    public void ResultsFollowTheEndConditionsAndFinishTheMatch()
    {
        // The battle lasts 2 s here, so the first match ends on time.
        using var server = new ServerProcess(config => ServerProcess.StageTime(config, "battle_time", 2));
        using var peers = new Peers();
        var (ui, inbox) = peers.Client(UserID.ServerUI);
        var (red, _) = peers.Robot(1);
        peers.Robot(11);

        // time out, total HP: red was hit once, so blue has more
        ui.Gm("-battle");
        Assert.True(Stage(inbox, 5));
        Thread.Sleep(300);
        red.Hit(1, 0);
        var result = inbox.WaitFor<ResultDataInfo>(ProtoDef.ResultDataAck, null, 6000);
        // Red at 190 against blue at 200 makes blue the winner on total HP.
        Assert.Equal(Winner.BLUE, result.winner);
        Assert.Equal("时间结束总血量多者获胜", Reason(result));
        Assert.Equal(190, result.RobotsInfo[1].CurHP);
        Assert.True(server.WaitLog("比赛结果获胜方 2"));
        Assert.True(server.WaitLog("结算饼状图已从服务器发送"));

        // Each later match clears the inbox, starts a new battle, gives one command and waits the
        // default 5 s for the result.
        ResultDataInfo Play(string command)
        {
            inbox.Clear();
            ui.Gm("-battle");
            Assert.True(Stage(inbox, 5));
            ui.Gm(command);
            return inbox.WaitFor<ResultDataInfo>(ProtoDef.ResultDataAck);
        }

        // a ruling during battle
        result = Play("-win 1");
        Assert.Equal(Winner.RED, result.winner);
        Assert.Equal("裁判直接判胜", Reason(result));

        // the next match starts with no winner: validated with both sides alive, it is a tie
        result = Play("-validate");
        Assert.Equal(Winner.TIE, result.winner);
        // ScoreRed counts red's wins across these matches: 1 after the ruling, then 2 after the
        // all-down win below.
        Assert.Equal(1, result.ScoreRed);

        // battle cut short: all of one side's robots down
        result = Play("-kill 11");
        Assert.Equal(Winner.RED, result.winner);
        Assert.Equal("一方机器人全部阵亡", Reason(result));
        Assert.Equal(2, result.ScoreRed);
    }
}
