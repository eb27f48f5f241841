/*
 * Loads a level table for one robot kind from a CSV file into a static list and serves rows by
 * level. LoadConfig reads the file, skips the header and blank lines, and hands each comma-split
 * row to ParseEntityString, which converts the columns in a fixed order and appends the row.
 * GetConfig works only after LoadConfig, because the list is null until then. ParesBuff is a
 * separate helper that turns a semicolon list into integers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

/// <summary>
/// 哨兵机器人成长配置
/// </summary>
public class GuardRobotConfig
{
    /// <summary>
    /// 单例
    /// </summary>
    private static GuardRobotConfig m_instance;
    /// <summary>
    /// 哨兵机器人数据属性配置
    /// </summary>
    /// <param name="level">机器人等级</param>
    /// <returns></returns>
    public static GuardRobotConfigItem GetConfig(int level)
    {
        // The row is chosen by position, not by its robotLevel column: level 1 returns the first
        // data row, whatever level that row states.
        if (level != 1) throw new Exception("哨兵机器人等级需为1");
        return m_configList[level - 1];
    }

    /// <summary>
    /// 哨兵机器人成长表数组
    /// </summary>
    private static List<GuardRobotConfigItem> m_configList = null;

    private GuardRobotConfig()
    {

    }

    public static GuardRobotConfig Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GuardRobotConfig();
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
        // A new list replaces the old one, so calling LoadConfig again discards earlier rows
        // instead of adding to them.
        m_configList = new List<GuardRobotConfigItem>();
        StringReader sr = new StringReader(csvtext);
        sr.ReadLine();  //第一行不读
        string text = "";

        while ((text = sr.ReadLine()) != null)
        {
            // Only truly empty lines are skipped; a line of spaces reaches ParseEntityString as
            // one field and fails conversion.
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
        GuardRobotConfigItem config = new GuardRobotConfigItem();
        try
        {          
            // Columns 0 to 6 fill the fields in the order written. A row with fewer than seven
            // fields, or a non-numeric value in columns 0 to 5, throws before the Add, so no
            // partial row is stored.
            config.robotLevel = Convert.ToInt32(entityString[0]);
            config.robotHP = Convert.ToInt32(entityString[1]);
            config.fireSpeedSmallMuzzle = Convert.ToSingle(entityString[2]);
            config.kineticEnergySmallMuzzle = Convert.ToSingle(entityString[3]);
            config.coolDownSmallMuzzle = Convert.ToInt32(entityString[4]); 
            config.beKilledExp = Convert.ToSingle(entityString[5]);
            config.description = entityString[6];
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
        // Example: "3;;5;" yields [3, 5], while "" or ";;" yields null, so callers must handle
        // null rather than an empty array.
        if (buffString == "") return null;

        List<int> buffs = new List<int>();
        string[] temp = buffString.Split(';');
        foreach (var item in temp)
        {
            if (item == "")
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
/// 哨兵机器人成长表列项
/// </summary>
public class GuardRobotConfigItem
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
    /// 击败贡献经验
    /// </summary>
    public float beKilledExp;

    /// <summary>
    /// 文字描述
    /// </summary>
    public string description;
}
