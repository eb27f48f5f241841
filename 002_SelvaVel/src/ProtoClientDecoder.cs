/*
 * Decodes one client-protocol packet from a DotNetty buffer. It first discards bytes up to the
 * next 0xF1 prefix to resynchronise, and then reads the fixed header in place. It returns null
 * until the header and the full payload it announces are readable. Once the packet is complete, it
 * maps protoid to a struct type, marshals the payload into that type, and consumes the whole
 * packet.
 */
using DotNetty.Buffers;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// 用来传输自定义协议包
/// </summary>
public static class ProtoClientDecoder
{
    public static RecvProtoEvent Decode(IByteBuffer input)
    {
        int headerLen = ProtoManager.GetPCHeaderLen();
        if (input.ReadableBytes < headerLen) return null;
        input.MarkReaderIndex();
        // Bytes before the first 0xF1 are skipped for good. If there is no 0xF1 at all, every
        // readable byte is dropped.
        ReloacateHeader(ref input);
        if (input.ReadableBytes < headerLen) return null;

        input.MarkReaderIndex();
        ProtoClientHeader proto = (ProtoClientHeader)ProtoManager.BytesToStruct(input.Array, input.ArrayOffset + input.ReaderIndex, typeof(ProtoClientHeader));
        // Example: a header announcing datalen 10 needs headerLen+10 readable bytes; otherwise
        // null is returned and the header is left unread.
        if (input.ReadableBytes < headerLen + proto.datalen)
        {
            return null;
        }

        object obj = null;
        var datatype = ProtoDef.GetType(proto.protoid);
        // An unknown protoid still yields an event, with a null proto, and the packet is consumed.
        if (datatype == null)
        {
            obj = null;
        }
        else
        {
            // A payload shorter than the mapped struct would be read past its end, so the packet
            // is dropped instead.
            if (proto.datalen < Marshal.SizeOf(datatype))
            {
                input.SkipBytes(headerLen + proto.datalen);
                Shell.LogError("datalen mismatch");
                return null;
            }
            obj = ProtoManager.BytesToStruct(input.Array, input.ArrayOffset + input.ReaderIndex + headerLen, datatype);
        }

        input.SkipBytes(headerLen + proto.datalen);

        RecvProtoEvent ev = new RecvProtoEvent(proto.protoid, proto.sender_id);
        ev.header = proto;
        ev.proto = obj;
        return ev;
    }

    /// <summary>
    /// Scans the backing array from the reader index for 0xF1, skips to it, and returns true. If no
    /// 0xF1 is found, it skips everything and returns false.
    /// </summary>
    static private bool ReloacateHeader(ref IByteBuffer input)
    {
        int index = input.ReaderIndex;
        int bytecount = input.ReadableBytes;
        for (int i = 0; i < bytecount; i++)
        {
            if (input.Array[input.ArrayOffset + index + i] == 0xF1)
            {
                input.SkipBytes(i);
                return true; ;
            }
        }

        input.SkipBytes(bytecount);
        return false;
    }
}
