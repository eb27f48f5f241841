/// <summary>
/// Small rune's activating state (logic 2, remote 2); it starts from SmallResetCircle, and each hit
/// in AttackRune.OnHit resets it to SmallChangeCircle.
/// </summary>
class SmallAttackRuneActivating:BaseRuneState
{
    public SmallAttackRuneActivating(AttackRune parent) : base(parent)
    {
        logicState = 2;
        remoteState = 2;
        runeType = 0;

        Shell.LogInfo("Team " + parent.achievedTeamID + " Achieving SmallBuff " + parent.userID);

        remain_time = AttackRuneConfig.SmallResetCircle;

        EnvManager.Instance.SyncRuneStatus();
    }
}
