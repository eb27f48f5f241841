/*
 * Free phase state: records the phase in DataManager, shows the parent's ready prefab at sibling
 * index 2 under the parent, and destroys it in OnDestroy.
 */
using UnityEngine;

public class FreeState : ProgressBaseState
{
    private GameObject m_freeObj;

    public FreeState(BattleState parent)
        : base(parent)
    {
        m_data.GameProgressStatus = GameProgressType.FREE;
        m_freeObj = Object.Instantiate(parent.prefabReady, parent.transform, false);
        m_freeObj.transform.SetSiblingIndex(2);
    }

    public override void OnDestroy()
    {
        Object.Destroy(m_freeObj);
    }
}
