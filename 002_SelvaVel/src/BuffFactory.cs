/*
 * Builds buffs from configuration. A config item is found by id or by key, its buffType is
 * instantiated through Activator with the parent object as the only constructor argument, and a
 * per-type setter taken from a dictionary copies the item's fields into the new buff. The lazily
 * created singleton registers twelve setters in Init, and a buffType missing from that dictionary
 * makes the lookup throw KeyNotFoundException.
 */
using System; 
using System.Collections.Generic;

public class BuffFactory
{
    /// <summary>
    /// Created on the first read of Instance; both static Create methods go through Instance, so
    /// the setter table is filled before any buff is built.
    /// </summary>
    private static BuffFactory m_instance;
    //静态方法字典
    private Dictionary<Type, Action<BaseBuff, BuffConfigItem>> m_dic = new Dictionary<Type, Action<BaseBuff, BuffConfigItem>>();

    /// <summary>
    /// Private, so the only instance is the one Instance creates; Dictionary.Add throws
    /// ArgumentException on a repeated key, so each buff type can be registered only once.
    /// </summary>
    private BuffFactory()
    {
        Init();
    }
    public static BuffFactory Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new BuffFactory();
            }
            return m_instance;
        }
    }
    /// <summary>
    /// Keys are the exact runtime types that CreateInstance builds, so each setter's as cast
    /// matches the object it receives.
    /// </summary>
    private void Init()
    {
        m_dic.Add(typeof(AddHPStatValBuff), OnAddHPStatValBuff);
        m_dic.Add(typeof(AddHPStatPCTBuff), OnAddHPStatPCTBuff);
        m_dic.Add(typeof(AddHPContValBuff), OnAddHPContValBuff);
        m_dic.Add(typeof(AddHPContPCTBuff), OnAddHPContPCTBuff);
        m_dic.Add(typeof(SubADPCTBuff), OnSubADPCTBuff);
        m_dic.Add(typeof(IncincibleBuff), OnIncincibleBuff);
        m_dic.Add(typeof(SubDEFDebuff), OnSubDEFDebuff);
        m_dic.Add(typeof(AccCoolRatePCTBuff), OnAccCoolRatePCTBuff);
        m_dic.Add(typeof(GiddyBuff), OnGiddyBuff);
        m_dic.Add(typeof(DeathDurationBuff), OnDeathDurationBuff);
        m_dic.Add(typeof(RestorePCTBuff), OnRestorePCTBuff);
        m_dic.Add(typeof(BigRuneBuff), OnBigRuneBuff);
    }
    /// <summary>
    /// Looks up the config item, instantiates item.buffType, then runs that type's setter on it;
    /// the shown buff constructors take a Robot, so parent has to be a Robot or
    /// Activator.CreateInstance throws MissingMethodException.
    /// </summary>
    public static BaseBuff CreateBuffByID(int buffid, object parent)
    {
        BuffFactory factory = BuffFactory.Instance;
        BuffConfigItem item = BuffConfig.GetBuffItemByBuffId(buffid);
        BaseBuff buff = Activator.CreateInstance(item.buffType, new object[] { parent }) as BaseBuff;
        // DynamicInvoke binds buff and item to the setter's two parameters at run time.
        factory.m_dic[item.buffType].DynamicInvoke(buff, item);
        return buff;
    }
    /// <summary>
    /// Same as CreateBuffByID, except the config item is found by its string key.
    /// </summary>
    public static BaseBuff CreateBuffByKey(string buffKey, object parent)
    {
        BuffFactory factory = BuffFactory.Instance;
        BuffConfigItem item = BuffConfig.GetBuffItemByKey(buffKey);
        BaseBuff buff = Activator.CreateInstance(item.buffType, new object[] { parent }) as BaseBuff;
        factory.m_dic[item.buffType].DynamicInvoke(buff, item);
        return buff;
    }
    public static T CreateBuff<T>() where T : BaseBuff
    {
        
        return null;
    }

    #region Buff属性赋值
    /// <summary>
    /// Each setter copies buffKey and buffId, then only the fields its type uses; commonExist is
    /// not copied by the AccCoolRatePCT, SubDEF, Giddy, DeathDuration and RestorePCT setters.
    /// </summary>
    private void OnAddHPStatValBuff(BaseBuff _buff, BuffConfigItem _item)
    {
        AddHPStatValBuff buff = _buff as AddHPStatValBuff;
        buff.buffKey = _item.buffKey;
        buff.buffid = _item.buffId;
        buff.commonExist = _item.commonExist;
        // param1 is the HP amount; the int cast drops any fraction, so 50.7 restores 50.
        buff.m_recoverHP = (int)_item.param1;
    }
    private void OnAddHPStatPCTBuff(BaseBuff _buff, BuffConfigItem _item)
    {
        AddHPStatPCTBuff buff = _buff as AddHPStatPCTBuff;
        buff.buffKey = _item.buffKey;
        buff.buffid = _item.buffId;
        buff.commonExist = _item.commonExist;
        // param1 is a fraction of fixHp, not a percent number: 0.2 with fixHp 500 makes Start
        // restore 100 HP.
        buff.m_percent = _item.param1;
    }
    private void OnAddHPContValBuff(BaseBuff _buff, BuffConfigItem _item)
    {
        AddHPContValBuff buff = _buff as AddHPContValBuff;
        buff.buffKey = _item.buffKey;
        buff.buffid = _item.buffId;
        buff.commonExist = _item.commonExist;
        buff.m_recoverHP = (int)_item.param1;
        // param2 is the number of seconds between heals that Update compares accumulated time
        // against.
        buff.m_circleTime = _item.param2;
    }
    private void OnAddHPContPCTBuff(BaseBuff _buff, BuffConfigItem _item)
    {
        AddHPContPCTBuff buff = _buff as AddHPContPCTBuff;
        buff.buffKey = _item.buffKey;
        buff.buffid = _item.buffId;
        buff.commonExist = _item.commonExist;
        // Setting RemainTime through the property also copies it into CDTime.
        buff.RemainTime = _item.remainTime;
        buff.RecoverHPPerSec = _item.param1;
        // With param1 0.05, param2 2 and fixHp 400, Update restores 20 HP about every 2 seconds.
        buff.CircleTime = _item.param2;
    }
    private void OnSubADPCTBuff(BaseBuff _buff, BuffConfigItem _item)
    {
        SubADPCTBuff buff = _buff as SubADPCTBuff;
        buff.buffKey = _item.buffKey;
        buff.buffid = _item.buffId;
        buff.commonExist = _item.commonExist;
        buff.RemainTime = _item.remainTime;
        buff.SubAdPct = _item.param1;
    }
    private void OnIncincibleBuff(BaseBuff _buff, BuffConfigItem _item)
    {
        IncincibleBuff buff = _buff as IncincibleBuff;
        buff.buffKey = _item.buffKey;
        buff.buffid = _item.buffId;
        buff.commonExist = _item.commonExist;
        buff.RemainTime = _item.remainTime;
    }
    private void OnSubDEFDebuff(BaseBuff _buff, BuffConfigItem _item)
    {
        SubDEFDebuff buff = _buff as SubDEFDebuff;
        buff.buffKey = _item.buffKey;
        buff.buffid = _item.buffId;
        buff.m_remainTime = _item.remainTime;
        buff.m_subPercent = _item.param1;
    }
    private void OnAccCoolRatePCTBuff(BaseBuff _buff, BuffConfigItem _item)
    {
        AccCoolRatePCTBuff buff = _buff as AccCoolRatePCTBuff;
        buff.buffKey = _item.buffKey;
        buff.buffid = _item.buffId;
        // param1 multiplies both cooling rates when the buff starts and divides them back when it
        // ends, so 1.5 raises them by half meanwhile.
        buff.m_coolPercent = _item.param1;
    }
    private void OnGiddyBuff(BaseBuff _buff, BuffConfigItem _item)
    {
        GiddyBuff buff = _buff as GiddyBuff;
        buff.buffKey = _item.buffKey;
        buff.buffid = _item.buffId;
        buff.RemainTime = _item.remainTime;
    }
    private void OnDeathDurationBuff(BaseBuff _buff, BuffConfigItem _item)
    {
        DeathDurationBuff buff = _buff as DeathDurationBuff;
        buff.buffKey = _item.buffKey;
        buff.buffid = _item.buffId;
        buff.RemainTime = _item.remainTime;
    }
    private void OnRestorePCTBuff(BaseBuff _buff, BuffConfigItem _item)
    {
        RestorePCTBuff buff = _buff as RestorePCTBuff;
        buff.buffKey = _item.buffKey;
        buff.buffid = _item.buffId;
        buff.RemainTime = _item.remainTime;
        buff.m_limitTime = _item.param1;
        buff.m_restorePerSec = _item.param2;
        buff.m_perSec = _item.param3;
    }
    private void OnBigRuneBuff(BaseBuff _buff, BuffConfigItem _item)
    {
        BigRuneBuff buff = _buff as BigRuneBuff;
        buff.buffKey = _item.buffKey;
        buff.buffid = _item.buffId;
        // BigRuneBuff.Update treats a negative value here as no expiry and otherwise counts down
        // from it.
        buff.RemainTime = _item.remainTime;
        buff.commonExist = _item.commonExist;
    }
    #endregion
}
