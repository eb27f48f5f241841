/*
 * Runs the battle phase for a BattleState parent. Construction marks progress as BATTLE, adds the
 * fighting view and starts recording. OnDestroy removes the view, stops recording and releases the
 * battle panel's pending destroy sequence.
 */
using UnityEngine;

public class BattleFightingState : ProgressBaseState
{
    GameObject m_fightObj;

    public BattleFightingState(BattleState parent) : base(parent)
    {
        m_data.GameProgressStatus = GameProgressType.BATTLE;

        m_fightObj = MonoBehaviour.Instantiate(m_parent.prefabFighting, m_parent.transform, false);
        // Index 2 puts the view third among its siblings, so later siblings draw over it.
        m_fightObj.transform.SetSiblingIndex(2);
        // The battle is recorded while it lasts.
        ThreadPool.MainLoop.SendMessage(MsgID.CMD_VIDEO_RECORD, 1);
    }

    public override void OnDestroy()
    {
        MonoBehaviour.Destroy(m_fightObj);
        ThreadPool.MainLoop.SendMessage(MsgID.CMD_VIDEO_RECORD, 0);

        if(m_parent.battlePanel.destroySeq != null)
        {
            m_parent.battlePanel.destroySeq.Release();
            // Nulling the sequence after Release makes a repeated OnDestroy skip the release.
            m_parent.battlePanel.destroySeq = null;
        }
    }
}
