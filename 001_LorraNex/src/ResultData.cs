public class RobotBaseInfo
{
    public int RobotID;        // 机器人ID ：（ 1-8 红方 11-18 蓝方）
    public int RobotType;
    public int CurHP;          // 当前血量
    public int MaxHP;          // 机器人初始血量
}

/// <summary>
/// Result summary with team names and base health. winner uses the same 1/2/3 codes that
/// ResultPanel decodes.
/// </summary>
public class ResultData
{
    public string redSchoolName; 
    public string blueSchoolName;
    public string redName;
    public string blueName;
    public byte gameOverReason; // 游戏结束原因
    public byte gameOrder;      // 比赛局次
    public byte winner;         // 获胜者 3 平局；1 红队；2 蓝队
    public int hpRedBase;
    public int hpBlueBase;
    public int ScoreRed;        // 红方罚分
    public int ScoreBlue;       // 蓝方罚分
    public RobotBaseInfo[] RobotsInfo;
    public byte[] HistoryGameResInfo; // 历史数据
}
