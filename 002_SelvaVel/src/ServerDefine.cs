/// <summary>
/// Names that parts of the server use for the tables of TypeDefine.cs and UserID.cs.
/// Where the code holds no table (the RFID card codes, the robot control codes, the mode-2 buff ack
/// codes), the values are those that this server and its stand-in robot share.
/// </summary>
public class Winner
{
    /// <summary>
    /// Each constant aliases a GameWinType value, so a result compared with Winner.RED matches
    /// GameWinType.WINNER_RED, and a change in that table carries over here.
    /// </summary>
    public const int RED = GameWinType.WINNER_RED;
    public const int BLUE = GameWinType.WINNER_BLUE;
    public const int TIE = GameWinType.Tie;
}

public static class UtilityDefine
{
    /// <summary>
    /// Each member takes a UserID group value, so casting a member to int gives that UserID
    /// constant.
    /// </summary>
    public enum RobotIDRange { allRobot = UserID.ROBOTS_ALL, redTeam = UserID.ROBOTS_RED_ALL, blueTeam = UserID.ROBOTS_BLUE_ALL }
    public enum ClientIDRange { all = UserID.CLIENTS_ALL }
    public enum DeathState { serverKill = HpChangeType.SERVER_KILL }
    /// <summary>
    /// Casting armorHit or superHit to int gives the HpChangeType value of a bullet hit or a golf
    /// hit.
    /// </summary>
    public enum HitType { armorHit = HpChangeType.HIT_BULLET, superHit = HpChangeType.HIT_GOLF }
    public enum BulletType { smallBullet = BULLET_TYPE.NORMAL }
    /// <summary>
    /// These values equal those of RobotColor below, red 1 and blue 2, so a cast between the two
    /// enums keeps the colour.
    /// </summary>
    public enum RuneColorID { red = 1, blue = 2 }
    /// <summary>
    /// With no initializers, C# numbers the members from 0: powerOn is 0 and powerOff is 1, and
    /// ControlPower.full and ControlCatchType.killBot are both 0.
    /// </summary>
    public enum ControlState { powerOn, powerOff }
    public enum ControlPower { full }
    public enum ControlCatchType { killBot }
    public enum ControlLedStatus { LED_TINY_BLINK_REP = 1 }
    public enum RFID_CARD_TYPE { IS_OFFICIAL = 1, ICRA_BIG_RUNE = 3 }
    public enum RFID_CARD_EFFECT { BUFF = 2 }
    public enum ICRA_IMFORMATION { buffAddInfo = 7 }
    public enum ICRA_BUFFTYPE { deduceDmg }
    public enum ICRA_ADDITION { deduceDmg }
}

/// <summary>
/// Each mode takes its GameModeType value, so a cast either way keeps the mode.
/// </summary>
public enum G_GameMode
{
    STANDARD = GameModeType.STANDARD_MODE,
    ICRA = GameModeType.ICRA_MODE,
    TECH = GameModeType.TECH_CHANLLENGE_MODE,
    STUDENT = GameModeType.STUDENT_MODE,
    USERA = GameModeType.USER_A_MODE,
    USERB = GameModeType.USER_B_MODE
}

/// <summary>
/// The names differ from DeviceType in places: GC0308Camera is CAMERA, PenaltyCard is TRAP and
/// WifiLink is WIRELESS_LINK.
/// </summary>
public enum ICRAIdentityType
{
    MainController = DeviceType.MAIN_CONTROLLER,
    StrikeSensor = DeviceType.STRIKE_SENSOR,
    SpeedChecker = DeviceType.SPEED_CHECKER,
    RFID = DeviceType.RFID,
    BloodBar = DeviceType.BLOOD_BAR,
    GC0308Camera = DeviceType.CAMERA,
    VideoTransfer = DeviceType.VIDEO_TRANSFER,
    WifiLink = DeviceType.WIRELESS_LINK,
    MotorDriver = DeviceType.MOTOR_DRIVER,
    RobotController = DeviceType.ROBOT_CONTROL,
    BloodPool = DeviceType.BLOOD_POOL,
    PenaltyCard = DeviceType.TRAP,
    AircraftTriggerControl = DeviceType.AIRCRAFT_TRIGGER,
    UWB = DeviceType.UWB
}

/// <summary>
/// Engineer maps to SAPPER, Sentry to GUARD, Aircraft to AIRPLANE and Base to BASESTATION.
/// </summary>
public enum ICRARobotIdentityType
{
    Infantry = RobotType.INFANTRY,
    Hero = RobotType.HERO,
    Engineer = RobotType.SAPPER,
    Sentry = RobotType.GUARD,
    Aircraft = RobotType.AIRPLANE,
    Base = RobotType.BASESTATION
}

public class RfidInfo
{
    public const byte CARDINFO_TYPE_WIFI_AP = 0;
    public const byte CARDINFO_TYPE_TRACE = 1;
    public const byte CARDINFO_TYPE_SUMMONFRIEND = 2;
}

/// <summary>
/// The members are implicit, from WIFITYPE_START = 0 to WITFITYPE_HARM_UP = 4, so inserting a
/// member renumbers every one after it.
/// </summary>
public enum WIFI_AP_DATA_TYPE
{
    WIFITYPE_START,
    WIFITYPE_SELECT_MAIBUFF,
    WIFITYPE_RESUME_HP,
    WIFITYPE_COOLING_POS,
    WITFITYPE_HARM_UP
}

public class BattleRuneType
{
    /// <summary>
    /// These are const byte, so ATTACKRUNE_TYPE's values must be compile-time constants that fit in
    /// a byte.
    /// </summary>
    public const byte SMALL_ATTACK_RUNE = ATTACKRUNE_TYPE.SmallRune;
    public const byte BIG_ATTACK_RUNE = ATTACKRUNE_TYPE.BigRune;
}

public enum CoreRecordType { Maim = -1 }

public enum RobotColor { Red = 1, Blue = 2 }

