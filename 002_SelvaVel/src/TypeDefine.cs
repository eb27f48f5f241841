/// <summary>
/// Groups named integer and byte codes: causes of HP changes, battle record kinds, game phases,
/// robot and device types, winners, win conditions, game modes, robot and client states, buff ids
/// and buff actions, energy mechanism states, and death and UI display codes. BattleTypeID,
/// HpChangeType and the narrower HitType, PunishType and DeathType repeat the same numbers, so one
/// code names the same cause in each. HpChangeType.HpChangeDescription turns such a code into a
/// label by index, so its order must follow the numbering from 0 to 16.
/// </summary>
public class BattleTypeID
{
    public const int HIT_BULLET = 1;
    public const int HIT_GOLF = 2;
    public const int HIT_CRASH = 3;
    public const int HIT_GUN = 4;
    public const int WARNING = 5;
    public const int OVER_POWER = 6;
    public const int OVER_FREQ = 7;
    public const int OVER_SPEED = 8;
    public const int OVER_HEAT = 9;
    public const int MODULE_OFFLINE = 10;
    public const int WIFI_OFFLINE = 11;
    public const int SERVER_KILL = 12;
    public const int RECOVER_SAPPER = 13;
    public const int RECOVER_RFID = 14;
    public const int RECOVER_AIRPORT = 15;
    public const int SERVER_RESET = 16;
}
#region 战斗记录类型
/// <summary>
/// Kinds of battle record entries, numbered 1 to 3.
/// </summary>
public class RecordType
{
    public const int HP_CHANGE = 1;
    public const int TRIGGER_EVENT = 2;
    public const int ROBOT_DEATH = 3;
}
#endregion
#region 血量变动类型
/// <summary>
/// These values are what buffs pass to Robot.ChangeBlood; all four healing buffs use RECOVER_RFID,
/// 14.
/// </summary>
public class HpChangeType
{
    public const int HIT_GOLF = 2;  // 被弹丸打击
    public const int HIT_GUN = 4;   // 被哨兵打击
    /// <summary>
    /// Constants are declared out of numeric order; only their values matter, not their position.
    /// </summary>
    public const int HIT_BULLET = 1; // 命中别的车
    public const int HIT_CRASH = 3; // 与障碍物碰撞
    public const int WARNING = 5;   // 警告
    public const int OVER_POWER = 6;// 超功率
    public const int OVER_FREQ = 7; // 超射频
    public const int OVER_SPEED = 8; // 超射速
    /// <summary>
    /// OVER_HEAT, 9, appears here and in BattleTypeID but not in PunishType or DeathType.
    /// </summary>
    public const int OVER_HEAT = 9; // 超热量
    public const int MODULE_OFFLINE = 10;// 模块离线
    public const int WIFI_OFFLINE = 11;// WIFI断网
    public const int SERVER_KILL = 12;// 服务器杀死
    public const int RECOVER_SAPPER = 13;// 工程车回复
    public const int RECOVER_RFID = 14;// RFID回复
    public const int RECOVER_AIRPORT = 15;// AIRPORT回复
    public const int SERVER_RESET = 16;// 服务器复位
    /// <summary>
    /// Indexed directly by code, with entry 0 for no cause: code 14 gives the RFID recovery label,
    /// and any code above 16 or below 0 throws IndexOutOfRangeException.
    /// </summary>
    public static string[] HpChangeDescription = {
        "none",//0
        "小子弹",//1
        "高尔夫",//2
        "撞击",//3
        "哨兵子弹",//4
        "警告",//5
        "超功率",//6
        "超频率",//7
        "超速度",//8
        "超热量",//9
        "模块离线",//10
        "Wifi离线",//11
        "服务器杀死",//12
        "工程车恢复",//13
        "RFID恢复",//14
        "停机坪恢复",//15
        "服务器重置"//16
    };
}
#endregion

