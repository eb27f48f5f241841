/*
 * Enforces a robot's shot-speed, fire-rate, heat and power limits by taking health and announcing
 * the loss. OnFire handles each shot: it checks muzzle speed, checks fire rate in game mode 2,
 * adds the shot's heat, then posts a WeaponFire notice. Update drives three separate 0.1 s ticks
 * for small-gun cooling, big-gun cooling and the power buffer. Penalties go to Robot.ChangeBlood
 * as negative values, then to Proc_OnDeath and Proc_HitRecord. m_data is only set in Start, so
 * Start must run before OnFire.
 */
using System;
using System.Collections.Generic;

public class OverLimitModule : GameServiceObject
{
    private Robot m_robot;
    private RobotData m_rdata;
    private DataManager m_data;
    /// <summary>
    /// Tick length in seconds for all three timers; it also scales the power drain, the cooling and
    /// the over-power penalty, so those read as per-second rates.
    /// </summary>
    public const float m_powerTimeFactor = 0.1f;
    /// <summary>
    /// These accumulators are public, and Proc_OnOverHeatEnergy resets one to zero when a shot
    /// lands on a gun with no heat.
    /// </summary>
    public float m_smallHeatTime = 0;
    public float m_bigHeatTime = 0;
    public float m_powerTime = 0;
    public OverLimitModule(Robot robot)
    {
        m_robot = robot;
        m_rdata = robot.m_rdata;
    }

    public override void Start()
    {
        m_data = DataManager.Instance;
    }

    public override void Update()
    {
        m_smallHeatTime += GameService.deltaTime;
        m_powerTime += GameService.deltaTime;
        m_bigHeatTime += GameService.deltaTime;
        // Each timer fires at most once per Update and keeps its leftover time, so a long frame's
        // backlog runs in later frames.
        if(m_smallHeatTime>m_powerTimeFactor)
        {
            m_smallHeatTime -= m_powerTimeFactor;
            OnSmallHeat();
        }
        if(m_bigHeatTime>m_powerTimeFactor)
        {
            m_bigHeatTime -= m_powerTimeFactor;
            OnBigHeat();
        }
        if(m_powerTime>m_powerTimeFactor)
        {
            m_powerTime -= m_powerTimeFactor;
            OnPower();
        }
    }

    public void OnFire(weapon_fire_event_t weaponFireEvent)
    {
        // Each check applies its own loss and death check, so one shot can cost health more than
        // once.
        Proc_OnWeaponFireSpeed(weaponFireEvent);
        if(m_data.GameMode ==2) // 模拟赛检测超射频
        {
            Proc_OnFreq(weaponFireEvent);
        }
        
        // 检测是否超出散热量
        Proc_OnOverHeatEnergy(weaponFireEvent);
        // 发送开火通知
        WeaponFireNotify notify = default(WeaponFireNotify);
        notify.robotid = weaponFireEvent.shooterID;
        notify.angle = weaponFireEvent.angle;
        notify.bullet_type = weaponFireEvent.bullet_type;
        notify.speed = weaponFireEvent.speed;
        PostProto(ProtoDef.WeaponFire, notify, 105);
    }
    /// <summary>
    /// 超功率处理,每0.1秒一次
    /// </summary>
    public void OnPower()
    {
        // With no power limit or no health, the buffer neither drains nor refills.
        if(m_rdata.fixPower <= 0) return;
        if(m_rdata.curhp <=0) return;
        // 检测功率使用
        // 获取超功率的时间
        m_rdata.cachePower -= (m_rdata.curPower - m_rdata.fixPower) * m_powerTimeFactor;
        if (m_rdata.cachePower <= 0)
        {
            // 如果超功率时间超过了最大超功率缓存时间，直接进入超功率流程
            this.Proc_OnOverPower();

        }
        else
        {
            // 如果超功率时间没超过时间缓存，就不进行任何处理。维持相应的功率缓存时间
            if (m_rdata.cachePower > m_rdata.cachePowerThreshlod)
            {
                m_rdata.cachePower = m_rdata.cachePowerThreshlod;
            }
        }


    }

