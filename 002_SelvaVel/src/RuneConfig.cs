/*
 * Holds three XML-backed tables as static values: rune timings and buff pools for small and big
 * variants, a block-house bonus pool, and magazine bullet bonuses. Each LoadConfig throws
 * FileNotFoundException for a missing path, loads the document, finds elements by tag name
 * anywhere under the root and overwrites the static fields. The getters only expose those fields,
 * so they return defaults or null until loading has run.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class AttackRuneConfig
{
    private static float m_smallFirstCD;//初始cd
    private static float m_smallResetCD;//重新获取卡片cd
    private static float m_smallChangeCircle;//buff拿到后，下次切换buff周期
    private static float m_smallResetCircle;//重新拿到buff后，下次切换buff的时间
    private static int[] m_smallBonusID;//增益技能池
    private static int[] m_smallPenaltyID;//减益技能池

    private static float m_bigFirstCD;//初始cd
    private static float m_bigResetCD;//重新获取卡片cd
    private static float m_bigChangeCircle;//buff拿到后，下次切换buff周期
    private static float m_bigResetCircle;//重新拿到buff后，下次切换buff的时间
    private static int[] m_bigBonusID;//增益技能池
    private static int[] m_bigPenaltyID;//减益技能池

    public static float SmallFirstCD
    {
        get
        {
            return m_smallFirstCD;
        }
    }

    public static float SmallResetCD
    {
        get
        {
            return m_smallResetCD;
        }
    }

    public static float SmallChangeCircle
    {
        get
        {
            return m_smallChangeCircle;
        }
    }

    public static float SmallResetCircle
    {
        get
        {
            return m_smallResetCircle;
        }
    }
    public static int[] SmallBonusID
    {
        get
        {
            return m_smallBonusID;
        }
    }
    public static int[] SmallPenaltyID
    {
        get
        {
            return m_smallPenaltyID;
        }
    }

    public static float BigFirstCD
    {
        get
        {
            return m_bigFirstCD;
        }
    }

    public static float BigResetCD
    {
        get
        {
            return m_bigResetCD;
        }
    }

    public static float BigChangeCircle
    {
        get
        {
            return m_bigChangeCircle;
        }
    }

    public static float BigResetCircle
    {
        get
        {
            return m_bigResetCircle;
        }
    }
    public static int[] BigBonusID
    {
        get
        {
            return m_bigBonusID;
        }
    }
    public static int[] BigPenaltyID
    {
        get
        {
            return m_bigPenaltyID;
        }
    }

    public static void LoadConfig(string path)
    {
        if (!System.IO.File.Exists(path))
        {
            throw new System.IO.FileNotFoundException("file not found : " + path);
        }
        XmlDocument doc = new XmlDocument();
        doc.Load(path);
        XmlElement root = doc.DocumentElement;

        // Each lookup takes the first element with that tag. A missing tag gives null, and
        // GetAttribute then throws NullReferenceException, so all twelve tags must be present.
        XmlElement smallFirstCD = root.GetElementsByTagName("smallFirstCD")[0] as XmlElement;
        XmlElement smallResetCD = root.GetElementsByTagName("smallResetCD")[0] as XmlElement;

        XmlElement smallChangeCircle = root.GetElementsByTagName("smallChangeCircle")[0] as XmlElement;
        XmlElement smallResetCircle = root.GetElementsByTagName("smallResetCircle")[0] as XmlElement;

        XmlElement smallBonusID = root.GetElementsByTagName("smallBonusID")[0] as XmlElement;
        XmlElement smallPenaltyID = root.GetElementsByTagName("smallPenaltyID")[0] as XmlElement;



        XmlElement bigFirstCD = root.GetElementsByTagName("bigFirstCD")[0] as XmlElement;
        XmlElement bigResetCD = root.GetElementsByTagName("bigResetCD")[0] as XmlElement;

        XmlElement bigChangeCircle = root.GetElementsByTagName("bigChangeCircle")[0] as XmlElement;
        XmlElement bigResetCircle = root.GetElementsByTagName("bigResetCircle")[0] as XmlElement;

        XmlElement bigBonusID = root.GetElementsByTagName("bigBonusID")[0] as XmlElement;
        XmlElement bigPenaltyID = root.GetElementsByTagName("bigPenaltyID")[0] as XmlElement;



        // float.Parse uses the current culture, so the decimal separator must match it; a missing
        // time attribute reads as an empty string and throws FormatException.
        m_smallFirstCD = float.Parse(smallFirstCD.GetAttribute("time"));
        m_smallResetCD = float.Parse(smallResetCD.GetAttribute("time"));

        m_smallChangeCircle = float.Parse(smallChangeCircle.GetAttribute("time"));
        m_smallResetCircle = float.Parse(smallResetCircle.GetAttribute("time"));

        m_bigFirstCD = float.Parse(bigFirstCD.GetAttribute("time"));
        m_bigResetCD = float.Parse(bigResetCD.GetAttribute("time"));

        m_bigChangeCircle = float.Parse(bigChangeCircle.GetAttribute("time"));
        m_bigResetCircle = float.Parse(bigResetCircle.GetAttribute("time"));

        // An absent buffindex attribute reads as an empty string, which ParseBuffIndex turns into
        // a null pool instead of an error.
        string SmallBonusID = smallBonusID.GetAttribute("buffindex");
        m_smallBonusID = ParseBuffIndex(SmallBonusID);

        string SmallPenaltyID = smallPenaltyID.GetAttribute("buffindex");
        m_smallPenaltyID = ParseBuffIndex(SmallPenaltyID);

        string BigBonusID = bigBonusID.GetAttribute("buffindex");
        m_bigBonusID = ParseBuffIndex(BigBonusID);

        string BigPenaltyID = bigPenaltyID.GetAttribute("buffindex");
        m_bigPenaltyID = ParseBuffIndex(BigPenaltyID);
    }


    /// <summary>
    /// Splits on ';' and skips empty pieces: "2;5;" gives [2, 5], while "" or ";;" gives null; a
    /// non-integer piece throws FormatException.
    /// </summary>
    public static int[] ParseBuffIndex(string str)
    {
        string[] strArr = str.Split(';');
        List<int> indexArr = new List<int>();
        for (int i = 0; i < strArr.Length; i++)
        {
            if (strArr[i] == "")
            {
                continue;
            }
            else
                indexArr.Add(int.Parse(strArr[i]));
        }

        if (indexArr.Count == 0)
        {
            return null;
        }
        return indexArr.ToArray();
    }

}

/// <summary>
/// Bonus pool for the block house, read from the buffindex attribute of the first bonusID element.
/// </summary>
public class BlockHouseConfig
{
    static int[] m_bonusID;
    public static int[] BonusID
    {
        get
        {
            return m_bonusID;
        }
    }

    public static void LoadConfig(string path)
    {
        if (!System.IO.File.Exists(path))
        {
            throw new System.IO.FileNotFoundException("file not found : " + path);
        }
        XmlDocument doc = new XmlDocument();
        doc.Load(path);
        XmlElement root = doc.DocumentElement;

        XmlElement bonusID = root.GetElementsByTagName("bonusID")[0] as XmlElement;

        // Parsed the same way as ParseBuffIndex: empty pieces are skipped, and no ids at all
        // stores null.
        string buffindex = bonusID.GetAttribute("buffindex");
        string[] strArr = buffindex.Split(';');
        List<int> indexArr = new List<int>();
        for (int i = 0; i < strArr.Length; i++)
        {
            if (strArr[i] == "")
            {
                continue;
            }
            else
                indexArr.Add(int.Parse(strArr[i]));
        }

        if (indexArr.Count == 0)
            m_bonusID = null;
        else
            m_bonusID = indexArr.ToArray();
    }
}

/// <summary>
/// Bullet bonus entries read from BulletBonus elements and stored in an array indexed by their id
/// attribute.
/// </summary>
public class MagazineConfig
{

    private static MagazineConfigItem[] m_config;
    public static MagazineConfigItem[] Config{get{return m_config;}}

    public static void LoadConfig(string path)
    {
        if (!System.IO.File.Exists(path))
        {
            throw new System.IO.FileNotFoundException("file not found : " + path);
        }
        XmlDocument doc = new XmlDocument();
        doc.Load(path);
        XmlElement root = doc.DocumentElement;
        XmlNodeList nodes= root.GetElementsByTagName("BulletBonus");
        if (nodes.Count == 0)
            m_config = null;

        // The array has one slot per element and each entry goes to slot id, so ids must run from
        // 0 to count - 1. Three elements with ids 0, 1, 2 fill it; an id of 3 among three elements
        // throws IndexOutOfRangeException; a repeated id overwrites a slot and leaves another one
        // null.
        MagazineConfigItem[] config = new MagazineConfigItem[nodes.Count];
        for (int i = 0; i < nodes.Count; i++)
        {
            XmlElement node = nodes[i] as XmlElement;
            // All three attributes are required integers; an absent one reads as an empty string
            // and int.Parse throws.
            int id = int.Parse(node.GetAttribute("id"));
            int time = int.Parse(node.GetAttribute("time"));
            int bulletNum = int.Parse(node.GetAttribute("bulletNum"));
            config[id] = new MagazineConfigItem();
            config[id].id = id;
            config[id].time = time;
            config[id].bulletNum = bulletNum;
        }
        m_config = config;
    }
}

public class MagazineConfigItem
{
    public int id;
    public int time;
    public int bulletNum;
}
