/*
 * Fills the end-of-match result screen from a ResultDataInfo: round label, winner text, reason
 * text, scores, damage totals, and one spawned item per robot in each team's grid. Each item's
 * ResultRobotInfo gets its ID and type, and its ResultAddingBlood gets current and max HP, which
 * it animates itself from its own Start and Update. ResultSequence calls SetResultData right after
 * instantiating the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ResultPanel : MonoBehaviour
{
    // 预设体模板
    public Transform transGridRed;
    public Transform transGridBlue;
    public GameObject prefabRedItem;
    public GameObject prefabBlueItem;
    private GameObject[] redItemList;
    private GameObject[] blueItemList;

    public Text textGameOrder;
    public Text textWinerName;
    public Text textWinerDescription;
    public Text textRedScore;
    public Text textBlueScore;

    public ResultAddingBlood redBaseAni;
    public Text textRedAllHP;
    public Text textRedSchoolName;
    public Text textRedTeamName;
    public Image imgRedTeamLogo;
    public Text textRedHits;

    public ResultAddingBlood blueBaseAni;
    public Text textBlueAllHP;
    public Text textBlueSchoolName;
    public Text textBlueTeamName;
    public Image imgBlueTeamLogo;
    public Text textBlueHits;

    public Transform[] logoTransArr;
    public Sprite spRedLogo;
    public Sprite spBlueLogo;
    public Sprite spRedHero;            // 英雄显示图片
    public Sprite spRedSapper;          // 工程显示图片
    public Sprite spRedInfantry;        // 步兵显示图片
    public Sprite spBlueHero;           // 英雄显示图片
    public Sprite spBlueSapper;         // 工程显示图片
    public Sprite spBlueInfantry;       // 步兵显示图片

    string[] OrderName = new string[] { "第一局", "第二局", "第三局", "第四局", "第五局" };
    readonly string[] WinReason = new string[]
    {
        "错误原因",
        "主裁判手动判定胜负",
        "基地被摧毁",
        "时间到，按总剩余血量判定",
        "队员全部阵亡",
        "时间到，按基地血量判定",
        "时间到，按队员存活率判定",
        "基地掉线时间过长",
        "占领5个机关立柱获胜"
    };

    ResultDataInfo m_resultData;

    // Use this for initialization
    void Start()
    {

    }

    // 设置显示数据
    public void SetResultData(ResultDataInfo resultData)
    {
        m_resultData = resultData;

        // gameOrder is 1-based and must be 1 to 5 to index OrderName.
        textGameOrder.text = OrderName[resultData.gameOrder - 1];
        // Winner codes are 1 for red, 2 for blue and 3 for a tie; any other value falls through to
        // the last label.
        textWinerName.text = resultData.winner == 3 ? "平局" : resultData.winner == 1 ? "红方获胜" : resultData.winner == 2 ? "蓝方获胜" : "失败";
        string str = System.Text.Encoding.UTF8.GetString(resultData.gameOverReason);

        // The source is a fixed 512-byte buffer, so the text is cut at the first NUL; otherwise
        // the zero padding would be shown as characters.
        int strIndex = str.IndexOf('\0');
        if (strIndex >= 0) {
            str = str.Substring(0, strIndex);
        }
        textWinerDescription.text = str;
        textRedScore.text = string.Empty + resultData.ScoreRed;
        textBlueScore.text = string.Empty + resultData.ScoreBlue;

        // 实例化顺序
        // 红方机器人信息
        redItemList = new GameObject[7];
        blueItemList = new GameObject[7];

        for (int i = 0; i < 7; ++i)
        {
            redItemList[i] = Instantiate(prefabRedItem, transGridRed, false);
            ResultRobotInfo item = redItemList[i].GetComponent<ResultRobotInfo>();
            ResultAddingBlood itemAni = redItemList[i].GetComponent<ResultAddingBlood>();
            // Red item i gets ID i + 1 (1 to 7), and RobotsInfo is indexed directly by that ID.
            // RobotID is set before robotType because the type setter picks the sprite by ID.
            item.RobotID = (byte)(i + 1);
            item.robotType = (byte)resultData.RobotsInfo[item.RobotID].RobotType;
            itemAni.SetTarget(resultData.RobotsInfo[item.RobotID].CurHP, resultData.RobotsInfo[item.RobotID].MaxHP);
        }

        // 蓝方机器人信息
        for (int i = 0; i < 7; ++i)
        {
            blueItemList[i] = Instantiate(prefabBlueItem, transGridBlue, false);
            ResultRobotInfo item = blueItemList[i].GetComponent<ResultRobotInfo>();
            ResultAddingBlood itemAni = blueItemList[i].GetComponent<ResultAddingBlood>();
            item.RobotID = (byte)(i + 11);
            item.robotType = (byte)resultData.RobotsInfo[item.RobotID].RobotType;
            itemAni.SetTarget(resultData.RobotsInfo[item.RobotID].CurHP, resultData.RobotsInfo[item.RobotID].MaxHP);
        }
        
        // 基地信息
        redBaseAni.SetTarget(resultData.RobotsInfo[8].CurHP, resultData.RobotsInfo[8].MaxHP);
        blueBaseAni.SetTarget(resultData.RobotsInfo[18].CurHP, resultData.RobotsInfo[18].MaxHP);

        // 累计总血量
        int redAllHP = 0;
        int blueAllHP = 0;
        // Totals sum slots 1–8 and 11–18, so they include slots 8 and 18, which feed the base bars
        // and are skipped by the item loops (1–7, 11–17).
        for (int i = 1; i <= 8; ++i)
        {
            redAllHP += resultData.RobotsInfo[i].CurHP;
        }
        for (int i = 11; i <= 18; ++i)
        {
            blueAllHP += resultData.RobotsInfo[i].CurHP;
        }
        textRedAllHP.text = string.Empty + redAllHP;
        textBlueAllHP.text = string.Empty + blueAllHP;
        textRedHits.text = "红方伤害值：" + resultData.redHits;
        textBlueHits.text = "蓝方伤害值：" + resultData.blueHits;
    }
}
