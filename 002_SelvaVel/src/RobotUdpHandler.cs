/*
 * Decodes each datagram from the robot UDP channel with the V3 decoder and posts it to the service
 * mapped for its id. A login request becomes a RobotLoginReqEvent carrying the sender's address,
 * the robot type from the header and the identifier from the body. The packet is released after
 * every read.
 */
using System;
using DotNetty.Buffers;
using DotNetty.Transport.Channels;
using DotNetty.Transport.Channels.Sockets;
using DotNetty.Common.Utilities;
using DotNetty.Transport.Bootstrapping;

public class RobotUdpHandler : ChannelHandlerAdapter
{
	GateManager gate = null;

	public override void ChannelRegistered(IChannelHandlerContext context)
	{
		// This is set at registration and used by every later ChannelRead.
		gate = GateManager.Instance;
    }

	public override void ChannelRead(IChannelHandlerContext context, object message)
	{
		DatagramPacket packet = message as DatagramPacket;
		RecvProtoEvent ev = ProtoV3Decoder.Decode(packet.Content);
        if (ev != null)
		{
			if(ev.id == ProtoDef.RobotLoginReq)
			{
				RobotLoginReqEvent robotLoginReq = new RobotLoginReqEvent(ev.userid);

				ProtoV3Header header = ev.header as ProtoV3Header;
				RobotLoginReq login = ev.proto as RobotLoginReq;

                // RobotLoginHandler later forces this address's port to 60000 before storing the
                // session.
                robotLoginReq.endPoint = packet.Sender;
				robotLoginReq.robotType = header.robot.type;
				robotLoginReq.robotIdentifier = login.robotIdentifier;

                gate.PostEvent(gate.GetEventServiceID(EventDef.RobotLoginReq), robotLoginReq);
			}
			else
			{
				gate.PostEvent(gate.GetEventServiceID(ev.id), ev);
			}
        }
		// Releases the datagram on every path, decoded or not.
		ReferenceCountUtil.Release(message);
	}

	public override void ExceptionCaught(IChannelHandlerContext context, Exception exception)
	{
        Shell.LogError("{0}\n{1}", exception.Message, exception.StackTrace);
    }
}
