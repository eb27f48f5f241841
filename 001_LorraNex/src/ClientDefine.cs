/// <summary>
/// Names that parts of the client use for the tables of MsgID.cs, DataManager.cs and the shared
/// TypeDefine.cs.
/// </summary>
namespace Cell { }

namespace MDK { }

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

public enum WSDMessage
{
    ResetAll = MsgID.CMD_RESET_ALL,
    VideoRecord = MsgID.CMD_VIDEO_RECORD
}

public enum LOGIN_STATUS
{
    NOT_LOGIN = DataManager.LOGIN_STATUS_NORMAL,
    LOGINED = DataManager.LOGIN_STATUS_LOGINED
}

public enum LoginState
{
    UNLOGIN = DataManager.LOGIN_STATUS_NORMAL,
    LOGINED = DataManager.LOGIN_STATUS_LOGINED
}

public enum TEAM_ID { TEAM_BOTH = GameWinType.Tie }

public class StateProgressStatusDef
{
    public const int Progress_Status_Free = GameProgressType.FREE;
    public const int Progress_Status_Prepare = GameProgressType.PREPARE;
    public const int Progress_Status_Selfchecking = GameProgressType.SELFCHECK;
    public const int Progress_Status_Freeze = GameProgressType.FREEZE;
    public const int Progress_Status_Validate = GameProgressType.BATTLE_VALIDATE;
}

public class ProgressState
{
    public const int battling = GameProgressType.BATTLE;
}

public enum GAME_STATUS { GAMING = GameProgressType.BATTLE }

public enum GameProgress { WAITING = BattleState.Wait_Player_Ready }

public enum DeathStatus
{
    Relive = RobotDeathType.Reliving,
    CanReborn = RobotDeathType.CanRelive,
    ShortDead = RobotDeathType.DeathInterval,
    LongDead = RobotDeathType.DeathByServerKill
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
