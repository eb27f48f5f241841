/*
 * Base for battle phase states, holding the owning BattleState and the shared DataManager; Update
 * and OnDestroy do nothing unless overridden.
 */
using UnityEngine;

public class ProgressBaseState
{
    public BattleState m_parent;
    public DataManager m_data;

    public ProgressBaseState(BattleState _parent)
    {
        m_parent = _parent;
        m_data = DataManager.Instance;
    }

    public virtual void Update()
    {
    }

    public virtual void OnDestroy()
    {
    }
}
