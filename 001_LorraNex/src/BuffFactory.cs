/*
 * Builds the UI icon GameObjects for buffs. CreateBuff looks up the buff's config and instantiates
 * either the countdown prefab or the spinning-border prefab under the given parent. It then fills
 * the child images named BuffImg, InnerImg and BorderImg, and for the countdown variant it tints
 * CDText. Frame sprites are chosen by the buff's key through two static name tables.
 * CreateBulletBuff builds a fixed bullet icon from the spinning prefab without any config data.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// BUFF工厂
/// 创建Buff节点的
/// </summary>
public static class BuffFactory
{
    public static string prefab_buff_hastime_path = "Prefabs/Buff/BuffWithCD";
    public static string prefab_buff_spine_path = "Prefabs/Buff/BuffWithSpine";

    #region Static Variable

    // 小框用的图片Dic （Sprite的名称）
    public static Dictionary<string, string> m_innerSpriteDic = new Dictionary<string, string>
    {
        //Buff名称 - 小框Sprite名称
        {"补血点回血符",null},
        {"工程车自身回血符",null},
        {"工程车提供回血符",null},
        {"资源岛防御符","inner_time_blue"},   
        {"持续无敌符",null},
        {"小能量正符","inner_time_green"},
        {"大能量正符","inner_time_green"},
        {"加速冷却符",null},
        {"无敌符","inner_time_blue"},
        {"无哨兵基地减伤符","inner_time_blue"},
        {"有哨兵基地减伤符",null},
        {"碉堡防御符",null},
        {"ICRA小能量正符",null}
    };

    // 边框用的图片Dic (Sprite的名称)
    public static Dictionary<string, string> m_borderSpriteDic = new Dictionary<string, string>
    {
        //Buff名称 - 边框Sprite名称
        {"补血点回血符","border_spine_red"},
        {"工程车自身回血符","border_spine_red"},
        {"工程车提供回血符","border_spine_red"},
        {"资源岛防御符","border_time_blue"},
        {"持续无敌符","border_spine_blue"},
        {"小能量正符","border_time_green"},
        {"大能量正符","border_time_green"},
        {"加速冷却符","border_spine_blue"},
        {"无敌符","border_time_blue"},
        {"无哨兵基地减伤符","border_time_blue"},
        {"有哨兵基地减伤符","border_spine_blue"},
        {"碉堡防御符","border_spine_blue"},
        {"ICRA小能量正符","border_spine_green"}
    };
    #endregion

    /// <summary>
    /// 创建BUFF
    /// </summary>
    /// <param name="buffId">Buff ID</param>
    /// <param name="parent">Buff GameObject的Parent结点</param>
    /// <returns></returns>
    public static GameObject CreateBuff(int buffId, Transform parent, bool bhastime)
    {
        // 1. 创建根节点
        // 2. 设置图片
        // 3. 设置小框
        // 4. 设置边框
        BuffConfigItem configItem = BuffConfig.GetBuffItem(buffId);

        // BuildBuffObj reads configItem.buffId, so an id absent from BuffConfig gives a null item
        // and throws here before any sprite is set.
        GameObject ret = BuildBuffObj(configItem, parent, bhastime);

        FitBuffImage(configItem, ret);
        FitBuffInnerFrame(configItem, ret);
        FitBuffBorderFrame(configItem, ret);

        // Runs last and returns at once for the spinning variant, which has no CDText child.
        FitBuffTextColor(configItem, ret, bhastime);

        return ret;
    }

    public static GameObject CreateBulletBuff(Transform parent)
    {
        GameObject ret = null;

        // No BuffID is assigned, so this icon's BuffShowWithSpine keeps id 0.
        GameObject prefab = Resources.Load(prefab_buff_spine_path) as GameObject;
        ret = GameObject.Instantiate(prefab, parent);

        Image img = ret.transform.Find("BuffImg").GetComponent<Image>();
        img.sprite = SpritesManager.GetSprite_Static("buff_bullet");

        // 删除框
        img = ret.transform.Find("InnerImg").GetComponent<Image>();
        // The inner frame is hidden by disabling the Image, the same way FitBuffInnerFrame treats
        // buffs without one.
        img.sprite = null;
        img.enabled = false;

        img = ret.transform.Find("BorderImg").GetComponent<Image>();
        img.sprite = SpritesManager.GetSprite_Static("border_spine_blue");

        return ret;
    }

    static GameObject BuildBuffObj(BuffConfigItem configItem, Transform parent, bool bhastime)
    {
        GameObject ret = null;
        if (bhastime)
        {
            ret = Resources.Load(prefab_buff_hastime_path) as GameObject;
            ret = GameObject.Instantiate(ret, parent);
            // Setting BuffID makes BuffShowWithCD cache the buff's remainTime, which later
            // LeftTime updates divide by.
            ret.GetComponent<BuffShowWithCD>().BuffID = configItem.buffId;
        }
        else
        {
            ret = Resources.Load(prefab_buff_spine_path) as GameObject;
            ret = GameObject.Instantiate(ret, parent);
            ret.GetComponent<BuffShowWithSpine>().BuffID = configItem.buffId;
        }
        Resources.UnloadUnusedAssets();
        return ret;
    }

    //创建Buff图片
    static void FitBuffImage(BuffConfigItem configItem, GameObject buffobj)
    {
        Image img = buffobj.transform.Find("BuffImg").GetComponent<Image>();
        img.sprite = SpritesManager.GetSprite_Static(configItem.imgSource);
    }

    // 创建小框
    static void FitBuffInnerFrame(BuffConfigItem configItem, GameObject buffobj)
    {
        Image img = buffobj.transform.Find("InnerImg").GetComponent<Image>();

        Sprite mySprite = null;
        // Both frame tables are keyed by buffKey (CSV column 0), so keys must match the config
        // text exactly. A null table value means the buff has no such frame.
        if (m_innerSpriteDic.ContainsKey(configItem.buffKey))
        {
            mySprite = SpritesManager.GetSprite_Static(m_innerSpriteDic[configItem.buffKey]);
        }

        img.sprite = mySprite;
        // When no sprite is found, the Image is disabled instead of being drawn without a sprite.
        if (mySprite == null)
        {
            img.enabled = false;
        }
    }

    //创建边框
    static void FitBuffBorderFrame(BuffConfigItem configItem, GameObject buffobj)
    {
        Image img = buffobj.transform.Find("BorderImg").GetComponent<Image>();
        Sprite mySprite = null;
        if (m_borderSpriteDic.ContainsKey(configItem.buffKey))
        {
            mySprite = SpritesManager.GetSprite_Static(m_borderSpriteDic[configItem.buffKey]);
        }

        img.sprite = mySprite;
        if (mySprite == null)
        {
            img.enabled = false;
        }
    }

    /// <summary>
    /// 设置文本属性
    /// </summary>
    static void FitBuffTextColor(BuffConfigItem configItem, GameObject buffobj, bool bhastime)
    {
        if (!bhastime) { return; }

        Text text = buffobj.transform.Find("CDText").GetComponent<Text>();
        // Config channels are 0–255 and alpha is already 0–1, so "255;128;0" becomes Color(1,
        // 0.502, 0, 1).
        text.color = new Color(
            configItem.color.r / 255.0f,
            configItem.color.g / 255.0f,
            configItem.color.b / 255.0f,
            configItem.color.a);
    }
}
