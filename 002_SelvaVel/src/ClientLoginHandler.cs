using System.Threading;
using System.Threading.Tasks;

public class ClientLoginHandler : GateServiceObject
{
	private GateManager m_gate;
	public ClientLoginHandler()
	{
		m_gate = GateManager.Instance;
	}

	public override void Start()
	{
		AddEvent(EventDef.ClientLoginReq, OnClientLoginReq);
	}

	void OnClientLoginReq(ClientLoginReqEvent ev)
	{
		bool lockResult = false;
		if(m_gate.m_session.AddLockedSession(ev.userid, null, ev.channel))
		{
			lockResult = true;
        }
		else
		{
			lockResult = false;
		}

        SendProtoEvent sendEv = new SendProtoEvent(ProtoDef.LoginClientAck, ev.userid);
        ClientLoginAck ack = new ClientLoginAck();
		if(lockResult)
			ack.result = 0;
		else
		 	ack.result = 1;
		sendEv.proto = ack;
		ev.channel.WriteAndFlushAsync(ProtoClientEncoder.Encode(sendEv));

		if(lockResult)
		{
			m_gate.m_session.UnlockSession(ev.userid);

			Shell.LogSuc("client_login  userid : " + ev.userid);

			// Start Client Login Init
			ClientLoginInitEvent cliEvent = new ClientLoginInitEvent(ev.userid);
			PostEvent(2, cliEvent);
		}
		else
		{
			Task taskCutChannel = new Task(() => {
				Thread.Sleep(300);
				ev.channel.CloseAsync();
			});
			taskCutChannel.Start();
        }
	}
}
