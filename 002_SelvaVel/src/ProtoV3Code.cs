/*
 * Encodes and decodes the V3 frame. The frame is a header starting with 0x5A, then the payload,
 * then a little-endian CRC16. The header carries the length, sequence number, robot, receiver and
 * sender addresses, the protoid, and a CRC8 of the preceding header bytes in its last byte. The
 * CRC16 covers the header plus the payload. The encoder maps the user id to a robot type and id,
 * and the internal protoid to a robot command id. The decoder reverses both mappings, checks both
 * CRCs and marshals the payload.
 */
using DotNetty.Buffers;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// 用来传输官方协议
/// </summary>
public static class ProtoV3Encoder
{
    public static IByteBuffer Encode(SendProtoEvent ev)
    {
        if (ev == null) return null;
        IByteBuffer outbuffer = DotNetty.Buffers.Unpooled.Buffer();

        byte[] header = null;
        byte[] protodata = ProtoManager.StructToBytes(ev.proto);
        int headerlen = ProtoManager.GetV3HeaderLen();

        int protodatalen = 0;
        if (protodata != null)
        {
            protodatalen = protodata.Length;
        }

        ProtoV3Header proto = new ProtoV3Header();
        proto.flag = 0x5A;
        proto.datalen = (UInt16)(protodatalen);
        proto.seqnum = 0;
        // User ids of 100 and above are sent as robot type and id 0xFF.
        UserIDConvertor.GetRobotTypeAndID(ev.userid, ref proto.robot.type, ref proto.robot.id);
        proto.receiver.type = ev.module_type;
        proto.receiver.id = ev.module_id;
        proto.sender.type = 128;
        proto.sender.id = 0;
        proto.protoid = (UInt16)(RobotProtoIDConvertor.GetRobotCmdID(ev.protoid));
        proto.crc8 = 0;
        header = ProtoManager.StructToBytes(proto);
        // The header is marshalled with crc8 at 0, then its final byte is overwritten with the
        // CRC8 of all bytes before it. This relies on crc8 being the header's last field.
        header[headerlen - 1] = CRCCheck.GetCRC8(header, 0, headerlen - 1);
        // The frame's start is recorded so that the CRC16 covers only this frame's bytes.
        int startIndex = outbuffer.WriterIndex;

        if (header != null) outbuffer.WriteBytes(header);
        if (protodata != null) outbuffer.WriteBytes(protodata);
        // The CRC16 covers the header, including its CRC8, plus the payload, and is appended after
        // them.
        UInt16 checkSum = CRCCheck.GetCRC16(outbuffer.Array, outbuffer.ArrayOffset + startIndex, headerlen + protodatalen);
        outbuffer.WriteUnsignedShortLE(checkSum);

        return outbuffer;
    }
}

public static class ProtoV3Decoder
{
    public static RecvProtoEvent Decode(IByteBuffer input)
    {
        int headerlen = ProtoManager.GetV3HeaderLen();
        if (input.ReadableBytes < headerlen) return null;
        input.MarkReaderIndex();
        int startIndex = input.ReaderIndex;

        ProtoV3Header proto = (ProtoV3Header)ProtoManager.BytesToStruct(input.Array, input.ArrayOffset + startIndex, typeof(ProtoV3Header));
        // A wrong flag discards every buffered byte rather than scanning for the next 0x5A.
        if (proto.flag != 0x5A)
        {
            input.Clear();
            return null;
        }

        // The frame length is the header plus the payload plus the 2-byte CRC16; a datalen of 6
        // gives headerlen+8.
        int packagelen = headerlen + proto.datalen + 2;
        // The CRC8 needs only the header, so it is checked before the whole frame has arrived. On
        // failure, up to one frame's worth of the bytes present is skipped.
        if (proto.crc8 != CRCCheck.GetCRC8(input.Array, input.ArrayOffset + startIndex, headerlen - 1))
        {
            input.SkipBytes(Math.Min(packagelen, input.ReadableBytes));
            Shell.LogError("crc8 failed");
            return null;
        }

        // For an incomplete frame, the reader goes back to the mark so the next call rereads the
        // header.
        if (input.ReadableBytes < packagelen)
        {
            input.ResetReaderIndex();
            return null;
        }

        // The trailing CRC16 sits right after the payload. The reader index is then restored so
        // the later skips count from the frame start.
        input.ResetReaderIndex();
        input.SkipBytes(headerlen + proto.datalen);
        UInt16 checkSum = input.ReadUnsignedShortLE();
        input.ResetReaderIndex();
        if (checkSum != CRCCheck.GetCRC16(input.Array, input.ArrayOffset + startIndex, headerlen + proto.datalen))
        {
            input.SkipBytes(packagelen);
            Shell.LogError("crc16 failed");
            return null;
        }

        int userid = UserIDConvertor.GetRobotUserID(proto.robot.type, proto.robot.id);
        int protoid = RobotProtoIDConvertor.GetProtoDefCmdID(proto.protoid);
        // A command id with no internal mapping gives 0, and the frame is dropped without logging.
        if (protoid == 0)
        {
            input.SkipBytes(packagelen);
            return null;
        }

        object obj = null;
        var datatype = ProtoDef.GetType(protoid);
        if (datatype != null)
        {
            if (proto.datalen < Marshal.SizeOf(datatype))
            {
                input.SkipBytes(packagelen);
                Shell.LogError("datalen mismatch");
                return null;
            }
            // The payload starts right after the header.
            obj = ProtoManager.BytesToStruct(input.Array, input.ArrayOffset + startIndex + headerlen, datatype);
        }

        // Consumes the whole frame, including the CRC16.
        input.SkipBytes(packagelen);

        RecvProtoEvent ev = new RecvProtoEvent(protoid, userid);
        ev.header = proto;
        ev.proto = obj;
        return ev;
    }
}
