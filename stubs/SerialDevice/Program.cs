// Stand-in for the robot-side serial device of the client: it reads the other end of the serial
// link (a pseudo-terminal whose first end the client opens as COMn) and prints each frame it gets,
// with its checks: `SerialDevice PATH`.
using System;
using System.IO;
using System.Runtime.InteropServices;

public static class Program
{
    public static void Main(string[] args)
    {
        using var port = new FileStream(args[0], FileMode.Open, FileAccess.Read);
        int headerLen = Marshal.SizeOf(typeof(CommonHeader_V1));
        int prefixLen = Marshal.SizeOf(typeof(Data_Body_Prefix));
        byte[] buf = new byte[4096];
        int have = 0, n;
        Console.WriteLine("listening on " + args[0]);
        while ((n = port.Read(buf, have, buf.Length - have)) > 0)
        {
            have += n;
            int pos = 0;
            while (have - pos >= headerLen)
            {
                if (buf[pos] != 0x5A) { pos++; continue; }
                int total = headerLen + buf[pos + 1] + 2;
                if (have - pos < total) break;
                bool crc8 = CRCCheck.GetCRC8(buf, pos, headerLen - 1) == buf[pos + headerLen - 1];
                bool crc16 = CRCCheck.GetCRC16(buf, pos, total - 2) == (ushort)(buf[pos + total - 2] | buf[pos + total - 1] << 8);
                ushort cmd = BitConverter.ToUInt16(buf, pos + headerLen);
                int body = pos + headerLen + prefixLen;    // Input_Device_Status
                Console.WriteLine("frame cmd=0x{0:X4} mouse=({1},{2}) left={3} right={4} keys=0x{5:X4} crc8 {6} crc16 {7}",
                    cmd, BitConverter.ToInt16(buf, body), BitConverter.ToInt16(buf, body + 2), buf[body + 4], buf[body + 5],
                    BitConverter.ToUInt16(buf, body + 6), crc8 ? "ok" : "bad", crc16 ? "ok" : "bad");
                pos += total;
            }
            Array.Copy(buf, pos, buf, 0, have - pos);
            have -= pos;
        }
    }
}
