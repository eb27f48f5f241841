// Stand-in peers of the referee server, as a console program: `FieldPeers 1 2 11 22 26` plays
// robots 1, 2 and 11 (logged in and kept alive) and the devices 22 (red rune controller) and 26
// (red supply station), and sends what the typed lines say; `ui` among the arguments also logs in
// the referee's ServerUI (client 60), which sends the typed GM commands. A robot id given again
// (`1 1`) is a second robot of that id, named 1' in the typed lines: it logs in from 127.0.1.N with
// another CPU id, raising the id conflict, and sends no status until `alive 1'`. Every message the
// server sends them is printed (the periodic syncs only when they change).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace FieldPeers
{
    public static class Program
    {
        private static readonly Dictionary<string, FieldPeer> s_robots = new Dictionary<string, FieldPeer>();
        private static readonly Dictionary<string, string> s_lastSync = new Dictionary<string, string>();
        private static FakeClient s_ui;
        private static readonly HashSet<int> s_periodic = new HashSet<int> { ProtoDef.RobotDataSyncAck, ProtoDef.ServerSyncAck,
            ProtoDef.TeamNameAndLogoAck, ProtoDef.RuneSyncAck, ProtoDef.MagazineSyncAck, ProtoDef.FirePointSyncAck, ProtoDef.BaseRobotDevSyncAck, ProtoDef.TimeCountAck, ProtoDef.BigAttackBuffAck, ProtoDef.MagazineAck };

        public static void Main(string[] args)
        {
            foreach (string a in args)
            {
                if (a == "ui")
                {
                    s_ui = new FakeClient(UserID.ServerUI);
                    s_ui.Received += (id, msg) => Print("client " + UserID.ServerUI, id, msg);
                    s_ui.Login("ServerUI");
                    continue;
                }
                int n = int.Parse(a);
                string name = s_robots.ContainsKey(a) ? a + "'" : a;
                var robot = name == a ? new FieldPeer(n) : new FieldPeer(n, (uint)(0x20000 + n), "127.0.1." + n) { SendStatus = false };
                robot.Received += (id, msg) => Print("robot " + name, id, msg);
                s_robots[name] = robot;
                if (robot.Id <= 20) robot.Login();
            }
            Console.WriteLine("robots " + string.Join(" ", s_robots.Keys) + "; commands: hit ID TYPE ARMOR [SPEED] | fire ID BULLETTYPE SPEED [FREQ] | rfid ID TYPE EFFECT DATA0 [OFFICIAL] | order ID TYPE BUFFID | login ID | silent ID | alive ID | base ID STATUS | heartbeat ID | runehit ID | runeround ID ROUND [BEHIT] | runecard ID RUNE | status ID FIELD VALUE | bullets ID N | magstatus ID PRI SUB | custom ID D1 D2 D3 MASK | configtab ID | techdata ID TEXT | gm COMMAND | quit");
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                try { Console.WriteLine(Do(line.Split(' ', StringSplitOptions.RemoveEmptyEntries))); }
                catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException || e is KeyNotFoundException) { Console.WriteLine("cannot: " + line); }
            }
            foreach (FieldPeer r in s_robots.Values) r.Dispose();
        }

        private static string Do(string[] w)
        {
            if (w.Length == 0) return "";
            if (w[0] == "gm")
            {
                s_ui.Gm(string.Join(" ", w, 1, w.Length - 1));
                return "sent";
            }
            FieldPeer r = s_robots[w[1]];
            switch (w[0])
            {
                case "hit": r.Hit(byte.Parse(w[2]), byte.Parse(w[3]), w.Length > 4 ? ushort.Parse(w[4]) : (ushort)25); break;
                case "fire": r.Fire(byte.Parse(w[2]), Float(w[3]), w.Length > 4 ? Float(w[4]) : 1f); break;
                case "rfid":
                    var card = new RobotRfidData { type = byte.Parse(w[2]), effect = byte.Parse(w[3]), ifOffocoal = w.Length > 5 ? byte.Parse(w[5]) : (byte)1, data = new byte[5] };
                    card.data[0] = byte.Parse(w[4]);
                    r.Send(ProtoDef.RfidReq, card);
                    break;
                case "order": r.Send(ProtoDef.OrderServerReq, new order_server_event_t { orderServerType = byte.Parse(w[2]), buffid = byte.Parse(w[3]) }); break;
                case "login": r.Login(); break;
                case "silent": r.SendStatus = false; break;
                case "base": r.Send(ProtoDef.BaseRobotDevReq, new baseShellStatus { base_status = byte.Parse(w[2]) }, DeviceType.BASEROBOT_MODULE); break;
                case "heartbeat": r.Send(ProtoDef.BigAttackHeartBeat, new HeartBeat()); break;
                case "runeround": r.Send(ProtoDef.BigAttackBuffReq, new tMainBuffUpLinkData { round = byte.Parse(w[2]), beHit = w.Length > 3 ? byte.Parse(w[3]) : (byte)0 }); break;
                case "custom": r.Send(ProtoDef.CustomDataReq, new student_custom { data_0 = Float(w[2]), data_1 = Float(w[3]), data_2 = Float(w[4]), mask = byte.Parse(w[5]) }); break;
                case "configtab": r.Send(ProtoDef.ConfigTabReq, null); break;
                case "techdata": r.Send(ProtoDef.TechRobotDeviceUploadReq, new TechDeviceToServer_t { userData = System.Text.Encoding.UTF8.GetBytes(w[2].PadRight(64, '\0')) }); break;
                case "runehit": r.Send(ProtoDef.BigAttackBuffHitReq, new AttackRuneHitReq { attackRuneID = (byte)r.Id }); break;
                case "runecard": r.Send(ProtoDef.RobotOnBigAttackBuffRFIDReq, new tRobotOnAttackRuneRFID { AttackBuffID = byte.Parse(w[2]) }); break;
                case "bullets": r.Send(ProtoDef.MagazineReq, new tMagazineUpLinkData { bullets = ushort.Parse(w[2]) }); break;
                case "magstatus": r.Send(ProtoDef.MagazineStatusReq, new tMagazineUpStatus { priManazineStatus = ushort.Parse(w[2]), subManazineStatus = ushort.Parse(w[3]) }); break;
                case "alive": r.SendStatus = true; break;
                case "status":
                    object status = r.Status;
                    SetStatus(status, w[2].Split('.'), w[3]);
                    r.Status = (robot_status_t)status;
                    break;
                default: return "unknown command " + w[0];
            }
            return "sent";
        }

        /// <summary>
        /// Sets the member that path names (rssi, chassisPower, status.weak0, gps.x …) inside the
        /// boxed struct, and the structs on the way to it.
        /// </summary>
        private static void SetStatus(object box, string[] path, string value)
        {
            FieldInfo f = box.GetType().GetField(path[0]);
            PropertyInfo p = f == null ? box.GetType().GetProperty(path[0]) : null;
            if (f == null && p == null) throw new KeyNotFoundException(path[0]);
            object v = f != null ? f.GetValue(box) : p.GetValue(box);
            if (path.Length > 1) SetStatus(v, path.Skip(1).ToArray(), value);
            else v = Convert.ChangeType(value, v.GetType(), CultureInfo.InvariantCulture);
            if (f != null) f.SetValue(box, v); else p.SetValue(box, v);
        }

        private static float Float(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        private static void Print(string who, int protoId, object msg)
        {
            string name = typeof(ProtoDef).GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.FieldType == typeof(int) && !f.IsLiteral && (int)f.GetValue(null) == protoId)?.Name ?? protoId.ToString();
            string text = Describe(msg);
            if (msg is ServerSync sync)
                text = "{leftTime=" + (int)sync.leftTime + " robots=[" + string.Join(" ", sync.robotsSyncData.Select(d => "{curhp=" + d.curhp
                    + " buffs=[" + string.Join(" ", d.buffSlot.buffArray.Where(b => b.buffId != 0).Select(b => b.buffId + "/" + (int)b.cdTime))
                    + "] custom=[" + Describe(d.coustomData1) + " " + Describe(d.coustomData2) + " " + Describe(d.coustomData3) + " mask=" + d.mask + "]}")) + "]}";
            if (s_periodic.Contains(protoId))
            {
                lock (s_lastSync)
                {
                    string key = who + protoId;
                    if (s_lastSync.TryGetValue(key, out string last) && last == text) return;
                    s_lastSync[key] = text;
                }
            }
            Console.WriteLine(who + " <- " + name + " " + text);
        }

        /// <summary>The public fields and properties of a message, nested ones in braces.</summary>
        public static string Describe(object o)
        {
            if (o == null) return "{}";
            Type t = o.GetType();
            if (t.IsPrimitive || o is string || t.IsEnum) return Convert.ToString(o, CultureInfo.InvariantCulture);
            if (o is Array a) return "[" + string.Join(" ", a.Cast<object>().Take(16).Select(Describe)) + "]";
            var parts = t.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Describe(f.GetValue(o)))
                .Concat(t.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0).Select(p => p.Name + "=" + Describe(p.GetValue(o))));
            return "{" + string.Join(" ", parts) + "}";
        }
    }
}
