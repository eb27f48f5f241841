/*
 * Relays technical-challenge traffic through a lazily created singleton. Start registers three
 * protocol handlers and caches the robot and data managers, so it must run before any message
 * arrives. A control request is serialized, padded to 32 bytes and forwarded to the device of the
 * robot it names. An emergency message kicks a robot, and a device upload stores its data under
 * the sender's user id.
 */
using System;

public class ChallengeManager : GameServiceObject
{
	private static ChallengeManager m_instance;

    public static ChallengeManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new ChallengeManager();
            }
            return m_instance;
        }
    }
    private RobotManager m_robotMgr;
    DataManager m_data;
    private ChallengeManager()
    {

    }

    public override void Start()
    {
        AddEvent(ProtoDef.TechRoboCtrlReq, OnTechRoboCtrlReq);
        AddEvent(ProtoDef.TechRoboEmer, OnTechRoboEmer);
        AddEvent(ProtoDef.TechRobotDeviceUploadReq, OnTechRoboDeviceUploadReq);

        m_robotMgr = RobotManager.Instance;
        m_data = DataManager.Instance;
    }
    private void OnTechRoboDeviceUploadReq(RecvProtoEvent ev)
    {
        int senderUserID = ev.userid;
        if (ev.proto == null)
            return;

        TechDeviceToServer_t devData = (TechDeviceToServer_t)ev.proto;
        // The sender's user id must already be a key in TechChanllengeStudentData, or the indexer
        // throws.
        m_data.TechChanllengeStudentData[senderUserID].data_arr = devData.userData;
    }

    private void OnTechRoboEmer(RecvProtoEvent ev)
    {
        if (ev.proto == null)
            return;

        TechRoboEmer req = ev.proto as TechRoboEmer;
        m_robotMgr.KickRobot(req.robot_id);
    }

    private void OnTechRoboCtrlReq(RecvProtoEvent ev)
    {
        if (ev.proto == null)
            return;

        TechRoboCtrlReq req = ev.proto as TechRoboCtrlReq;
        TechSeverToDevice_t res = new TechSeverToDevice_t();

        var userBytes = ProtoManager.StructToBytes(req);
        // The serialized request must be at most 32 bytes, or Array.Copy throws; a shorter one
        // leaves trailing zero bytes.
        var dataBytes = new byte[32];
        System.Array.Copy(userBytes, dataBytes, userBytes.Length);

        res.userData = dataBytes;

        byte robotid = req.robots_id;
        // The device user id is built from the red colour value and the robot id carried in the
        // request.
        int userid = UserIDConvertor.GetRobotUserID((int)RobotColor.Red, robotid);
        PostProto(ProtoDef.TechRobotDeviceCtrlAck, res, userid);
    }
}
