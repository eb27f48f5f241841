/// <summary>
/// Big rune's achieved state (logic 7, remote 3). It captures the rune's team id and starts the
/// BigResetCD countdown that AttackRune.CheckBigAchieved runs down to return to Disable. It
/// announces the result through an AttackAchievedEvent with runeType 1.
/// </summary>
class BigAttackRuneAchieved : BaseRuneState
{
    public int achievedTeamID;
    public BigAttackRuneAchieved(AttackRune parent) : base(parent)
    {
        achievedTeamID = parent.achievedTeamID;
        logicState = 7;
        remoteState = 3;
        runeType = 1;

        remain_time = (int)AttackRuneConfig.BigResetCD;
        remain_time = AttackRuneConfig.BigResetCD;

        EnvManager.Instance.SyncRuneStatus();

        AttackAchievedEvent ev = new AttackAchievedEvent();
        ev.teamID = (byte)achievedTeamID;
        ev.runeType = 1;
        SendEvent(ev);
        Shell.LogInfo("Team " + achievedTeamID + " Achieved BigBuff" + parent.userID);
    }
    public override void Update()
    {
    }

    public override void OnDestroy()
    {
    }
}
