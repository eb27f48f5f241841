/*
 * Loads the three-level stat table for one robot kind from a CSV file into a static list and
 * returns a row by level. LoadConfig reads the whole file as UTF-8, drops the header, skips empty
 * lines, and passes each comma-split line to ParseEntityString, which converts fifteen columns in
 * fixed order and appends the row. GetConfig depends on LoadConfig having run, since the list is
 * null before that. ParesBuff is a separate helper that turns a semicolon-separated string into an
 * int array or null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

/// <summary>
/// 机器人基本属性-英雄机器人(LR3)
/// </summary>
public class HeroConfig
{
    /// <summary>
    /// 单例
    /// </summary>
    private static HeroConfig m_instance;
    /// <summary>
    /// 英雄机器人数据属性配置
    /// </summary>
    /// <param name="level">机器人等级</param>
    /// <returns></returns>
    public static HeroRobotConfigItem GetConfig(int level)
    {
        // Levels 1, 2 and 3 map to list indexes 0, 1 and 2, so the data rows must be in level
        // order. For example, level 2 returns the second data row even if its level column says
        // otherwise, and a file with fewer than three rows makes level 3 throw
        // ArgumentOutOfRangeException.
        if (level < 1 || level > 3) throw new Exception("英雄机器人等级需为1,2,3");
        return m_configList[level - 1];
    }

    /// <summary>
    /// 英雄机器人成长表数组
    /// </summary>
    private static List<HeroRobotConfigItem> m_configList = null;


    private HeroConfig()
    {
        
    }

    /// <summary>
    /// The instance holds no data; every value lives in static fields, so the static methods work
    /// without going through Instance.
    /// </summary>
    public static HeroConfig Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new HeroConfig();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// 从csv中加载配置
    /// </summary>
    /// <param name="csvpath"></param>
    public static void LoadConfig(string csvpath)
    {
        string csvtext = File.ReadAllText(csvpath, Encoding.UTF8);
        // Replacing the list means a reload discards the old rows; if a later row fails to parse,
        // the list keeps only the rows before it.
        m_configList = new List<HeroRobotConfigItem>();
        StringReader sr = new StringReader(csvtext);
        // The header line is discarded unread, so a file without a header would lose its first
        // data row.
        sr.ReadLine();  //第一行不读
        string text = "";

        while ((text = sr.ReadLine()) != null)
        {
            if (text == "")
            {
                continue;
            }
            string[] strAry = text.Split(',');
            ParseEntityString(strAry);
        }

    }


    /// <summary>
    /// 解析csv
    /// </summary>
    /// <param name="entityString"></param>
    public static void ParseEntityString(string[] entityString)
    {
        HeroRobotConfigItem config = new HeroRobotConfigItem();
        try
        {
            // Fifteen columns in this order, with column 14 kept as raw text. A missing column
            // throws IndexOutOfRangeException and a non-numeric one throws FormatException, both
            // before the Add.
            config.robotLevel = Convert.ToInt32(entityString[0]);
            config.robotHP = Convert.ToInt32(entityString[1]);
            config.fixedPower = Convert.ToSingle(entityString[2]);
            config.cachePowerThreshlod = Convert.ToSingle(entityString[3]);
            config.fireSpeedSmallMuzzle = Convert.ToSingle(entityString[4]);
            config.kineticEnergySmallMuzzle = Convert.ToSingle(entityString[5]);
            config.coolDownSmallMuzzle = Convert.ToInt32(entityString[6]);
            config.fireSpeedBigMuzzle = Convert.ToSingle(entityString[7]);
            config.kineticEnergyBigMuzzle = Convert.ToSingle(entityString[8]);
            config.coolDownBigMuzzle = Convert.ToInt32(entityString[9]);
            config.beKilledExp = Convert.ToSingle(entityString[10]);
            config.upgradeExp = Convert.ToSingle(entityString[11]);
            config.addExpPerMin = Convert.ToSingle(entityString[12]);
            config.resurgenceDuration = Convert.ToInt32(entityString[13]);
            config.description = entityString[14];
            m_configList.Add(config);
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    /// <summary>
    /// 解析
    /// </summary>
    /// <returns></returns>
    public static int[] ParesBuff(string buffString)
    {
        // Splits on semicolons and drops empty parts, so "1;2;" gives [1, 2]. A part that is not
        // an integer throws FormatException, and an input with no numbers gives null.
        if (buffString == "") return null;

        List<int> buffs = new List<int>();
        string[] temp = buffString.Split(';');
        foreach (var item in temp)
        {
            if(item == "")
            {
                continue;
            }
            buffs.Add(Convert.ToInt32(item));
        }
        if (buffs.Count == 0) return null;
        return buffs.ToArray();
    }

}

/// <summary>
/// 英雄机的成长表列项
/// </summary>
public class HeroRobotConfigItem
{
    /// <summary>
    /// 机器人等级
    /// </summary>   
    public int robotLevel;
    /// <summary>
    /// 机器人血量
    /// </summary>
    public int robotHP;
    /// <summary>
    /// 固定功率
    /// </summary>
    public float fixedPower;
    /// <summary>
    /// 缓存功率阈值
    /// </summary>
    public float cachePowerThreshlod;
    /// <summary>
    /// 机械小枪射频
    /// </summary>
    public float fireSpeedSmallMuzzle;
    /// <summary>
    /// 机械小枪弹头动能
    /// </summary>
    public float kineticEnergySmallMuzzle;
    /// <summary>
    /// 机械小枪冷却
    /// </summary>
    public int coolDownSmallMuzzle;

    /// <summary>
    /// 机械大枪射频
    /// </summary>
    public float fireSpeedBigMuzzle;
    /// <summary>
    /// 机械大枪弹头动能
    /// </summary>
    public float kineticEnergyBigMuzzle;
    /// <summary>
    /// 机械大枪冷却
    /// </summary>
    public int coolDownBigMuzzle;

    /// <summary>
    /// 击败贡献经验
    /// </summary> 
    public float beKilledExp;
    /// <summary>
    /// 升级需要经验
    /// </summary> 
    public float upgradeExp;
    /// <summary>
    /// 每分钟强制回经验率
    /// </summary> 
    public float addExpPerMin;
    /// <summary>
    /// 重生cd
    /// </summary> 
    public int resurgenceDuration;
    /// <summary>
    /// 文字描述
    /// </summary>   
    public string description;
}
