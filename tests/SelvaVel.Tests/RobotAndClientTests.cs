/*
 * Covers session handling between the server and its peers. Robots log in, are dropped when their
 * status stops and can log in again, and a second robot using the same id raises a conflict. Other
 * checks cover a corrupt frame, a robot without a match slot, client streams and their rates,
 * refusal of a taken client id over TCP and UDP, and the map sync on UDP 62104.
 */
using System.Text;
using FieldPeers;
using Xunit;

namespace SelvaVel.Tests;

/// <summary>Robots and client PCs log in, keep their sessions and get the periodic streams.</summary>
[Collection("server")]
public class RobotAndClientTests
{
    [Fact]
    public void RobotLogsInKeepsAliveIsDroppedWhenSilentAndAnIdThiefRaisesTheConflict()
    {
        using var server = new ServerProcess();
        using var peers = new Peers();
        var (gm, ui) = peers.Client(UserID.ServerUI);
        var (robot, robotInbox) = peers.Robot(1);
        Assert.True(server.WaitLog("robot_login  userid : 1 type:1"));

        // Status keeps flowing for 2.5 s. With timeout 0, the check only inspects what has already
        // arrived and must find no disconnect notice.
        Thread.Sleep(2500);
        Assert.False(ui.Has<RobotStatusNotify>(ProtoDef.RobotStatusNotifiy, s => s.robotUserId == 1 && !s.connState, 0));
        robot.SendStatus = false;
        // Once status stops, the UI must see robot 1 disconnected within 4 s.
        Assert.True(ui.Has<RobotStatusNotify>(ProtoDef.RobotStatusNotifiy, s => s.robotUserId == 1 && !s.connState, 4000));
        Assert.True(server.WaitLog("Robot 1  has Offline"));

        robot.SendStatus = true;
        robotInbox.Clear();
        robot.Login();
        Assert.True(robotInbox.Has<RobotLoginAck>(ProtoDef.RobotLoginAck, a => a.result == 0));
        Thread.Sleep(500);
        // The thief shares id 1 but has CPU id 0x999 and address 127.0.0.101. Its status is off,
        // so only its login frame reaches the server.
        var (thief, thiefInbox) = peers.Robot(1, 0x999, "127.0.0.101", login: false);
        thief.SendStatus = false;
        thief.Login();
        // The robot already logged in gets result 1 and the UI sees idConflict. The thief gets no
        // login ack at all within 300 ms.
        Assert.True(robotInbox.Has<RobotLoginAck>(ProtoDef.RobotLoginAck, a => a.result == 1));
        Assert.True(ui.Has<RobotStatusNotify>(ProtoDef.RobotStatusNotifiy, s => s.robotUserId == 1 && s.idConflict));
        Assert.False(thiefInbox.Has<RobotLoginAck>(ProtoDef.RobotLoginAck, null, 300));

        // a frame whose header check fails, shorter than the length it claims, is dropped as such
        byte[] frame = V3Frame.Encode(1, 1, ProtoDef.RobotStatusReq, new pkg_robot_status_t());
        // Flipping every bit of the header's last byte makes the crc8 check fail. Only the header
        // bytes are sent.
        frame[ProtoManager.GetV3HeaderLen() - 1] ^= 0xFF;
        using (var udp = new System.Net.Sockets.UdpClient()) udp.Send(frame, ProtoManager.GetV3HeaderLen(), FieldPeer.Server);
        Assert.True(server.WaitLog("crc8 failed"));

        // a robot with no slot in the match is turned away in battle, and may log in once it is over
        UserIDConvertor.SetRobotType(9, 1);
        var (late, lateInbox) = peers.Robot(9, login: false);
        gm.Gm("-battle");
        Assert.True(ui.Has<CurrentProgress>(ProtoDef.CurGameProgressAck, p => p.curProgress == 5));
        late.Login();
        // During battle robot 9 gets no ack at all within 500 ms. After "-free" returns progress
        // to 1, the same login succeeds.
        Assert.False(lateInbox.Has<RobotLoginAck>(ProtoDef.RobotLoginAck, null, 500));
        gm.Gm("-free");
        Assert.True(ui.Has<CurrentProgress>(ProtoDef.CurGameProgressAck, p => p.curProgress == 1));
        late.Login();
        Assert.True(lateInbox.Has<RobotLoginAck>(ProtoDef.RobotLoginAck, a => a.result == 0));
    }

