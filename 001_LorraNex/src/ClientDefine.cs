/// <summary>
/// Names that parts of the client use for the tables of MsgID.cs and the shared
/// TypeDefine.cs.
/// </summary>
namespace LantalixDataStruct
{
    /// <summary>Robot ids lie below Max (red 1–8, blue 11–18).</summary>
    public enum E_ID { Max = 19 }
}

public class InnerDef
{
    public const int InnerLoginManagerLoginPanelLoginResult = MsgID.UI_LOGIN_STATUS;
    public const int InnerBattleFreezeStateShowBuffEffect = MsgID.NET_CMD_BUFF_INFO;
}

public class NetDef
{
    public const int NetNewClientConnected = MsgID.CMD_CONNECT_SUCCESS;
}

public class TypeDefine
{
    public const byte HitDevice = DeviceType.STRIKE_SENSOR;
    public const byte ShootSpeedDevice = DeviceType.SPEED_CHECKER;
    public const byte RFIDDevice = DeviceType.RFID;
    public const byte HpDevice = DeviceType.BLOOD_BAR;
    public const byte Camera = DeviceType.CAMERA;
    public const byte WifiDevice = DeviceType.WIRELESS_LINK;
    public const byte UWBDevice = DeviceType.UWB;
}

/// <summary>
/// Language table of the UI texts. No translations ship, so a key is its own text.
/// </summary>
public class Language
{
    private static Language m_instance;
    public static Language Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new Language();
            }
            return m_instance;
        }
    }

    public static string GetString(string key)
    {
        return key;
    }
}
