/// <summary>
/// Maps internal user ids to the robot type and id pairs used in V3 headers, and back again. A
/// 100-slot static table holds the known users. Slots 1–8 and 11–18 are team robots whose id equals
/// the user id. Slots 21–31 are environment entries with types 48–53. GetRobotTypeAndID looks a
/// user up in the table, while GetRobotUserID computes the reverse mapping arithmetically.
/// </summary>
public class UserDef
{
    public int userid;
    public byte type;
    public byte id;
    public UserDef(int _userid, byte _type, byte _id)
    {
        userid = _userid;
        type = _type;
        id = _id;
    }
}

public static class UserIDConvertor
{
    /// <summary>
    /// Indices without an entry stay null.
    /// </summary>
    static UserDef[] m_arr;

    static UserIDConvertor()
    {
        m_arr = new UserDef[100];
        //RED
        m_arr[1] = new UserDef(1, 1, 1);
        m_arr[2] = new UserDef(2, 2, 2);
        m_arr[3] = new UserDef(3, 3, 3);
        m_arr[4] = new UserDef(4, 1, 4);
        m_arr[5] = new UserDef(5, 1, 5);
        m_arr[6] = new UserDef(6, 5, 6);
        m_arr[7] = new UserDef(7, 4, 7);
        m_arr[8] = new UserDef(8, 128, 8);
        //BLUE
        m_arr[11] = new UserDef(11, 1, 11);
        m_arr[12] = new UserDef(12, 2, 12);
        m_arr[13] = new UserDef(13, 3, 13);
        m_arr[14] = new UserDef(14, 1, 14);
        m_arr[15] = new UserDef(15, 1, 15);
        m_arr[16] = new UserDef(16, 5, 16);
        m_arr[17] = new UserDef(17, 4, 17);
        m_arr[18] = new UserDef(18, 128, 18);
        //ENV
        m_arr[21] = new UserDef(21, 48, 0);
        m_arr[22] = new UserDef(22, 49, 1);
        m_arr[23] = new UserDef(23, 49, 2);
        m_arr[24] = new UserDef(24, 50, 1);
        m_arr[25] = new UserDef(25, 50, 2);
        m_arr[26] = new UserDef(26, 51, 1);
        m_arr[27] = new UserDef(27, 51, 2);
        m_arr[28] = new UserDef(28, 52, 1);
        m_arr[29] = new UserDef(29, 52, 2);
        m_arr[30] = new UserDef(30, 53, 1);
        m_arr[31] = new UserDef(31, 53, 2);

    }

    public static void SetRobotType(int _userid, int _type)
    {
        // Only user ids 0..20 may be overwritten. The robot id is set equal to the user id, and
        // only the type changes.
        if (_userid < 0 || _userid > 20) return;
        m_arr[_userid] = new UserDef(_userid, (byte)_type, (byte)_userid);
    }

    public static void GetRobotTypeAndID(int _userid,ref byte _type,ref byte _id)
    {
        // User ids of 100 and above map to type 0xFF and id 0xFF.
        if(_userid < 100)
        {
            _type = m_arr[_userid].type;
            _id = m_arr[_userid].id;
        }
        else
        {
            _type = 0xFF;
            _id = 0xFF;
        }
    }

    public static int GetRobotID(int _userid)
    {
        return m_arr[_userid].id;
    }

    public static int GetRobotUserID(byte _type,byte _id)
    {
        switch(_type)
        {
            case 1:     
            case 2:
            case 3:
            case 4:
            case 5:
            case 254:
            case 128:
                // For robot types, the user id is the robot id itself when it is 1..19, and 0
                // otherwise.
                if (_id > 0 && _id < 20) return _id;
                return 0;
            default:
                break;
        }

        switch (_type)
        {
            case 48:
                return 21;
            case 49:
                // Example: type 49 with id 2 gives 22+2-1 = 23, which matches table slot 23.
                return 22+_id-1;
            case 50:
                return 24 + _id - 1;
            case 51:
                return 26 + _id - 1;
            case 52:
                return 28 + _id - 1;
            case 53:
                return 30 + _id - 1;
        }

        // Unknown types give user id 0.
        return 0;
    }
}
