/*
 * Drives a live server into battle and pushes robot 1 past its limits, checking the HP it loses
 * through three channels: OverLimit notices to its player PC, server log lines and ServerSync
 * snapshots. The limits covered are chassis power, shot speed, heat, an offline armour module and
 * a silent status link. Battle builds the shared setup: a UI client, PC 41, robots 1, 2 and 11,
 * and a confirmed battle stage. Its optional prepare edits the copied Config before the server
 * starts.
 */
using FieldPeers;
using Xunit;

namespace SelvaVel.Tests;

/// <summary>The over-limit rules: power, shot speed, heat, offline modules and a lost link.</summary>
[Collection("server")]
public class OverLimitTests
{
    /// <summary>
    /// The server and peers come back undisposed, so each caller must take them into using
    /// declarations, as both tests do. Otherwise the process and its sockets outlive the test. Only
    /// robot 1 is driven; robots 2 and 11 are just logged in.
    /// </summary>
    private static (ServerProcess, Peers, FakeClient, Inbox, FieldPeer, Inbox) Battle(Action<string> prepare = null)
    {
        var server = new ServerProcess(prepare);
        var peers = new Peers();
        var (ui, inbox) = peers.Client(UserID.ServerUI);
        var (_, pc) = peers.Client(41);
        var (robot, _) = peers.Robot(1);
        peers.Robot(2);
        peers.Robot(11);
        ui.Gm("-battle");
        // Progress 5 is the stage that "-battle" leads to. Every later check assumes the match is
        // running.
        Assert.True(inbox.Has<CurrentProgress>(ProtoDef.CurGameProgressAck, p => p.curProgress == 5));
        Thread.Sleep(300);
        return (server, peers, ui, inbox, robot, pc);
    }

    [Fact]
    public void PowerShotSpeedAndHeatOverTheLimitsCostHpAndAreNotified()
    {
        var (server, peers, ui, inbox, robot, pc) = Battle();
        using var s = server;
        using var p = peers;

        robot.Status.chassisPower = 160;    // twice the 80 W limit: the buffer runs out, then 4 HP a tick
        Assert.True(pc.Has<OverLimitNotify>(ProtoDef.OverLimit, n => n.type == HpChangeType.OVER_POWER && n.value == -4));
        // Power is set back to zero so the drain stops before HP is read. Without this, the exact
        // "hp - 40" check below would race further power loss.
        robot.Status.chassisPower = 0;
        Thread.Sleep(300);
        // Clearing the inbox makes WaitFor return a snapshot taken after the overload, not one
        // queued before it.
        inbox.Clear();
        // Slot 0 of robotsSyncData is robot 1.
        int hp = inbox.WaitFor<ServerSync>(ProtoDef.ServerSyncAck).robotsSyncData[0].curhp;
        Assert.True(hp < 200);

        robot.Fire(1, 35);                  // 5 m/s over 30: the 0.2 tier of 200 HP
        Assert.True(pc.Has<OverLimitNotify>(ProtoDef.OverLimit, n => n.type == HpChangeType.OVER_SPEED && n.value == -40));
        Assert.True(inbox.Has<WeaponFireNotify>(ProtoDef.WeaponFire, n => n.robotid == 1 && n.speed == 35));
        // The snapshot must show exactly 40 less than the HP read above, so no other loss may
        // occur between the two reads.
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, x => x.robotsSyncData[0].curhp == hp - 40));

        for (int i = 0; i < 9; i++) robot.Fire(1, 29);   // 841 heat a shot against 1.5 × 4800
        Assert.True(pc.Has<OverLimitNotify>(ProtoDef.OverLimit, n => n.type == HpChangeType.OVER_HEAT && n.value < 0));
        Assert.True(server.WaitLog("扣血类型:超热量"));
        inbox.Clear();
        // Only snapshots after the heat log line count. Each must report heat strictly between 0
        // and 7000.
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, x => x.robotsSyncData[0].curSmallHeatEnergy < 7000 && x.robotsSyncData[0].curSmallHeatEnergy > 0));

    }

    [Fact]
    public void OfflineModulesAndALostLinkCostHp()
    {
        var (server, peers, ui, inbox, robot, pc) = Battle(config =>
        {
            string globe = Path.Combine(config, "GlobeConfig.xml");
            // This lowers checktime from 3 to 1 in the copied Standard GlobeConfig.xml, shortening
            // the wait for the module check. If the attribute text differs, Replace changes
            // nothing and 3 stays.
            File.WriteAllText(globe, File.ReadAllText(globe).Replace("checktime=\"3\"", "checktime=\"1\""));
        });
        using var s = server;
        using var p = peers;

        inbox.Clear();
        var status = robot.Status;
        status.status.weak0 = 1;            // one armour plate offline: 10 HP each check
        robot.Status = status;
        Assert.True(server.WaitLog("扣血值:-10 扣血类型:模块离线"));
        Assert.True(inbox.Has<RobotStatusNotify>(ProtoDef.RobotStatusNotifiy, n => n.robotUserId == 1 && !n.moduleOnline));

        robot.SendStatus = false;           // 20 s without a link in battle: all HP
        // The timeout is 26 s because the 20 s without status must pass before the log line
        // appears.
        Assert.True(server.WaitLog("扣血类型:Wifi离线", 26000));
        // Losing the link takes all HP, so robot 1's slot ends at 0.
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, x => x.robotsSyncData[0].curhp == 0));
    }
}
