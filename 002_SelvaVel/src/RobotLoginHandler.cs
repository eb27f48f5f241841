/*
 * Runs robot login in two steps. A request adds a locked session keyed by the robot's address and
 * asks the Game service to initialise the robot. A later completion event sends a success ack and
 * unlocks the session. If the session cannot be added, a failure ack goes out and the Game service
 * is told to free the robot's id.
 */
using System.Net;
using System.Net.Sockets;

using DotNetty.Buffers;
using DotNetty.Transport.Channels;
using DotNetty.Transport.Channels.Sockets;

public class RobotLoginHandler : GateServiceObject
{
	private GateManager m_gate;
	public RobotLoginHandler()
	{
		m_gate = GateManager.Instance;
	}


	public override void Start()
	{
		AddEvent(EventDef.RobotLoginReq, OnRobotLoginReq);
		AddEvent(EventDef.RobotLoginComplete, OnRobotLoginComplete);
		AddEvent(EventDef.RemoveRobotSession, OnRemoveRobotSession);
      }

	void OnRobotLoginReq(RobotLoginReqEvent ev)
	{
		IPEndPoint newEndPoint = (IPEndPoint)ev.endPoint;
		// This changes the IPEndPoint object held by the event in place, and the session stores it
		// with port 60000.
		newEndPoint.Port = 60000;   // robots's port send to server port.
		if(m_gate.m_session.AddLockedSession(ev.userid, newEndPoint, null))
		{
			RobotLoginInitEvent robotEvent = new RobotLoginInitEvent(ev.userid);
			robotEvent.type = ev.robotType;
			PostEvent(ServiceID.Game, robotEvent);
		}
		else
		{
			RobotLoginAck ack = new RobotLoginAck();
			ack.result = 1;
			SendProtoEvent sendEv = new SendProtoEvent(ProtoDef.RobotLoginAck, ev.userid);
			sendEv.proto = ack;
			// The forced send is used because the normal send skips locked sessions.
			m_gate.SendRobotUdp_Force(ev.userid, ProtoV3Encoder.Encode(sendEv));

			// 登录流程结束，登录失败，需要释放cpuID对应的robotID
			RobotLoginFailEvent failEvent = new RobotLoginFailEvent(ev.userid);
			failEvent.robotID = ev.userid;
			// The robot's identifier is passed along so the Game service can release the id paired
			// with it.
			failEvent.cpuID = ev.robotIdentifier;
			PostEvent(ServiceID.Game, failEvent);

			Shell.LogError("robot login failed userid : {0}", ev.userid);
		}
	}

	void OnRobotLoginComplete(RobotLoginCompleteEvent ev)
	{
		RobotLoginAck ack = new RobotLoginAck();
		ack.result = 0;
		SendProtoEvent sendEv = new SendProtoEvent(ProtoDef.RobotLoginAck, ev.userid);
		sendEv.proto = ack;
		// The ack is sent before the unlock, so the forced send is needed to reach the
		// still-locked session.
		m_gate.SendRobotUdp_Force(ev.userid, ProtoV3Encoder.Encode(sendEv));

		m_gate.m_session.UnlockSession(ev.userid);
    }

	void OnRemoveRobotSession(RemoveRobotSessionEvent ev)
	{
        m_gate.m_session.RemoveSession(ev.userid);
    }
}
