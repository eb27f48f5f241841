/*
 * Builds one V3 query frame. It is a header with fixed addressing (flag 0x5a, sequence 0, robot
 * and receiver 0xff, sender type 0x80 id 0) and the protocol id mapped to a robot command id, then
 * the payload, then a little-endian CRC16.
 */
using DotNetty.Buffers;

public static class ProtoV3QueryEncoder
{
    public static IByteBuffer Encode(SendProtoEvent ev)
    {
        if (ev == null)
            return null;

        IByteBuffer buffer = Unpooled.Buffer();

        byte[] headerBytes = null;
        byte[] structBytes = ProtoManager.StructToBytes(ev.proto);

		int headerSize = ProtoManager.GetV3HeaderLen();
		int dataSize = 0;
		if(structBytes != null)
		{
			dataSize = structBytes.Length;
		}
		
        ProtoV3Header header = new ProtoV3Header();

		header.flag = 0x5a;
		// The length is cast to ushort, so a payload over 65535 bytes wraps.
		header.datalen = (ushort)dataSize;
		header.seqnum = 0;
		header.robot.type = 0xff;
		header.robot.id = 0xff;
		header.receiver.type = 0xff;
		header.receiver.id = 0xff;
		header.sender.type = 0x80;
		header.sender.id = 0;
        header.protoid = (ushort)RobotProtoIDConvertor.GetRobotCmdID(ev.protoid);
		header.crc8 = 0;

        headerBytes = ProtoManager.StructToBytes(header);
        // The last header byte is overwritten with a CRC8 over the bytes before it, which relies
        // on crc8 being the header's final field.
        headerBytes[headerSize - 1] = CRCCheck.GetCRC8(headerBytes, 0, headerSize - 1);


        // The start index is saved so the CRC16 covers exactly the header plus payload just
        // written.
        int writerIndex = buffer.WriterIndex;
        if(headerBytes !=null)
            buffer.WriteBytes(headerBytes);
        if(structBytes !=null)
            buffer.WriteBytes(structBytes);
		ushort crc16 = CRCCheck.GetCRC16(buffer.Array, buffer.ArrayOffset + writerIndex, headerSize + dataSize);
		buffer.WriteUnsignedShortLE(crc16);
	    return buffer;
    }
}
