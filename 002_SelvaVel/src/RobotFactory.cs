/// <summary>
/// Builds a robot of the class that its type names and gives it the values of its type and level
/// from RobotDataConfig and RobotModuleConfig, then its passive buffs.
/// </summary>
public class RobotFactory
{
    /// <summary>
    /// Created on the first read of Instance; CreateRobot and GetRobotDataConfig are static and do
    /// not go through it.
    /// </summary>
    private static RobotFactory m_instance;
    public static RobotFactory Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new RobotFactory();
            }
            return m_instance;
        }
    }

    private RobotFactory() { }

    /// <summary>
    /// The steps run in this order: pick the class, record the id's type with UserIDConvertor, copy
    /// the level's config row and the type's module counts into m_rdata, and only then add the
    /// passive buffs, so AddBuffInRobotFactory receives a robot whose data is already filled.
    /// </summary>
    public static Robot CreateRobot(int id, int type, int level)
    {
        Robot robot;
        // The class and the data rows are chosen by separate switches. AIRPLANE has no case here
        // and becomes a plain Robot, yet GetRobotDataConfig gives it airplane rows. BASESTATION
        // becomes a BaseStationRobot but reads the base rows through that method's default.
        switch (type)
        {
            case RobotType.INFANTRY: robot = new InfantryRobot(id, type, level); break;
            case RobotType.HERO: robot = new HeroRobot(id, type, level); break;
            case RobotType.SAPPER: robot = new SapperRobot(id, type, level); break;
            case RobotType.GUARD: robot = new GuardRobot(id, type, level); break;
            case RobotType.BASESTATION: robot = new BaseStationRobot(id, type, level); break;
            default: robot = new Robot(id, type, level); break;
        }
        UserIDConvertor.SetRobotType(id, type);

        RobotData rdata = robot.m_rdata;
        RobotDataConfigItem item = GetRobotDataConfig(type, level);
        // Current HP starts equal to fixed HP, so a new robot is at full health; fixHp takes
        // robotHP, while the config tab sends robotMaxHP as the full value.
        rdata.fixHp = item.robotHP;
        rdata.curhp = item.robotHP;
        rdata.hurtBullet = item.bulletHurt;
        rdata.hurtGolf = item.golfHurt;
        rdata.hurtCrash = item.crashHurt;
        rdata.fixPower = item.fixedPower;
        rdata.cachePowerThreshlod = item.cachePowerThreshlod;
        // The power buffer starts full, at its threshold.
        rdata.cachePower = item.cachePowerThreshlod;
        rdata.fixSmallSpeed = item.fireSpeedSmallMuzzle;
        // The cast to int drops any fractional part of the configured energy.
        rdata.fixSmallHeatEnergy = (int)item.kineticEnergySmallMuzzle;
        rdata.fixSmallHeatEnergyCoolRate = item.coolDownSmallMuzzle;
        // Each cur value starts equal to its fixed counterpart, as do the big cooling rate,
        // experience rate and rebirth delay below.
        rdata.curSmallHeatEnergyCoolRate = item.coolDownSmallMuzzle;
        rdata.fixBigSpeed = item.fireSpeedBigMuzzle;
        rdata.fixBigHeatEnergy = (int)item.kineticEnergyBigMuzzle;
        rdata.fixBigHeatEnergyCoolRate = item.coolDownBigMuzzle;
        rdata.curBigHeatEnergyCoolRate = item.coolDownBigMuzzle;
        rdata.expOffer = item.beKilledExp;
        rdata.fixExpUpgradeNeed = item.upgradeExp;
        rdata.fixExpAddRate = item.addExpPerMin;
        rdata.curExpAddRate = item.addExpPerMin;
        rdata.fixRebornCD = item.resurgenceDuration;
        rdata.curRebornCD = item.resurgenceDuration;

        RobotModuleNumConfigItem modules = RobotsConfig.GetRobotModuleNumConfig((byte)type);
        rdata.mainControlNum = modules.mainControlNum;
        // Armor is stored as one total, so 2 big and 2 small give 4; the byte cast keeps only the
        // low eight bits of the sum.
        rdata.amorNum = (byte)(modules.bigAmorNum + modules.smallAmorNum);
        rdata.smallShooterNum = modules.smallShooterNum;
        rdata.bigShooterNum = modules.bigShooterNum;
        rdata.rfidNum = modules.rfidNum;
        rdata.cameraTxNum = modules.cameraTxNum;
        rdata.cameraRxNum = modules.cameraRxNum;
        rdata.uwbNum = modules.uwbNum;

        // A null passiveSkill list adds no buffs; otherwise each key goes to RobotManager in list
        // order.
        if (item.passiveSkill != null)
        {
            foreach (string buffKey in item.passiveSkill)
            {
                RobotManager.Instance.AddBuffInRobotFactory(robot, buffKey);
            }
        }
        return robot;
    }

    /// <summary>
    /// The RobotDataConfig row of a robot type (RobotType) at a level.
    /// </summary>
    public static RobotDataConfigItem GetRobotDataConfig(int type, int level)
    {
        // Types with no case, including BASESTATION and any unknown value, read the base robot
        // rows at that level.
        switch (type)
        {
            case RobotType.INFANTRY: return RobotsConfig.GetInfantaryRobotDataConfig(level);
            case RobotType.HERO: return RobotsConfig.GetHeroRobotDataConfig(level);
            case RobotType.SAPPER: return RobotsConfig.GetSapperRobotDataConfig(level);
            case RobotType.GUARD: return RobotsConfig.GetGuardRobotDataConfig(level);
            case RobotType.AIRPLANE: return RobotsConfig.GetAirplaneRobotDataConfig(level);
            default: return RobotsConfig.GetBaseRobotDataConfig(level);
        }
    }
}

