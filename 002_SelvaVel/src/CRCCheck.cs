/// <summary>
/// The frame checks of the robot links: CRC-8/MAXIM over the header and CRC-16/MCRF4XX over the
/// whole frame. The server, the client's serial link and their peers compute them here.
/// </summary>
public static class CRCCheck
{
    public static byte GetCRC8(byte[] buf, int len)
    {
        return GetCRC8(buf, 0, len);
    }

    public static byte GetCRC8(byte[] buf, int offset, int length)
    {
        byte crc = 0;
        for (int i = offset; i < offset + length; i++)
        {
            crc ^= buf[i];
            for (int bit = 0; bit < 8; bit++)
            {
                crc = (crc & 1) != 0 ? (byte)((crc >> 1) ^ 0x8C) : (byte)(crc >> 1);
            }
        }
        return crc;
    }

    public static ushort GetCRC16(byte[] buf, int len)
    {
        return GetCRC16(buf, 0, len);
    }

    public static ushort GetCRC16(byte[] buf, int offset, int length)
    {
        ushort crc = 0xFFFF;
        for (int i = offset; i < offset + length; i++)
        {
            crc ^= buf[i];
            for (int bit = 0; bit < 8; bit++)
            {
                crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0x8408) : (ushort)(crc >> 1);
            }
        }
        return crc;
    }
}
