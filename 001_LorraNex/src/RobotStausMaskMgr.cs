/*
 * Chooses the overlay drawn over the local robot's view from its survival flag and death substate
 * in DataManager. Each frame Update runs the checks in a fixed order. Each check returns early
 * when its state is already current or the robot is alive; otherwise it replaces the single
 * tracked mask with its own prefab and records the new state. CheckRebirth runs last and, once the
 * robot is alive again, clears the mask and may show a one-off rebirth overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class RobotStausMaskMgr : MonoBehaviour
{
    /// <summary>
    /// These are plain int constants, and m_curMaskState holds one of them.
    /// </summary>
    class MaskStatus
    {
        public static int NormalState = 0;       // 无                       
        public static int RebirthCooling = 1;    // 复活冷却阶段     
        public static int WaitRescue = 2;        // 等待救援阶段       
        public static int Rescuing = 3;          // 存活并复活阶段     
        public static int Rebirthing = 4;        // 等待复活阶段        
        public static int FoulOut = 5;          // 犯规阶段           
    };

    DataManager m_data;

    /// <summary>
    /// Recording the state keeps a check from recreating its mask every frame.
    /// </summary>
    int m_curMaskState;

    /// <summary>
    /// This is the only mask that DestroyCurMask and SetMask manage; copies made by ShowMask are
    /// not stored here.
    /// </summary>
    GameObject m_curMaskObj;

    public GameObject prefabRescuingWidget;
    public GameObject prfabWaitRebirthMask;
    public GameObject prefabRebirthMask;
    public GameObject prefabWaitRescueWidget;
    public GameObject prefabFoulOutWidget;
    public GameObject prefabCannotReviveDeathWidget;

    void Start()
    {
        m_data = DataManager.Instance;
        m_curMaskState = MaskStatus.NormalState;
    }

    void Update()
    {
        CheckFoulOutState();
        CheckCannotRevive();
        CheckWaitRebirthCooling();
        CheckWaitRescue();
        CheckRescuing();
        CheckRebirth();
    }

    /// <summary>
    /// 检查是否犯规
    /// </summary>
    void CheckFoulOutState()
    {
        if (m_curMaskState == MaskStatus.FoulOut)
        {
            return;
        }

        if (m_data.rdata.robotStatus.survivalState == true)
        {
            return;
        }

        // Substate 8 sets FoulOut. Other checks can still replace it once the substate changes,
        // because each one skips only when its own state is current.
        if (m_data.rdata.robotStatus.deathSubState == 8)
        {
            DestroyCurMask();
            m_curMaskState = MaskStatus.FoulOut;
            SetMask(prefabFoulOutWidget);
            // As the last sibling this mask draws above the other children; the waiting masks
            // below use first sibling instead.
            m_curMaskObj.transform.SetAsLastSibling();
        }
    }

    void CheckCannotRevive()
    {
        if(m_curMaskState == MaskStatus.RebirthCooling)
        {
            return;
        }

        if (m_data.rdata.robotStatus.survivalState == true)
        {
            return;
        }

        // Substate 7 splits on fixRebornCD: below zero shows this widget, above zero shows the
        // waiting mask, and exactly zero shows neither.
        if (m_data.rdata.robotStatus.deathSubState == 7 && m_data.rdata.fixRebornCD < 0)
        {
            DestroyCurMask();
            // Both substate-7 masks record RebirthCooling, so once either is shown the other check
            // returns early and does not swap it.
            m_curMaskState = MaskStatus.RebirthCooling;
            SetMask(prefabCannotReviveDeathWidget);
            m_curMaskObj.transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// 检查等待复活阶段
    /// </summary>
    void CheckWaitRebirthCooling()
    {
        if (m_curMaskState == MaskStatus.RebirthCooling)
        {
            return;
        }

        if (m_data.rdata.robotStatus.survivalState == true)
        {
            return;
        }

        if (m_data.rdata.robotStatus.deathSubState == 7 && m_data.rdata.fixRebornCD > 0)
        {
            DestroyCurMask();
            m_curMaskState = MaskStatus.RebirthCooling;
            SetMask(prfabWaitRebirthMask);
            m_curMaskObj.transform.SetAsFirstSibling();
        }
    }

    /// <summary>
    /// 检查等待救援阶段
    /// </summary>
    void CheckWaitRescue()
    {
        if (m_curMaskState == MaskStatus.WaitRescue)
        {
            return;
        }

        if (m_data.rdata.robotStatus.survivalState == true)
        {
            return;
        }

        if (m_data.rdata.robotStatus.deathSubState == 6)
        {            
            DestroyCurMask();
            m_curMaskState = MaskStatus.WaitRescue;
            SetMask(prefabWaitRescueWidget);
            m_curMaskObj.transform.SetAsFirstSibling();
        }
    }

    /// <summary>
    /// 检查救援阶段
    /// </summary>
    void CheckRescuing()
    {
        if(m_curMaskState == MaskStatus.Rescuing)
        {
            return;
        }

        if (m_data.rdata.robotStatus.survivalState == true)
        {
            return;
        }

        // Substate 5 shows the rescuing widget; substate 6 is handled by CheckWaitRescue.
        if (m_data.rdata.robotStatus.deathSubState == 5)
        {
            DestroyCurMask();
            m_curMaskState = MaskStatus.Rescuing;
            SetMask(prefabRescuingWidget);
            m_curMaskObj.transform.SetAsFirstSibling();
        }
    }

    /// <summary>
    /// 检查复活
    /// </summary>
    void CheckRebirth()
    {
        if (m_curMaskState != MaskStatus.NormalState)
        {
            if (m_data.rdata.robotStatus.survivalState == true)
            {
                DestroyCurMask();
                // FoulOut is not in this list, so recovering from a foul clears the mask without
                // showing the rebirth overlay.
                if (m_curMaskState == MaskStatus.Rebirthing ||
                    m_curMaskState == MaskStatus.RebirthCooling ||
                    m_curMaskState == MaskStatus.Rescuing ||
                    m_curMaskState == MaskStatus.WaitRescue)
                {
                    // This copy is not tracked in m_curMaskObj, so DestroyCurMask never removes
                    // it.
                    ShowMask(prefabRebirthMask);
                }

                m_curMaskState = MaskStatus.NormalState;
            }
        }
    }

    /// <summary>
    /// 销毁当前视图
    /// </summary>
    void DestroyCurMask()
    {
        if(m_curMaskObj != null)
        {
            Destroy(m_curMaskObj);
            m_curMaskObj = null;
        }
    }

    void SetMask(GameObject maskobj)
    {
        if(m_curMaskObj != null)
        {
            DestroyCurMask();
        }

        m_curMaskObj = Instantiate(maskobj, this.transform);
    }

    /// <summary>
    /// 显示面罩（生成副本）
    /// </summary>
    void ShowMask(GameObject maskobj)
    {
        GameObject obj = Instantiate(maskobj, this.transform);
        obj.transform.SetAsFirstSibling();
    }
}