    [Fact]
    public void ClientLoginStartsTheStreamsAndATakenIdIsRefused()
    {
        using var server = new ServerProcess();
        using var peers = new Peers();
        peers.Robot(1);
        var (_, ui) = peers.Client(UserID.ServerUI);
        // The login of UI id 60 is logged on the sink.
        Assert.True(server.WaitLog("client_login  userid : 60"));
        // the stage, the robot slots with their ids, and the state of the robot that is on
        Assert.True(ui.Has<FirstSync>(ProtoDef.FirstSyncAck, f => f.battleFirstData.progress == 1 && f.robotsFirstData[0].userid == 1
            && f.robotsFirstData[8].userid == 11 && f.robotstatus[0].robotUserId == 1 && f.robotstatus[0].connState && !f.robotstatus[8].connState));
        // Slot 0 is robot 1, fixHp 200.
        Assert.True(ui.Has<ServerBaseSync>(ProtoDef.ServerBaseSyncAck, s => s.robotsBaseSyncData[0].fixHp == 200));
        // The team names stream is given up to 3.5 s to arrive.
        Assert.True(ui.Has<TeamNameAndLogos>(ProtoDef.TeamNameAndLogoAck, null, 3500));
        foreach (int id in new[] { ProtoDef.RuneSyncAck, ProtoDef.MagazineSyncAck, ProtoDef.FirePointSyncAck, ProtoDef.BaseRobotDevSyncAck })
            Assert.True(ui.Has<object>(id), "stream " + id);
        int syncs = ui.Count(ProtoDef.ServerSyncAck);
        Thread.Sleep(1000);
        // 7 to 13 syncs in one second accepts a rate of about 10 Hz with slack for timing.
        Assert.InRange(ui.Count(ProtoDef.ServerSyncAck) - syncs, 7, 13);

        using var second = new FakeClient(UserID.ServerUI);
        var secondInbox = new Inbox();
        second.Received += secondInbox.Add;
        var closed = new ManualResetEventSlim();
        second.Closed += closed.Set;
        second.Login("second");
        // A second TCP client with the taken id 60 gets result 1 and is closed within 3 s. The
        // first client never sees a refusal.
        Assert.True(secondInbox.Has<ClientLoginAck>(ProtoDef.LoginClientAck, a => a.result == 1));
        Assert.True(closed.Wait(3000));
        Assert.False(ui.Has<ClientLoginAck>(ProtoDef.LoginClientAck, a => a.result == 1, 0));

        // over the clients' UDP port a taken id is refused and the next login answered there
        using var udp = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 0));
        // Without the timeout a missing answer would block Receive for good; with it, Receive
        // throws after 3 s.
        udp.Client.ReceiveTimeout = 3000;
        foreach (int id in new[] { UserID.ServerUI, 41 })
        {
            // Id 60 is held by the TCP client and must get 1; id 41 is free and gets 0.
            byte[] login = FakeClient.Frame(id, ProtoDef.LoginClientReq, new ClientLoginReq { client_name = new byte[16], user_id = (byte)id });
            udp.Send(login, login.Length, new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, GateManager.UDP_PORT_CLIENT));
            var from = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);
            byte[] ack = udp.Receive(ref from);
            // The ack struct starts at offset 7, after F1, receiver, sender, the u16 protoid and
            // the u16 datalen (1+1+1+2+2 bytes).
            Assert.Equal(id == 41 ? 0u : 1u, ((ClientLoginAck)ProtoManager.BytesToStruct(ack, 7, typeof(ClientLoginAck))).result);
        }
    }

    [Fact]
    public void MapSyncCarriesThePositionsAndRobotDataSyncRunsAtTenHertz()
    {
        using var server = new ServerProcess();
        // The sink is bound before the robots log in, so map syncs sent to 62104 are captured.
        using var mapSink = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 62104));
        using var peers = new Peers();
        var (robot, robotInbox) = peers.Robot(1);
        robot.Status.gps.x = 14;
        var (blueBase, _) = peers.Robot(18);
        blueBase.Status.gps.x = 18;
        RobotMapData[] map = null;
        mapSink.Client.ReceiveTimeout = 1000;
        // The loop runs until slot 0 shows x 14 and slot 15 shows x 18, or 3 s pass. Each Receive
        // can throw after 1 s if nothing arrives.
        for (var sw = System.Diagnostics.Stopwatch.StartNew(); !(map?[0].x == 14 && map[15].x == 18) && sw.ElapsedMilliseconds < 3000;)
        {
            var from = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);
            byte[] d = mapSink.Receive(ref from);
            // Offset 3 holds the u16 protoid; frames with other ids are skipped.
            if (BitConverter.ToUInt16(d, 3) == ProtoDef.ServerMapSync) map = ((ServerMapSync)ProtoManager.BytesToStruct(d, 7, typeof(ServerMapSync))).MapData;
        }
        Assert.Equal(14, map[0].x);
        // Slot 15 holds robot 18.
        Assert.Equal(18, map[15].x);
        int syncs = robotInbox.Count(ProtoDef.RobotDataSyncAck);
        Thread.Sleep(1000);
        // Robot data syncs must run at 7 to 13 per second, and robot 1's carries curhp 200.
        Assert.InRange(robotInbox.Count(ProtoDef.RobotDataSyncAck) - syncs, 7, 13);
        Assert.True(robotInbox.Has<robots_data_sync>(ProtoDef.RobotDataSyncAck, s => s.robot.curhp == 200));
    }
}