    /// <summary>
    /// 检测是否超过子弹速度
    /// </summary>
    /// <param name="weaponFireEvent">Weapon fire event.</param>
    public void Proc_OnWeaponFireSpeed(weapon_fire_event_t weaponFireEvent)
    {
        float overSpeed = 0;
        float overSpeedPercent = 0;
        int realDamage = 0;
        float damageHp = 0;
        if (weaponFireEvent.bullet_type == 2)
        {
            // Big bullets use fixed tiers of fixHp, chosen by percent over the limit. Example:
            // fixBigSpeed 10 and speed 11.5 give 0.15, the 5% tier, which is 10 health when fixHp
            // is 200.
            overSpeed = weaponFireEvent.speed - m_rdata.fixBigSpeed  ;
            if(overSpeed <0) return;
            // 计算超速比
            overSpeedPercent = overSpeed / m_rdata.fixBigSpeed;
            if (overSpeedPercent > 0 && overSpeedPercent <= 0.1)
            {
                //扣血2%
                damageHp = m_rdata.fixHp * 0.02f;
            }
            else if (overSpeedPercent > 0.1f && overSpeedPercent <= 0.2f)
            {
                // 扣血5%
                damageHp = m_rdata.fixHp * 0.05f;
            }
            else if (overSpeedPercent > 0.2f)
            {
                damageHp = m_rdata.fixHp * 0.1f;
            }
        }
        else if (weaponFireEvent.bullet_type == 1)
        {
            // Small bullets compare the absolute excess speed against OverSpeedConfig, not a
            // percentage.
            overSpeed = weaponFireEvent.speed - m_rdata.fixSmallSpeed ;
            if(overSpeed<0) return;
            //扣血
            damageHp = Proc_OnOverSpeed(overSpeed);
        }

        // A shot at exactly the limit, or one that matches no tier, costs nothing and is not
        // reported. ChangeBlood takes negative values as health loss. The value it returns is the
        // one that is reported and recorded.
        if (damageHp <= 0) return;
        realDamage = -(int)Math.Round(damageHp);
        realDamage = m_robot.ChangeBlood(realDamage, HpChangeType.OVER_SPEED);
        OverLimitNotify notify = new OverLimitNotify();
        notify.type = HpChangeType.OVER_SPEED;
        notify.value = realDamage;
        PostProto(ProtoDef.OverLimit, notify, 40 + m_rdata.userid);
        bool die = m_robot.Proc_OnDeath(HpChangeType.OVER_SPEED);
        m_robot.Proc_HitRecord((int)CoreRecordType.Maim, realDamage, HpChangeType.OVER_SPEED, die);
    }

    /// <summary>
    /// 超速处理
    /// </summary>
    /// <param name="overSpeed">Over speed.</param>
    private float Proc_OnOverSpeed(float overSpeed)
    {
        float damageHp = 0;
        List<OverSpeedConfigItem> overSpeedConfig = OverSpeedConfig.GetConfig();
        if(overSpeedConfig == null)
        {
            Shell.LogError($"OverSpeedConfig Error");
            return damageHp;
        }
        int configLength = overSpeedConfig.Count;
        // Scans from the last entry and returns the first whose threshold the excess meets, so
        // with ascending thresholds the highest tier reached wins; an excess below every threshold
        // costs nothing.
        for(int i =configLength-1;i>=0;i--)
        {
            if(overSpeed >= overSpeedConfig[i].overSpeedThreashold)
            {
                damageHp = m_rdata.fixHp * overSpeedConfig[i].overSpeedPenalty ;
                return damageHp;

            }
        }
        return 0;
    }

    /// <summary>
    /// 射频检测
    /// </summary>
    /// <param name="weaponFireEvent">Weapon fire event.</param>
    public void Proc_OnFreq(weapon_fire_event_t weaponFireEvent)
    {
        Shell.LogInfo("超射频检测,射频：{0}",weaponFireEvent.frequency);
        // A frequency above 10 costs 10% of fixHp per shot; with fixHp 200 that passes -20,
        // already negative.
        if(weaponFireEvent.frequency >10)
        {
            float damageHp = -m_rdata.fixHp * 0.1f;
            Proc_OnOverFreq(damageHp);
        }
        
    }

