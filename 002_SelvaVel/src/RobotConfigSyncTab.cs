/// <summary>
/// Configuration holders for each robot kind. Each subclass only forwards its type number to
/// RobotConfigSyncTab, whose constructor builds a fully allocated RobotInitCfgTab, so later code
/// can write into nested fields without allocating them.
/// </summary>
public class AirplaneRobotConfigSyncTab : RobotConfigSyncTab {

    public AirplaneRobotConfigSyncTab(int type) : base(type)
    {

    }
}

public class BaseRobotConfigSyncTab : RobotConfigSyncTab
{

    public BaseRobotConfigSyncTab(int type) : base(type)
    {
         
    }
}

public class GuardRobotConfigSyncTab : RobotConfigSyncTab
{

    public GuardRobotConfigSyncTab(int type) : base(type)
    {

    }
}

public class HeroRobotConfigSyncTab : RobotConfigSyncTab
{

    public HeroRobotConfigSyncTab(int type) : base(type)
    {
         
    }
}

public class InfantryRobotConfigSyncTab : RobotConfigSyncTab
{

    public InfantryRobotConfigSyncTab(int type) : base(type)
    {

    }
}



public class RobotConfigSyncTab
{
    public RobotInitCfgTab robotInitCfgTab;
    /// <summary>
    /// Robot type number, passed in by the subclass constructor.
    /// </summary>
    public int type;

    /// <summary>
    /// Every nested object is allocated here. The shooter, heat and frequency limit arrays each get
    /// three entries, and every hurt table, powerHurtTab included, is a zeroed 12-byte array. Code
    /// that fills these tables must stay within 3 entries and 12 bytes.
    /// </summary>
    public RobotConfigSyncTab(int r_type)
    {
        //----------设置编号
        type = r_type;
        //----------机器人初始化表
        robotInitCfgTab = new RobotInitCfgTab();
        robotInitCfgTab.moudleNum = new MoudleNum();
        robotInitCfgTab.healthCalc = new HealthCalc();
        robotInitCfgTab.gameLimit = new GameLimit();
        robotInitCfgTab.gameLimit.powerHurtTab = new byte[12];
        //设置机器开火限制
        robotInitCfgTab.gameLimit.shooterLimits = new ShooterLimit[3];
        for (int index = 0; index < 3; index++)
        {
            robotInitCfgTab.gameLimit.shooterLimits[index] = new ShooterLimit();
            robotInitCfgTab.gameLimit.shooterLimits[index].shooterSpdHurtTab = new byte[12];
        }
        //设置机器热量限制
        robotInitCfgTab.gameLimit.heatLimits = new HeatLimit[3];
        for (int index = 0; index < 3; index++)
        {
            robotInitCfgTab.gameLimit.heatLimits[index] = new HeatLimit();
            robotInitCfgTab.gameLimit.heatLimits[index].heatHurtTab = new byte[12];
        }
        //设置机器射频限制
        robotInitCfgTab.gameLimit.freqLimits = new ShooterFreqLimit[3];
        for (int index = 0; index < 3; index++)
        {
            robotInitCfgTab.gameLimit.freqLimits[index] = new ShooterFreqLimit();
            robotInitCfgTab.gameLimit.freqLimits[index].shooterFreqHurtTab = new byte[12];
        }
    }
}
