/*
 * Reads the buff table from a gb2312-encoded CSV into a static dictionary keyed by buff key, and
 * answers lookups by key or by numeric id. LoadConfig checks that the file exists, replaces the
 * dictionary, drops the header line and skips blank lines. It hands each comma-split row to
 * Parse_Buff, which builds one BuffConfigItem and adds it. Both lookups read m_buffDic, so
 * LoadConfig must run before either is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

public class BuffConfig
{
    private static BuffConfig m_instance;
    /// <summary>
    /// Expects at least twelve comma-separated fields in a fixed order. A short row, an unparseable
    /// number or an unknown type name throws; the error is logged with its stack trace and
    /// rethrown, which stops the load with the rows read so far kept.
    /// </summary>
    static void Parse_Buff(string[] obj)
    {
        BuffConfigItem item = new BuffConfigItem();
        try
        {
            item.buffKey = obj[0];
            item.buffId = Convert.ToInt32(obj[1]);
            // The type name is resolved with throwOnError and ignoreCase set, so a wrong name
            // throws here instead of leaving buffType null.
            item.buffType = Type.GetType(obj[2], true, true);
            item.imgSource = obj[3];
            // Color is r;g;b with an optional alpha: "255;0;0" gives alpha 1 and "255;0;0;0.5"
            // keeps 0.5. Fewer than three parts throw, and more than four leave color unset.
            string[] tempArr = obj[4].Split(';');
            if (tempArr.Count() == 4)
            {
                Vector4_Color color = new Vector4_Color();
                color.r = Int32.Parse(tempArr[0]);
                color.g = Int32.Parse(tempArr[1]);
                color.b = Int32.Parse(tempArr[2]);
                color.a = Single.Parse(tempArr[3]);
                item.color = color;
            }
            else if (tempArr.Count() == 3)
            {
                Vector4_Color color = new Vector4_Color();
                color.r = Int32.Parse(tempArr[0]);
                color.g = Int32.Parse(tempArr[1]);
                color.b = Int32.Parse(tempArr[2]);
                color.a = 1;
                item.color = color;
            }
            else if (tempArr.Count() < 3)
            {
                item.color = null;
                throw new Exception("Buff BkColor Parse failed");
            }

            // Only the exact text TRUE turns bShow on; "true" or an empty cell gives false.
            if (obj[5] == "TRUE")
                item.bShow = true;
            else
                item.bShow = false;

            item.commonExist = Convert.ToInt32(obj[6]);
            item.remainTime = Convert.ToInt32(obj[7]);
            // Blank parameter cells default to 0 instead of failing to parse.
            if (string.IsNullOrEmpty(obj[8]))
            {
                item.param1 = 0;
            }
            else
            {
                item.param1 = Convert.ToSingle(obj[8]);
            }

            if (string.IsNullOrEmpty(obj[9]))
            {
                item.param2 = 0;
            }
            else
            {
                item.param2 = Convert.ToSingle(obj[9]);
            }
            if (string.IsNullOrEmpty(obj[10]))
            {
                item.param3 = 0;
            }
            else
            {
                item.param3 = Convert.ToSingle(obj[10]);
            }

            item.description = obj[11];

            // Add throws on a duplicate buff key, so each key may appear only once in the file.
            m_buffDic.Add(item.buffKey, item);
        }
        catch (Exception e)
        {
            Shell.LogError(e.Message + e.StackTrace);
            throw e;
        }
    }
    private BuffConfig()
    {

    }
    public static BuffConfig Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new BuffConfig();
            }
            return m_instance;
        }
    }
    public static void LoadConfig(string csvpath)
    {
        if (!File.Exists(csvpath)) {
            throw new Exception("BuffConfigPath is Invalid");
        }
        m_buffDic = new Dictionary<string, BuffConfigItem>();
        string allconfig = File.ReadAllText(csvpath, Encoding.GetEncoding("gb2312"));
        StringReader allConfigStream = new StringReader(allconfig);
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
            Parse_Buff(strdata);
            sLine = allConfigStream.ReadLine();
        }
    }
    /// <summary>
    /// 通过buffid搜索对应buff配表项
    /// </summary>
    /// <param name="buffid">buff id</param>
    /// <returns>对应buff配表项 未搜索到返回null</returns>
    public static BuffConfigItem GetBuffItemByBuffId(int buffid)
    {
        // Scans every entry because the dictionary is keyed by buffKey, not by id; the first match
        // in enumeration order is returned.
        if (buffid < 0)
        {
            return null;
        }
        BuffConfigItem target = null;
        foreach (KeyValuePair<string, BuffConfigItem> pair in m_buffDic)
        {
            if (pair.Value.buffId == buffid)
            {
                target = pair.Value;
                break;
            }
        }
        return target;
    }

    /// <summary>
    /// 通过buffkey搜索对应buff配表项
    /// </summary>
    /// <param name="buffKey">buff key</param>
    /// <returns>对应buff配表项 未搜索到返回null</returns>
    public static BuffConfigItem GetBuffItemByKey(string buffKey)
    {
        if (string.IsNullOrEmpty(buffKey))
        {
            return null;
        }
        BuffConfigItem target = null;
        if (m_buffDic.ContainsKey(buffKey))
        {
            target = m_buffDic[buffKey];
        }
        return target;
    }
    //通过buffkey查找 BuffConfigItem
    public static Dictionary<string, BuffConfigItem> m_buffDic = null;
}
public class BuffConfigItem
{
    public string buffKey;
    public int buffId;
    public Type buffType;
    public string imgSource;
    public Vector4_Color color;
    public bool bShow;
    public int commonExist;
    public int remainTime;
    public float param1;
    public float param2;
    public float param3;
    public string description;//描述
}
