/*
 * Loads buff definitions from a GB2312-encoded CSV into a static dictionary keyed by buff id, and
 * answers lookups from it. LoadConfig reads the whole file and skips the header row. It hands each
 * non-empty row, split on commas, to Parse_Buff, which builds one BuffConfigItem and adds it.
 * GetBuffItem reads the same dictionary, so LoadConfig must run before any lookup. The singleton
 * instance holds no data; all state is the static dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// BUFF配置类
/// 提供BUFF的 Buff名称-Buff图片名称 的字典
/// </summary>
public class BuffConfig
{
    static BuffConfig m_instance;
    /// <summary>
    /// Shared by all callers. Calling LoadConfig twice re-adds the same ids, and Dictionary.Add
    /// throws on the first duplicate.
    /// </summary>
    static Dictionary<int, BuffConfigItem> m_buffDic = new Dictionary<int, BuffConfigItem>();
    private BuffConfig() { }

    #region Parse
    /// <summary>
    /// Expects at least 12 columns: key, id, type, image, color, show flag, commonExist,
    /// remainTime, three optional float params and description. A parse error or duplicate id is
    /// logged and rethrown, which stops loading at that row; rows already added stay.
    /// </summary>
    private static void Parse_Buff(string[] obj)
    {
        BuffConfigItem configItem = new BuffConfigItem();
        try
        {
            configItem.buffKey = obj[0];
            configItem.buffId = Convert.ToInt32(obj[1]);

            configItem.buffType = obj[2];
            configItem.imgSource = obj[3];

            // 传入BUFF名称，已去除后缀名.png
            int indexOfSuffix = configItem.imgSource.IndexOf(".png");
            // Only a ".png" after the first character is cut, so "buff_a.png" becomes "buff_a"; a
            // name without the suffix is kept as is.
            if (indexOfSuffix > 0)
            {
                configItem.imgSource = configItem.imgSource.Substring(0, indexOfSuffix);
            }

            // Color is "r;g;b" or "r;g;b;a" with 0–255 channels, and "255;0;0" gets alpha 1. Any
            // other count throws, so a stored item never has a null color.
            string[] bkColor = obj[4].Split(';');
            if (bkColor.Count() == 4)
            {
                var vector4 = new Vector4_Color();
                vector4.r = int.Parse(bkColor[0]);
                vector4.g = int.Parse(bkColor[1]);
                vector4.b = int.Parse(bkColor[2]);
                vector4.a = float.Parse(bkColor[3]);
                configItem.color = vector4;
            }
            else if (bkColor.Count() == 3)
            {
                var vector4 = new Vector4_Color();
                vector4.r = int.Parse(bkColor[0]);
                vector4.g = int.Parse(bkColor[1]);
                vector4.b = int.Parse(bkColor[2]);
                vector4.a = 1;
                configItem.color = vector4;
            }
            else
            {
                configItem.color = null;
                throw new Exception("Buff BkColor Parse failed");
            }

            // 是否在界面上显示
            if (obj[5] == "TRUE")
            {
                // Only the exact uppercase "TRUE" enables display; "true" or "1" count as false.
                configItem.bShow = true;
            }
            else
            {
                configItem.bShow = false;
            }

            configItem.commonExist = Convert.ToInt32(obj[6]);
            configItem.remainTime = Convert.ToInt32(obj[7]);

            // Empty param columns become 0 instead of failing Convert.ToSingle.
            if (string.IsNullOrEmpty(obj[8]))
            {
                configItem.param1 = 0;
            }
            else
            {
                configItem.param1 = Convert.ToSingle(obj[8]);
            }

            if (string.IsNullOrEmpty(obj[9]))
            {
                configItem.param2 = 0;
            }
            else
            {
                configItem.param2 = Convert.ToSingle(obj[9]);
            }

            if (string.IsNullOrEmpty(obj[10]))
            {
                configItem.param3 = 0;
            }
            else
            {
                configItem.param3 = Convert.ToSingle(obj[10]);
            }
            configItem.description = obj[11];

            m_buffDic.Add(configItem.buffId, configItem);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message + ex.StackTrace);
            throw ex;
        }
    }
    #endregion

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
    /// <summary>
    /// 加载后台传过来的Buff 字段数据
    /// </summary>
    public static void LoadConfig(string csvpath)
    {
        if (!File.Exists(csvpath))
        {
            throw new Exception("BuffConfigPath is Invalid");
        }
        //#3 读取文本中所有文字
        string configText = File.ReadAllText(csvpath, System.Text.Encoding.GetEncoding("gb2312"));
        // #4 通过StringReader对读取到的文本进行转换
        StringReader reader = new StringReader(configText);
        configText = reader.ReadLine();

        //#5 逐行取配置文件中数据进行解析
        string line = string.Empty;
        while ((line = reader.ReadLine()) != null)
        {
            if (line == string.Empty) { continue; }
            // This is a plain comma split, so no field, including the description, may contain a
            // comma.
            string[] valueStr = line.Split(',');

            Parse_Buff(valueStr);
        }//end while
    }//end func

    /// <summary>
    /// Returns null for an id that was not loaded.
    /// </summary>
    public static BuffConfigItem GetBuffItem(int buffindex)
    {
        BuffConfigItem ret = null;
        if (m_buffDic.ContainsKey(buffindex))
        {
            ret = m_buffDic[buffindex];
        }
        return ret;
    }
}
