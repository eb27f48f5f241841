using System.Threading;
using System.Threading.Tasks;
using DotNetty.Transport.Channels.Sockets;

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

	/// <summary>
	/// The ack carries 0 if the session was added locked, 1 otherwise; unlocking waits until the
	/// ack is written.
	/// </summary>
	void OnClientLoginReq(ClientLoginReqEvent ev)
	{
		bool lockResult = false;
		// A client on the UDP channel, which every client shares, is kept by its address.
		if(m_gate.m_session.AddLockedSession(ev.userid, ev.endPoint, ev.endPoint == null ? ev.channel : null))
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
		// UDP replies need the sender's address because the channel is shared.
		if (ev.endPoint != null)
			ev.channel.WriteAndFlushAsync(new DatagramPacket(ProtoClientEncoder.Encode(sendEv), ev.endPoint));
		else
			ev.channel.WriteAndFlushAsync(ProtoClientEncoder.Encode(sendEv));

		if(lockResult)
		{
			m_gate.m_session.UnlockSession(ev.userid);

			Shell.LogSuc("client_login  userid : " + ev.userid);

			// Start Client Login Init
			ClientLoginInitEvent cliEvent = new ClientLoginInitEvent(ev.userid);
			PostEvent(ServiceID.Game, cliEvent);
		}
		else
		{
			// Only a TCP link is cut; the UDP channel stays for the other clients.
			Task taskCutChannel = new Task(() => {
				// Waiting 300 ms lets the failure ack go out before the link closes.
				Thread.Sleep(300);
				if (ev.endPoint == null)
					ev.channel.CloseAsync();
			});
			taskCutChannel.Start();
        }
	}
}
