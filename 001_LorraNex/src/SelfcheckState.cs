/*
 * Self-check phase state: records the phase and shows the self-checking prefab at sibling index 2
 * under the parent until OnDestroy removes it.
 */
using UnityEngine;

public class SelfcheckState : ProgressBaseState
{
    private GameObject m_selfObj;

    public SelfcheckState(BattleState parent)
        : base(parent)
    {
        m_data.GameProgressStatus = GameProgressType.SELFCHECK;
        m_selfObj = Object.Instantiate(m_parent.prefabSelfchecking, m_parent.transform, false);
        m_selfObj.transform.SetSiblingIndex(2);
    }

    public override void OnDestroy()
    {
        Object.Destroy(m_selfObj);
    }
}
