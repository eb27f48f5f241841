/*
 * Sends RFID card frames from robots during battle. It checks the buff ids that appear in and
 * leave the ServerSync slots, plus the server's log lines. Card builds a card frame; HasBuff looks
 * for one buff id in one slot's buff array. The second test first switches the server to mode 2 in
 * its own working folder, then holds the rune card until activation is logged.
 */
using System.Text;
using System.Xml;
using FieldPeers;
using Xunit;

namespace SelvaVel.Tests;

/// <summary>RFID cards read by the robots, and the mode-2 card that needs a 5 s hold.</summary>
[Collection("server")]
public class RfidTests
{
    /// <summary>
    /// The data payload is always five bytes and only data[0] is set, which selects the WIFI AP sub
    /// type. official defaults to 1; 0 gives a card the server logs and ignores.
    /// </summary>
    private static RobotRfidData Card(byte type, byte effect, byte data0, byte official = 1)
    {
        var card = new RobotRfidData { type = type, effect = effect, ifOffocoal = official, data = new byte[5] };
        card.data[0] = data0;
        return card;
    }

    private static bool HasBuff(ServerSync s, int slot, int buffId)
    {
        // slot indexes robotsSyncData: slot 0 holds robot 1, slot 1 robot 2 and slot 8 robot 11.
        return s.robotsSyncData[slot].buffSlot.buffArray.Any(b => b.buffId == buffId);
    }

