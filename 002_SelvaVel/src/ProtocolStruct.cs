/*
 * Defines login result codes and the fixed binary layouts of messages exchanged with robots and
 * student machines. Every layout is sequential with Pack = 1, so marshalling writes fields in
 * declaration order with no padding; reordering or retyping a field changes the byte format.
 * system_status_t stores twenty-two 4-bit values, two per byte, in eleven private bytes, and
 * exposes each as a byte property that reads and writes through ProtoManager's bit helpers.
 */
using System.Runtime.InteropServices;

public class RobotLoginResult
{
	public const int LOGIN_OK = 0;
	public const int LOGIN_ALREADY_EXISTS = 1;
	public const int LOGIN_PERMISSION_DENIED = 2;
}

//登陆请求
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class RobotLoginReq
{
    /// <summary>
    /// Eight bytes on the wire: the identifier, then the version, each a 4-byte uint.
    /// </summary>
    public uint robotIdentifier;
    public uint robot_version;
}

//登陆回应
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class RobotLoginAck
{
    public uint result;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct system_status_t
{
		/// <summary>
		/// Each of these bytes backs two properties below; the innerWeak names match the first
		/// property of their pair, so innerWeak2 holds weak2 and weak3.
		/// </summary>
		byte	innerData1;
		byte	innerData2;
		byte	innerData3;
		byte	innerData4 ;
		byte	innerData5 ;
		byte	innerData6;
        byte innerWeak0;
        byte innerWeak2;
        byte innerWeak4;
        byte innerWeak6;
        byte innerWeak8;

        /// <summary>
        /// Marshals as exactly three bytes after the eleven data bytes, for fourteen bytes in all;
        /// in a default struct value this array field is null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		byte[] reserved;

		/// <summary>
		/// Every property passes its backing byte, a position of 0 or 4 and a width of 4, so the
		/// two properties sharing a byte each use their own half. Because this is a struct, a
		/// setter changes only the variable it is called on, so a copy taken from a collection must
		/// be stored back afterwards.
		/// </summary>
		public byte   wifi               {get{ return ProtoManager.GetBitValue(innerData1,0,4); }set{ ProtoManager.SetBitValue(ref innerData1,value,0,4); }}
		public byte   rfid0              {get{ return ProtoManager.GetBitValue(innerData1,4,4); }set{ ProtoManager.SetBitValue(ref innerData1, value, 4, 4); }}
        public byte rfid1 { get { return ProtoManager.GetBitValue(innerData2, 0, 4); } set { ProtoManager.SetBitValue(ref innerData2, value, 0, 4); } }
        public byte camera              { get{ return ProtoManager.GetBitValue(innerData2, 4,4); }set{ ProtoManager.SetBitValue(ref innerData2, value, 4 ,4); }}
        public byte   blood0 { get{ return ProtoManager.GetBitValue(innerData3,0,4); }set{ ProtoManager.SetBitValue(ref innerData3,value,0,4); }}
        public byte blood1 { get { return ProtoManager.GetBitValue(innerData3, 4, 4); } set { ProtoManager.SetBitValue(ref innerData3, value, 4, 4); } }
        public byte   blood2 {get{ return ProtoManager.GetBitValue(innerData4,0,4); }set{ ProtoManager.SetBitValue(ref innerData4, value, 0, 4); }}
        public byte blood3 { get { return ProtoManager.GetBitValue(innerData4, 4, 4); } set { ProtoManager.SetBitValue(ref innerData4, value, 4, 4); } }
        public byte shooterDetect0 { get { return ProtoManager.GetBitValue(innerData5, 0, 4); } set { ProtoManager.SetBitValue(ref innerData5, value, 0, 4); } }
        public byte shooterDetect1 { get { return ProtoManager.GetBitValue(innerData5, 4, 4); } set { ProtoManager.SetBitValue(ref innerData5, value, 4, 4); } }
        public byte shooterDetect2 { get { return ProtoManager.GetBitValue(innerData6, 0, 4); } set { ProtoManager.SetBitValue(ref innerData6, value, 0, 4); } }
        public byte uwb {get { return ProtoManager.GetBitValue(innerData6,4,4); }set { ProtoManager.SetBitValue(ref innerData6, value, 4, 4); }}

        public byte weak0 {get { return ProtoManager.GetBitValue(innerWeak0, 0, 4); } set { ProtoManager.SetBitValue(ref innerWeak0, value, 0, 4); } }
        public byte weak1 { get { return ProtoManager.GetBitValue(innerWeak0, 4, 4); } set { ProtoManager.SetBitValue(ref innerWeak0, value, 4, 4); } }
        public byte weak2 { get { return ProtoManager.GetBitValue(innerWeak2, 0, 4); } set { ProtoManager.SetBitValue(ref innerWeak2, value, 0, 4); } }
        public byte weak3 { get { return ProtoManager.GetBitValue(innerWeak2, 4, 4); } set { ProtoManager.SetBitValue(ref innerWeak2, value, 4, 4); } }
        public byte weak4 { get { return ProtoManager.GetBitValue(innerWeak4, 0, 4); } set { ProtoManager.SetBitValue(ref innerWeak4, value, 0, 4); } }
        public byte weak5 { get { return ProtoManager.GetBitValue(innerWeak4, 4, 4); } set { ProtoManager.SetBitValue(ref innerWeak4, value, 4, 4); } }
        public byte weak6 { get { return ProtoManager.GetBitValue(innerWeak6, 0, 4); } set { ProtoManager.SetBitValue(ref innerWeak6, value, 0, 4); } }
        public byte weak7 { get { return ProtoManager.GetBitValue(innerWeak6, 4, 4); } set { ProtoManager.SetBitValue(ref innerWeak6, value, 4, 4); } }
        public byte weak8 { get { return ProtoManager.GetBitValue(innerWeak8, 0, 4); } set { ProtoManager.SetBitValue(ref innerWeak8, value, 0, 4); } }
        public byte weak9 { get { return ProtoManager.GetBitValue(innerWeak8, 4, 4); } set { ProtoManager.SetBitValue(ref innerWeak8, value, 4, 4); } }
}

// ------------------------------- 学生机数据交互协议 --------------------------- //

/// <summary>
/// 学生机自定义数据
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class student_custom
{
    /// <summary>
    /// Thirteen bytes on the wire: three 4-byte floats followed by one byte.
    /// </summary>
    public float data_0;
    public float data_1;
    public float data_2;
    public byte mask;
}
