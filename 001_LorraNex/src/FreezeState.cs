/*
 * Freeze phase state: records the phase, shows the freeze prefab at sibling index 2 under the
 * parent and sends the buff-effect message with 1. OnDestroy removes the prefab.
 */
using UnityEngine;

public class FreezeState : ProgressBaseState
{
    private GameObject m_freezeObj;

    public FreezeState(BattleState parent)
        : base(parent)
    {
        m_data.GameProgressStatus = GameProgressType.FREEZE;
        m_freezeObj = Object.Instantiate(m_parent.prefabFreeze, m_parent.transform, false);
        m_freezeObj.transform.SetSiblingIndex(2);
        ThreadPool.MainLoop.SendMessage(InnerDef.InnerBattleFreezeStateShowBuffEffect, 1);
    }

    public override void OnDestroy()
    {
        Object.Destroy(m_freezeObj);
    }
}
