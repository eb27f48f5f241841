/*
 * Loads over-speed levels from a CSV file into a static list that GetConfig returns. LoadConfig
 * skips the header line and blank lines and parses each row as level, threshold and penalty.
 * GetConfig returns null until LoadConfig has run. The singleton instance holds no state, since
 * the list and every method are static.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class OverSpeedConfig
{
    private static OverSpeedConfig m_instance;
    private OverSpeedConfig()
    {

    }
    public static OverSpeedConfig Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new OverSpeedConfig();
            }
            return m_instance;
        }
    }

    private static List<OverSpeedConfigItem> m_configList = null;

    public static List<OverSpeedConfigItem> GetConfig()
    {
        return m_configList;
    }


    public static void LoadConfig(string csvpath)
    {
        string csvStr = File.ReadAllText(csvpath, Encoding.UTF8);
        // A new list replaces the old one, so calling LoadConfig again reloads the file instead of
        // appending to it.
        m_configList = new List<OverSpeedConfigItem>();
        StringReader reader = new StringReader(csvStr);

        reader.ReadLine();

        string nextLine = "";
        while ((nextLine = reader.ReadLine()) != null)
        {
            if (nextLine == "")
            {
                continue;
            }
            var strArr = nextLine.Split(',');
            ParseEntityString(strArr);
        }
    }

    public static void ParseEntityString(string[] entityString)
    {
        OverSpeedConfigItem item = new OverSpeedConfigItem();
        try
        {
            item.overSpeedLevel = Convert.ToInt32(entityString[0]);
            item.overSpeedThreashold = Convert.ToSingle(entityString[1]);
            item.overSpeedPenalty = Convert.ToSingle(entityString[2]);
            m_configList.Add(item);
        }
        catch (Exception e)
        {
            // A row with fewer than three fields or a non-numeric value throws here, which aborts
            // LoadConfig and leaves only the rows before it in the list.
            throw e;
        }
    }


    /// <summary>
    /// Parses a semicolon-separated list such as "3;;7;" into [3, 7], skipping empty pieces; an
    /// empty string, or one holding only separators, gives null rather than an empty array.
    /// </summary>
    public static int[] ParesBuff(string buffString)
    {
        if (buffString == "")
        {
            return null;
        }
        List<int> buffList = new List<int>();
        string[] buffs = buffString.Split(';');
        foreach (string buff in buffs)
        {
            if (buff == "")
            {
                continue;
            }
            buffList.Add(Convert.ToInt32(buff));
        }
        if (buffList.Count == 0)
        {
            return null;
        }
        return buffList.ToArray();
    }
}

public class OverSpeedConfigItem
{
    public int overSpeedLevel;
    public float overSpeedThreashold;
    public float overSpeedPenalty;
}
