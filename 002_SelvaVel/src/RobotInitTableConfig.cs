/*
 * Builds a static table of robot sync tabs keyed by robot type: 1 to 5 and 0x80 (128), each made
 * by RobotConfigTabFactory with the same number.
 */
using System.Collections.Generic;

public class RobotInitTableConfig
{
    static Dictionary<int, RobotConfigSyncTab> m_dic = null;
    public static void LoadConfig() {
        // A new dictionary is made on each load, so calling LoadConfig again replaces the tabs
        // instead of throwing on duplicate keys.
        m_dic = new Dictionary<int, RobotConfigSyncTab>();
        m_dic.Add(1, RobotConfigTabFactory.CreateRobotConfigTab(1));
        m_dic.Add(3, RobotConfigTabFactory.CreateRobotConfigTab(3));
        m_dic.Add(2, RobotConfigTabFactory.CreateRobotConfigTab(2));
        m_dic.Add(4, RobotConfigTabFactory.CreateRobotConfigTab(4));
        m_dic.Add(5, RobotConfigTabFactory.CreateRobotConfigTab(5));
        m_dic.Add(0x80, RobotConfigTabFactory.CreateRobotConfigTab(128));
    }

    /// <summary>
    /// Returns null for any type not in the table; LoadConfig must run first, since m_dic is null
    /// before that.
    /// </summary>
    public static RobotConfigSyncTab GetRobotInitTable(int robotType) {
        if (m_dic.ContainsKey(robotType)) {
            return m_dic[robotType];
        }
        return null;
    }

    private RobotInitTableConfig() { }
    private static RobotInitTableConfig m_instance;

    public static RobotInitTableConfig Instance {
        get {
            if(m_instance == null) {
                m_instance = new RobotInitTableConfig();
            }
            return m_instance;
        }
    }
}
