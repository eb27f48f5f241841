/*
 * Declares RobotTcpHandler as a class with no members.
 */
using DotNetty.Buffers;
using DotNetty.Transport.Channels;
using DotNetty.Transport.Channels.Sockets;
using DotNetty.Common.Utilities;
using DotNetty.Transport.Bootstrapping;

public class RobotTcpHandler
{

}
