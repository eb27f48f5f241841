/*
 * Checks GM commands typed at the ServerUI client on a running server: commands that act on robots
 * and commands that act on player PCs. Results are read from the ServerUI client's and the peers'
 * inboxes and from the server log. Robot 1 fills sync slot 0 and robot 11 fills slot 8.
 */
using System.Text;
using FieldPeers;
using Xunit;

namespace SelvaVel.Tests;

/// <summary>The GM commands that act on robots and client PCs.</summary>
[Collection("server")]
public class GmTests
{
    [Fact]
    public void RobotCommandsKillResetReviveFindKickUpgradeAndWarn()
    {
        using var server = new ServerProcess();
        using var peers = new Peers();
        var (ui, inbox) = peers.Client(UserID.ServerUI);
        var (_, r1) = peers.Robot(1);
        var (robot11, r11) = peers.Robot(11);

        // -find must power the robot on with the LED blink as its data, and the assert tells that
        // value apart from the full-power value.
        ui.Gm("-find 1");                            // a blink, not the power-on's data
        Assert.True(r1.Has<CONTROL_CMD_T>(ProtoDef.RobotControlAck, c => c.opt_code == (ushort)UtilityDefine.ControlState.powerOn && c.data == (byte)UtilityDefine.ControlLedStatus.LED_TINY_BLINK_REP && c.data != (byte)UtilityDefine.ControlPower.full));
        ui.Gm("-findall");
        Assert.True(r11.Has<CONTROL_CMD_T>(ProtoDef.RobotControlAck));

        ui.Gm("-battle");
        Assert.True(inbox.Has<CurrentProgress>(ProtoDef.CurGameProgressAck, p => p.curProgress == 5));
        Thread.Sleep(300);
        inbox.Clear();
        ui.Gm("-warning red 2");
        Assert.True(inbox.Has<WarningNotify>(ProtoDef.WarningAck, w => w.type == 2));
        // A level-2 warning on red costs robot 1 10 HP (200 to 190) and is counted in team 0's
        // Warning2Count.
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[0].curhp == 190 && s.teaminfo[0].Warning2Count == 1));

        inbox.Clear();
        // Twenty base hits of 10 take robot 11 from 200 to 0. Revived, it comes back with 40.
        for (int i = 0; i < 20; i++) robot11.Hit(1, 0);
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[8].curhp == 0));
        inbox.Clear();
        ui.Gm("-resurgence 11");
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[8].curhp == 40));
        ui.Gm("-kill 1");
        Assert.True(inbox.Has<RobotStatusNotify>(ProtoDef.RobotStatusNotifiy, s => s.robotUserId == 1 && !s.survivalState && s.deathSubState == RobotDeathType.DeathByServerKill));
        // A robot killed by the server is refused revival, and the refusal shows only in the log.
        ui.Gm("-resurgence 1");
        Assert.True(server.WaitLog("服务器杀死，不予复活!"));
        inbox.Clear();
        ui.Gm("-reset 1");
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[0].curhp == 200));
        inbox.Clear();
        ui.Gm("-killall");
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[0].curhp == 0 && s.robotsSyncData[8].curhp == 0));
        inbox.Clear();
        ui.Gm("-resetall");
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[0].curhp == 200 && s.robotsSyncData[8].curhp == 200));

        inbox.Clear();
        ui.Gm("-upgrade 1 3");
        // The assert expects -upgrade 1 3 to leave robot 1 at level 2 with a fixed HP of 250.
        Assert.True(inbox.Has<ServerBaseSync>(ProtoDef.ServerBaseSyncAck, s => s.robotsBaseSyncData[0].level == 2 && s.robotsBaseSyncData[0].fixHp == 250));

        inbox.Clear();
        ui.Gm("-kickrobot 1");
        Assert.True(inbox.Has<RobotStatusNotify>(ProtoDef.RobotStatusNotifiy, s => s.robotUserId == 1 && !s.connState));
        ui.Gm("-kickallrobot");
        Assert.True(inbox.Has<RobotStatusNotify>(ProtoDef.RobotStatusNotifiy, s => s.robotUserId == 11 && !s.connState));
    }

    private static string Text(JudgeMessage m)
    {
        // Decodes the message bytes as UTF-8 and drops trailing zero bytes, so the result compares
        // equal to the plain text.
        return Encoding.UTF8.GetString(m.message).TrimEnd('\0');
    }

    [Fact]
    public void ClientCommandsSendMessagesKickClientsResetRoundsAndRefuseABadArgument()
    {
        using var server = new ServerProcess();
        using var peers = new Peers();
        var (ui, inbox) = peers.Client(UserID.ServerUI);
        var (red, redInbox) = peers.Client(41);
        var (blue, blueInbox) = peers.Client(51);
        // Each event is set from its peer's Closed event, so the kicks below can be waited on.
        var redClosed = new ManualResetEventSlim();
        var blueClosed = new ManualResetEventSlim();
        red.Closed += redClosed.Set;
        blue.Closed += blueClosed.Set;

        ui.Gm("-sendmsgtoall hello");
        Assert.True(redInbox.Has<JudgeMessage>(ProtoDef.JudgeMessage, m => Text(m) == "hello"));
        Assert.True(blueInbox.Has<JudgeMessage>(ProtoDef.JudgeMessage, m => Text(m) == "hello"));
        ui.Gm("-sendmsgtoteam 2 blues");
        Assert.True(blueInbox.Has<JudgeMessage>(ProtoDef.JudgeMessage, m => Text(m) == "blues"));
        ui.Gm("-sendmsgtoclient 1 one");
        Assert.True(redInbox.Has<JudgeMessage>(ProtoDef.JudgeMessage, m => Text(m) == "one"));
        // These negative checks use a zero timeout: they look once at what arrived before the
        // positive waits above finished.
        Assert.False(redInbox.Has<JudgeMessage>(ProtoDef.JudgeMessage, m => Text(m) == "blues", 0));
        Assert.False(blueInbox.Has<JudgeMessage>(ProtoDef.JudgeMessage, m => Text(m) == "one", 0));

        ui.Gm("-battle");
        Assert.True(inbox.Has<CurrentProgress>(ProtoDef.CurGameProgressAck, p => p.curProgress == 5));
        ui.Gm("-win 1");
        // -win 1 gives team 1 a point, and -resetround must bring the score back to 0 at round 1,
        // each within 4 s.
        Assert.True(inbox.Has<TeamNameAndLogos>(ProtoDef.TeamNameAndLogoAck, t => t.teamsInfo[0].score == 1, 4000));
        ui.Gm("-resetround");
        inbox.Clear();
        Assert.True(inbox.Has<TeamNameAndLogos>(ProtoDef.TeamNameAndLogoAck, t => t.teamsInfo[0].score == 0 && t.currentRound == 1, 4000));

        ui.Gm("-kill x");
        // A non-numeric robot id makes the command fail, and the parse error's text appears in the
        // log.
        Assert.True(server.WaitLog("错误原因 : The input string 'x' was not in a correct format."));

        ui.Gm("-kickclient 1");
        Assert.True(redClosed.Wait(3000));
        // This is checked at once: the blue PC must still be connected after -kickclient 1.
        Assert.False(blueClosed.IsSet);
        ui.Gm("-kickallclient");
        Assert.True(blueClosed.Wait(3000));
    }
}
