/*
 * Declares the fixed-layout value types and enums that make up the data frames exchanged about
 * game state: health and limit tables, per-robot sync snapshots, team and match info, magazine and
 * fire-point status, and UI state. There are no methods. Each struct is only a byte layout that
 * the interop marshaler reads or writes in field order. Nearly all structs use sequential layout
 * with Pack = 1, so no padding is inserted and a field's offset is the sum of the sizes before it.
 * Larger messages nest smaller ones inline (GameLimit inside RobotInitCfgTab, RobotStatusNotify
 * inside FirstSync), so changing one struct's size shifts every later offset in its containers.
 */
using System;
using System.Runtime.InteropServices;

namespace SelvaVel.Instance
{
    /// <summary>
    /// 数据结构处理中心:数学公式:最大有效数据段大小 应小于数据帧大小 即公式 ACTIVEDATA_LENGTH<DATAFRAME_SIZE
    /// 此处将依据协议的编写和服务器运行方式而构建--
    /// 该段代码在攥写过程中,尤其注意与RMDef_Server对应
    /// 在触发数据结构之后,需要思考 是否需要在调用前做特殊处理
    /// </summary>
    #region 常量定义
    #region 命令码和网络协议

    public enum HPCHANGE_REASON
    {
        /// <summary>
        /// The values run 0 to 13 with no gaps. A cast or marshaled number carries only the value,
        /// so inserting or reordering members changes the meaning of numbers already exchanged.
        /// </summary>
        ATTACK = 0,
        OVERSPEED = 1,
        OVERCLOCK = 2,
        POWEROVERFLOW = 3,
        MODULEOFFLINE = 4,
        DEC_AREA = 5,
        PUNISH = 6,
        UVA_ILLEGAL = 7,
        RFID_ADD_BLOOD=8,
        TEST = 9,
        RUNE = 10,
        RECOVER = 11,
        SERVERRESET = 12,
        SERVERKILL = 13
    };
    #endregion
    #endregion

    #region 数据结构

