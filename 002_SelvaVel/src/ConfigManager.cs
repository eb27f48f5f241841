/*
 * Picks the game mode from ./Config/GameModeConfigPath.xml and loads every config table from the
 * folder for that mode. The first access to Instance runs the constructor, which reads the mode,
 * loads all tables and then passes the mode to DataManager. GameMode returns the static value set
 * there. After loading, the mode is written back to the same XML file, so an unrecognised mode
 * ends up stored as Standard.
 */
using System;
using System.Xml;

internal class ConfigManager
{
    //游戏模式
    private static int m_gameMode;

    /// <summary>
    /// These are file names only; the private LoadConfig joins each one to ./Config/ and the mode
    /// folder, relative to the working directory.
    /// </summary>
    private const string buffconfig = "BuffConfig.csv";//buff配置文件
    private const string ServerProgressconfig = "ServerProgressConfig.xml";//游戏进度配置文件
    private const string smallAttackRuneconfig = "SmallAttackRuneConfig.xml";//小机器人攻击buff配置文件
    private const string bigAttackRuneconfig = "BigAttackRuneConfig.xml";//大机器人攻击buff配置文件
    private const string blockHouseconfig = "BlockHouseConfig.xml";//掩体相关buff配置文件
    private const string magazineconfig = "MagazineConfig.xml";//弹仓配置文件

    private const string airplaneRobotconfig = "AirplaneRobotConfig.csv";//空中机器人配置文件
    private const string baseRobotconfig = "BaseRobotConfig.csv";//基地机器人配置文件
    private const string guardrobotconfig = "GuardRobotConfig.csv";//哨兵机器人配置文件
    private const string heroRobotconfig = "HeroConfig.csv";//英雄机器人配置文件
    private const string infantryconfig = "InfantryConfig.csv";//步兵机器人配置文件
    private const string sapperconfig = "SapperConfig.csv";//工兵机器人配置文件

    public const string robotdataconfig = "RobotDataConfig.csv";//机器人统一

    public const string robotModuleNumConfig = "RobotModuleConfig.csv";//初始化机器人模组规则配置

    private const string overPowerconfig = "OverPowerConfig.csv";//超功率配置文件
    private const string overSpeedconfig = "OverSpeedConfig.csv";//超速度配置文件

    private const string globeconfig = "GlobeConfig.xml";//全局配置文件

    private static ConfigManager m_instance;

    public static int GameMode
    {
        get { return m_gameMode; }
    }

    private ConfigManager()
    {
        // The mode must be known before loading because it chooses the folder; DataManager gets
        // the value only after all tables loaded without throwing.
        m_gameMode = GetGameMode();
        LoadConfig(m_gameMode);
        DataManager.Instance.GameMode = m_gameMode;
    }

    public static ConfigManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new ConfigManager();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// 获取游戏模式数 1-6 未知模式返回-1
    /// </summary>
    public int GetGameMode()
    {
        // Reads the path attribute of the first configPath element anywhere under the root; the
        // file must exist and contain that element, or an exception is thrown.
        string filePath = "./Config/GameModeConfigPath.xml";
        if (!System.IO.File.Exists(filePath))
        {
            throw new System.Exception("file not found : " + filePath);
        }

        XmlDocument doc = new XmlDocument();
        doc.Load(filePath);

        XmlElement root = doc.DocumentElement;
        XmlElement configpath = root.GetElementsByTagName("configPath")[0] as XmlElement;
        string path = configpath.GetAttribute("path");
        // Matching is exact and case-sensitive, so "standard" falls to the default and yields -1.
        switch (path)
        {
            case "Standard":
                return (int)G_GameMode.STANDARD;
            case "ICRA":
                return (int)G_GameMode.ICRA;
            case "Tech":
                return (int)G_GameMode.TECH;
            case "Student":
                return (int)G_GameMode.STUDENT;
            case "UserA":
                return (int)G_GameMode.USERA;
            case "UserB":
                return (int)G_GameMode.USERB;
            default:
                return -1;
        }
    }

