/*
 * Builds an outgoing client-protocol packet in a new unpooled buffer. The header carries the 0xF1
 * prefix, zero sender and receiver ids, the protoid and the payload length, and the marshalled
 * payload bytes follow it. A null event yields null.
 */
using DotNetty.Buffers;
using System;

public static class ProtoClientEncoder
{
    public static IByteBuffer Encode(SendProtoEvent ev)
    {
        if (ev == null) return null;
        IByteBuffer outbuffer=DotNetty.Buffers.Unpooled.Buffer();

        byte[] header = null;
        byte[] protodata= ProtoManager.StructToBytes(ev.proto);

        ProtoClientHeader proto = new ProtoClientHeader();
        proto.prefix = 0xF1;
        proto.receiver_id = 0;
        proto.sender_id = 0;
        proto.protoid = (UInt16)ev.protoid;
        // A null payload produces a header-only packet with datalen 0.
        if (protodata == null)
        {
            proto.datalen = 0;
        }
        else
        {
            proto.datalen = (UInt16)protodata.Length;
        }
        header = ProtoManager.StructToBytes(proto);

        if (header != null) outbuffer.WriteBytes(header);
        if (protodata != null) outbuffer.WriteBytes(protodata);
        return outbuffer;
    }

}
