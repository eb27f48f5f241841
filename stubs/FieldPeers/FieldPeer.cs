// Stand-in peers of the referee server: a robot's main controller or a field device (rune
// controller, supply station, time counter). A robot logs in and keeps its session with a status
// every 200 ms; each sends what it is told, and what the server sends it is reported.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace FieldPeers
{
    public sealed class FieldPeer : IDisposable
    {
        public static IPEndPoint Server = new IPEndPoint(IPAddress.Loopback, 62101);

        public readonly int Id;
        public readonly byte Type;
        public readonly uint CpuId;
        /// <summary>Called with each message the server sends (ProtoDef id, payload).</summary>
        public event Action<int, object> Received;
        public volatile bool SendStatus = true;
        public robot_status_t Status;

        private readonly UdpClient m_udp;
        private readonly byte m_headerId;
        private readonly Timer m_timer;

        /// <summary>
        /// Robot id N listens on 127.0.0.N:60000, the reply port of every robot, unless another
        /// loopback address is given; a device (user id 21–31) on the end point that the server's
        /// DeviceAddressConfig.xml gives it.
        /// </summary>
        public FieldPeer(int id, uint cpuId = 0, string address = null)
        {
            Id = id;
            byte type = 0, rid = 0;
            UserIDConvertor.GetRobotTypeAndID(id, ref type, ref rid);
            Type = type;
            m_headerId = rid;
            CpuId = cpuId != 0 ? cpuId : (uint)(0x10000 + id);
            Status.rssi = 100;
            Status.hwID = CpuId;
            IPEndPoint local = id > 20 ? DeviceEndPoint(id) : new IPEndPoint(IPAddress.Parse(address ?? "127.0.0." + id), 60000);
            m_udp = new UdpClient(local);
            SendStatus = id <= 20;
            Task.Run(Receive);
            m_timer = new Timer(_ => { if (SendStatus) Send(ProtoDef.RobotStatusReq, new pkg_robot_status_t { status = Status }); }, null, 200, 200);
        }

        private static readonly string[] s_deviceNames = { "EP_ATTACKRUNE1", "EP_ATTACKRUNE2", null, null, "EP_MAGZINE1", "EP_MAGZINE2", null, null, "EP_TIMECOUNT1", "EP_TIMECOUNT2" };

        /// <summary>Where the server sends to device userid (22–31), as its setting says.</summary>
        public static IPEndPoint DeviceEndPoint(int userid)
        {
            var doc = new XmlDocument();
            doc.Load(Path.Combine(AppContext.BaseDirectory, "Config", "DeviceAddressConfig.xml"));
            foreach (XmlElement e in doc.DocumentElement.GetElementsByTagName("device"))
                if (e.GetAttribute("name") == s_deviceNames[userid - 22])
                    return new IPEndPoint(IPAddress.Parse(e.GetAttribute("ip")), int.Parse(e.GetAttribute("port")));
            throw new ArgumentException("no device " + userid);
        }

        public void Send(int protoId, object payload, byte senderType = 1)
        {
            byte[] frame = V3Frame.Encode(Type, m_headerId, protoId, payload, senderType);
            try { m_udp.Send(frame, frame.Length, Server); } catch (ObjectDisposedException) { }
        }

        public void Login()
        {
            Send(ProtoDef.RobotLoginReq, new RobotLoginReq { robotIdentifier = CpuId, robot_version = 1 });
        }

        public void Hit(byte type, byte armor, ushort speed = 25)
        {
            Send(ProtoDef.OnHitReq, new on_hit_event_t { onHitType = type, armorNumber = armor, attackSpeed = speed });
        }

        public void Fire(byte bulletType, float speed, float frequency = 1f)
        {
            Send(ProtoDef.WeaponFireReq, new weapon_fire_event_t { shooterID = (byte)Id, bullet_type = bulletType, speed = speed, frequency = frequency });
        }

        private async Task Receive()
        {
            while (true)
            {
                UdpReceiveResult r;
                try { r = await m_udp.ReceiveAsync(); }
                catch (ObjectDisposedException) { return; }
                catch (SocketException) { continue; }
                object msg = V3Frame.Decode(r.Buffer, out ProtoV3Header header, out int protoId);
                if (header == null) continue;
                Answer(protoId, msg);
                Received?.Invoke(protoId, msg);
            }
        }

        private readonly HashSet<uint> m_downSeen = new HashSet<uint>();
        private readonly Dictionary<uint, uint> m_upEchoes = new Dictionary<uint, uint>();
        private Timer m_upTimer;

        /// <summary>
        /// What the robot's firmware answers by itself: its versions to a query, and its side of the
        /// communication delay tests. Down: each packet echoed, and at the end the report of the
        /// sequence numbers that never came. Up: count packets at the interval; once all are echoed,
        /// or a second after the last, the report of those never echoed and the mean round trip of
        /// the others. The stand-in has no serial link, so its serial delay and loss stay 0.
        /// </summary>
        private void Answer(int protoId, object msg)
        {
            if (protoId == ProtoDef.QueryInfoResult)
            {
                Send(ProtoDef.QueryInfoResult, new QueryRobotInfoResult { loader_version = 1, app_version = 2, deviceId = new byte[12] }, DeviceType.MAIN_CONTROLLER);
            }
            else if (protoId == ProtoDef.TestTimeDelayDownData && msg is TestTimeDelayDownData down)
            {
                lock (m_downSeen) m_downSeen.Add(down.seq);
                Send(ProtoDef.TestTimeDelayDownDataAck, down);
            }
            else if (protoId == ProtoDef.TestTimeDelayDownComplete && msg is TestTimeDelayDownData end)
            {
                List<uint> missed;
                lock (m_downSeen)
                {
                    missed = Enumerable.Range(1, (int)end.seq).Select(i => (uint)i).Where(i => !m_downSeen.Contains(i)).ToList();
                    m_downSeen.Clear();
                }
                Send(ProtoDef.TestTimeDelayDownRecord, new TestTimeDelayDownRecord { wifiLossCnt = LossCount(missed), wifiLossTab = LossTable(missed) });
            }
            else if (protoId == ProtoDef.TestTimeDelayUpStart && msg is TestTimeDelayUpStartAck start)
            {
                uint seq = 0;
                bool reported = false;
                int interval = Math.Max(1, (int)start.interval);
                lock (m_upEchoes) m_upEchoes.Clear();
                m_upTimer?.Dispose();
                m_upTimer = new Timer(_ =>
                {
                    if (++seq <= start.count)
                    {
                        Send(ProtoDef.TestTimeDelayUpData, new TestTimeDelayUpData { seq = seq, curTime = (uint)Environment.TickCount, data = new byte[368] });
                        return;
                    }
                    TestTimeDelayUpRecord report;
                    lock (m_upEchoes)
                    {
                        if (reported || m_upEchoes.Count < start.count && (seq - start.count) * interval < 1000) return;
                        reported = true;
                        var missed = Enumerable.Range(1, (int)start.count).Select(i => (uint)i).Where(i => !m_upEchoes.ContainsKey(i)).ToList();
                        report = new TestTimeDelayUpRecord { wifiLossCnt = LossCount(missed), wifiLossTab = LossTable(missed),
                            globalDelay = m_upEchoes.Count > 0 ? (uint)m_upEchoes.Values.Average(t => t) : 0 };
                    }
                    m_upTimer.Dispose();
                    Send(ProtoDef.TestTimeDelayUpRecord, report);
                }, null, 0, interval);
            }
            else if (protoId == ProtoDef.TestTimeDelayUpDataAck && msg is TestTimeDelayUpData echo)
            {
                lock (m_upEchoes) m_upEchoes[echo.seq] = (uint)Environment.TickCount - echo.curTime;
            }
        }

        private static byte LossCount(List<uint> missed)
        {
            return (byte)Math.Min(byte.MaxValue, missed.Count);
        }

        /// <summary>The first 187 missed sequence numbers, as the report's table holds them.</summary>
        private static ushort[] LossTable(List<uint> missed)
        {
            var tab = new ushort[187];
            for (int i = 0; i < Math.Min(tab.Length, missed.Count); i++) tab[i] = (ushort)missed[i];
            return tab;
        }

        public void Dispose()
        {
            m_timer.Dispose();
            m_upTimer?.Dispose();
            m_udp.Dispose();
        }
    }
}