    /// <summary>
    /// 写入游戏模式
    /// </summary>
    public void WriteGameMode(int type)
    {
        string filePath = "./Config/GameModeConfigPath.xml";
        if (!System.IO.File.Exists(filePath))
        {
            throw new System.Exception("file not found : " + filePath);
        }

        XmlDocument doc = new XmlDocument();
        doc.Load(filePath);

        XmlElement root = doc.DocumentElement;
        XmlElement configpath = root.GetElementsByTagName("configPath")[0] as XmlElement;

        // Any value outside the six listed modes, including -1, is written as Standard.
        switch (type)
        {
            case (int)G_GameMode.STANDARD:
                configpath.SetAttribute("path", "Standard");
                break;
            case (int)G_GameMode.ICRA:
                configpath.SetAttribute("path", "ICRA");
                break;
            case (int)G_GameMode.TECH:
                configpath.SetAttribute("path", "Tech");
                break;
            case (int)G_GameMode.STUDENT:
                configpath.SetAttribute("path", "Student");
                break;
            case (int)G_GameMode.USERA:
                configpath.SetAttribute("path", "UserA");
                break;
            case (int)G_GameMode.USERB:
                configpath.SetAttribute("path", "UserB");
                break;
            default:
                configpath.SetAttribute("path", "Standard");
                break;
        }
        // Saving rewrites the whole XML file in place.
        doc.Save(filePath);
    }


    /// <summary>
    /// 加载配置
    /// </summary>
    public void LoadConfig(int gameMode)
    {
        // Each mode maps to a folder name ending in '/', so file names can be appended directly;
        // an unknown mode such as -1 loads the Standard folder.
        string path = "";

        //根据游戏模式去加载相对应的内容
        switch (gameMode)
        {
            case (int)G_GameMode.STANDARD:
                path = "Standard/";
                break;
            case (int)G_GameMode.ICRA:
                path = "ICRA/";
                break;
            case (int)G_GameMode.TECH:
                path = "Tech/";
                break;
            case (int)G_GameMode.STUDENT:
                path = "Student/";
                break;
            case (int)G_GameMode.USERA:
                path = "UserA/";
                break;
            case (int)G_GameMode.USERB:
                path = "UserB/";
                break;
            default:
                path = "Standard/";
                break;
        }
        LoadConfig(path);
        // Written only after every table has loaded, so a load that throws leaves the stored mode
        // unchanged. With -1 this stores Standard, while m_gameMode keeps -1 for this run.
        WriteGameMode(gameMode);
    }

    private void LoadConfig(string gameModePath)
    {
        // If a loader throws, the tables before it are already replaced and the later ones keep
        // their previous contents.
        BuffConfig.LoadConfig("./Config/" +gameModePath + buffconfig);//buff配置文件
        ServerProgressConfig.LoadConfig("./Config/" + gameModePath + ServerProgressconfig);//游戏进度配置文件
        // Only the big rune file is passed here; AttackRuneConfig reads both the small and the big
        // values from that one file.
        AttackRuneConfig.LoadConfig("./Config/" + gameModePath + bigAttackRuneconfig);//大机器人攻击buff配置文件
        BlockHouseConfig.LoadConfig("./Config/" + gameModePath + blockHouseconfig);//掩体相关buff配置文件
        MagazineConfig.LoadConfig("./Config/" + gameModePath + magazineconfig);//弹仓配置文件

        RobotsConfig.LoadRobotsDataConfig("./Config/" + gameModePath+robotdataconfig);

        RobotsConfig.LoadRobotModuleNumConfig("./Config/" + gameModePath+robotModuleNumConfig);

        OverPowerConfig.LoadConfig("./Config/" + gameModePath + overPowerconfig);//超功率配置文件
        OverSpeedConfig.LoadConfig("./Config/" + gameModePath + overSpeedconfig);//Debuff减速度配置文件

        GlobeConfig.LoadConfig("./Config/" + gameModePath + globeconfig);//全局配置文件
        // Takes no path and builds its tables through RobotConfigTabFactory, after every
        // file-based table has loaded.
        RobotInitTableConfig.LoadConfig();
    }
}
