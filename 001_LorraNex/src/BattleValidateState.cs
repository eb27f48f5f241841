/*
 * Enters the battle validation phase. It zeroes the game countdown, records the phase, sends the
 * buff-effect message with 0 and clears the buff widget. OnDestroy releases the panel's result
 * sequence and drops the reference.
 */
using UnityEngine;
using DG.Tweening;

public class BattleValidateState : ProgressBaseState
{
    private BattlePanel m_panel;

    public BattleValidateState(BattleState parent)
        : base(parent)
    {
        m_panel = m_parent.battlePanel;
        m_data.GameCountDownTime = 0;
        m_data.GameProgressStatus = GameProgressType.BATTLE_VALIDATE;
        ThreadPool.MainLoop.SendMessage(InnerDef.InnerBattleFreezeStateShowBuffEffect, 0);
        m_parent.battlePanel.buffWidget.ClearAll();
    }

    public override void OnDestroy()
    {
        
        if (m_panel.m_resultSeq != null)
        {
            m_panel.m_resultSeq.Release();
            m_panel.m_resultSeq = null;
        }
    }
}
