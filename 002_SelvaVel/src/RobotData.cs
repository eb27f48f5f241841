public class RobotData
{
    //后台参数信息
    public int userid;  //系统内分配给机器人的id
    /// <summary>
    /// id is unique within a match and lies in 0 to 8.
    /// </summary>
    public int id;//网络id，同一局比赛中不会重复,[0,9),初始化就会给
    public int type;//机器人类型,初始化就会给

    //data配置参数
    public int level;//机器人等级,机器人类型无关,数据都是共用的
    /// <summary>
    /// fixHp is the full-HP value and curhp the live value; the fix/cur pairs below follow the same
    /// split between configured and current.
    /// </summary>
    public int fixHp;//机器人满血配置数值
    public int curhp;//机器人当前血量

    public int hurtBullet; //枪弹伤害，每扣除一个1点HP，应该说每一发枪弹的伤害,由我们属下HP变化值来计算的是哪种伤害的比例
    public int hurtGolf;// 小炸弹伤害
    public int hurtCrash;// 碰撞掉血，比如相撞，比如掉落


    //电压传感器数据
    public float voltage;
    public float current;
    public byte rssi = 0;
    
    public uint cpuID = 0;
 
    //功率
    public float fixPower;  //固定功率
    public float curPower;  //当前功率

    public float cachePower;  //当前剩余缓存功率
    public float cachePowerThreshlod;  //缓存功率阈值

    public float fixSmallSpeed; //机械小枪射速
    public float curSmallSpeed; //当前小机械枪射速

    public float fixSmallFreq; //机械小枪射频
    public float curSmallFreq; //当前小机械枪射频

    public float fixSmallHeatEnergy;  //小机械枪由枪管产生的热能
    public float curSmallHeatEnergy;  

    public float fixSmallHeatEnergyCoolRate;//冷却效率
    public float curSmallHeatEnergyCoolRate;

    public float fixBigSpeed; //机械大枪射速
    public float curBigSpeed;//当前大枪炮弹枪射速

    public float fixBigFreq; //机械大枪射频
    public float curBigFreq; //当前大枪炮弹枪射频

    public float fixBigHeatEnergy;//机械大枪产生的热能,是一个定值，但在含有被动技能的机器人上会发生变化
    public float curBigHeatEnergy;

    public float fixBigHeatEnergyCoolRate;//冷却效率
    public float curBigHeatEnergyCoolRate;//当前大枪冷却效率

    //经验数据
    public float expOffer;//普通情况下，击败机器人能够获得的经验值
    public float fixExpUpgradeNeed;//机器人等级升级所需经验值
    public float curExp;//机器人当前经验值
    public float fixExpAddRate;//每1分钟强制回经验比率
    public float curExpAddRate;//当前经验每分钟增加速率

    //重生冷却时间
    public int fixRebornCD;//固定重生冷却时间
    /// <summary>
    /// curRebornCD counts down from fixRebornCD after death.
    /// </summary>
    public int curRebornCD;//当前的冷却时间,敌方杀死了他且过了这么久会重生,死后经过这么久可以自己重生

    //状态
    public byte surviveStatus = 0;//生存状态,0默认:为活着,1:等待复活,2,阵亡.自身可以切换到装弹,换弹头,调整
    /// <summary>
    /// joinStatus moves 0 to 3: not ready, ready, self-check done, game started.
    /// </summary>
    public byte joinStatus = 0; //准备状态:0默认:开局未准备,1:准备完毕完检测,2:自检完毕,3游戏已经开始   

    //各种模块数量
    public byte mainControlNum = 1;//amorNum/se/be主控板数量


    /// <summary>
    /// Holds fixed room for 10 armor plates, independent of amorNum. An amorNum above 10 would
    /// overrun it.
    /// </summary>
    public  bool[] amorOnline = new bool[10];
    public byte amorNum;//装甲数量
    public byte smallShooterNum;//小枪枪管数量
    public byte bigShooterNum;//大枪枪管数量
    public byte rfidNum; //rfid数量
    public byte cameraTxNum;//摄像头发射模块
    public byte cameraRxNum;//摄像头接收模块
    public byte uwbNum;//透传(UWB1) 数量

    //检机模块的状态
    public bool mainControlOnline;//主控检测
    public bool smallShooterOnline;//小枪枪管
    public bool bigShooterOnline;//大枪枪管
    public bool rfidOnline;//rfid状态
    public bool uwbOnline; //UWB1模块状态
    public bool wifiModule; //wifi模块状态

    

    //主控板
    //state0
    public bool rfid0;
    public bool rfid1;

    public bool blood0;
    public bool blood1;
    public bool blood2;
    public bool RebornRFID = true;//默认机器人重生时候需要经过加血点
    public bool shooterDetect0;
    public bool shooterDetect1;
    public bool shooterDetect2;
    public bool uwb;
    public bool camera;
    public int deadReason;//机器人死亡原因

    //小枪枪管
    //state0
    public bool strike0;
    public bool strike1;
    //state1
    public bool strike2;
    public bool strike3;
    public bool strike4;
    public bool strike5;
    public bool strike6;
    public bool strike7;
    public bool strike8;
    public bool strike9;


    //位置
    public float x;
    public float y;
    public float z;
    public float compass;

    /// <summary>
    /// Per the field note, bit 3 reports the UWB1 status.
    /// </summary>
    public byte anchor_mask;//  辅助定位模块是否正常。具体定义bit3=UWB1状态
    public byte wifi_en;//  Wifi模块使能成功

    //状态机
    public RobotStatusMachine m_robotStateMachine;//状态机
    public uint lightEffectMask = 0;
    public float customData1;
    public float customData2;
    public float customData3;

    public byte mask;
    public int bulletSum;//弹药总量
    public int golfSum;//炸弹总量
    public int byAttackTotal;//总共被击中的次数;
    /// <summary>
    /// murderId is a byte, matching the 0 to 8 network id range.
    /// </summary>
    public byte murderId;//最后一个击杀自己的机器人id

    //遥控器数据
    public RTSData rtsData;//与之相关的遥控器数据地址,传位置数据等
}
