/// <summary>
/// Big rune's disabled state (logic 4, remote 0); AttackRune moves it to Available once passTime
/// reaches BigFirstCD.
/// </summary>
public class BigAttackRuneDisable:BaseRuneState
{
    public BigAttackRuneDisable(AttackRune parent) : base(parent)
    {
        logicState = 4;
        remoteState = 0;
        runeType = 1;
        Shell.LogInfo("BigBuff "+ parent.userID +" is Disable");

        EnvManager.Instance.SyncRuneStatus();
    }

    public override void Update()
    {
    }
}
