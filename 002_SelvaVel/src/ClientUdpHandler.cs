/*
 * Decodes each datagram from the shared client UDP channel and forwards it as an event to the
 * service that GateManager's event map names for it. A login request is rewrapped as a
 * ClientLoginReqEvent that carries this channel and the sender's address. Every other message is
 * posted under its own id. The datagram is released after each read, whether or not it decoded.
 */
using System;
using DotNetty.Buffers;
using DotNetty.Transport.Channels;
using DotNetty.Transport.Channels.Sockets;
using DotNetty.Common.Utilities;
using DotNetty.Transport.Bootstrapping;

public class ClientUdpHandler : ChannelHandlerAdapter
{
	GateManager gate = null;
    public override void ChannelRegistered(IChannelHandlerContext context)
	{
		// ChannelRead uses this field, so the channel must be registered before any datagram is
		// read.
		gate = GateManager.Instance;
	}

	public override void ChannelRead(IChannelHandlerContext context, object message)
	{
		DatagramPacket packet = message as DatagramPacket;
		RecvProtoEvent ev = ProtoClientDecoder.Decode(packet.Content);
		if (ev != null)
		{
			if(ev.id == ProtoDef.LoginClientReq)
			{
				ClientLoginReqEvent clientLoginReq = new ClientLoginReqEvent(ev.userid);
                clientLoginReq.channel = context.Channel;
                // A non-null endPoint tells ClientLoginHandler to answer with a datagram and to
                // key the session by address.
                clientLoginReq.endPoint = packet.Sender;
				gate.PostEvent(gate.GetEventServiceID(EventDef.ClientLoginReq), clientLoginReq);
			}
			else
			{
				gate.PostEvent(gate.GetEventServiceID(ev.id), ev);
			}
        }
		// Runs on every path, including a failed decode, so each received packet's reference count
		// is released.
		ReferenceCountUtil.Release(message);
	}

	public override void ExceptionCaught(IChannelHandlerContext context, Exception exception)
	{
        Shell.LogError("{0}\n{1}", exception.Message, exception.StackTrace);
	}
}
