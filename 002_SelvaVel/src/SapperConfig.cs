/*
 * Loads the stat table for one robot kind from a UTF-8 CSV file into a static list and serves only
 * level 1. LoadConfig skips the header and empty lines and passes each comma-split line to
 * ParseEntityString. That method fills six fields in column order and parses the seventh column
 * into a passive-skill int array through ParesBuff before appending the row. GetConfig reads the
 * list, so LoadConfig has to run first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

/// <summary>
/// 工程机器人属性配置
/// </summary>
public class SapperConfig
{
    /// <summary>
    /// 单例
    /// </summary>
    private static SapperConfig m_instance;
    /// <summary>
    /// 工程机器人数据属性配置
    /// </summary>
    /// <param name="level">机器人等级</param>
    /// <returns></returns>
    public static SapperRobotConfigItem GetConfig(int level)
    {
        // Only level 1 is accepted, and it returns the first data row by position, regardless of
        // that row's level column.
        if (level != 1) throw new Exception("工程机器人等级需为1");
        return m_configList[level - 1];
    }

    /// <summary>
    /// 工程机器人成长表数组
    /// </summary>
    private static List<SapperRobotConfigItem> m_configList = null;

    private SapperConfig()
    {

    }

    public static SapperConfig Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new SapperConfig();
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
        // Recreating the list on each load means repeated calls replace rather than add rows.
        m_configList = new List<SapperRobotConfigItem>();
        StringReader sr = new StringReader(csvtext);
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
        SapperRobotConfigItem config = new SapperRobotConfigItem();
        try
        {
            // Seven columns are required. Column 6 may be empty, which gives a null passiveSkill,
            // but a missing column or a non-numeric value throws before the Add, so the row is not
            // stored.
            config.robotLevel = Convert.ToInt32(entityString[0]);
            config.robotHP = Convert.ToInt32(entityString[1]);
            config.fixedpower = Convert.ToSingle(entityString[2]);
            config.beKilledExp = Convert.ToSingle(entityString[3]);
            config.resurgenceDuration = Convert.ToInt32(entityString[4]);
            config.description = entityString[5];
            config.passiveSkill = ParesBuff(entityString[6]);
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
        // Example: "2;;9" gives [2, 9], and "" or ";" gives null. A part such as "a" throws
        // FormatException, which aborts the whole row in ParseEntityString.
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
/// 工程机器人成长表列项
/// </summary>
public class SapperRobotConfigItem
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
    /// 固定功率数值
    /// </summary>
    public float fixedpower;
    /// <summary>
    /// 击败贡献经验
    /// </summary>
    public float beKilledExp;
    /// <summary>
    /// 重生cd
    /// </summary>
    public int resurgenceDuration;
    /// <summary>
    /// 文字描述
    /// </summary>
    public string description;

    /// <summary>
    /// Null when column 6 is empty or holds only semicolons; otherwise it holds the parsed integers
    /// in file order.
    /// </summary>
    public int[] passiveSkill;

}
