/// <summary>
/// Held in DataManager.teamInfo. Both warning counters start at zero for every new instance.
/// </summary>
public class TeamInfoData
{
    //队伍ID
    public int team_id;//红为1
    //队伍名
    public string team_name;
    //队伍校徽
    public string team_draw;
    //战队校徽
    public string emblem;
    //参赛院校
    public string college_name;
    //参赛学校图标
    public string college_logo;
    //队伍得分
    public int score;
    //全部机器人加起来的血量
    public int totalHP;
    //扣除的血量累计，永不回血的血量
    public int totalHurt;
    //当前剩余血量
    public int currentHP;

    public int warning1Count = 0;
    public int warning2Count = 0;
}
