/*
 * Loads the base robot table from a UTF-8 CSV into a static list. It uses the same read loop as
 * the other CSV tables: the header is dropped, blank lines are skipped and each comma-split row
 * becomes a BaseRobotConfigItem. GetConfig only serves level 1 and needs LoadConfig to have run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class BaseRobotConfig
{
    private static BaseRobotConfig m_instance;

    private BaseRobotConfig()
    {
    }
    public static BaseRobotConfig Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new BaseRobotConfig();
            }
            return m_instance;
        }
    }

    static List<BaseRobotConfigItem> m_configList = null;

    /// <summary>
    /// Level 1 maps to list index 0, the first data row; any other level throws before the list is
    /// touched.
    /// </summary>
    public static BaseRobotConfigItem GetConfig(int level)
    {
        if (level != 1)
        {
            throw new Exception("基地机器人等级需为1");
        }

        return m_configList[level - 1];
    }

    public static void LoadConfig(string csvpath)
    {
        string allconfig = File.ReadAllText(csvpath, Encoding.UTF8);
        m_configList = new List<BaseRobotConfigItem>();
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
    /// Column 3 holds passive skill ids as a ';'-separated list, turned into an int array by
    /// ParesBuff; an empty cell leaves passiveSkill null.
    /// </summary>
    public static void ParseEntityString(string[] entityString)
    {
        BaseRobotConfigItem item = new BaseRobotConfigItem();
        try
        {
            item.robotLevel = Convert.ToInt32(entityString[0]);//机器人等级
            item.robotHP = Convert.ToInt32(entityString[1]);//机器人血量

            item.description = entityString[2];
            
            item.passiveSkill = ParesBuff(entityString[3]);//被动技能

            m_configList.Add(item);
        }
        catch (Exception e)
        {
            throw e;
        }
    }
    /// <summary>
    /// Empty pieces are skipped, so "4;;6" yields [4, 6]; a non-integer piece makes Convert.ToInt32
    /// throw, which aborts the whole load.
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

public class BaseRobotConfigItem
{
    public int robotLevel;//机器人等级
    public int robotHP;//机器人血量
    public string description;//机器人描述
    public int[] passiveSkill;//被动技能
}
