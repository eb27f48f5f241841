/// <summary>
/// Small rune's disabled state (logic 0, remote 0): the initial state, and the one a small Achieved
/// countdown returns to.
/// </summary>
public class SmallAttackRuneDisable:BaseRuneState
{
    public SmallAttackRuneDisable(AttackRune parent) : base(parent)
    {
        logicState = 0;
        remoteState = 0;
        runeType = 0;
        Shell.LogInfo("SmallBuff "+ parent.userID +" is Disable");

        EnvManager.Instance.SyncRuneStatus();
    }

    public override void Update()
    {
    }
}
