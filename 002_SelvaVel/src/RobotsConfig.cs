/*
 * Loads two CSV tables into static lists: stats per robot type and level, and module counts per
 * robot type. Each load method skips the header and blank lines and parses every row in a fixed
 * column order. The stat lookups scan the whole stat list for a matching type string and level.
 * The module lookup picks a row by its position. Both loaders must run before their lookups,
 * because the lists are null until then and a lookup would throw NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;



public class RobotsConfig
{
    /// <summary>
    /// 同一个机器人,可能有多个,所以用list
    /// </summary>
    private static List<RobotDataConfigItem> m_robotsDataConfigItems = null;

    /// <summary>
    /// Rows are kept in file order, and GetRobotModuleNumConfig treats position as robot type, so
    /// the CSV must list types 1 to 5 and then the row for type 128.
    /// </summary>
    private static List<RobotModuleNumConfigItem> m_robotsModuleNumConfigItems = null;

    /// <summary>
    /// 单例
    /// </summary>
    private static RobotsConfig m_instance;

    /// <summary>
    /// The instance carries no state; the lookups and loaders are static and read the shared lists
    /// directly.
    /// </summary>
    public static RobotsConfig Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new RobotsConfig();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// 英雄机器人数据属性配置
    /// </summary>
    /// <param name="level">机器人等级</param>
    /// <returns></returns>
    public static RobotDataConfigItem GetHeroRobotDataConfig(int level)
    {
        // The search starts from a fresh empty item and overwrites it on each match, so the last
        // matching row wins. With no match, that empty item is returned, with level 0, a null type
        // and every number 0.
        RobotDataConfigItem tmp = new RobotDataConfigItem();
        for (int i = 0; i < m_robotsDataConfigItems.Count; i++)
        {
            // The type comparison is exact and case-sensitive: the CSV type column must read Hero
            // for this lookup to find a row.
            if (m_robotsDataConfigItems[i].robotType =="Hero" && m_robotsDataConfigItems[i].robotLevel == level)
            {
                tmp = m_robotsDataConfigItems[i];
            }
        }

        if(tmp == null) throw new Exception("无该等级该机器人配置");

        return tmp;
    }


    public static RobotDataConfigItem GetInfantaryRobotDataConfig(int level)
    {
        // Same scan as the hero lookup, using the literal Infantary as spelled here; a row typed
        // any other way does not match.
        RobotDataConfigItem tmp = new RobotDataConfigItem();
        for (int i = 0; i < m_robotsDataConfigItems.Count; i++)
        {
            if (m_robotsDataConfigItems[i].robotType == "Infantary" && m_robotsDataConfigItems[i].robotLevel == level)
            {
                tmp = m_robotsDataConfigItems[i];
            }
        }

        if (tmp == null) throw new Exception("无该等级该机器人配置");

        return tmp;
    }

    
    public static RobotDataConfigItem GetSapperRobotDataConfig(int level)
    {
        // Matches rows whose type column is exactly Sapper; the last match wins, and no match
        // gives the empty default item.
        RobotDataConfigItem tmp = new RobotDataConfigItem();
        for (int i = 0; i < m_robotsDataConfigItems.Count; i++)
        {
            if (m_robotsDataConfigItems[i].robotType == "Sapper" && m_robotsDataConfigItems[i].robotLevel == level)
            {
                tmp = m_robotsDataConfigItems[i];
            }
        }

        if (tmp == null) throw new Exception("无该等级该机器人配置");

        return tmp;
    }

    public static RobotDataConfigItem GetAirplaneRobotDataConfig(int level)
    {
        // Exact match on Airplane, with the same last-match-wins and empty-default behaviour as
        // the other typed lookups.
        RobotDataConfigItem tmp = new RobotDataConfigItem();
        for (int i = 0; i < m_robotsDataConfigItems.Count; i++)
        {
            if (m_robotsDataConfigItems[i].robotType == "Airplane" && m_robotsDataConfigItems[i].robotLevel == level)
            {
                tmp = m_robotsDataConfigItems[i];
            }
        }

        if (tmp == null) throw new Exception("无该等级该机器人配置");

        return tmp;
    }

    public static RobotDataConfigItem GetGuardRobotDataConfig(int level)
    {
        // Exact match on Guard; if no row has this type and level, the empty default item comes
        // back.
        RobotDataConfigItem tmp = new RobotDataConfigItem();
        for (int i = 0; i < m_robotsDataConfigItems.Count; i++)
        {
            if (m_robotsDataConfigItems[i].robotType == "Guard" && m_robotsDataConfigItems[i].robotLevel == level)
            {
                tmp = m_robotsDataConfigItems[i];
            }
        }

        if (tmp == null) throw new Exception("无该等级该机器人配置");

        return tmp;
    }

    public static RobotDataConfigItem GetBaseRobotDataConfig(int level)
    {
        // Exact match on Base; duplicate rows resolve to the one nearest the end of the file.
        RobotDataConfigItem tmp = new RobotDataConfigItem();
        for (int i = 0; i < m_robotsDataConfigItems.Count; i++)
        {
            if (m_robotsDataConfigItems[i].robotType == "Base" && m_robotsDataConfigItems[i].robotLevel == level)
            {
                tmp = m_robotsDataConfigItems[i];
            }
        }

        if (tmp == null) throw new Exception("无该等级该机器人配置");

        return tmp;
    }

    /// <summary>
    /// 获取自定义机器人配置属性
    /// </summary>
    /// <param name="type"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static RobotDataConfigItem GetCustomRobotDataConfig(string type,int level)
    {
        // General form of the typed lookups: the caller's type string must equal the CSV type
        // column exactly, so ("Hero", 2) finds the same row as GetHeroRobotDataConfig(2). A null
        // type matches no loaded row, because split columns are never null.
        RobotDataConfigItem tmp = new RobotDataConfigItem();
        for (int i = 0; i < m_robotsDataConfigItems.Count; i++)
        {
            if (m_robotsDataConfigItems[i].robotType == type && m_robotsDataConfigItems[i].robotLevel == level)
            {
                tmp = m_robotsDataConfigItems[i];
            }
        }

        if (tmp == null) throw new Exception("无该等级该机器人配置");

        return tmp;
    }

    /// <summary>
    /// 从csv中加载
    /// </summary>
    public static void LoadRobotsDataConfig(string csvpath)
    {
        // A new list replaces the old one before reading, so a reload discards earlier rows, and a
        // failing row leaves the list holding only the rows before it.
        m_robotsDataConfigItems = new List<RobotDataConfigItem>();
        // Encoding.Default is the platform default encoding, not the UTF-8 used for the module
        // table, so this file's bytes must match it for the type and description text to decode as
        // expected.
        string csvText = File.ReadAllText(csvpath, Encoding.Default);
        StringReader sr = new StringReader(csvText);
        string text = "";
        sr.ReadLine();  //第一行不读
        List<RobotDataConfigItem> tmpList = new List<RobotDataConfigItem>();
        // Blank lines are skipped, as in the module loader.
        while ((text = sr.ReadLine()) != null)
        {
            if (text == "") { continue; }
            string[] strAry = text.Split(',');
            // Each line is split on every comma with no quote handling, so a description or skill
            // list containing a comma shifts the later columns.
            m_robotsDataConfigItems.Add(ParseRobotDataEntityString(strAry));
        }
    }

    /// <summary>
    /// 根据机器人类别获得机器人模块数量配置
    /// </summary>
    /// <param name="robot_type"></param>
    /// <returns></returns>
    public static RobotModuleNumConfigItem GetRobotModuleNumConfig(byte robot_type)
    {
        // Type 128 is read from the sixth row, index 5, and types 1 to 5 map to indexes 0 to 4, so
        // type 3 returns the third data row. Any other value throws, and a file with too few rows
        // throws ArgumentOutOfRangeException.
        if (robot_type == 128)
        {
            return m_robotsModuleNumConfigItems[5];
        }
        if (robot_type > 5 || robot_type < 1)
            throw new Exception("无效机器人类别,机器人模块数量配置获取失败");
        return m_robotsModuleNumConfigItems[robot_type - 1];
    }

    public static void LoadRobotModuleNumConfig(string csvpath)
    {
        m_robotsModuleNumConfigItems = new List<RobotModuleNumConfigItem>();
        string csvText = File.ReadAllText(csvpath, Encoding.UTF8);
        StringReader sr = new StringReader(csvText);
        string text = "";
        sr.ReadLine();  //第一行不读
        List<RobotDataConfigItem> tmpList = new List<RobotDataConfigItem>();
        while ((text = sr.ReadLine()) != null)
        {
            if (text == "") { continue; }
            string[] strAry = text.Split(',');
            RobotModuleNumConfigItem item = ParseRobotModuleNumEntityString(strAry);
            m_robotsModuleNumConfigItems.Add(item);
        }
    }

    /// <summary>
    /// 解析机器人模块数量
    /// </summary>
    /// <param name="entityString"></param>
    /// <returns></returns>
    public static RobotModuleNumConfigItem ParseRobotModuleNumEntityString(string[] entityString)
    {
        RobotModuleNumConfigItem config = new RobotModuleNumConfigItem();
        try
        {
            // Ten columns are converted with Convert.ToByte, so a value above 255 or below 0
            // throws OverflowException and a non-number throws FormatException. The description in
            // column 9 is kept as text.
            config.mainControlNum = Convert.ToByte(entityString[0]);
            config.bigAmorNum = Convert.ToByte(entityString[1]);
            config.smallAmorNum = Convert.ToByte(entityString[2]);
            config.smallShooterNum = Convert.ToByte(entityString[3]);
            config.bigShooterNum = Convert.ToByte(entityString[4]);
            config.rfidNum = Convert.ToByte(entityString[5]);
            config.cameraTxNum = Convert.ToByte(entityString[6]);
            config.cameraRxNum = Convert.ToByte(entityString[7]);
            config.uwbNum = Convert.ToByte(entityString[8]);
            config.description = entityString[9];
        }
        catch (Exception e)
        {
            throw e;
        }

        return config;
    }
    /// <summary>
    /// 	解析机器人数据配置
    /// </summary>
    /// <param name="entityString"></param>
    public static RobotDataConfigItem ParseRobotDataEntityString(string[] entityString)
    {
        RobotDataConfigItem config = new RobotDataConfigItem();
        try
        {
            // Twenty-one columns: column 1 is the type string the lookups compare against, and
            // column 20 is split into passive skills by ParesBuff, which can leave passiveSkill
            // null.
            config.robotLevel= Convert.ToInt32(entityString[0]);
            config.robotType = entityString[1];
            config.robotHP = Convert.ToInt32(entityString[2]);
            config.robotMaxHP = Convert.ToInt32(entityString[3]);
            config.fixedPower = Convert.ToSingle(entityString[4]);
            config.cachePowerThreshlod = Convert.ToSingle(entityString[5]);
            config.bulletHurt = Convert.ToInt32(entityString[6]);
            config.golfHurt = Convert.ToInt32(entityString[7]);
            config.crashHurt = Convert.ToInt32(entityString[8]);
            config.fireSpeedSmallMuzzle = Convert.ToSingle(entityString[9]);
            config.kineticEnergySmallMuzzle = Convert.ToSingle(entityString[10]);
            config.coolDownSmallMuzzle = Convert.ToInt32(entityString[11]);
            config.fireSpeedBigMuzzle = Convert.ToSingle(entityString[12]);
            config.kineticEnergyBigMuzzle = Convert.ToSingle(entityString[13]);
            config.coolDownBigMuzzle = Convert.ToInt32(entityString[14]);
            config.beKilledExp = Convert.ToSingle(entityString[15]);
            config.upgradeExp = Convert.ToSingle(entityString[16]);
            config.addExpPerMin = Convert.ToSingle(entityString[17]);
            config.resurgenceDuration = Convert.ToInt32(entityString[18]);
            config.description = entityString[19];
            config.passiveSkill = ParesBuff(entityString[20]);             
            return config;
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
    public static string[] ParesBuff(string buffString)
    {
        // Example: "A;无;;B" gives ["A", "B"]. An empty string, or one holding only separators and
        // 无 markers, gives null instead of an empty array.
        if (buffString == "" )
        {
            return null;
        }

        List<string> buffs = new List<string>();
        string[] temp = buffString.Split(';');
        foreach (var item in temp)
        {
            if (item == "" || item == "无")
            {
                continue;
            }
            buffs.Add(item);
        }
        if (buffs.Count == 0) return null;
        return buffs.ToArray();
    }
}


/// <summary>
/// 机器人数据配置成长表
/// </summary>
public class RobotDataConfigItem
{
    /// <summary>
    ///  机器人等级
    /// </summary>
    public int robotLevel;

    /// <summary>
    ///  机器人类别
    /// </summary>
    public string robotType;
    
    /// <summary>
    /// 机器人血量
    /// </summary>
    public int robotHP;

    /// <summary>
    /// 机器人最大血量
    /// </summary>
    public int robotMaxHP;
    /// <summary>
    /// 固定功率
    /// </summary>
    public float fixedPower;
    /// <summary>
    /// 枪弹伤害，每扣除一个1点HP，应该说每一发枪弹的伤害,由我们属下HP变化值来计算的是哪种伤害的比例
    /// </summary>
    public int  bulletHurt;
    /// <summary>
    /// 小炸弹伤害
    /// </summary>
    public int golfHurt;
    /// <summary>
    /// 碰撞掉血，比如相撞，比如掉落
    /// </summary>
    public int crashHurt;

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
    /// <summary>
    /// 被动技能
    /// </summary>
    public string[] passiveSkill;
}

/// <summary>
/// Holds one module-count row. Every field, including mainControlNum despite its default of 1, is
/// overwritten from the CSV by ParseRobotModuleNumEntityString.
/// </summary>
public class RobotModuleNumConfigItem
{
    public byte mainControlNum = 1;
    public byte bigAmorNum;
    public byte smallAmorNum;
    public byte smallShooterNum;
    public byte bigShooterNum;
    public byte rfidNum;
    public byte cameraTxNum;
    public byte cameraRxNum;
    public byte uwbNum;
    public string description;

}
