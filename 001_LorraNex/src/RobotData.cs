using UnityEngine;

/// <summary>
/// Holds one robot's state. RobotNameBytes holds exactly 16 bytes.
/// </summary>
public class RobotData
{
    public byte robotType; // 机器人类型 0：英雄，1：步兵 2：工程
    public byte robotID;     // 机器人ID （ 1-5 红方 11-15 蓝方）
    public byte teamID;      // 所在阵营 (红方：1 蓝方：2)
    public byte[] RobotNameBytes = new byte[16];
    public string robotName; // 机器人昵称
    public int fixHP;        // 满血值
    public int curHP;      // 当前血量
    public byte level;
    public float exp;
    public float levelUpExp;
    public hp_change_detail_pct hpChangeDetailPct = new hp_change_detail_pct();
    public hp_change_detail_val RTSHpChangeVal;
    public int byAttackTotal;
    public byte murderId;
    public float robotTime;
    public int fixRebornCD; // 机器人复活CD
    public float customData1; // 自定义数据
    public float customData2; // 自定义数据
    public float customData3; // 自定义数据
    public RobotStatus robotStatus = new RobotStatus();
    /// <summary>
    /// Example: 3 means launcher and chassis.
    /// </summary>
    public byte mask;  // 各模块属性掩码，采用或方式，可带多个 1 发射机构 2 底盘 4热量系统 8底盘功率系统 16机械跟随云台 32超级电容

    public float smallSpeed;        // 枪口弹速,单位m/s
    public float smallFixSpeed;     // 枪口弹速上限
    public float smallCurHeat;      // 当前枪口热量
    public float smallFixHeat;      // 枪口热量上限
    public float smallFrequence;    // 射频限制,单位Hz
    public float bigSpeed;          // 大炮弹速
    public float bigFixSpeed;       // 大炮弹速上限
    public float bigFrequence;      // 射频限制
    public float bigCurHeat;        // 大炮当前枪口炮弹处于冷却时的热量
    public float bigFixHeat;        // 大炮枪口炮弹处于冷却时的热量上限
    public float curPower;          // 当前功率
    public float fixPower;          // 功率上限
    public float cachePower;        // 当前剩余超级电容能量
    public Vector4 position;  // 机器人坐标

    public bool sigWarningLevel3; // 是否已判定为3级警告以上

    public BuffItem[] buffSlots = new BuffItem[8];

    public RobotModuleStatus robotModule = new RobotModuleStatus(); // 机器人模块状态

    /// <summary>
    /// Resets per-match values only. Identity, fixHP, fixRebornCD, buffs, modules, position and
    /// mask are kept.
    /// </summary>
    public void ClearData() {
        curHP = 0;
        robotTime = 0;
        level = 0;
        exp = 0;
        customData1 = 0.0f;
        customData2 = 0.0f;
        customData3 = 0.0f;
        smallSpeed = 0;        // 枪口弹速,单位m/s
        smallFixSpeed =0;     // 枪口弹速上限
        smallCurHeat =0;      // 当前枪口热量
        smallFixHeat =0;      // 枪口热量上限
        smallFrequence =0;    // 射频限制,单位Hz
        bigSpeed =0;          // 大炮弹速
        bigFixSpeed =0;       // 大炮弹速上限
        bigFrequence =0;      // 射频限制
        bigCurHeat =0;        // 大炮当前枪口炮弹处于冷却时的热量
        bigFixHeat =0;        // 大炮枪口炮弹处于冷却时的热量上限
        curPower =0;          // 当前功率
        fixPower =0;          // 功率上限
        cachePower =0;        // 当前剩余缓存能量
        RTSHpChangeVal = default(hp_change_detail_val);
        // A new instance replaces the old one, so holders of the previous reference keep the stale
        // status.
        robotStatus = new RobotStatus();
    }
}
