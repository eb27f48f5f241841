/*
 * Plain data holders for a robot's module flags and overall status.
 */
using UnityEngine;

public class RobotModuleStatus
{
    /// <summary>
    /// Fixed capacities; DeviceItem reads these arrays by index, so its index must stay below 2, 3,
    /// 3 and 16 respectively.
    /// </summary>
    public bool[] rfid = new bool[2];
    public bool[] blood = new bool[3];
    public bool[] shooterDetect = new bool[3];
    public bool[] strike = new bool[16];

    /// <summary>
    /// DeviceItem reads single flags like this one, uwb and camera without an index.
    /// </summary>
    public bool wifiModule;

    public byte rfidNum;
    public byte bloodNum;
    public byte shooterDetectNum;
    public byte uwbNum;

    public bool uwb;

    public byte strikeNum;
    public byte cameraNum;

    public bool camera;
}

public class RobotStatus
{
    public bool connState;		//连接状态
    public bool joinState;      //加入状态
    public bool survivalState;	//生存状态，1为生存，0为死亡
    public int deathSubState;      //死亡状态
    public bool wifiWeak;		//连接信号，true为比较弱
    public bool moduleOnline;     //模块是否全部在线，true在线，false不在线
    public bool batteryLow;		//电池电量低，true为低电量
    public bool idConflict;       //ID冲突，true为有ID冲突
}
