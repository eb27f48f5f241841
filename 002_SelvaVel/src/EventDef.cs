/// <summary>
/// Numeric event ids that BaseEvent subclasses pass as id: 0 for the quit event, a block from 301
/// to 322, and a block from 401 to 409. The fields are static but neither const nor readonly, so
/// any code can reassign an id at run time.
/// </summary>
public class EventDef
{
    public static int QuitThread = 0;
    public static int SysQuitService = 301;
    public static int Register_AddEvent_SvcID = 302;
    public static int SendProto = 303;
    public static int RobotLoginReq = 304;
    public static int RobotLoginComplete = 305;
    public static int RobotLoginInit = 306;
    public static int RemoveRobotSession = 307;
    public static int ClientLoginReq = 308;
    public static int ClientLoginComplete = 309;
    public static int RobotsHitValReq = 310;
    public static int RobotsHitValAck = 311;
    public static int GameInfoDataReq = 312;
    public static int RobotStatusReq = 313;
    public static int AttackSrcDataReq = 314;
    public static int ClearRecordReq = 315;
    public static int ClientLoginInit = 316;
    public static int RobotMurdererNotify = 317;
    public static int ClientStatusNotify = 318;
    public static int SqlDataRecord = 319;
    public static int WarningRecordReq = 320;
    public static int RemoveSession = 321;
    public static int RobotLoginFail = 322;
    public static int HPChangeRecord = 401;
    public static int NotifyGameProgress = 402;
    public static int AttackBuffAchieved = 403;
    public static int BigAttackBuffUnAchieved = 404;
    public static int RobotDeath = 405;
    public static int RobotResurgence = 406;
    public static int JudgeWinDirect = 407;
    public static int PauseGame = 408;
    public static int ResumeGame = 409;
    /// <summary>
    /// Above every id listed here; RecvProtoEvent uses a protocol id as its event id, so protocol
    /// ids share this number space.
    /// </summary>
    public static int MAX_EVENTID = 1000;
    // Service ids that some callers take from here.
    public static int LinkEvent = ServiceID.Gate;
    public static int RecordEvent = ServiceID.Record;
}
