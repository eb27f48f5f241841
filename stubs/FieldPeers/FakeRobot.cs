// Stand-in peers of the referee server: a robot's main controller. It logs in, keeps its session
// with a status every 200 ms and sends what it is told; what the server sends it is reported.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace FieldPeers
{
    public sealed class FakeRobot : IDisposable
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
        private readonly Timer m_timer;

        /// <summary>
        /// Robot id N listens on 127.0.0.N:60000, the reply port of every robot, unless another
        /// loopback address is given.
        /// </summary>
        public FakeRobot(int id, uint cpuId = 0, string address = null)
        {
            Id = id;
            byte type = 0, rid = 0;
            UserIDConvertor.GetRobotTypeAndID(id, ref type, ref rid);
            Type = type;
            CpuId = cpuId != 0 ? cpuId : (uint)(0x10000 + id);
            Status.rssi = 100;
            Status.hwID = CpuId;
            m_udp = new UdpClient(new IPEndPoint(IPAddress.Parse(address ?? "127.0.0." + id), 60000));
            Task.Run(Receive);
            m_timer = new Timer(_ => { if (SendStatus) Send(ProtoDef.RobotStatusReq, new pkg_robot_status_t { status = Status }); }, null, 200, 200);
        }

        public void Send(int protoId, object payload)
        {
            byte[] frame = V3Frame.Encode(Type, (byte)Id, protoId, payload);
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
                if (header != null) Received?.Invoke(protoId, msg);
            }
        }

        public void Dispose()
        {
            m_timer.Dispose();
            m_udp.Dispose();
        }
    }
}
