/// <summary>
/// Acts on one robot through the RobotData it takes from that robot at construction. Kill sets
/// curhp to 0 before running the robot's death handling with the server-kill state. Reset restores
/// curhp to fixHp. PowerUp, PowerOff and LightBlink each build a control command from an operation
/// code and a data byte and post it as RobotControlAck to the robot's user id. LightBlink sends the
/// power-on code with an LED pattern as its data.
/// </summary>
public class ControlModule : GameServiceObject
{
    public DataManager m_data;
    public RobotData m_rdata;
    private Robot m_robot;

    public ControlModule(Robot robot)
    {
        m_robot = robot;
        m_rdata = robot.m_rdata;
    }

    /// <summary>
    /// 杀死机器人
    /// </summary>
    public void Kill()
    {
        m_rdata.curhp = 0;
        m_robot.Proc_OnDeath((int)UtilityDefine.DeathState.serverKill);
    }

    /// <summary>
    /// 机器人重置
    /// </summary>
    public void Reset()
    {
        m_rdata.curhp = m_rdata.fixHp;
    }

    /// <summary>
    /// 通电
    /// </summary>
    public void PowerUp()
    {
        CONTROL_CMD_T req = new CONTROL_CMD_T();
        req.opt_code = (byte)UtilityDefine.ControlState.powerOn;
        req.data = (byte)UtilityDefine.ControlPower.full;
        PostProto(ProtoDef.RobotControlAck, req, m_rdata.userid);
    }

    /// <summary>
    /// 断电
    /// </summary>
    public void PowerOff()
    {
        CONTROL_CMD_T req = new CONTROL_CMD_T();
        req.opt_code = (byte)UtilityDefine.ControlState.powerOff;
        req.data = (byte)UtilityDefine.ControlCatchType.killBot;
        PostProto(ProtoDef.RobotControlAck, req, m_rdata.userid);
    }

    public void LightBlink()
    {
        CONTROL_CMD_T req = new CONTROL_CMD_T();
        req.opt_code = (byte)UtilityDefine.ControlState.powerOn;
        req.data = (byte)UtilityDefine.ControlLedStatus.LED_TINY_BLINK_REP;
        PostProto(ProtoDef.RobotControlAck, req, m_rdata.userid);
    }
}
