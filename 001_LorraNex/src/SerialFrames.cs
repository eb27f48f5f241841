using System.Runtime.InteropServices;

/// <summary>
/// Header of a frame on the serial link to the robot: flag 0x5A, the length of prefix and payload,
/// the protocol version, and a CRC8 over the bytes before it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CommonHeader_V1
{
    public byte hdr_flag;
    public byte length;
    public byte protocol_version;
    public byte crc8;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct Data_Body_Prefix
{
    public ushort cmd_id;
    public ushort sequence_number;
}

/// <summary>
/// Keyboard and mouse as RobotInput samples them: mouse movement, buttons (1 = down) and one bit
/// per key.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct Input_Device_Status
{
    public short mouse_x;
    public short mouse_y;
    public byte left_button_down;
    public byte right_button_down;
    public ushort keyboard_value;
}
