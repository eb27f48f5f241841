public class SapperRobot : Robot
{
    /// <summary>
    /// Set by every hit; RestorePCTBuff clears it when it restarts its wait.
    /// </summary>
    public bool bHitted = false;

    public SapperRobot(int id, int type, int level) : base(id, type, level)
    {
    }

    public override void Proc_OnHit(int hittype, int amornumber)
    {
        bHitted = true;
        base.Proc_OnHit(hittype, amornumber);
    }
}
