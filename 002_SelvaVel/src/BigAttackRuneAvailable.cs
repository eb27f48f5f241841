/// <summary>
/// Big rune's available state (logic 5, remote 1); it waits for a hit, which AttackRune.OnHit turns
/// into BigAttackRuneActivating.
/// </summary>
public class BigAttackRuneAvailable:BaseRuneState
{
    public BigAttackRuneAvailable(AttackRune parent) : base(parent)
    {
        logicState = 5;
        remoteState = 1;
        runeType = 1;
        Shell.LogInfo("BigBuff "+ parent.userID +" is Available");

        EnvManager.Instance.SyncRuneStatus();
    }

    public override void Update()
    {
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
