/*
 * Loads the over-power table, rows of level, threshold and penalty, from a UTF-8 CSV into a static
 * list. LoadConfig replaces the list, drops the header line, skips blank lines and passes each
 * comma-split row to ParseEntityString. GetConfig then returns that list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

public class OverPowerConfig
{
    private static OverPowerConfig m_instance;

    private OverPowerConfig()
    {
    }
    public static OverPowerConfig Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new OverPowerConfig();
            }
            return m_instance;
        }
    }

    static List<OverPowerConfigItem> m_configList = null;

    /// <summary>
    /// Returns the stored list itself, not a copy, so a change made by one caller is seen by every
    /// other; it is null until LoadConfig runs.
    /// </summary>
    public static List<OverPowerConfigItem> GetConfig()
    {
        return m_configList;
    }

    public static void LoadConfig(string csvpath)
    {
        string allconfig = File.ReadAllText(csvpath, Encoding.UTF8);
        m_configList = new List<OverPowerConfigItem>();
        StringReader allConfigStream = new StringReader(allconfig);

        //去掉属性行
        allConfigStream.ReadLine();
        string sLine = "";
        while (sLine != null)
        {
            if (sLine == "")
            {
                sLine = allConfigStream.ReadLine();
                continue;
            }
            string[] strdata = sLine.Split(',');
            ParseEntityString(strdata);
            sLine = allConfigStream.ReadLine();
        }
    }

    /// <summary>
    /// Reads columns 0 to 2 by position; extra columns are ignored, while a missing or non-numeric
    /// one throws and stops the load with earlier rows kept.
    /// </summary>
    public static void ParseEntityString(string[] entityString)
    {
        OverPowerConfigItem item = new OverPowerConfigItem();
        try
        {
            item.overPowerLevel = Convert.ToInt32(entityString[0]);//超功率等级
            item.overPowerThreashold = Convert.ToSingle(entityString[1]);//超功率阈值
            item.overPowerPenalty = Convert.ToSingle(entityString[2]);//超功率惩罚
            
            m_configList.Add(item);
        }
        catch (Exception e)
        {
            throw e;
        }
    }
    /// <summary>
    /// Uses the same ';' splitting as the other tables: "1;;2" gives [1, 2] and an empty string
    /// gives null.
    /// </summary>
    public static int[] ParesBuff(string buffString)
    {
        if (buffString == "")
            return null;
        List<int> tempArr = new List<int>();
        string[] params0 = buffString.Split(';');
        for (int i = 0; i < params0.Length; i++)
        {
            string temp = params0[i];
            if (temp == "" || temp == null)
            {
                continue;
            }
            tempArr.Add(Convert.ToInt32(temp));
        }
        if (tempArr.Count == 0)
            return null;
        return tempArr.ToArray();
    }

}

public class OverPowerConfigItem
{
    public int overPowerLevel;//超功率等级
    public float overPowerThreashold;//超功率阈值
    public float overPowerPenalty;//超功率惩罚
}
