/*
 * Loads the three-level stat table for one robot kind from a UTF-8 CSV file into a static list and
 * returns a row by level. LoadConfig skips the header and empty lines and sends each comma-split
 * line to ParseEntityString, which fills twelve fields in column order and appends the row.
 * GetConfig must not be called before LoadConfig, because the list starts as null. ParesBuff turns
 * a semicolon list into integers or null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

/// <summary>
/// 步兵机器人属性配置
/// </summary>
public class InfantryConfig
{
    /// <summary>
    /// 单例
    /// </summary>
    private static InfantryConfig m_instance;
    /// <summary>
    /// 步兵机器人数据属性配置
    /// </summary>
    /// <param name="level">机器人等级</param>
    /// <returns></returns>
    public static InfantryRobotConfigItem GetConfig(int level)
    {
        // Levels 1 to 3 become indexes 0 to 2, so level 3 needs at least three data rows in level
        // order; the level column itself is not checked.
        if (level < 1 || level > 3) throw new Exception("步兵机器人等级需为1,2,3");
        return m_configList[level - 1];
    }

    /// <summary>
    /// 步兵机器人成长表数组
    /// </summary>
    private static List<InfantryRobotConfigItem> m_configList = null;

    private InfantryConfig()
    {

    }

    /// <summary>
    /// Instance carries no state of its own; the loaders and GetConfig are static and share the
    /// same list.
    /// </summary>
    public static InfantryConfig Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new InfantryConfig();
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
        // The list is recreated on each load, so rows from an earlier call are dropped.
        m_configList = new List<InfantryRobotConfigItem>();
        StringReader sr = new StringReader(csvtext);
        sr.ReadLine();  //第一行不读
        string text = "";

        while ((text = sr.ReadLine()) != null)
        {
            if (text == "")
            {
                continue;
            }
            // Splitting on every comma with no quote handling means a description containing a
            // comma is cut short at that comma.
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
        InfantryRobotConfigItem config = new InfantryRobotConfigItem();
        try
        {
            // Twelve columns: this table has no big-gun columns, so the experience fields start at
            // column 7 rather than column 10 as in the hero table.
            config.robotLevel = Convert.ToInt32(entityString[0]);
            config.robotHP = Convert.ToInt32(entityString[1]);
            config.power = Convert.ToSingle(entityString[2]);
            config.cachePowerThreshlod = Convert.ToSingle(entityString[3]);
            config.fireSpeedSmallMuzzle = Convert.ToSingle(entityString[4]);
            config.kineticEnergySmallMuzzle = Convert.ToSingle(entityString[5]);
            config.coolDownSmallMuzzle = Convert.ToInt32(entityString[6]);
          
            config.beKilledExp = Convert.ToSingle(entityString[7]);
            config.upgradeExp = Convert.ToSingle(entityString[8]);
            config.addExpPerMin = Convert.ToSingle(entityString[9]);
            config.resurgenceDuration = Convert.ToInt32(entityString[10]);
            config.description = entityString[11];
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
        // Example: ";4;;7" gives [4, 7]. An input that is empty or holds only semicolons gives
        // null, and a non-integer part throws FormatException.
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
/// 步兵机器人成长表列项
/// </summary>
public class InfantryRobotConfigItem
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
    /// 步兵机器人功率
    /// </summary>
    public float power;
    /// <summary>
    /// 步兵机器人缓存功率阈值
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
