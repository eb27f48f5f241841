/*
 * Reads process-wide match settings once from an XML file into static fields, which read-only
 * static properties then expose. LoadConfig must run before any getter is used; until then each
 * getter returns 0. It takes the first moduleoffline element and reads its checktime attribute. It
 * then reads that element's first three children by position: a subhp attribute from the first two
 * and a losetime attribute from the third.
 */
using System;
using System.Xml;
using System.IO;

/// <summary>
/// 系统级变量
/// </summary>
public class GlobeConfig
{
    static float m_offlineCheckTime;  //下线检测时间间隔
    public static float OfflineCheckTime{
        get
        {
            return m_offlineCheckTime;
        }
    }
    static int m_strikeOfflineSubHp;  //强攻机器人检测下线扣血
    public static int StrikeOfflineSubHp
    {
        get
        {
            return m_strikeOfflineSubHp;
        }
    }
    static int m_speedOfflineSubHp;  //疾速机器人检测下线扣血
    public static int SpeedOfflineSubHp
    {
        get
        {
            return m_speedOfflineSubHp;
        }
    }

    static float m_SapperLoseBuffTime;  //工程机器人扣buff判定时间
    public static float SapperLostBuffTime
    {
        get
        {
            return m_SapperLoseBuffTime;
        }
    }

    /// <summary>
    /// 从路径中加载比赛参数
    /// </summary>
    /// <param name="path"></param>
    public static void LoadConfig(string path)
    {
        if (!File.Exists(path))
        {
            throw new Exception("file not found" + path);
        }

        XmlDocument doc = new XmlDocument();
        doc.Load(path);

        XmlElement rootNode = doc.DocumentElement;

        //离线模块配置
        XmlElement offline_confignode = (XmlElement)rootNode.GetElementsByTagName("moduleoffline")[0];
        XmlNodeList child_nodes = offline_confignode.ChildNodes;
        m_offlineCheckTime = float.Parse(offline_confignode.GetAttribute("checktime"));
        //离线模块配置
        XmlElement config_node = (XmlElement)child_nodes[0];
        m_strikeOfflineSubHp = int.Parse(config_node.GetAttribute("subhp"));

        //离线模块配置
        config_node = (XmlElement)child_nodes[1];
        m_speedOfflineSubHp = int.Parse(config_node.GetAttribute("subhp"));

        // The children are taken by order, not by name, so reordering them swaps the settings. A
        // comment node among them shifts the positions and makes the XmlElement cast throw.
        config_node = (XmlElement)child_nodes[2];
        m_SapperLoseBuffTime = float.Parse(config_node.GetAttribute("losetime"));
    }
}
