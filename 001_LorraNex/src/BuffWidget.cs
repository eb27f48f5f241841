/*
 * Keeps the buff bar in step with the eight buff slots in DataManager's robot data. Every 0.1 s
 * each local BuffSlotItem is compared with its server slot. An id change destroys the old icon and
 * asks BuffFactory for a new one, and a changed countdown is pushed to the icon's BuffShowWithCD.
 * An AddBulletNotify message shows a bullet icon for 2.5 s, restarting the timer on each message;
 * the handler is registered in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// BUFF栏，用于UI显示BUFF
/// </summary>
public class BuffWidget : MonoBehaviour
{
    public GameObject prefabBuffShow;//buff显示预设
    public Transform girdTransform;//存buff所有子物体的根节点，在编辑器拖进来

    GameObject m_bulletRef;
    DataManager m_data;

    bool bCheckBulletBuff;
    float time = 0;
    float m_bulletTime;


    /// <summary>
    /// Size 8 matches the fixed loop in UpdateBuffSlots, so rdata.buffSlots must hold at least 8
    /// entries.
    /// </summary>
    BuffSlotItem[] m_buffSlots = new BuffSlotItem[8];

    void Start()
    {
        m_data = DataManager.Instance;
        for (int i = 0; i < m_buffSlots.Length; i++)
        {
            m_buffSlots[i] = new BuffSlotItem();
        }

        ThreadPool.MainLoop.RegisterMessage(ProtoDef.AddBulletNotify, new System.Action<AddBulletNotify>(OnAddBulletNotify));
    }

    void OnDestroy()
    {
        ThreadPool.MainLoop.RemoveMessage(ProtoDef.AddBulletNotify);
    }

    void Update()
    {
        time += Time.deltaTime;
        if (time >= 0.1f)
        {
            // Subtracting keeps the remainder. A 0.25 s frame runs one update and leaves 0.15,
            // which triggers another update on the next frame.
            time -= 0.1f;
            UpdateBuffSlots();
        }

        CheckBulletBuff();
    }

    void OnAddBulletNotify(AddBulletNotify ev)
    {
        Debug.Log("收到单次加弹事件 Magazine:" + ev.MagazineUserId);
        BulletBuffSetter();
        Reset_CheckBulletBuff();
    }

    void UpdateBuffSlots()
    {
        for (int i = 0; i < 8; i++)
        {
            // 1. Buff生存
            UpdateBuffSurvival(m_buffSlots[i], m_data.rdata.buffSlots[i]);

            // 2. Buff倒计时
            UpdateBuffCD(m_buffSlots[i], m_data.rdata.buffSlots[i]);
        }
    }

    void UpdateBuffSurvival(BuffSlotItem slotitem, BuffItem buffitem)
    {
        if (slotitem.buffId != buffitem.buffId)
        {
            if (slotitem.buffId != 0)
            {
                RemoveBuff(slotitem.buffRef);
                slotitem.buffRef = null;
                slotitem.cdTime = 0;

                Debug.Log("此处删除buff: " + slotitem.buffId);
            }

            slotitem.buffId = buffitem.buffId;
            Debug.LogFormat("此处新增buff：{0}", slotitem.buffId);
            if (slotitem.buffId != 0)
            {
                BuffConfigItem configItem = BuffConfig.GetBuffItem(slotitem.buffId);
                // A hidden buff keeps its id with no icon, so it is not retried until the slot's
                // id changes.
                if (!configItem.bShow) { return; }

                bool bhastime = false;
                // A positive countdown selects the countdown prefab; zero or negative selects the
                // spinning-border one.
                if (buffitem.cdTime <= 0)
                {
                    bhastime = false;
                }
                else
                {
                    bhastime = true;
                }
                GameObject go = BuffFactory.CreateBuff(configItem.buffId, girdTransform, bhastime);
                slotitem.buffRef = go;
            }
        }
    }

    void UpdateBuffCD(BuffSlotItem slotitem, BuffItem buffitem)
    {
        // Acts only when the slot holds a buff and the countdown changed since the last tick.
        if (slotitem.buffId != 0
            && slotitem.cdTime != buffitem.cdTime)
        {
            slotitem.cdTime = buffitem.cdTime;
        }
        else
        {
            return;
        }

        if (slotitem.cdTime >= 0 && slotitem.buffRef != null)
        {
            BuffShowWithCD cdShow = slotitem.buffRef.GetComponent<BuffShowWithCD>();
            // Spinning-border icons carry no BuffShowWithCD, so they are skipped here.
            if (cdShow != null)
            {
                cdShow.LeftTime = slotitem.cdTime;
            }
        }
    }

    #region 从外部手动移除BUFF
    public void RemoveBuff(GameObject obj)
    {
        GameObject.Destroy(obj);
    }
    
    /// <summary>
    /// The slot keeps its id after the icon is destroyed, so UpdateBuffSurvival will not recreate
    /// it until the server slot changes.
    /// </summary>
    public void RemoveBuff(int buffID)
    {
        int curIndex = -1;
        for (int i = 0; i < m_buffSlots.Length; i++)
        {
            if (m_buffSlots[i].buffId == buffID)
            {
                curIndex = i;
                break;
            }
        }

        if (curIndex != -1)
        {
            GameObject obj = m_buffSlots[curIndex].buffRef;
            GameObject.Destroy(obj);
            m_buffSlots[curIndex].buffRef = null;
        }
    }
    #endregion

    public void ClearAll()
    {
        try
        {
            for (int i = 0; i < m_buffSlots.Length; i++)
            {
                // Zeroing the ids makes the next UpdateBuffSlots treat every non-empty server slot
                // as new and rebuild its icon.
                m_buffSlots[i].buffId = 0;
                m_buffSlots[i].cdTime = 0;

                if(m_buffSlots[i].buffRef!=null)
                {
                    Destroy(m_buffSlots[i].buffRef);
                }
            }
        }
        catch
        {
        }
    }

    #region 弹量识别
    void BulletBuffSetter()
    {
        // Destroys any earlier bullet icon, so at most one is shown.
        if (m_bulletRef != null)
        {
            Destroy(m_bulletRef);
            m_bulletRef = null;
        }
        m_bulletRef = BuffFactory.CreateBulletBuff(girdTransform);
    }

    // 当检查到加弹后，2.5秒内显示弹量图标
    void CheckBulletBuff()
    {
        if (!bCheckBulletBuff)
        {
            return;
        }

        m_bulletTime += Time.deltaTime;
        if (m_bulletTime >= 2.5f)
        {
            m_bulletTime = 0;
            bCheckBulletBuff = false;

            RemoveBuff(m_bulletRef);
            m_bulletRef = null;
        }
    }

    void Reset_CheckBulletBuff()
    {
        m_bulletTime = 0.0f;
        bCheckBulletBuff = true;
    }
    #endregion
}//BUFF栏结束