    /// <summary>
    /// 超射频处理
    /// </summary>
    /// <param name="damageHp">Damage hp.</param>
    public void Proc_OnOverFreq(float damageHp)
    {
       
        // damageHp arrives negative, so the rounded value goes to ChangeBlood unchanged; no
        // OverLimit notice is posted for this penalty.
        int realDamage = (int)Math.Round(damageHp);
        realDamage = m_robot.ChangeBlood(realDamage, HpChangeType.OVER_FREQ);
        bool die = m_robot.Proc_OnDeath(HpChangeType.OVER_FREQ);
        m_robot.Proc_HitRecord((int)CoreRecordType.Maim, realDamage, HpChangeType.OVER_FREQ, die);

    }
    /// <summary>
    /// 超过功率处理，每0.1秒一次
    /// </summary>
    public void Proc_OnOverPower()
    {
        List<OverPowerConfigItem> overPowerConfig = OverPowerConfig.GetConfig();
        if(overPowerConfig == null)
        {
            Shell.LogError("Load Overpowr Config Fail");
            return;
        }
        // Excess power as a fraction of the limit; fixPower 80 and curPower 100 give 0.25, which
        // is compared strictly against each threshold.
        float overPower = m_rdata.curPower - m_rdata.fixPower;
        float overPowerpercent = overPower / m_rdata.fixPower;
        float damageHp = 0;
        int realDamage = 0;
        int configLength = overPowerConfig.Count;
        // The first entry from the end whose threshold is exceeded sets the penalty, scaled by the
        // 0.1 s tick.
        for(int i = configLength-1 ;i>=0;i--)
        {
            if(overPowerpercent > overPowerConfig[i].overPowerThreashold)
            {
                damageHp = m_rdata.fixHp * m_powerTimeFactor * overPowerConfig[i].overPowerPenalty;
                break;
            }
        }
        realDamage =  -(int) Math.Round(damageHp);
        // If no tier matched, or the loss rounds to zero, nothing is applied or posted.
        if (realDamage >= 0) return;
        realDamage = m_robot.ChangeBlood(realDamage, HpChangeType.OVER_POWER);
        OverLimitNotify notify = new OverLimitNotify();
        notify.type = HpChangeType.OVER_POWER;
        notify.value = realDamage;
        PostProto(ProtoDef.OverLimit, notify, 40 + m_rdata.userid);
        bool die = m_robot.Proc_OnDeath(HpChangeType.OVER_POWER);
        m_robot.Proc_HitRecord((int)CoreRecordType.Maim, realDamage, HpChangeType.OVER_POWER, die);       
    }
    /// <summary>
    /// 小枪散热处理
    /// </summary>
    public void OnSmallHeat()
    {
        if (m_rdata.fixSmallHeatEnergy <= 0) return;
        // 处理冷却并扣除部分生命
        if (m_rdata.curSmallHeatEnergy > m_rdata.fixSmallHeatEnergy && m_rdata.curSmallHeatEnergy < m_rdata.fixSmallHeatEnergy * 1.5f)
        {
            // Only heat between the limit and 1.5× the limit costs health here; heat above 1.5× is
            // charged when firing. Example: limit 1000, heat 1400, fixHp 500 give 400 / 20000 ×
            // 500 = 10 health per tick.
            float excess = m_rdata.curSmallHeatEnergy - m_rdata.fixSmallHeatEnergy;
            float damageHp = excess / 2000 / 10   * m_rdata.fixHp * -1;
            Proc_OnOverHeatEnergyDesHP(damageHp);
           
        }
        // Cooling runs on every tick after any penalty and stops at zero.
        m_rdata.curSmallHeatEnergy -= m_rdata.fixSmallHeatEnergyCoolRate * m_powerTimeFactor;
        if (m_rdata.curSmallHeatEnergy < 0) m_rdata.curSmallHeatEnergy = 0;
    }
    /// <summary>
    /// 打击枪散热处理
    /// </summary>
    public void OnBigHeat()
    {
        if (m_rdata.fixBigHeatEnergy <= 0) return;

        // Same rule as the small gun, applied to the big gun's heat.
        if (m_rdata.curBigHeatEnergy > m_rdata.fixBigHeatEnergy && m_rdata.curBigHeatEnergy < m_rdata.fixBigHeatEnergy * 1.5 )
        {
            float excess = m_rdata.curBigHeatEnergy - m_rdata.fixBigHeatEnergy;
            float damageHp = excess / 2000 / 10   * m_rdata.fixHp * -1;
                Proc_OnOverHeatEnergyDesHP(damageHp);
           
        }
        m_rdata.curBigHeatEnergy -= m_rdata.fixBigHeatEnergyCoolRate  * m_powerTimeFactor;
        if (m_rdata.curBigHeatEnergy < 0) m_rdata.curBigHeatEnergy = 0;
    }
    /// <summary>
    /// 开火时超过散热量导致智能体生命值减少
    /// </summary>
    /// <param name="weaponFireEvent">Weapon fire event.</param>
    public void Proc_OnOverHeatEnergy(weapon_fire_event_t weaponFireEvent)
    {

        // 计算武器发射后的发热量增加 (Q = v^2)
        float weaponTn = weaponFireEvent.speed * weaponFireEvent.speed;
        float damageHp = 0;
        if (weaponFireEvent.bullet_type == 1)
        {
            // A negative limit skips heat tracking, but a zero limit makes every shot overflow.
            if(m_rdata.fixSmallHeatEnergy<0) return;
            // A shot into a gun with no heat restarts its cooling timer, so the first cooling tick
            // comes a full 0.1 s later.
            if (m_rdata.curSmallHeatEnergy == 0)
            {
                // 重置冷却计时器
                m_smallHeatTime = 0;
            }
            // 计算累加后的发热量
            m_rdata.curSmallHeatEnergy += weaponTn;
            // 计算超热量
            float overHeatEnergy = m_rdata.curSmallHeatEnergy - m_rdata.fixSmallHeatEnergy * 1.5f  ;
            // 计算可否超热量
            if (overHeatEnergy < 0) return;
            // 超过热量要计算损失
            damageHp = overHeatEnergy / 2000 * m_rdata.fixHp;
            // Heat is capped at 1.5× the limit after the overflow is charged. Example: limit 1000,
            // heat 1300, a shot at 30 adds 900 for 2200, an overflow of 700, which is 175 health
            // when fixHp is 500.
            m_rdata.curSmallHeatEnergy = 1.5f * m_rdata.fixSmallHeatEnergy;
        }
        else if (weaponFireEvent.bullet_type == 2)
        {
            // Big bullets add a fixed 1600 heat whatever their speed; the overflow and cap rules
            // match the small gun.
            if(m_rdata.fixBigHeatEnergy <0) return;
            if (m_rdata.curBigHeatEnergy == 0)
            {
                // 重置冷却计时器
                m_bigHeatTime = 0;
            }
            // 计算累加后的发热量
            m_rdata.curBigHeatEnergy += 1600;
            // 计算超热量
            float overHeatEnergy = m_rdata.curBigHeatEnergy - m_rdata.fixBigHeatEnergy * 1.5f ;
            // 计算可否超热量
            if (overHeatEnergy < 0) return;
            // 超过热量要计算损失
            damageHp = overHeatEnergy / 2000 * m_rdata.fixHp;
            m_rdata.curBigHeatEnergy = 1.5f * m_rdata.fixBigHeatEnergy;
        }
        // Any other bullet type leaves damageHp at zero and still passes it on.
        damageHp *= -1;
        Proc_OnOverHeatEnergyDesHP(damageHp);
    }
    /// <summary>
    /// 超过散热量的处理
    /// </summary>
    /// <param name="damageHp">Damage hp.</param>
    public void Proc_OnOverHeatEnergyDesHP(float damageHp)
    {
        int realDamage = 0;
        // Rounds the amount and applies it as given, so callers pass it negative; the notice,
        // death check and hit record follow even when it rounds to zero.
        realDamage = m_robot.ChangeBlood((int)Math.Round(damageHp), HpChangeType.OVER_HEAT);
        OverLimitNotify notify = new OverLimitNotify();
        notify.type = HpChangeType.OVER_HEAT;
        notify.value = realDamage;
        PostProto(ProtoDef.OverLimit, notify, 40 + m_rdata.userid);
        bool die = m_robot.Proc_OnDeath(HpChangeType.OVER_HEAT);
        m_robot.Proc_HitRecord((int)CoreRecordType.Maim, realDamage, HpChangeType.OVER_HEAT, die);
    }

};
