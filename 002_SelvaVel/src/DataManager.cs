/*
 * Holds match state through one lazily created instance: round and timing counters, which robot
 * stands on each field position, per-robot and per-team data, damage totals, the result, client
 * statuses and student-app data. Every field is public and mutable, so any caller can read or
 * change it directly. The private constructor fills both team entries with default ids and names,
 * preallocates each student-app record with a 64-byte buffer, and sets every client status to 2.
 */
using System;

public class DataManager
{
    static DataManager m_instance;
    public static DataManager Instance
    {
        get {
            // Created on first access; until then no team, student or client data exists.
            if (m_instance == null) m_instance = new DataManager();
            return m_instance;
        }
    }

    public string gameStartTime = "2018-1-1 1:1:1";

    public const float Warning_Level_1_Damage = 0f;
    public const float Warning_Level_2_Damage = 0.05f;

    public int game_id=0;
    public int webID=0;
    public int totalRound = 3;
    public int currentRound = 1;
    public int stage = 0;
    //0-小组赛,1-淘汰赛,2-复活赛,3-3/4名决赛,4-半决赛,5-决胜局
    public float passTime = 0.0f;
    public float leftTime = 700f;
    public int gameLast = 0;//当前比赛时长

    public int robotIdOnSapperProviderRecoPos_Red = 0;
    public int robotIdOnSapperProviderRecoPos_Blue = 0;
    public Robot robotOnAttackRuneRFID1 = null;
    public Robot robotOnAttackRuneRFID2 = null;
    public Robot robotOnRecoveryPos1 = null;
    public Robot robotOnRecoveryPos2 = null;
    public Robot robotOnBlockHousePos1 = null;
    public Robot robotOnBlockHousePos2 = null;
    public Robot robotOnResourceIslandPos1 = null;
    public Robot robotOnResourceIslandPos2 = null;
    public Robot[] robotOnHotCoolPoses = new Robot[4];

	/// <summary>
	/// Twenty slots that start null; nothing here fills them.
	/// </summary>
	public RobotData[] robots = new RobotData[20];
    public TeamInfoData[] teamInfo = new TeamInfoData[2];

    public int progress = 0;
    public bool isPaused=false;

    public bool firstBlood=false;//一血
    public byte firstDeath_robotID=255;//第一个死亡的机器人ID

    private DataManager()
    {
        // Field initializers, including those of arrays declared further down such as
        // clientStatusData and TechChanllengeStudentData, run before this body, so the loops below
        // find those arrays already allocated.
        for(int i = 0; i < 2; ++i)
        {
            teamInfo[i] = new TeamInfoData();
        }
        // Index 0 is the red team with team_id 1, and index 1 is the blue team with team_id 2.
        teamInfo[0].team_id = 1;
        teamInfo[1].team_id = 2;

        teamInfo[1].team_name = "Blue Team";
        teamInfo[0].team_name = "Red Team";
        teamInfo[1].team_name = "Blue Team";
        teamInfo[0].college_name = "Red College";
        teamInfo[1].college_name = "Blue College";

        for (int i = 0; i < TechChanllengeStudentData.Length; ++i)
        {
            TechChanllengeStudentData[i] = new TechChanllengeStudentDataFromApp();
            TechChanllengeStudentData[i].data_arr = new Byte[64];
        }

        for(int i=0;i< clientStatusData.Length; ++i)
        {
            clientStatusData[i] = 2;//离线
        }
    }

    public float RedHits=0;//红方受伤
    public float BlueHits=0;//蓝方受伤

    public float[] EachOneBeHitedVals;//每个机器人受伤值

    public int Winner=0;
    public string WinReason;

    public int GameMode = 0;

    public int[] clientStatusData = new int[20];
    public ICRAResultSync ICRAResult =new ICRAResultSync ();

    //裁判系统2018赛季
    public TechChanllengeStudentDataFromApp[] TechChanllengeStudentData = new TechChanllengeStudentDataFromApp[6];

    public float CourtYawOffset=0f;//场坐标系和世界坐标系的y轴夹角（弧度），向左转为正。
}
