/// <summary>
/// Small rune's achieved state (logic 3, remote 3). It starts a SmallResetCD countdown cast to int,
/// dropping any fraction, and sends an AttackAchievedEvent with runeType 0 and the rune's team id.
/// </summary>
class SmallAttackRuneAchieved : BaseRuneState
{
    public int achievedTeamID;
    public SmallAttackRuneAchieved(AttackRune parent) : base(parent)
    {
        achievedTeamID = parent.achievedTeamID;
        logicState = 3;
        remoteState = 3;
        runeType = 0;

        remain_time = (int)AttackRuneConfig.SmallResetCD;

        EnvManager.Instance.SyncRuneStatus();

        AttackAchievedEvent ev = new AttackAchievedEvent(); 
        ev.teamID = (byte)achievedTeamID;
        ev.runeType = 0;
        SendEvent(ev);

        Shell.LogInfo("Team " + achievedTeamID + " Achieved SmallBuff" + parent.userID);
    }
    public override void Update()
    {
    }

    public override void OnDestroy()
    {
    }
}
