/// <summary>
/// Small rune's available state (logic 1, remote 1); a hit handled by AttackRune.OnHit moves it to
/// Activating.
/// </summary>
public class SmallAttackRuneAvailable:BaseRuneState
{
    public SmallAttackRuneAvailable(AttackRune parent) : base(parent)
    {
        logicState = 1;
        remoteState = 1;
        runeType = 0;
        Shell.LogInfo("SmallBuff "+ parent.userID +" is Available");

        EnvManager.Instance.SyncRuneStatus();
    }

    public override void Update()
    {
    }
}
