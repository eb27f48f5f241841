/*
 * Defines the integer ids used as keys in MessageLoop. They fall in separate ranges: 0x00–0x12 for
 * network commands, 300–317 for commands between the UI main thread and the network thread,
 * 501–504 for UI updates, and 0x2000 for user-defined messages. Because the ranges do not overlap,
 * ids from different groups never share a handler entry.
 */
using UnityEngine;

// 网络线程--->主线程  消息类型 
public class MsgID {

    public const int NET_CMD_CLIENT_LOGIN = 0x00;
    public const int NET_CMD_CHAT_MSG = 0x01;
    public const int NET_CMD_ROBOT_STATUS = 0x02;
    public const int NET_CMD_ROBOT_EVENT = 0x03;
    public const int NET_CMD_GAME_STATUS = 0x04;
    public const int NET_CMD_SERVER_CTRL = 0x05;
    public const int NET_CMD_ENVIRONMENT_STATUS = 0x06;
    public const int NET_CMD_CLIENT_CTRL = 0x07;
    public const int NET_CMD_SERVER_WARNING = 0x08;
    public const int NET_CMD_TEAM_INFO = 0x09;
    public const int NET_CMD_CLIENT_CFG = 0x0a;
    public const int NET_CMD_CLIENT_HEARTBEAT = 0x0b;
    public const int NET_CMD_OPERATOR_LOGIN = 0x0c;
    public const int NET_CMD_OPERATOR_CFG = 0x0d;
    public const int NET_CMD_HPCHANGE_INFO = 0x0e;
    public const int NET_CMD_BUFF_INFO = 0x0f;
    public const int NET_CMD_FIRSTBLOOD = 0x10;
    public const int NET_CMD_SERVER_RESET = 0x11;
    public const int NET_CMD_ROBOT_DEATH = 0x12;

    /// <summary>
    /// Starts the thread-command range at 300, above the highest network id 0x12.
    /// </summary>
    public const int CMD_USER = 300;                //UI主线程--->UDP子线程  消息（待定，用于查询机甲进程）
    public const int CMD_QUIT_THREAD = 301;          //给子线程发送结束线程 命令
    public const int CMD_START_CONNECT = 302;       //UI主线程--->UDP子线程  
    public const int CMD_SEND_PROTO = 303;           //UI主线程--->UDP子线程  
    public const int CMD_RECEIVE_PROTO = 304;        //UDP子线程--->UI主线程  收到UDP子线程消息后，发送此消息给主UI线程，通知界面更新
    public const int CMD_CLOSE_CONNECT = 305;           //UI主线程--->UDP子线程  
    public const int CMD_CONNECT_SUCCESS = 306;      //UDP子线程--->UI主线程
    public const int CMD_DISCONNECT_SUCCESS = 307;      //UDP子线程--->UI主线程
    public const int CMD_START_LISTEN_UDP = 308;        // UI主线程--->UDP子线程
    public const int CMD_STOP_LISTEN_UDP = 309;        // UI主线程--->UDP子线程
    public const int CMD_OPEN_SERIAL_PORT = 310;        // UI主线程--->UDP子线程
    public const int CMD_CLOSE_SERIAL_PORT = 311;        // UI主线程--->UDP子线程
    public const int CMD_SEND_PORT_PROTO = 312;            // UI主线程--->UDP子线程
    public const int CMD_SEND_INPUT_STATUS = 313;			// UI主线程--->UDP子线程
    public const int CMD_LOGIN = 314;
    public const int CMD_RESET_ALL = 315;//重置游戏
    public const int CMD_VIDEO_RECORD = 316;
    public const int CMD_NETTHREADCONNECT_RESULT = 317;


    /// <summary>
    /// UI ids start at 501, clear of the 300-series thread commands.
    /// </summary>
    public const int UI_UPDATE_PORT_STATUS = 501;       // UI主线程调用，用于更新port状态
    public const int UI_SHOW_MESSAGE = 502;           //用于在界面显示数据包 调用
    public const int UI_LOGIN_STATUS = 503;
    public const int UI_BASEHP_100_STATUS = 504;

    // Names some callers use for the ids above.
    public const int Quit = CMD_QUIT_THREAD;
    /// <summary>
    /// Each alias equals the constant it names, so Quit is 301 like CMD_QUIT_THREAD and Run stops
    /// on either. Registering under an alias and under the long name chains onto one handler entry.
    /// </summary>
    public const int StartUDPListen = CMD_START_LISTEN_UDP;
    public const int StopUDPListen = CMD_STOP_LISTEN_UDP;
    public const int OpenPort = CMD_OPEN_SERIAL_PORT;
    public const int ClosePort = CMD_CLOSE_SERIAL_PORT;
    public const int SendProto = CMD_SEND_PORT_PROTO;
    public const int SendInputStatus = CMD_SEND_INPUT_STATUS;
    public const int PortStatus = UI_UPDATE_PORT_STATUS;
    public const int LoginStatus = UI_LOGIN_STATUS;

    // user defined message begin
    public const int CONTROL_PC_ROBOT = 0x2000;
}
