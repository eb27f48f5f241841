using System.Runtime.InteropServices;

/// <summary>
/// Pack = 1 removes padding, so the fields marshal in declaration order to 7 bytes: 1+1+1+2+2.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ProtoClientHeader
{
    public byte prefix;
    public byte receiver_id;
    public byte sender_id;
    public ushort protoid;

	public ushort datalen=0; 
}

/// <summary>
/// Also packed without padding, so the field order is the byte order of the marshaled layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ProtoV3Header
{
    public byte flag = 0x00;
    public ushort datalen=0; 
    public ushort seqnum;   //protocol serial number;
    public robot_property_t robot;	//robot identification code;
    public module_propert_t receiver; //Protocl's receiver identification code;
    public module_propert_t sender;//Protocl's sender identification code;
    public ushort protoid;
    public byte crc8;
}
