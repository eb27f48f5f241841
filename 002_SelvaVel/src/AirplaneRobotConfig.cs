/*
 * Loads the air robot table from a UTF-8 CSV into a static list and returns its rows by level.
 * LoadConfig replaces the list, drops the header line, skips blank lines and passes each
 * comma-split row to ParseEntityString. ParseEntityString turns six columns into an
 * AirplaneRobotConfigItem and appends it. GetConfig reads that list, so LoadConfig must run first
 * or the list is still null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class AirplaneRobotConfig
{
    private static AirplaneRobotConfig m_instance;

    private AirplaneRobotConfig()
    {
    }
    public static AirplaneRobotConfig Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new AirplaneRobotConfig();
            }
            return m_instance;
        }
    }

    static List<AirplaneRobotConfigItem> m_configList = null;

    /// <summary>
    /// Accepts only level 1 and returns index level - 1, so level 1 gives the first data row
    /// whatever its robotLevel column holds; any other level throws.
    /// </summary>
    public static AirplaneRobotConfigItem GetConfig(int level)
    {
        if (level != 1)
        {
            throw new Exception("空中机器人等级需为1");
        }
        return m_configList[level - 1];
    }

    public static void LoadConfig(string csvpath)
    {
        string allconfig = File.ReadAllText(csvpath, Encoding.UTF8);
        m_configList = new List<AirplaneRobotConfigItem>();
        StringReader allConfigStream = new StringReader(allconfig);

        //去掉属性行
        allConfigStream.ReadLine();
        string sLine = "";
        // sLine starts as an empty string, so the first pass takes the blank branch and reads the
        // first data line; the loop ends when ReadLine returns null at the end of the text.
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
    /// Columns 0 to 5 are read by position; a row with fewer than six fields or a non-numeric value
    /// throws and stops the load, and rows already added stay in the list.
    /// </summary>
    public static void ParseEntityString(string[] entityString)
    {
        AirplaneRobotConfigItem item = new AirplaneRobotConfigItem();
        try
        {


            item.robotLevel = Convert.ToInt32(entityString[0]);//机器人等级
            item.robotHp = Convert.ToInt32(entityString[1]);//机器人血量
            item.fireSpeedSmallMuzzle = Convert.ToSingle(entityString[2]);//枪速
            item.kineticEnergySmallMuzzle = Convert.ToSingle(entityString[3]);//动能
            item.coolDownSmallMuzzle = Convert.ToInt32(entityString[4]);//热量颗粒数值上限
            item.description = entityString[5];

            m_configList.Add(item);
        }
        catch (Exception e)
        {
            throw e;
        }
    }
    /// <summary>
    /// Splits on ';' and drops empty pieces, so "1;2;;3" gives [1, 2, 3]; an empty string, or one
    /// holding only separators, gives null.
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

public class AirplaneRobotConfigItem
{
    public int robotLevel;//机器人等级
    public int robotHp;//机器人血量

    public float fireSpeedSmallMuzzle;//枪速
    public float kineticEnergySmallMuzzle;//射击动能
    public int coolDownSmallMuzzle;//热量颗粒数值
    public string description;//描述
}