/// <summary>
/// Builds the init table of a robot type, sent to its robots as ConfigTabAck, from the loaded
/// robot data and module configs at the level a robot of that type starts with.
/// </summary>
public class RobotConfigTabFactory
{
    private static RobotConfigTabFactory m_instance;
    public static RobotConfigTabFactory Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new RobotConfigTabFactory();
            }
            return m_instance;
        }
    }

    private RobotConfigTabFactory() { }

    /// <summary>
    /// Level stays 0 except for INFANTRY and HERO, which read their level-1 rows. SAPPER has no
    /// case here, so it gets a plain RobotConfigSyncTab filled from its level-0 sapper rows.
    /// </summary>
    public static RobotConfigSyncTab CreateRobotConfigTab(int robotType)
    {
        RobotConfigSyncTab tab;
        int level = 0;
        switch (robotType)
        {
            case RobotType.INFANTRY: tab = new InfantryRobotConfigSyncTab(robotType); level = 1; break;
            case RobotType.HERO: tab = new HeroRobotConfigSyncTab(robotType); level = 1; break;
            case RobotType.GUARD: tab = new GuardRobotConfigSyncTab(robotType); break;
            case RobotType.AIRPLANE: tab = new AirplaneRobotConfigSyncTab(robotType); break;
            case RobotType.BASESTATION: tab = new BaseRobotConfigSyncTab(robotType); break;
            default: tab = new RobotConfigSyncTab(robotType); break;
        }

        // Goes through RobotFactory.GetRobotDataConfig, so the tab and CreateRobot read a type's
        // values from the same getter.
        RobotDataConfigItem item = RobotFactory.GetRobotDataConfig(robotType, level);
        // The ushort casts keep the low 16 bits, so a configured value above 65535 would wrap.
        tab.robotInitCfgTab.healthCalc.healthPointStart = (ushort)item.robotHP;
        tab.robotInitCfgTab.healthCalc.healthPointFull = (ushort)item.robotMaxHP;
        tab.robotInitCfgTab.healthCalc.bulletHurt = (ushort)item.bulletHurt;
        tab.robotInitCfgTab.healthCalc.golfHurt = (ushort)item.golfHurt;
        tab.robotInitCfgTab.healthCalc.impactHurt = (ushort)item.crashHurt;
        tab.robotInitCfgTab.gameLimit.powerThreshold = (ushort)item.fixedPower;
        tab.robotInitCfgTab.gameLimit.powerBuffer = (ushort)item.cachePowerThreshlod;
        // Index 0 holds the small muzzle and index 1 the big one; this relies on the tab's
        // constructor creating shooterLimits with at least two entries.
        tab.robotInitCfgTab.gameLimit.shooterLimits[0].shooterSpdThreshold = item.fireSpeedSmallMuzzle;
        tab.robotInitCfgTab.gameLimit.shooterLimits[1].shooterSpdThreshold = item.fireSpeedBigMuzzle;

        RobotModuleNumConfigItem modules = RobotsConfig.GetRobotModuleNumConfig((byte)robotType);
        // Unlike CreateRobot, small and big armor stay separate here, and only the camera
        // transmitter count is sent.
        MoudleNum num = new MoudleNum();
        num.smallStrikeNum = modules.smallAmorNum;
        num.bigStrikeNum = modules.bigAmorNum;
        num.smallShootNum = modules.smallShooterNum;
        num.bigShootNum = modules.bigShooterNum;
        num.cameraNum = modules.cameraTxNum;
        num.rfidNum = modules.rfidNum;
        num.uwbNum = modules.uwbNum;
        tab.robotInitCfgTab.moudleNum = num;
        return tab;
    }
}
