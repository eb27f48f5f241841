// Stand-in peers of the referee server: the robot/device frame ("V3") as the server's own files
// define it (ProtoV3Header, ProtoManager, CRCCheck, RobotProtoIDConvertor, ProtoDef).
using System;
using System.Runtime.InteropServices;

namespace FieldPeers
{
    public static class V3Frame
    {
        /// <summary>A frame from the peer (type, id) carrying the message protoId of ProtoDef.</summary>
        public static byte[] Encode(byte type, byte id, int protoId, object payload, byte senderType = 1)
        {
            byte[] data = payload == null ? new byte[0] : ProtoManager.StructToBytes(payload);
            var h = new ProtoV3Header();
            h.flag = 0x5A;
            h.datalen = (ushort)data.Length;
            h.robot.type = type;
            h.robot.id = id;
            h.receiver.type = 0x80;
            h.sender.type = senderType;
            h.protoid = (ushort)RobotProtoIDConvertor.GetRobotCmdID(protoId);
            byte[] header = ProtoManager.StructToBytes(h);
            header[header.Length - 1] = CRCCheck.GetCRC8(header, 0, header.Length - 1);
            byte[] frame = new byte[header.Length + data.Length + 2];
            header.CopyTo(frame, 0);
            data.CopyTo(frame, header.Length);
            ushort crc = CRCCheck.GetCRC16(frame, 0, frame.Length - 2);
            frame[frame.Length - 2] = (byte)crc;
            frame[frame.Length - 1] = (byte)(crc >> 8);
            return frame;
        }

        /// <summary>The header and the payload of a frame whose checks hold, else null.</summary>
        public static object Decode(byte[] frame, out ProtoV3Header header, out int protoId)
        {
            header = null;
            protoId = 0;
            int hl = Marshal.SizeOf(typeof(ProtoV3Header));
            if (frame.Length < hl + 2 || frame[0] != 0x5A || CRCCheck.GetCRC8(frame, 0, hl - 1) != frame[hl - 1]) return null;
            header = (ProtoV3Header)ProtoManager.BytesToStruct(frame, 0, typeof(ProtoV3Header));
            int len = hl + header.datalen;
            if (frame.Length < len + 2 || CRCCheck.GetCRC16(frame, 0, len) != (ushort)(frame[len] | frame[len + 1] << 8)) return null;
            protoId = RobotProtoIDConvertor.GetProtoDefCmdID(header.protoid);
            Type type = ProtoDef.GetType(protoId);
            return type == null || header.datalen < Marshal.SizeOf(type) ? null : ProtoManager.BytesToStruct(frame, hl, type);
        }
    }
}
