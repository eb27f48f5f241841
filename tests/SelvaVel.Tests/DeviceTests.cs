/*
 * Checks the field devices on a running server: attack runes, a supply station and the base
 * robot's shell. The runes and the station never log in; they make themselves known by the
 * heartbeats and reports they send. Results are read from the ServerUI client's syncs, from each
 * device's own inbox and from the server log, after -battle starts the battle stage.
 */
using FieldPeers;
using Xunit;

namespace SelvaVel.Tests;

/// <summary>The field devices: attack runes, supply stations and the base shells.</summary>
[Collection("server")]
public class DeviceTests
{
    private static void Battle(FakeClient ui, Inbox inbox)
    {
        ui.Gm("-battle");
        Assert.True(inbox.Has<CurrentProgress>(ProtoDef.CurGameProgressAck, p => p.curProgress == 5));
    }

    private static bool HasBuff(ServerSync s, int slot, int buffId)
    {
        return s.robotsSyncData[slot].buffSlot.buffArray.Any(b => b.buffId == buffId);
    }

    [Fact]
    public void RuneBecomesAvailableActivatesOnHitsAchievesForItsTeamAndGoesOfflineWhenSilent()
    {
        using var server = new ServerProcess(config =>
        {
            // Before the server starts, the rune config is rewritten so the small rune's first
            // cooldown is 1 s and the big rune's reset cooldown is 2 s. The timed waits below
            // depend on these values.
            string file = Path.Combine(config, "BigAttackRuneConfig.xml");
            File.WriteAllText(file, File.ReadAllText(file).Replace("<smallFirstCD time=\"60\"", "<smallFirstCD time=\"1\"").Replace("<bigResetCD time=\"60\"", "<bigResetCD time=\"2\""));
        });
        using var peers = new Peers();
        var (ui, inbox) = peers.Client(UserID.ServerUI);
        peers.Robot(1);
        peers.Robot(11);
        var (rune, runeInbox) = peers.Robot(22, login: false);
        var (blueRune, _) = peers.Robot(23, login: false);
        rune.Send(ProtoDef.BigAttackHeartBeat, new HeartBeat());
        blueRune.Send(ProtoDef.BigAttackHeartBeat, new HeartBeat());
        Assert.True(inbox.Has<AttackRuneStatusSyncData>(ProtoDef.RuneSyncAck, s => s.attackRuneStatus[0].online == 1 && s.attackRuneStatus[1].online == 1));

        Battle(ui, inbox);
        // Once the battle starts, rune 22 must be sent status 1 at version 0 within 4 s.
        Assert.True(runeInbox.Has<tMainBuffDownLinkData>(ProtoDef.BigAttackBuffAck, a => a.status == 1 && a.version == 0, 4000));
        Assert.True(server.WaitLog("SmallBuff 22 is Available"));
        rune.Send(ProtoDef.BigAttackBuffHitReq, new AttackRuneHitReq { attackRuneID = 22 });
        Assert.True(runeInbox.Has<tMainBuffDownLinkData>(ProtoDef.BigAttackBuffAck, a => a.status == 2));
        // A report of round 5 from the hit rune gives team 1 the small rune. Slot 0 gains buff 24,
        // slot 8 gains buff 27, and the rune's sync shows status 3 and round 5.
        rune.Send(ProtoDef.BigAttackBuffReq, new tMainBuffUpLinkData { round = 5 });
        Assert.True(server.WaitLog("Team 1 Achieved SmallBuff22"));
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => HasBuff(s, 0, 24) && HasBuff(s, 8, 27)));
        Assert.True(inbox.Has<AttackRuneStatusSyncData>(ProtoDef.RuneSyncAck, s => s.attackRuneStatus[0].status == 3 && s.attackRuneStatus[0].round == 5));

        // the big rune stays achieved for the whole BigResetCD (2 s) before it is disabled
        ui.Gm("-rune 1 7");
        Assert.True(server.WaitLog("Team 1 Achieved BigBuff22"));
        // Timed from the log line, the disable message (version 1, status 0) must arrive between
        // 1.6 s and 3 s later, around the 2 s reset cooldown.
        var achieved = System.Diagnostics.Stopwatch.StartNew();
        runeInbox.Clear();
        Assert.True(runeInbox.Has<tMainBuffDownLinkData>(ProtoDef.BigAttackBuffAck, a => a.version == 1 && a.status == 0, 4000));
        Assert.InRange(achieved.ElapsedMilliseconds, 1600, 3000);

        ui.Gm("-rune 2 6");
        Assert.True(inbox.Has<AttackRuneStatusSyncData>(ProtoDef.RuneSyncAck, s => s.attackRuneStatus[1].status == 6));
        // Only rune 22 keeps sending heartbeats, so rune 23 must show offline within 6 s while
        // rune 22 stays online.
        rune.Send(ProtoDef.BigAttackHeartBeat, new HeartBeat());
        inbox.Clear();
        Assert.True(inbox.Has<AttackRuneStatusSyncData>(ProtoDef.RuneSyncAck, s => s.attackRuneStatus[1].online == 0 && s.attackRuneStatus[0].online == 1, 6000));
    }

    [Fact]
    public void SupplyStationGetsTheScheduleAndManualBulletsAndReportsWhatItPushed()
    {
        using var server = new ServerProcess();
        using var peers = new Peers();
        var (ui, inbox) = peers.Client(UserID.ServerUI);
        // Users 41 and 51 stand in for the red and blue player PCs; the station is user 26.
        var (_, redPc) = peers.Client(41);
        var (_, bluePc) = peers.Client(51);
        var (station, stationInbox) = peers.Robot(26, login: false);

        Battle(ui, inbox);
        // On battle start, the red PC is notified of station 26, and the station is told to append
        // 100 bullets.
        Assert.True(redPc.Has<AddBulletNotify>(ProtoDef.AddBulletNotify, n => n.MagazineUserId == 26));
        Assert.True(stationInbox.Has<tMagazineDownLinkData>(ProtoDef.MagazineAck, a => a.apped_bullets == 100 && a.status == 0));
        station.Send(ProtoDef.MagazineReq, new tMagazineUpLinkData { bullets = 30 });
        station.Send(ProtoDef.MagazineStatusReq, new tMagazineUpStatus { priManazineStatus = 2, subManazineStatus = 1 });
        // The station's reports of 30 bullets and error codes 2 and 1 appear in the sync, and a
        // later ack reports 30 bullets pushed.
        Assert.True(inbox.Has<MagazineStatusSyncData>(ProtoDef.MagazineSyncAck, s => s.magazineStatus[0].curBullet == 30 && s.magazineStatus[0].online == 1 && s.magazineStatus[0].priErrorCode == 2));
        Assert.True(stationInbox.Has<tMagazineDownLinkData>(ProtoDef.MagazineAck, a => a.push_bullets == 30));

        ui.Gm("-magzine red 10");
        // The manual 10 is added to the earlier 100, so the ack shows 110. The blue PC is then
        // checked with no wait, looking only at what has already arrived.
        Assert.True(stationInbox.Has<tMagazineDownLinkData>(ProtoDef.MagazineAck, a => a.apped_bullets == 110));
        Assert.True(server.WaitLog("加弹机构[26]手动加弹 : 110"));
        Assert.False(bluePc.Has<AddBulletNotify>(ProtoDef.AddBulletNotify, n => n.MagazineUserId == 26, 0));
        inbox.Clear();
        // Once the station falls silent, its sync must go back to offline with error code 0 within
        // 6 s.
        Assert.True(inbox.Has<MagazineStatusSyncData>(ProtoDef.MagazineSyncAck, s => s.magazineStatus[0].online == 0 && s.magazineStatus[0].priErrorCode == 0, 6000));
    }

    [Fact]
    public void BaseShellOpensWithItsGuardClosesOnCommandAndReportsItsStatus()
    {
        using var server = new ServerProcess();
        using var peers = new Peers();
        var (ui, inbox) = peers.Client(UserID.ServerUI);
        peers.Robot(7);
        var (redBase, baseInbox) = peers.Robot(8);

        Battle(ui, inbox);
        // At battle start the shell is sent control value 1; -basedev 1 2 then sends value 2.
        Assert.True(baseInbox.Has<baseShellControl>(ProtoDef.BaseRobotDevAck, c => c.base_shell_control == 1));
        Assert.True(server.WaitLog("红方基地展开"));
        ui.Gm("-basedev 1 2");
        Assert.True(baseInbox.Has<baseShellControl>(ProtoDef.BaseRobotDevAck, c => c.base_shell_control == 2));
        // The base reports status 2 under the base robot module's device type, and the sync shows
        // that status with the base online.
        redBase.Send(ProtoDef.BaseRobotDevReq, new baseShellStatus { base_status = 2 }, DeviceType.BASEROBOT_MODULE);
        Assert.True(inbox.Has<BaseRobotDevStatusSyncData>(ProtoDef.BaseRobotDevSyncAck, s => s.baseRobotDevStatus[0].status == 2 && s.baseRobotDevStatus[0].online == 1));
        ui.Gm("-kill 7");                            // the guard's death reaches the base robot
        Assert.True(baseInbox.Has<robots_data_sync>(ProtoDef.RobotDataSyncAck, s => s.robot.guardstatus == 2));
    }
}