    /// <summary>
    /// The three arrays are stored inline with fixed counts: 16 RobotFirstData of 2 bytes each (32
    /// bytes), 12 client status bytes, and 16 RobotStatusNotify of 36 marshaled bytes each (576
    /// bytes). Allocate each managed array at exactly that length, because a shorter array makes
    /// Marshal.StructureToPtr throw.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FirstSync
    {
        public byte gameMode;
        public BattleFirstData battleFirstData;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public RobotFirstData[] robotsFirstData;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] clinetStatus;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public RobotStatusNotify[] robotstatus;
    };

    /// <summary>
    /// Under Pack = 1 this is 24 bytes: the two uints at offsets 0 and 4, deviceId at 8 and
    /// reserved at 20.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct QueryRobotInfoResult
    {
        public uint loader_version;
        public uint app_version;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] deviceId;
        public uint reserved;// 随机数
    };

    /// <summary>
    /// Five ushorts, 10 bytes in total, so every value is limited to 0 through 65535.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HealthCalc
    {
        public ushort healthPointStart;//< 出生血量
        public ushort healthPointFull;//< 算血量公式中的满血量
        public ushort bulletHurt;//< 吃一次伤害扣除的血量
        public ushort golfHurt;//< 吃碰撞的伤害
        public ushort impactHurt;//< 吃冲击的伤害
    };

    /// <summary>
    /// Pack = 1 adds no padding after the one-byte heatCDFreq, so heatCDStep starts at offset 17
    /// and the struct is 19 bytes, not 20. GameLimit embeds three of these, so any size change here
    /// moves freqLimits as well.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HeatLimit
    {
        public ushort heatSpdThreshold;//< 热量衰减速度阈值，大于该阈值会有惩罚
        public ushort heatSpdMaxHurt;//< 超热量衰减速度扣血
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] heatHurtTab;//< 超热量消耗衰减扣除血量百分比表
        public byte heatCDFreq;//< 热量衰减频率，多少个INT_CD扣血1点
        public ushort heatCDStep;//< 热量衰减扣除血量富余,至目前应该为1<<5为基数单位
    };

    /// <summary>
    /// 18 bytes: the float at offset 0, the ushort at 4 and the 12-byte table at 6.
    /// ShooterFreqLimit has the same shape and size but is a separate type.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ShooterLimit
    {
        public float shooterSpdThreshold;//< 射击速度阈值，大于速度阈值，发射子弹会扣血
        public ushort shooterSpdMaxHurt;//< 超射速扣血比例，百分万制度
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] shooterSpdHurtTab;//< 超射速消耗扣除血量百分比表
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ShooterFreqLimit
    {
        public float shooterFreqThreshold;//< 射击频率机制
        public ushort shooterFreqMaxHurt;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] shooterFreqHurtTab;//< 超射击频率消耗扣除血量百分比表
    };

    /// <summary>
    /// The four power fields take 18 bytes. After them come shooterLimits at offset 18 (3×18),
    /// heatLimits at 72 (3×19) and freqLimits at 129 (3×18), for 183 bytes in total. Swapping the
    /// order of the arrays changes all three offsets.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GameLimit
    {
        public ushort powerThreshold;//< 超功率缓冲区，超过后会被惩罚
        public ushort powerBuffer;//< 超过功率限制的货币化单位
        public ushort powerMaxhurt;//< 超功率扣除血量最大值
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] powerHurtTab;//< 功率临界扣除血量百分比表

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public ShooterLimit[] shooterLimits;//< 大小单次发射机构的参数

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public HeatLimit[] heatLimits;//< 大小单次发射机构

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public ShooterFreqLimit[] freqLimits;//< 发射机构频率
    };

    
    /// <summary>
    /// None of the 22 bool fields has a MarshalAs, so each marshals as a 4-byte value by default
    /// and together they take 88 bytes, not 22. Each count byte such as rfidNum or strikeNum sits
    /// in front of its flags, but nothing in the struct ties a count to the number of flags that
    /// are meaningful.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RobotSyncData
    {
        public ushort userid;
        #region 机器人基础属性
        public ushort curhp;
        public float voltage;
        public float current;
        public byte rssi;
        #endregion
        #region gameLimits
        /**************Game Limit**************/
        public float curPower;
        public float cachePower;

        public float curSmallSpeed;
        public float curSmallFreq;
        public float curSmallHeatEnergy;
        public float curSmallHeatEnergyCoolRate;

        public float curBigSpeed;
        public float curBigFreq;
        public float curBigHeatEnergy;
        public float curBigHeatEnergyCoolRate;
        #endregion

        public float curExp;

        public int byAttackTotal;
        public byte murderId;

        #region module
        public bool wifiModule;
        public byte rfidNum;
        public bool rfid0;
        public bool rfid1;
        public byte bloodNum;
        public bool blood0;
        public bool blood1;
        public bool blood2;

        public byte shooterDetectNum;
        public bool shooterDetect0;
        public bool shooterDetect1;
        public bool shooterDetect2;

        public byte uwbNum;
        public bool uwb;

        public byte strikeNum;
        public bool strike0;
        public bool strike1;
        public bool strike2;
        public bool strike3;
        public bool strike4;
        public bool strike5;
        public bool strike6;
        public bool strike7;
        public bool strike8;
        public bool strike9;

        public byte cameraNum;
        public bool camera;

        public bool RebornRFID;
        #endregion
        #region GPS
        public float x;
        public float y;
        public float z;
        public float compass;
        public float coustomData1;
        public float coustomData2;
        public float coustomData3;

        #endregion

        public byte mask;
        /// <summary>
        /// Embeds eleven Int32 values (44 bytes) directly after mask. The outer Pack = 1 means no
        /// padding is placed before them.
        /// </summary>
        public hp_change_detail_val rtsDmgData;

        public BuffSlot buffSlot;
    }

    /// <summary>
    /// Holds exactly eight BuffItem entries inline, so its size is eight times the marshaled size
    /// of BuffItem.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BuffSlot
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public BuffItem[] buffArray;
    };
    /// <summary>
    /// A fixed 256-byte buffer with no length field. Shorter content still fills the whole array,
    /// and the receiver must find the end from the bytes themselves.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct JudgeMessage
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] message;
    };

    /// <summary>
    /// Three single bytes, so 3 bytes with no padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WarningNotify
    {
        public byte type;
        public byte team;
        public byte robotID;
    };

    /// <summary>
    /// 272 bytes: the int id, then byte fields of 64, 8, 64, 64 and 64 bytes, then score at offset
    /// 268. The text fields are raw bytes, so encoding and any terminator are left to whoever fills
    /// them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TeamNameAndLogo
    {
        public int team_id;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] team_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] team_draw;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] emblem;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] college_name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] college_logo;
        public int score;
    };
    /// <summary>
    /// Two round ints followed by exactly two TeamNameAndLogo entries: 8 + 2×272 = 552 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TeamNameAndLogos
    {
        public int totalRound;
        public int currentRound;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public TeamNameAndLogo[] teamsInfo;
    };
    /// <summary>
    /// A 64-byte opaque payload. TechStudentDataSyncToClient packs six of them for 384 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TechChanllengeStudentDataFromApp
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] data_arr;
    };
    /// <summary>
    /// The device-to-server payload is 64 bytes, while the server-to-device one below is only 32,
    /// so the two directions are not the same size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TechDeviceToServer_t
    { 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] userData;
    };
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TechSeverToDevice_t
    { 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] userData;
    };
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TechStudentDataSyncToClient
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public TechChanllengeStudentDataFromApp[] studentData;
    };
    /// <summary>
    /// 攻击预警
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WeaponFireNotify
    {
        public byte robotid;
        public byte bullet_type;
        /// <summary>
        /// Because robotid and bullet_type are not padded, speed starts at offset 2 and angle at 6,
        /// for 10 bytes in total.
        /// </summary>
        public float speed;
        public float angle;
    };
    /// <summary>
    /// The seven bools marshal as 4 bytes each, so the struct is 4 + 12 + 4 + 16 = 36 bytes. That
    /// is also the element stride of FirstSync.robotstatus.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RobotStatusNotify
    {
        public int robotUserId;
        public bool connState;
        public bool joinState;
        public bool survivalState;
        public int deathSubState;
        public bool wifiWeak;
        public bool moduleOnline;
        public bool batteryLow;
        public bool idConflict;
    };
    /// <summary>
    /// Packing puts cpuID at offset 5, straight after the three single bytes, and the whole struct
    /// is 71 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RobotBaseDataSync
    {
        public ushort userid;
        public byte id;
        public byte type;
        public byte level;
        public uint cpuID;
        public int fixHp;
        public float fixPower;
        public float fixSmallSpeed;
        public float fixSmallFreq;
        public float fixSmallHeatEnergy;
        public float fixSmallHeatEnergyCoolRate;
        public float fixBigSpeed;
        public float fixBigFreq;
        public float fixBigHeatEnergy;
        public float fixBigHeatEnergyCoolRate;
        public float expOffer;
        public float curExpAddRate;
        public ushort curRebornCD;
        public float fixExpUpgradeNeed;
        public float fixExpAddRate;
        public int fixRebornCD;
    };
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RobotConnectStatusSync
    {
        /// <summary>
        /// Three ints, 12 bytes. No enum in this file limits the values of physicalStatus or
        /// logicStatus.
        /// </summary>
        public int robotID;
        public int physicalStatus;
        public int logicStatus;
    };
    /// <summary>
    /// The two bools marshal as 4 bytes each, so x starts at offset 8 and the struct is 20 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RobotMapData
    {
        public bool joinstate;
        public bool isAlive;
        public float x;
        public float y;
        public float yaw;
    };
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GameModeSync
    {
        public int GameMode;
    };
    /// <summary>
    /// Three bytes come first, so the three ushorts start at the odd offset 3 and each entry is 9
    /// bytes. FirePointStatusSyncData holds exactly two entries, 18 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FirePointStatus
    {
        public byte status;
        public byte online;
        public byte curRobot;
        public ushort currentHp;
        public ushort totalHp;
        public ushort errorCode;
    };
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FirePointStatusSyncData
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public FirePointStatus[] firePointStatus;
    };
    /// <summary>
    /// Two MagazineStatus entries of 10 bytes each, 20 bytes. MagazineStatus is declared further
    /// down, which C# allows.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MagazineStatusSyncData
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public MagazineStatus[] magazineStatus;
    };
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ClientStatusSync
    {
        public int clientID;
        public int status;
    };
    /// <summary>
    /// The int plus the default 4-byte bool marshal to 8 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CurrentProgress
    {
        public int curProgress;
        public bool isPaused;
    };
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RobotFirstData
    {
        public ushort userid;
    };
    /// <summary>
    /// teamName uses ByValTStr with the default Ansi charset of StructLayout, so it takes 32 bytes
    /// inline. Longer names are cut to 31 characters plus a terminating null. The struct is 56
    /// bytes in total.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ICRAResultSync
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public String teamName;
        public int round;
        public int blueTeamDamage;
        public int gameLeftTime;
        public int redTeamDamage;
        public int attendRobotNumber;
        public float score;
    };
    #endregion

    /// <summary>
    /// NOMAL is zero and every other member is a single bit, so faults can be combined with OR. For
    /// example, MOTOR_BLOCK | EMP = 0x06, and all five bits together give 0x1F, which fits in one
    /// byte.
    /// </summary>
    public enum MAGZINESTATUS {
        MANAZINE_NOMAL = 0,
        MANAZINE_SPEED_BLOCK = 0x01,
        MANAZINE_MOTOR_BLOCK = 0x02,
        MANAZINE_EMP = 0x04,
        MANAZINE_MOTOR_ERROR = 0x08,
        MANAZINE_SPEED_ERROR = 0x10,
    };

    /// <summary>
    /// 10 bytes: status and online, then four ushorts from offset 2.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MagazineStatus
    {
        public byte status;
        public byte online;
        public ushort curBullet;
        public ushort TotalBullet;
        public ushort priErrorCode;
        public ushort subErrorCode;
    };

    /// <summary>
    /// 31 bytes: lightEffectMask at offset 9, the two 2-entry float arrays at 13 and 21, and
    /// guardstatus at 29. Each array must hold exactly two floats.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct robot_data_sync
    {
        public int curhp;
        public int maxhp;
        public byte level;
        public uint lightEffectMask;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] shooter_heat;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] shooterHeatThres;
        public ushort guardstatus;
    };

    /// <summary>
    /// Each member is a distinct bit from 1 to 128, so effects combine with OR, for example
    /// DEFENCE_BUFF | ROBOT_DEAD = 1 + 16 = 17. The enum has no [Flags] attribute, so calling
    /// ToString on such a combination prints 17 rather than the names.
    /// </summary>
    public enum lightEffect_t
    {
	    LIGHTEFFECT_DEFENCE_BUFF      = 1<<0, 
	    LIGHTEFFECT_ATTACK_BUFF1 	  = 1<<1,
	    LIGHTEFFECT_ATTACK_BUFF2 	  = 1<<2,
	    LIGHTEFFECT_BEGAIN_BUFF 	  = 1<<3, 
	    LIGHTEFFECT_ROBOT_DEAD		  = 1<<4,
	    LIGHTEFFECT_ROBOT_PUNISH_DEAD = 1<<5,
	    LIGHTEFFECT_ROBOT_REGAINNING  = 1<<6, 
	    LIGHTEFFECT_GOD_MODE		  = 1<<7
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct tMagazineUpStatus {
        public ushort priManazineStatus;
        public ushort subManazineStatus;
    };
    
    /// <summary>
    /// passtime sits at offset 2 right after the ushort, for 6 bytes in total.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct tTimeCounterLinkData {
        public ushort gameProgress;
        public float passtime;
    };

    /// <summary>
    /// The four floats take 16 bytes and the four bytes bring it to 20.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct gps_data_t
    {
        public float x;
        public float y;
        public float z;
        public float compass;
        public byte anchor_mask; // GPS锚点有效位
        public byte wifi_en;
        public byte rsv0;
        public byte rsv1;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct module_propert_t
    {
        public byte type;
        public byte id;
    };

    /// <summary>
    /// hp, the three floats and rssi take offsets 0 to 14, so hwID begins at the unaligned offset
    /// 15. status and the 20-byte gps then follow inline.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct robot_status_t
    {   
        public ushort hp;       //机器人当前血量
        public float voltage;   //供电组件电压(电池组的输出电压)[0, 40.00V]
        public float current;   //供电组件总电流[-5.000A, 100.00A]，正数为放电,负数为充电
        public float chassisPower; //底盘功率[0, 500.0W]
        public byte rssi;       //信号强度[0, 100]
        public uint hwID;       //硬件uuid
        public system_status_t status;
        public gps_data_t gps;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct pkg_robot_status_t
    {
        /// <summary>
        /// The only field, so this wrapper has exactly the layout and size of robot_status_t.
        /// </summary>
        public robot_status_t status;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct tMagazineUpLinkData {
        public ushort bullets;
        public byte status;//发射机构状态,本数据为冗余,配合对应的状态协议进行解析
        public byte resvered1;
    };

    /// <summary>
    /// The down-link data comes first, then the 4-byte up-link data and two ushort totals, each
    /// capped at 65535.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct magazine_t {
        public tMagazineDownLinkData down_data;
        public tMagazineUpLinkData up_data;
        public ushort total_bullets;
        public ushort real_total_bullets;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct tRobotOnAttackRuneRFID {
        public byte AttackBuffID;
    };


    /// <summary>
    /// 14 bytes: two uints, then three ushorts. TotalHurt therefore cannot exceed 65535.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TeamInfo
    {
        public uint TotalHP; // 队伍总血量
        public uint CurrentHP; // 当前血量
        public ushort Warning1Count; // 敌方攻击预警次数
        public ushort Warning2Count; // 我方被攻击预警次数
        public ushort TotalHurt; // 总输出伤害
    };

    //压杆检录时,服务器送出,下级同步状态翻转对发送以下数据---ack之后 将该指令发送给下级,执行握手

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HeartBeat
    {
        /// <summary>
        /// A single reserved byte, so the heartbeat payload is one byte long.
        /// </summary>
        public byte reserved;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct chat_message
    {
        /// <summary>
        /// The same fixed 256-byte shape as JudgeMessage, with no length field.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] messages;
    };

    /// <summary>
    /// Two bytes, type then id, the same layout as module_propert_t.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct robot_property_t
    {
        public byte type;
        public byte id;
    };

    /// <summary>
    /// color, then MoudleNum, then HealthCalc (10 bytes) and GameLimit (183 bytes), all stored
    /// inline with no padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RobotInitCfgTab
    {
        public byte color;
        public MoudleNum moudleNum;
        public HealthCalc healthCalc;
        public GameLimit gameLimit;
    };

    /// <summary>
    /// Without a StructLayout attribute this uses default sequential layout with natural alignment.
    /// All ten fields are 4 bytes, so no padding appears and the struct is 40 bytes.
    /// </summary>
    public struct RobotStatusData
    {
        public Int32 gameID;
        public float gametime;
        public Int32 userId;
        public float x;
        public float y;
        public float z;
        public float yaw;
        public float power;
        public float small_shooter_heat;
        public float big_shooter_heat;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct  RobotDataInfo
    {
        public Int32 RobotID;
        public Int32 RobotType;
        public Int32 CurHP;
        public Int32 MaxHP;
        public bool isConnected;
        public Int32 deadReason;
        public Int32 behitedVal;
    };

    /// <summary>
    /// No layout attribute, but eleven Int32 fields give 44 bytes with no padding. all is an
    /// independent field: nothing here computes it from the other ten.
    /// </summary>
    public struct hp_change_detail_val {
        public Int32 byattack;
        public Int32 byoverspeed; //超速
        public Int32 byoverfreq; //超热
        public Int32 byoverpower; //超功率
        public Int32 byoverheat;  //超枪口热量
        public Int32 bymoduleoffline; //模块离线
        public Int32 bypunish; //罚分
        public Int32 bykill; //被处决
        public Int32 bycrash; //撞击掉血
        public Int32 bywifioffline; //wifi-miss
        public Int32 all; //总血量
    };

    /// <summary>
    /// Ten floats, 40 bytes. It has the same per-cause fields as hp_change_detail_val but no all
    /// entry.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct hp_change_detail_pct {
        public float byattack;
        public float byoverspeed; //超速
        public float byoverfreq; //超热
        public float byoverpower; //超功率
        public float byoverheat;  //超枪口热量
        public float bymoduleoffline; //模块离线
        public float bypunish; //罚分
        public float bykill; //被处决
        public float bycrash; //撞击掉血
        public float bywifioffline; //wifi-miss
    };

    /// <summary>
    /// One byte each, for this struct and ShootTestStart.
    /// </summary>
    public struct ShootTestSeq {
        public byte seq;
    };

    public struct ShootTestStart {
        public byte flag;
    };

    /// <summary>
    /// The two ints, the five 4-byte bools, the int and the float take 36 bytes. The embedded
    /// ServerLogicState adds 8 more (two 4-byte bools), for 44 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ServerUIState {
        public Int32 robotUsrid;
        public Int32 uiRobotBkImgState;
        public bool uiTopbarState;
        public bool uiTriCricState;
        public bool uiBloodState;
        public bool uiBuffGridState;

        public bool uiSelfCheckLayerState;
        public Int32 uiExceptionBoxState;//0 disable, 
        public float uiExceptionTime;// 设置为正整数将显示该消息，设置为小于0的数字将关闭消息显示                           
        public ServerLogicState m_logicState;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ServerLogicState {
        public bool m_idConflict;
        public bool m_connectionState;
    };

    /// <summary>
    /// No layout attribute, but three byte fields leave no room for padding, so it is 3 bytes.
    /// </summary>
    public struct baseShellControl {
        public byte base_shell_control;
        public byte reserved0;
        public byte reserved2;
    };

    /// <summary>
    /// Holds red and blue copies of the TeamNameAndLogo fields as ordinary strings of any length.
    /// Moving them into TeamNameAndLogo means encoding each one into its fixed 64- or 8-byte array.
    /// </summary>
    public struct GameInfoData
    
    {
        public Int32 game_id; //比赛id
        public Int32 webID;//网络通讯ID 
        public string startTime;
        public Int32 stage;
        public Int32 round;
        public Int32 red_team_id;
        public string red_team_name;
        public string red_team_draw;
        public string red_emblem;
        public string red_college_name;
        public string red_college_logo;
        public Int32 red_score;
        public Int32 blue_team_id;
        public string blue_team_name;
        public string blue_team_draw;
        public string blue_emblem;
        public string blue_college_name;
        public string blue_college_logo;
        public Int32 blue_score;
        public Int32 winner_team;
        public string win_reason;
        public Int32 game_duration;
    };

    /// <summary>
    /// Values 0, 1 and 2 choose between adding one buff, removing one and removing all.
    /// </summary>
    public enum OrderServerType
    { 
        AddBuff = 0,
        RemoveBuff = 1,
        RemoveAllBuff = 2
    };
}
