// Stand-in peers of the referee server: a client PC (the referee's ServerUI, a player PC) on the
// TCP link, with the client frame of the server's own files (ProtoClientHeader, ProtoDef). It
// logs in, sends GM commands and reports every message the server sends it.
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace FieldPeers
{
    public sealed class FakeClient : IDisposable
    {
        public readonly int UserId;
        /// <summary>Called with each message the server sends (ProtoDef id, payload).</summary>
        public event Action<int, object> Received;
        public event Action Closed;

        private readonly TcpClient m_tcp;
        private readonly NetworkStream m_stream;

        public FakeClient(int userId, int port = 15862)
        {
            UserId = userId;
            m_tcp = new TcpClient { NoDelay = true };
            m_tcp.Connect("127.0.0.1", port);
            m_stream = m_tcp.GetStream();
            Task.Run(Receive);
        }

        public static byte[] Frame(int senderId, int protoId, object payload)
        {
            byte[] data = ProtoManager.StructToBytes(payload);
            var h = new ProtoClientHeader { prefix = 0xF1, sender_id = (byte)senderId, protoid = (ushort)protoId, datalen = (ushort)data.Length };
            byte[] header = ProtoManager.StructToBytes(h);
            byte[] frame = new byte[header.Length + data.Length];
            header.CopyTo(frame, 0);
            data.CopyTo(frame, header.Length);
            return frame;
        }

        public void Send(int protoId, object payload)
        {
            byte[] frame = Frame(UserId, protoId, payload);
            lock (m_stream) m_stream.Write(frame, 0, frame.Length);
        }

        public void Login(string name)
        {
            var req = new ClientLoginReq { client_name = new byte[16], client_version = 1, user_id = (byte)UserId };
            Encoding.UTF8.GetBytes(name, 0, Math.Min(name.Length, 16), req.client_name, 0);
            Send(ProtoDef.LoginClientReq, req);
        }

        /// <summary>A GM command, NUL-padded to the 128 bytes of GameMangerCommand.</summary>
        public void Gm(string command)
        {
            var cmd = new GameMangerCommand { cmd = new byte[128] };
            byte[] text = Encoding.UTF8.GetBytes(command);
            Array.Copy(text, cmd.cmd, Math.Min(text.Length, 127));
            Send(ProtoDef.GMCommand, cmd);
        }

        /// <summary>Reads frames across and within reads: 0xF1, 7-byte header, payload.</summary>
        private async Task Receive()
        {
            byte[] buf = new byte[1 << 16];
            int have = 0;
            int hl = Marshal.SizeOf(typeof(ProtoClientHeader));
            try
            {
                while (true)
                {
                    int n = await m_stream.ReadAsync(buf, have, buf.Length - have);
                    if (n <= 0) break;
                    have += n;
                    int pos = 0;
                    while (have - pos >= hl)
                    {
                        if (buf[pos] != 0xF1) { pos++; continue; }
                        var h = (ProtoClientHeader)ProtoManager.BytesToStruct(buf, pos, typeof(ProtoClientHeader));
                        if (have - pos < hl + h.datalen) break;
                        Type t = ProtoDef.GetType(h.protoid);
                        // Unlike NetThread, which drops a frame whose proto id has no type or
                        // whose payload is shorter than that type, this still reports it to
                        // Received, with a null payload.
                        object msg = t != null && h.datalen >= Marshal.SizeOf(t) ? ProtoManager.BytesToStruct(buf, pos + hl, t) : null;
                        Received?.Invoke(h.protoid, msg);
                        pos += hl + h.datalen;
                    }
                    Array.Copy(buf, pos, buf, 0, have - pos);
                    have -= pos;
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException) { }
            Closed?.Invoke();
        }

        /// <summary>
        /// Unlike NetThread's close, which keeps its reader from posting a disconnect, disposing
        /// here still ends Receive and raises Closed.
        /// </summary>
        public void Dispose()
        {
            m_tcp.Dispose();
        }
    }
}
