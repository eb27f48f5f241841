/*
 * Keeps match phase durations and end-condition settings in static fields read from an XML file,
 * and can write a default version of that file. WriteConfig builds a root with four time elements
 * and two end-condition elements holding numbered condition children, then saves it under ./Config
 * relative to the working directory. LoadConfig reads the same element names back, parsing time
 * attributes as float and choose attributes as int, and merges every condition child into one
 * id-to-description dictionary. The properties return 0 or null until LoadConfig has run.
 */
using System.Collections.Generic;
using System.Xml;
using System.IO;

/// <summary>
/// 服务端各阶段时间配置
/// </summary>
public class ServerProgressConfig
{

    /// <summary>
    /// 游戏准备时间 
    /// </summary>
    private static float m_prerareTime;

    /// <summary>
    /// 游戏准备时间 
    /// </summary>
    public static float PrepareTime
    {
        get
        {
            return m_prerareTime;
        }
    }

    /// <summary>
    /// 自检时间
    /// </summary>
    private static float m_selfcheckTime;

    public static float SelfcheckTime
    {
        get
        {
            return m_selfcheckTime;
        }
    }

    /// <summary>
    /// 冻结时间（倒计时Time）
    /// </summary>
    private static float m_freezeTime;

    public static float FreezeTime
    {
        get
        {
            return m_freezeTime;
        }
    }

    /// <summary>
    /// 对战时间
    /// </summary>
    private static float m_battleTime;

    public static float BattleTime
    {
        get
        {
            return m_battleTime;
        }
    }

    /// <summary>
    /// 未结束时对比条件
    /// </summary>
    private static int m_conditionTimeNotOver;
    //获取未结束时对比条件
    public static int ConditionTimeNotOver
    {
        get { return m_conditionTimeNotOver; }
    }
    /// <summary>
    /// 超时之后结束时对比条件
    /// </summary>
    private static int m_conditionTimeOver;
    //获取超时之后结束时对比条件
    public static int ConditionTimeOver
    {
        get { return m_conditionTimeOver; }
    }
    /// <summary>
    /// 对战雷达判断条件
    /// </summary>
    //字典键值对,id-string
    private static Dictionary<int, string> m_battleCondition = null;
    public static Dictionary<int, string> BattleCondition
    {
        get
        {
            return m_battleCondition;
        }
    }


    /// <summary>
    /// 单例
    /// </summary>
    private static ServerProgressConfig m_instance;

    /// <summary>
    /// The instance holds nothing; every setting is a static field shared across all callers.
    /// </summary>
    public static ServerProgressConfig Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new ServerProgressConfig();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// 写成xml
    /// </summary>
    public static void WriteConfig()
    {
        XmlDocument doc = new XmlDocument();
        //加入xml的声明段落,会包括生面这个XML文档的XML版本
        XmlDeclaration xmldecl;
        xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", "yes");
        doc.AppendChild(xmldecl);

        //加入一个根元素
        XmlElement rootElem = doc.CreateElement("root");
        doc.AppendChild(rootElem);

        //加入另外一个元素
        XmlElement el1 = doc.CreateElement("prepare_time");
        el1.SetAttribute("descripe", "准备时间");
        // LoadConfig reads this value back through float.Parse on the attribute named time, so the
        // element and attribute names here must match the ones LoadConfig looks up.
        el1.SetAttribute("time", "160");
        rootElem.AppendChild(el1);

        XmlElement el2 = doc.CreateElement("selfcheck_time");
        el2.SetAttribute("descripe", "自检时间");
        el2.SetAttribute("time", "20");
        rootElem.AppendChild(el2);

        XmlElement el3 = doc.CreateElement("freeze_time");
        el3.SetAttribute("descripe", "倒计时");
        el3.SetAttribute("time", "5");
        rootElem.AppendChild(el3);

        XmlElement el4 = doc.CreateElement("battle_time");
        el4.SetAttribute("descripe", "对战时间");
        el4.SetAttribute("time", "420");
        rootElem.AppendChild(el4);

        //结束条件: 未超时的 1 和 2, 超时后的 3 到 5
        XmlElement el5 = doc.CreateElement("end_condition1");
        // choose holds a condition id: the defaults pick 2 from this element's ids 1 and 2, and 4
        // from the other element's ids 3 to 5.
        el5.SetAttribute("choose", "2");
        rootElem.AppendChild(el5);

        XmlElement el6 = doc.CreateElement("end_condition2");
        el6.SetAttribute("choose", "4");
        rootElem.AppendChild(el6);

        string[] conditions = { "基地被摧毁", "一方机器人全部阵亡", "时间结束基地血量多者获胜", "时间结束总血量多者获胜", "时间结束先比基地血量再比伤害" };
        for (int i = 0; i < conditions.Length; i++)
        {
            XmlElement item = doc.CreateElement("condition");
            // Ids start at 1, so conditions[i] gets id i + 1. LoadConfig uses these ids as
            // dictionary keys, so they must stay unique across both end-condition elements.
            item.SetAttribute("id", (i + 1).ToString());
            item.SetAttribute("describe", conditions[i]);
            (i < 2 ? el5 : el6).AppendChild(item);
        }

        // Save does not create missing folders, so the directory is made first; the save then
        // overwrites any existing file at that path.
        if (!Directory.Exists("./Config"))
        {
            Directory.CreateDirectory("./Config");
        }

        doc.Save("./Config/ServerProgressConfig.xml");
    }



