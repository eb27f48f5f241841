/*
 * Logging helpers. Every level writes a coloured line to the console. Except for
 * LogErrorOnConsole, every level also sends the same text as a ServerLogNotify packet through the
 * Gate service. The class also wraps native console allocation, which exists only on Windows, and
 * exposes GameService's frame time as deltaTime.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

public static class Shell
{
    /// <summary>
    /// This reads GameService's deltaTime, not GateService's.
    /// </summary>
    public static float deltaTime
    {
        get { return GameService.deltaTime; }
    }

    private enum MSG_COLOR
    {
        GRAY = 0,
        GREEN = 1,
        YELLOW = 2,
        RED = 3
    };

    [DllImport("kernel32.dll")]
    private static extern bool AllocConsole();

    [DllImport("kernel32.dll")]
    private static extern bool FreeConsole();

    public static void CreateConsole()
    {
        AllocConsole();
    }

    public static void ReleaseConsole()
    {
        FreeConsole();
    }

    public static void LogInfo(string format, params object[] args)
    {
        WriteMessage(MSG_COLOR.GRAY, format, args);
        PostMessage(MSG_COLOR.GRAY, format, args);
    }

    public static void LogSuc(string format, params object[] args)
    {
        WriteMessage(MSG_COLOR.GREEN, format, args);
        PostMessage(MSG_COLOR.GREEN, format, args);
    }

    public static void LogWarning(string format, params object[] args)
    {
        WriteMessage(MSG_COLOR.YELLOW, format, args);
        PostMessage(MSG_COLOR.YELLOW, format, args);
    }

    public static void LogError(string format, params object[] args)
    {
        WriteMessage(MSG_COLOR.RED, format, args);
        PostMessage(MSG_COLOR.RED, format, args);
    }

    /// <summary>
    /// Writes to the console only, with no packet posted to the Gate service.
    /// </summary>
    public static void LogErrorOnConsole(string format, params object[] args)
    {
        WriteMessage(MSG_COLOR.RED, format, args);
    }

    static void WriteMessage(MSG_COLOR color, string format, params object[] args)
    {
        switch (color)
        {
            case MSG_COLOR.GRAY:
                Console.ForegroundColor = ConsoleColor.Gray;
                break;
            case MSG_COLOR.GREEN:
                Console.ForegroundColor = ConsoleColor.Green;
                break;
            case MSG_COLOR.YELLOW:
                Console.ForegroundColor = ConsoleColor.Yellow;
                break;
            case MSG_COLOR.RED:
                Console.ForegroundColor = ConsoleColor.Red;
                break;
            default:
                Console.ForegroundColor = ConsoleColor.Gray;
                break;
        };
        Console.WriteLine(format, args);
        // The colour is reset to gray so that later console writes are not tinted.
        Console.ForegroundColor = ConsoleColor.Gray;
    }

    static void PostMessage(MSG_COLOR color, string format, params object[] args)
    {
        // The message is formatted again here, independently of the console write.
        string msg = string.Format(format, args);
        byte[] bmsg = Encoding.UTF8.GetBytes(msg);
        // Messages longer than 256 UTF-8 bytes are not forwarded at all, while shorter ones are
        // zero-padded to 256. A 100-character Chinese line, at 3 bytes per character, is 300 bytes
        // and reaches the console only.
        if (bmsg.Length > 256) return;
        byte[] arrmsg = new byte[256];
        Array.Copy(bmsg, 0, arrmsg, 0, bmsg.Length);
        ServerLogNotify proto = new ServerLogNotify();
        proto.log = arrmsg;
        // The wire colour ids differ from the enum: red is sent as 2 and yellow as 3, while the
        // enum has yellow 2 and red 3.
        switch(color)
        {
            case MSG_COLOR.GRAY:
                proto.colorID = 0;
                break;
            case MSG_COLOR.GREEN:
                proto.colorID = 1;
                break;
            case MSG_COLOR.RED:
                proto.colorID = 2;
                break;
            case MSG_COLOR.YELLOW:
                proto.colorID = 3;
                break;
        }
        SendProtoEvent ev = new SendProtoEvent(ProtoDef.ServerLogNotify, UserID.ServerLog);
        ev.proto = proto;
        // This needs ServiceManager's instance to exist with the Gate service registered; logging
        // earlier fails here.
        ServiceManager.GetService(ServiceID.Gate).PostProto(ev);
    }
}
