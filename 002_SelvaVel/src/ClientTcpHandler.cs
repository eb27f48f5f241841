/*
 * Takes bytes from client TCP connections in a DotNetty pipeline and decodes as many
 * client-protocol packets as the buffer holds. Each decoded packet is posted as an event to the
 * gate service that handles its id. Login requests are rewrapped with the connection's channel so
 * the session can be recorded. When a connection goes inactive, the session bound to it is
 * removed; when a connection raises an exception, it is logged and closed.
 */
using DotNetty.Buffers;
using DotNetty.Common.Utilities;
using DotNetty.Transport.Channels;
using System;

public class ClientTcpHandler : ChannelHandlerAdapter
{
    GateManager gate = null;

    public override void ChannelRegistered(IChannelHandlerContext context)
    {
        // The gate is cached at registration; ChannelRead and ChannelInactive use it, so they
        // depend on registration having happened first.
        gate = GateManager.Instance;
    }

    public override void ChannelRead(IChannelHandlerContext context, object message)
    {
        IByteBuffer buffer = message as IByteBuffer;

        RecvProtoEvent ev = null;
        // One read can carry several packets, so decoding repeats until the decoder reports that
        // no complete packet is left.
        do
        {
            ev = ProtoClientDecoder.Decode(buffer);
            if (ev != null)
            {
                if (ev.id == ProtoDef.LoginClientReq)
                {
                    //记录TcpChannel
                    ClientLoginReqEvent login = new ClientLoginReqEvent(ev.userid);
                    login.channel = context.Channel;
                    gate.PostEvent(gate.GetEventServiceID(EventDef.ClientLoginReq), login);
                }
                else
                {
                    gate.PostEvent(gate.GetEventServiceID(ev.id), ev);
                }
            }
        } while (ev != null);

        // The buffer is reference-counted and is not passed further down the pipeline, so this
        // handler releases it after decoding.
        ReferenceCountUtil.Release(message);
    }

    public override void ChannelInactive(IChannelHandlerContext context)
    {
        gate.m_session.RemoveSessionByTcpChannel(context.Channel);
        base.ChannelInactive(context);
    }

    public override void ExceptionCaught(IChannelHandlerContext context, Exception exception)
    {
        Shell.LogError("{0}\n{1}", exception.Message, exception.StackTrace);
        context.CloseAsync();
    }
}
