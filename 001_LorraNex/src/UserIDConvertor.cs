/// <summary>
/// Converts between integer user IDs and (type, id) byte pairs. A static 100-slot table, looked up
/// by user ID, holds a UserDef for robots 1–8 and 11–18 and for field elements 21–31.
/// GetRobotUserID works out the reverse mapping arithmetically, without the table. SetRobotType can
/// overwrite robot slots 0–20 at run time.
/// </summary>
public class UserDef
{
    public int userid;  //用户ID
    public byte type; //类型
    public byte id;      //ID

    public UserDef(int _userid, byte _type, byte _id)
    {
        userid = _userid;
        type = _type;
        id = _id;
    }
}

public static class UserIDConvertor
{
    private static UserDef[] m_arr;

    static UserIDConvertor()
    {
        // Slots with no entry, such as 0, 9, 10, 19, 20 and everything from 32 up, stay null
        // unless SetRobotType fills them. Looking one up with GetRobotTypeAndID or GetRobotID
        // throws a NullReferenceException, and a negative ID throws an IndexOutOfRangeException.
        m_arr = new UserDef[100];
        m_arr[1] = new UserDef(1, 1, 1);
        m_arr[2] = new UserDef(2, 2, 2);
        m_arr[3] = new UserDef(3, 3, 3);
        m_arr[4] = new UserDef(4, 1, 4);
        m_arr[5] = new UserDef(5, 1, 5);
        m_arr[6] = new UserDef(6, 5, 6);
        m_arr[7] = new UserDef(7, 4, 7);
        m_arr[8] = new UserDef(8, 128, 8);

        m_arr[11] = new UserDef(11, 1, 11);
        m_arr[12] = new UserDef(12, 2, 12);
        m_arr[13] = new UserDef(13, 3, 13);
        m_arr[14] = new UserDef(14, 1, 14);
        m_arr[15] = new UserDef(15, 1, 15);
        m_arr[16] = new UserDef(16, 5, 16);
        m_arr[17] = new UserDef(17, 4, 17);
        m_arr[18] = new UserDef(18, 128, 18);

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
         if (_userid < 0 || _userid > 20)
             return;
	     // The stored id is always the user ID itself, and the type is truncated to a byte.
	     m_arr[_userid] = new UserDef(_userid, (byte)_type, (byte)_userid);;
    }

    /// <summary>
    /// 通过用户编号返回用户类型与编号定义
    /// </summary>
    /// <param name="_userid"></param>
    /// <param name="_type"></param>
    /// <param name="_id"></param>
    public static void GetRobotTypeAndID(int _userid, ref byte _type, ref byte _id)
    {
        // Group IDs give 255 for both type and id instead of a table lookup.
        if (_userid >= 100) //- 暂时不做组用户相关精确区分
        {
            _type = 255;
            _id = 255;
            return;
        }

        _type = m_arr[_userid].type;
        _id = m_arr[_userid].id;
    }

    /// <summary>
    /// 返回机器人编号
    /// </summary>
    /// <param name="_userid"></param>
    /// <returns></returns>
    public static int GetRobotID(int _userid)
    {
        return m_arr[_userid].id;
    }

    /// <summary>
    /// 通过用户的【类型】和【编号】定义，返回相应的机器人用户编号
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_id"></param>
    /// <returns></returns>
    public static int GetRobotUserID(byte _type, byte _id)
    {
        // Robot types return the id itself when it is between 1 and 19, and 0 otherwise. For
        // example, (2, 12) gives 12, the inverse of table slot 12.
        if (_type == 1 || _type == 2 || _type == 3 || _type == 4 || _type == 5 || _type == 0xFE || _type == 128)
        {
            if (_id <= 0 || _id >= 20)
                return 0;
            else
                return _id;
        }
        // Field types map back by an offset. For example, (49, 2) gives 22 + 2 − 1 = 23, which
        // matches table slot 23. Type 48 returns 21 whatever the id, and unknown types return 0.
        switch (_type)
        {
            case 48:  //Terrain
                return 21;
            case 49:  //HIGH_LAND  
                return 22 + _id - 1;
            case 50: //终点  
                return 24 + _id - 1;
            case 51: //补给站 
                return 26 + _id - 1;
            case 52: //火力点
                return 28 + _id - 1;
            case 53: //加时赛
                return 30 + _id - 1;
            default:
                return 0;
        }
    }
}