#region 血量变动--碰撞方式
/// <summary>
/// Only the four hit causes, 1 to 4, with the same values as HpChangeType.
/// </summary>
public class HitType
{
    public const int HIT_GOLF = 2;  // 被弹丸打击
    public const int HIT_GUN = 4;   // 被哨兵打击
    public const int HIT_BULLET = 1; // 命中别的车
    public const int HIT_CRASH = 3; // 与障碍物碰撞
}
#endregion
#region 血量变动--惩罚方式
/// <summary>
/// Penalty causes 5 to 8 and 10 to 12; 9 is not included.
/// </summary>
public class PunishType
{
    public const int WARNING = 5;   // 警告
    public const int OVER_POWER = 6;// 超功率
    public const int OVER_FREQ = 7; // 超射频
    public const int OVER_SPEED = 8; // 超射速
    public const int MODULE_OFFLINE = 10;// 模块离线
    public const int WIFI_OFFLINE = 11;// WIFI断网
    public const int SERVER_KILL = 12;// 服务器杀死
}
#endregion
#region 血量变动--死亡方式
/// <summary>
/// Hit causes 1 to 4 plus the penalty causes of PunishType, with no recovery codes.
/// </summary>
public class DeathType
{
    public const int HIT_GOLF = 2;  // 被弹丸打击
    public const int HIT_GUN = 4;   // 被哨兵打击
    public const int HIT_BULLET = 1; // 命中别的车
    public const int HIT_CRASH = 3; // 与障碍物碰撞
    public const int WARNING = 5;   // 警告
    public const int OVER_POWER = 6;// 超功率
    public const int OVER_FREQ = 7; // 超射频
    public const int OVER_SPEED = 8; // 超射速
    public const int MODULE_OFFLINE = 10;// 模块离线
    public const int WIFI_OFFLINE = 11;// WIFI断网
    public const int SERVER_KILL = 12;// 服务器杀死
}
#endregion
#region 警告级别
/// <summary>
/// Two warning levels, numbered 1 and 2.
/// </summary>
public class WarningLevel
{
    public const int LEVEL_ONE = 1;
    public const int LEVEL_TWO = 2;
}
#endregion
#region 比赛阶段
/// <summary>
/// Phases numbered 1 to 8; no phase uses 0.
/// </summary>
public class GameProgressType
{
    public const int FREE = 1;
    public const int PREPARE = 2;
    public const int SELFCHECK = 3;
    public const int FREEZE = 4;
    public const int BATTLE = 5;
    public const int BATTLE_VALIDATE = 6;
    public const int BATTLE_CONFIRM = 7;
    public const int PAUSE = 8;

}
#endregion													
#region 机器人类型
/// <summary>
/// Byte codes: 0x01 to 0x05 for robots, 0x30 to 0x35 for field elements, and 0xFE and 0xFF above
/// the rest.
/// </summary>
public class RobotType
{
    public const byte INVALID = 0x00;
    public const byte INFANTRY = 0x01;
    public const byte HERO = 0x02;
    public const byte SAPPER = 0x03;
    public const byte GUARD = 0x04;
    public const byte AIRPLANE = 0x05;
    public const byte ISLAND = 0x30;
    public const byte MAIN_BUFF = 0x31;
    public const byte AIRPORT = 0x32;
    public const byte MAGAZINE = 0x33;
    public const byte FIREPOINT = 0x34;
    public const byte TIMNECOUNT = 0x35;
    public const byte SERVERUI = 0x40;
    public const byte PCCLIENT = 0x50;
    public const byte BASESTATION = 0x80;
    public const byte ROBOT_BUT_BASE = 0xFE;
    public const byte ROBOT_TYPE_ALL = 0xFF;

}
#endregion
#region 裁判系统设备类型
/// <summary>
/// Byte codes for devices; values can repeat across classes, as PC here and RobotType.BASESTATION
/// are both 0x80, so a code only has meaning within its own class.
/// </summary>
public class DeviceType
{
    //设备
    public const byte MAIN_CONTROLLER = 0x01;
    public const byte STRIKE_SENSOR = 0x02;
    public const byte SPEED_CHECKER = 0x03;
    public const byte RFID = 0x04;
    public const byte BLOOD_BAR = 0x05;
    public const byte CAMERA = 0x06;
    public const byte VIDEO_TRANSFER = 0x07;
    public const byte WIRELESS_LINK = 0x08;
    public const byte MOTOR_DRIVER = 0x09;
    public const byte ROBOT_CONTROL = 0x0A;
    public const byte BLOOD_POOL = 0x0B;//血池
    public const byte TRAP = 0x0C;
    public const byte AIRCRAFT_TRIGGER = 0x0D;
    public const byte UWB = 0x0E;
    public const byte BASEROBOT_MODULE = 0x93;//基地机器人模块设备类型(0x93代表车端基地机器人模块)
    public const byte PC = 0x80;
    public const byte ALL = 0xFF;
}
#endregion
#region 比赛胜利方
/// <summary>
/// Winner codes; 3 is a tie.
/// </summary>
public class GameWinType
{
    public const int WINNER_RED = 1;
    public const int WINNER_BLUE = 2;
    public const int Tie = 3;   //平局
}
#endregion
#region 获胜条件
/// <summary>
/// Win conditions, numbered 1 to 3.
/// </summary>
public class WinMode
{
    public const int BASEBLOOD = 1;
    public const int ALLROBOTBLOOD = 2;
    public const int ROBOTALIVENUMBER = 3;
}
#endregion
#region 比赛模式
/// <summary>
/// TECH_CHANLLENGE_MODE, 3, is the literal value DataSyncManager.Update tests before sending
/// student data.
/// </summary>
public class GameModeType
{
    public const int STANDARD_MODE = 1;//大学生模式
    public const int ICRA_MODE = 2; // ICRA机器人竞赛模式
    public const int TECH_CHANLLENGE_MODE = 3;// 技术挑战赛模式
    public const int STUDENT_MODE = 4;
    public const int USER_A_MODE = 5; // 自定义A模式
    public const int USER_B_MODE = 6; // 自定义B模式
}
#endregion
#region 机器人状态--加入比赛、死亡、存活
/// <summary>
/// Signed values, so -1 can mark a robot that has not joined, next to 0 for dead and 1 for alive.
/// </summary>
public class RobotStatusType
{
    public const int NOT_JOIN_BATTLE = -1;
    public const int DEATH = 0;
    public const int ALIVE = 1;
}
#endregion
#region 客户端连接状态
/// <summary>
/// Client connection states, 1 online and 2 offline.
/// </summary>
public class ClientStatus
{
    public const int ONLINE = 1;
    public const int OFFLINE = 2;
}
#endregion
#region BUFF
/// <summary>
/// Ids 1 to 25, each level of one effect having its own id; DataSyncManager sends ids as a byte,
/// and all of these fit.
/// </summary>
public class BuffID
{
    public const int BuffID_AddHPStatVal_LV1 = 1; // 增加固定血量（立即）
    public const int BuffID_AddHPStatVal_LV2 = 2; // 增加固定血量（立即）
    public const int BuffID_AddHPStatPCT_LV1 = 3; // 增加百分比血量（立即）
    public const int BuffID_AddHPStatPCT_LV2 = 4; // 增加百分比血量（立即）
    public const int BuffID_AddHPStatPCT_LV3 = 5;
    public const int BuffID_AddHPContVal_LV1 = 6; // 持续单位血量
    public const int BuffID_AddHPContVal_LV2 = 7;
    public const int BuffID_AddHPContPCT_LV1 = 8; // 持续百分比血量
    public const int BuffID_AddHPContPCT_LV2 = 9;
    public const int BuffID_SubADPCT_LV1 = 10;     // 伤害减免百分比
    public const int BuffID_SubADPCT_LV2 = 11;
    public const int BuffID_SubADPCT_LV3 = 12;
    public const int BuffID_SubADPCT_LV4 = 13;
    public const int BuffID_InCincibilityForever = 14; //无敌
    public const int BuffID_SubDefendence_LV1 = 15; //降低装甲板防御力1级
    public const int BuffID_SubDefendence_LV2 = 16; //降低装甲板防御力2级
    public const int BuffID_AccCoolRatePCT = 17; // 冷却增加百分比
    public const int BuffID_Giddy = 18; // 眩晕
    public const int BuffID_DeathDuration = 19; // 复活倒计时
    public const int BuffID_InCincibilityInTime = 20; //无敌
    public const int BuffID_RestorePCT = 21; // 功率溢出恢复
    public const int BuffID_SubADPCT_BaseNoGuard = 22;     // 伤害减免百分比
    public const int BuffID_SubADPCT_BaseWithGuard = 23;     // 伤害减免百分比
    public const int BuffID_SmallRune = 24; //小符Buff
    public const int BuffID_BigRune = 25; //大符Buff
}
/// <summary>
/// Buff actions: add, remove and clear, numbered 1 to 3.
/// </summary>
public class BuffExcuteType
{
    public const int ADD_BUFF = 1;
    public const int REMOVE_BUFF = 2;
    public const int CLR_BUFF = 3;
}
#endregion
#region AttackRune
/// <summary>
/// Big states repeat the small ones shifted by 4, so Small_Activating 2 corresponds to
/// Big_Activating 6.
/// </summary>
public class ATTACKRUNE_LOGIC_STATE
{
    public const byte Small_Disable = 0;    //小能量机关未激活
    public const byte Small_Available = 1;	//小能量机关可激活
    public const byte Small_Activating = 2;	//小能量机关正在激活
    public const byte Small_Achieved = 3;	//小能量机关已激活
    public const byte Big_Disable = 4;	 //大能量机关未激活
    public const byte Big_Available = 5;	 //大能量机关可激活
    public const byte Big_Activating = 6;	 //大能量机关正在激活
    public const byte Big_Achieved = 7;	 //大能量机关已激活
};
/// <summary>
/// Selects which energy mechanism is meant: 0 small, 1 big.
/// </summary>
public class ATTACKRUNE_TYPE
{
    public const byte SmallRune = 0;	//小能量机关
    public const byte BigRune = 1;	//大能量机关
};
#endregion
/// <summary>
/// Normal and the values 5 to 8 equal uiNormal and uiReliving to uiDeathByServerKill in
/// UIExceptionType.
/// </summary>
public class RobotDeathType
{
    public const int Normal = 0;    // 不执行死亡代码
    public const int Reliving = 5;  // 显示“倒计时复活中”
    public const int CanRelive = 6; // 显示“符合复活条件”或者“请用RFID...”
    public const int DeathInterval = 7; // 显示单条Bar动态变化
    public const int DeathByServerKill = 8; // 因为服务器设定显示“被队伍惩罚”
}
/// <summary>
/// Display codes 0 to 8; codes 5 to 8 share their values and meaning with RobotDeathType.
/// </summary>
public class UIExceptionType
{
    public const int uiNormal = 0;                      // 正常显示图片
    public const int uiBatteryWeak = 1;                 // bar图片
    public const int uiWifiWeak = 2;                    // 显示Bat图标
    public const int uiModuleOffline = 3;               // 显示文字
    public const int uiWifiOffline = 4;                 // 显示StopSign图标
    public const int uiReliving = 5;                    // 显示“倒计时复活中”
    public const int uiCanRelive = 6;                   // 显示“符合复活条件”或者“请用RFID...”
    public const int uiDeathResult = 7;                 // 显示单条Bar动态变化
    public const int uiDeathByServerKill = 8;           // 因为服务器设定显示“被队伍惩罚”
}
/// <summary>
/// Background image codes start at 1, and each comment names the image used.
/// </summary>
public class UIRobotBkImgType
{
    public const int uiRbNoJoin = 1;                    //图片路径:robot_1
    public const int uiRbSurvivalJoin = 2;              //图片路径:robot_2
    public const int uiRbDeadJoin = 3;                  //图片路径:robot_3
}
