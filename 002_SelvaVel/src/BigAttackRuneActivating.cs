/// <summary>
/// Big rune's activating state (logic 6, remote 2); AttackRune runs down its BigResetCircle
/// countdown, and each hit refreshes it.
/// </summary>
class BigAttackRuneActivating:BaseRuneState
{
    public BigAttackRuneActivating(AttackRune parent) : base(parent)
    {
        logicState= 6;
        remoteState = 2;
        runeType = 1;

        Shell.LogInfo("Team "+parent.achievedTeamID+ " Activting BigBuff " +parent.userID);

        remain_time = AttackRuneConfig.BigResetCircle;

        EnvManager.Instance.SyncRuneStatus();
    }
}