    /// <summary>
    /// 从路径中加载进度配置
    /// </summary>
    /// <param name="path">配置文件路径</param>
    public static void LoadConfig(string path)
    {
        if (!File.Exists(path))
        {
            throw new FileNotFoundException("file not found : " + path);
        }

        XmlDocument doc = new XmlDocument();
        doc.Load(path);

        XmlElement rootNode = doc.DocumentElement;

        // GetElementsByTagName searches all descendants and takes the first match. A missing
        // element gives null, and the GetAttribute calls below then throw NullReferenceException.
        XmlElement node1 = (XmlElement)rootNode.GetElementsByTagName("prepare_time")[0];
        XmlElement node2 = (XmlElement)rootNode.GetElementsByTagName("selfcheck_time")[0];
        XmlElement node3 = (XmlElement)rootNode.GetElementsByTagName("freeze_time")[0];
        XmlElement node4 = (XmlElement)rootNode.GetElementsByTagName("battle_time")[0];
        XmlElement node5 = (XmlElement)rootNode.GetElementsByTagName("end_condition1")[0];
        XmlElement node6 = (XmlElement)rootNode.GetElementsByTagName("end_condition2")[0];
      

        // The time strings are parsed with the current culture's number format; a non-numeric or
        // empty attribute throws FormatException.
        m_prerareTime = float.Parse(node1.GetAttribute("time"));
        m_selfcheckTime = float.Parse(node2.GetAttribute("time"));
        m_freezeTime = float.Parse(node3.GetAttribute("time"));
        m_battleTime = float.Parse(node4.GetAttribute("time"));

        //创建对应字典
        m_battleCondition = new Dictionary<int, string>();


        m_conditionTimeNotOver = int.Parse(node5.GetAttribute("choose"));
        XmlNodeList node5_list = node5.GetElementsByTagName("condition");

        for (int i = 0; i < node5_list.Count; i++)
        {
            XmlElement node_item = (XmlElement)node5_list[i];
            int item_id = int.Parse(node_item.GetAttribute("id"));
            string item_descripe = node_item.GetAttribute("describe");
            // Dictionary.Add throws ArgumentException on a repeated id, including an id that
            // appears under both end-condition elements.
            m_battleCondition.Add(item_id, item_descripe);
        }

        // Both lists feed the same dictionary, so BattleCondition holds the not-over and the over
        // ids together; with the written defaults that is ids 1 to 5.
        m_conditionTimeOver = int.Parse(node6.GetAttribute("choose"));
        XmlNodeList node6_list = node6.GetElementsByTagName("condition");

        for (int i = 0; i < node6_list.Count; i++)
        {
            XmlElement node_item = (XmlElement)node6_list[i];
            int item_id = int.Parse(node_item.GetAttribute("id"));
            string item_descripe = node_item.GetAttribute("describe");
            m_battleCondition.Add(item_id, item_descripe);
        }
    }



}
