/*
 * Prepare phase state: records the phase and shows the preparing prefab at sibling index 2 under
 * the parent until OnDestroy removes it.
 */
using UnityEngine;

public class PrepareState : ProgressBaseState
{
    private GameObject m_preObj;

    public PrepareState(BattleState parent)
        : base(parent)
    {
        m_data.GameProgressStatus = GameProgressType.PREPARE;
        m_preObj = Object.Instantiate(m_parent.prefabPreparing, m_parent.transform, false);
        m_preObj.transform.SetSiblingIndex(2);
    }

    public override void OnDestroy()
    {
        Object.Destroy(m_preObj);
    }
}
