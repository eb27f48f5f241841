using FieldPeers;
using Xunit;

namespace SelvaVel.Tests;

/// <summary>Buffs given by GM commands, robot orders and the stages, and what each kind does.</summary>
[Collection("server")]
public class BuffTests
{
    private static bool HasBuff(ServerSync s, int slot, int buffId)
    {
        return s.robotsSyncData[slot].buffSlot.buffArray.Any(b => b.buffId == buffId);
    }

    private static void Battle(FakeClient ui, Inbox inbox)
    {
        ui.Gm("-battle");
        Assert.True(inbox.Has<CurrentProgress>(ProtoDef.CurGameProgressAck, p => p.curProgress == 5));
        // The pause gives the server time after the stage change before the tests send buffs or
        // hits.
        Thread.Sleep(300);
    }

    [Fact]
    public void GmAndRobotOrdersAddRemoveAndClearBuffsInTheSlotsAndLights()
    {
        using var server = new ServerProcess();
        using var peers = new Peers();
        var (ui, inbox) = peers.Client(UserID.ServerUI);
        var (robot, robotInbox) = peers.Robot(1);
        Battle(ui, inbox);

        ui.Gm("-addbuff 1 20");
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => HasBuff(s, 0, 20)));
        Assert.True(robotInbox.Has<robots_data_sync>(ProtoDef.RobotDataSyncAck, s => (s.robot.lightEffectMask & (uint)lightEffect_t.LIGHTEFFECT_GOD_MODE) != 0));
        ui.Gm("-rmbuff 1 20");
        // Once the invincibility buff is removed, HP reads the full 200, since robot 1 has not
        // been hit yet.
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => !HasBuff(s, 0, 20) && s.robotsSyncData[0].curhp == 200));

        robot.Send(ProtoDef.OrderServerReq, new order_server_event_t { orderServerType = (byte)OrderServerType.AddBuff, buffid = 10 });
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => HasBuff(s, 0, 10)));
        robot.Send(ProtoDef.OrderServerReq, new order_server_event_t { orderServerType = (byte)OrderServerType.RemoveBuff, buffid = 10 });
        // The inbox is cleared after the remove, so an older sync that still holds buff 10 cannot
        // satisfy the wait.
        inbox.Clear();
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => !HasBuff(s, 0, 10)));

        // Five hits of 10 take robot 1 from 200 to 150. The eight buff-14 commands that follow
        // fill its slots.
        for (int i = 0; i < 5; i++) robot.Hit(1, 0);
        Thread.Sleep(300);
        for (int i = 0; i < 8; i++) { ui.Gm("-addbuff 1 14"); Thread.Sleep(50); }
        Thread.Sleep(300);
        ui.Gm("-addbuff 1 1");                       // a ninth buff finds no slot and does not heal
        Assert.True(server.WaitLog("BUFF过多,BUFF槽溢出"));
        Thread.Sleep(300);
        inbox.Clear();
        // HP still at 150 shows that the overflowing heal buff 1 was dropped rather than adding
        // its 50.
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[0].curhp == 150));
        robot.Send(ProtoDef.OrderServerReq, new order_server_event_t { orderServerType = (byte)OrderServerType.RemoveAllBuff });
        inbox.Clear();
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => !HasBuff(s, 0, 14)));
        ui.Gm("-addbuff 102 14");
        // The asserts expect target 102 to put buff 14 in slots 0 and 7 but not in slot 8. After
        // that, -clearbuff 1 must empty slot 0 while slot 7 keeps its buff.
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => HasBuff(s, 0, 14) && HasBuff(s, 7, 14) && !HasBuff(s, 8, 14)));
        ui.Gm("-clearbuff 1");
        inbox.Clear();
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => !HasBuff(s, 0, 14) && HasBuff(s, 7, 14)));
    }

    [Fact]
    public void EachKindOfBuffDoesItsWork()
    {
        using var server = new ServerProcess();
        using var peers = new Peers();
        var (ui, inbox) = peers.Client(UserID.ServerUI);
        var (robot, robotInbox) = peers.Robot(1);
        var (sapper, _) = peers.Robot(3);
        peers.Robot(11);
        Battle(ui, inbox);
        Func<int> hp = () => inbox.WaitFor<ServerSync>(ProtoDef.ServerSyncAck, null, 0) is ServerSync s ? s.robotsSyncData[0].curhp : -1;
        // Clears the inbox and then waits for a sync showing slot 0 at exactly v, so earlier syncs
        // do not count.
        Func<int, bool> hpIs = v => { inbox.Clear(); return inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[0].curhp == v); };

        ui.Gm("-addbuff 1 20");                      // invincible: no damage
        Thread.Sleep(200);
        robot.Hit(1, 0);
        Thread.Sleep(300);
        Assert.True(hpIs(200));
        ui.Gm("-rmbuff 1 20");
        ui.Gm("-addbuff 1 10");                      // damage reduced by half
        Thread.Sleep(200);
        robot.Hit(1, 0);
        // A base hit costs 10. Halved, it costs 5 (200 to 195); raised by half, it costs 15 (195
        // to 180).
        Assert.True(hpIs(195));
        ui.Gm("-rmbuff 1 10");
        ui.Gm("-addbuff 1 15");                      // damage taken up by half
        Thread.Sleep(200);
        robot.Hit(1, 0);
        Assert.True(hpIs(180));
        ui.Gm("-rmbuff 1 15");
        Thread.Sleep(200);
        for (int i = 0; i < 10; i++) robot.Hit(1, 0);
        // Ten base hits take 180 to 80, which leaves room for the heals below: +50 to 130, then 20
        // % of 200 (+40) to 170.
        Assert.True(hpIs(80));
        ui.Gm("-addbuff 1 1");                       // heal 50 once
        Assert.True(hpIs(130));
        ui.Gm("-addbuff 1 3");                       // heal 20 % of 200 once
        Assert.True(hpIs(170));
        for (int i = 0; i < 7; i++) robot.Hit(1, 0);
        // Seven hits take 170 to 100. The regeneration buff must then show 110 and 120 on later
        // syncs.
        Assert.True(hpIs(100));
        ui.Gm("-addbuff 1 6");                       // 10 HP every second
        Assert.True(hpIs(110));
        Assert.True(hpIs(120));

        ui.Gm("-addbuff 1 17");                      // cooling twice as fast
        // The small-heat cooling rate doubles from 800 to 1600, and goes back to 800 once the buff
        // is removed.
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[0].curSmallHeatEnergyCoolRate == 1600));
        ui.Gm("-rmbuff 1 17");
        inbox.Clear();
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[0].curSmallHeatEnergyCoolRate == 800));

        robotInbox.Clear();
        ui.Gm("-addbuff 1 18");                      // power off, on again after 5 s
        // The first control command after the buff must be power-off, and power-on must follow
        // within 7 s.
        var off = robotInbox.WaitFor<CONTROL_CMD_T>(ProtoDef.RobotControlAck);
        Assert.Equal((ushort)UtilityDefine.ControlState.powerOff, off.opt_code);
        Assert.True(robotInbox.Has<CONTROL_CMD_T>(ProtoDef.RobotControlAck, c => c.opt_code == (ushort)UtilityDefine.ControlState.powerOn, 7000));

        for (int i = 0; i < 5; i++) sapper.Hit(1, 0);  // the sapper heals itself 5 s after its last hit
        inbox.Clear();
        // Robot 3 sits in slot 2. Five hits take it to 450, and its self-heal must show 460 within
        // 8 s.
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[2].curhp == 450));
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[2].curhp == 460, 8000));
    }

    [Fact]
    public void StagesGiveTheBaseAndValidateBuffs()
    {
        using var server = new ServerProcess();
        using var peers = new Peers();
        var (ui, inbox) = peers.Client(UserID.ServerUI);
        peers.Robot(1);
        peers.Robot(7);
        peers.Robot(8);
        peers.Robot(18);
        Battle(ui, inbox);
        // At battle start, slot 7 carries buff 23 and slot 15 carries buff 22. After -validate,
        // slots 0 and 15 hold buff 14 and slot 7 has lost buff 23.
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => HasBuff(s, 7, 23) && HasBuff(s, 15, 22)));
        ui.Gm("-validate");
        inbox.Clear();
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => HasBuff(s, 0, 14) && HasBuff(s, 15, 14) && !HasBuff(s, 7, 23)));
    }
}