    [Fact]
    public void EachCardGivesItsBuffWhileReadAndTakesItAwayTwoSecondsAfter()
    {
        using var server = new ServerProcess();
        using var peers = new Peers();
        var (ui, inbox) = peers.Client(UserID.ServerUI);
        var (robot, _) = peers.Robot(1);
        var (hero, _) = peers.Robot(2);
        peers.Robot(11);
        ui.Gm("-battle");
        Assert.True(inbox.Has<CurrentProgress>(ProtoDef.CurGameProgressAck, p => p.curProgress == 5));
        Thread.Sleep(300);
        const byte wifiAp = RfidInfo.CARDINFO_TYPE_WIFI_AP;

        robot.Send(ProtoDef.RfidReq, Card(wifiAp, 0, (byte)WIFI_AP_DATA_TYPE.WIFITYPE_RESUME_HP, official: 0));
        Assert.True(server.WaitLog("非官方RFID卡,不做处理"));
        // The WIFI start card is sent before the other WIFI AP cards.
        robot.Send(ProtoDef.RfidReq, Card(wifiAp, 0, (byte)WIFI_AP_DATA_TYPE.WIFITYPE_START));
        Assert.True(server.WaitLog("Robot[1] 正在刷RFID赛场WIFI启动卡..."));

        robot.Send(ProtoDef.RfidReq, Card(wifiAp, 0, (byte)WIFI_AP_DATA_TYPE.WIFITYPE_RESUME_HP));
        robot.Send(ProtoDef.RfidReq, Card(wifiAp, 2, (byte)WIFI_AP_DATA_TYPE.WIFITYPE_COOLING_POS));
        robot.Send(ProtoDef.RfidReq, Card(wifiAp, 2, (byte)WIFI_AP_DATA_TYPE.WITFITYPE_HARM_UP));
        hero.Send(ProtoDef.RfidReq, Card(RfidInfo.CARDINFO_TYPE_TRACE, 2, 0));
        hero.Send(ProtoDef.RfidReq, Card(RfidInfo.CARDINFO_TYPE_SUMMONFRIEND, 0, 0));
        robot.Send(ProtoDef.RfidReq, Card(wifiAp, 0, (byte)WIFI_AP_DATA_TYPE.WIFITYPE_SELECT_MAIBUFF));
        // A single snapshot must carry all eight buffs at once, across robot 1, robot 2 and robot
        // 11's slot 8.
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => HasBuff(s, 0, 8) && HasBuff(s, 0, 17) && HasBuff(s, 0, 10) && HasBuff(s, 0, 11)
            && HasBuff(s, 1, 17) && HasBuff(s, 1, 9) && HasBuff(s, 0, 26) && HasBuff(s, 8, 25)));
        Assert.True(server.WaitLog("robots 1test on RecoveryCard 1's RFID"));

        inbox.Clear();
        // No cards are sent after the clear, so these four buffs must drop on their own within 4
        // s. Buffs 17, 10 and 11 on robot 1 are not checked here.
        Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => !HasBuff(s, 0, 8) && !HasBuff(s, 0, 26) && !HasBuff(s, 8, 25) && !HasBuff(s, 1, 9), 4000));
        Assert.True(server.WaitLog("robots 1 quit Mainbuff 1's RFID"));

        // Mainbuff entry uses its own request id carrying attack buff 22, not an RFID card.
        robot.Send(ProtoDef.RobotOnBigAttackBuffRFIDReq, new tRobotOnAttackRuneRFID { AttackBuffID = 22 });
        Assert.True(server.WaitLog("robots 1 on Mainbuff 1's RFID"));

        // the hero keeps its second place at the bridge and the block house when the first frees
        for (int i = 0; i < 12; i++)
        {
            // Both robots read the trace and cooling cards for the first 3 rounds, then only the
            // hero for the remaining 9. Robot 1 thus leaves the bridge and block house while the
            // hero stays.
            foreach (var r in i < 3 ? new[] { robot, hero } : new[] { hero })
            {
                r.Send(ProtoDef.RfidReq, Card(RfidInfo.CARDINFO_TYPE_TRACE, 2, 0));
                r.Send(ProtoDef.RfidReq, Card(wifiAp, 2, (byte)WIFI_AP_DATA_TYPE.WIFITYPE_COOLING_POS));
            }
            // 12 rounds of 400 ms keep the hero reading for about 4.8 s.
            Thread.Sleep(400);
        }
        Assert.True(server.WaitLog("robots 1 quit BridgePos 0's RFID"));
        // With timeout 0 only messages already received are inspected. Robot 2's slot must never
        // have held more than two buff 17 or more than one buff 10.
        Assert.False(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => s.robotsSyncData[1].buffSlot.buffArray.Count(b => b.buffId == 17) > 2
            || s.robotsSyncData[1].buffSlot.buffArray.Count(b => b.buffId == 10) > 1, 0));
    }

    [Fact]
    public void InModeTwoTheRuneCardHeldForFiveSecondsGivesTheTeamBuffs()
    {
        // The folder returned by SwitchMode is not owned by the ServerProcess given it, so the
        // finally block deletes it.
        string dir = Peers.SwitchMode(2, "ICRA");
        try
        {
            using var server = new ServerProcess(workDir: dir);
            using var peers2 = new Peers();
            var (ui2, inbox) = peers2.Client(UserID.ServerUI);
            var (robot, robotInbox) = peers2.Robot(1);
            peers2.Robot(11);
            ui2.Gm("-battle");
            Assert.True(inbox.Has<CurrentProgress>(ProtoDef.CurGameProgressAck, p => p.curProgress == 5));
            // The card is sent every 500 ms for up to 14 rounds, about 7 s, which covers the 5 s
            // hold.
            for (int i = 0; i < 14 && !server.WaitLog("大符激活成功", 0); i++)
            {
                robot.Send(ProtoDef.RfidReq, Card((byte)UtilityDefine.RFID_CARD_TYPE.ICRA_BIG_RUNE, (byte)UtilityDefine.RFID_CARD_EFFECT.BUFF, 0));
                Thread.Sleep(500);
            }
            Assert.True(server.WaitLog("大符激活成功"));
            // Activation gives buff 30 to robot 1's slot and buff 31 to slot 8.
            Assert.True(inbox.Has<ServerSync>(ProtoDef.ServerSyncAck, s => HasBuff(s, 0, 30) && HasBuff(s, 8, 31)));
            // Has<object> checks only that a message with that id arrived, not its content.
            Assert.True(robotInbox.Has<object>(ProtoDef.ICRARobotResultAck));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }
}
