using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;

namespace SelvaVel.Tests;

/// <summary>
/// Starts the built server as the README does, in a fresh working folder holding a copy of its
/// Config, and listens on the server-log sink (UDP 127.0.0.1:62103) for its log lines.
/// </summary>
public sealed class ServerProcess : IDisposable
{
    [DllImport("libc", SetLastError = true)]
    private static extern int kill(int pid, int sig);

    public readonly string WorkDir;
    public readonly Process Process;
    private readonly bool m_ownDir;
    private readonly UdpClient m_logSink;
    private readonly List<(string text, int colour)> m_logs = new List<(string, int)>();
    private readonly StringBuilder m_stdout = new StringBuilder();

    /// <summary>
    /// prepare may change the copied Config (its folder is the argument) before the start; without
    /// logSink the port is left to a client that listens there.
    /// </summary>
    public ServerProcess(Action<string> prepare = null, bool logSink = true, string workDir = null)
    {
        m_ownDir = workDir == null;
        WorkDir = workDir ?? Path.Combine(Path.GetTempPath(), "selvavel-" + Guid.NewGuid().ToString("N"));
        if (!Directory.Exists(Path.Combine(WorkDir, "Config")))
            CopyDir(Path.Combine(AppContext.BaseDirectory, "Config"), Path.Combine(WorkDir, "Config"));
        prepare?.Invoke(Path.Combine(WorkDir, "Config", "Standard"));
        if (logSink)
        {
            m_logSink = new UdpClient(new IPEndPoint(IPAddress.Loopback, 62103));
            _ = Task.Run(ReadLogs);
        }

        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "SelvaVel.dll"))
        {
            WorkingDirectory = WorkDir,
            RedirectStandardOutput = true,
            RedirectStandardInput = true,
            UseShellExecute = false,
        };
        Process = Process.Start(info);
        Process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (m_stdout) m_stdout.AppendLine(e.Data); };
        Process.BeginOutputReadLine();
        var sw = Stopwatch.StartNew();
        while (!(Stdout.Contains("Networking Start") && Stdout.Contains("Initial Set Free")) && sw.ElapsedMilliseconds < 15000)
            Thread.Sleep(20);
        // The handlers tell the gate their message ids in the ticks after these lines.
        Thread.Sleep(300);
    }

    public static void CopyDir(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from))
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        foreach (string dir in Directory.GetDirectories(from))
            CopyDir(dir, Path.Combine(to, Path.GetFileName(dir)));
    }

    private async Task ReadLogs()
    {
        try
        {
            while (true)
            {
                UdpReceiveResult r = await m_logSink.ReceiveAsync();
                byte[] d = r.Buffer;
                // client frame: F1, receiver, sender, u16 protoid, u16 datalen; 152 = ServerLogNotify
                if (d.Length < 8 || d[0] != 0xF1 || BitConverter.ToUInt16(d, 3) != 152) continue;
                string text = Encoding.UTF8.GetString(d, 8, d.Length - 8).TrimEnd('\0');
                lock (m_logs) m_logs.Add((text, d[7]));
            }
        }
        catch (ObjectDisposedException) { }
        catch (SocketException) { }
    }

    /// <summary>Sets the time attribute of a stage element of ServerProgressConfig.xml.</summary>
    public static void StageTime(string config, string stage, int seconds)
    {
        string file = Path.Combine(config, "ServerProgressConfig.xml");
        var doc = new System.Xml.XmlDocument();
        doc.Load(file);
        ((System.Xml.XmlElement)doc.GetElementsByTagName(stage)[0]).SetAttribute("time", seconds.ToString());
        doc.Save(file);
    }

    public string Stdout
    {
        get { lock (m_stdout) return m_stdout.ToString(); }
    }

    /// <summary>Waits until a log line on the sink contains the text.</summary>
    public bool WaitLog(string text, int timeoutMs = 10000)
    {
        var sw = Stopwatch.StartNew();
        while (sw.ElapsedMilliseconds < timeoutMs)
        {
            lock (m_logs) if (m_logs.Any(l => l.text.Contains(text))) return true;
            Thread.Sleep(20);
        }
        return false;
    }

    /// <summary>The colour id of the first sink line that contains the text, or -1.</summary>
    public int LogColour(string text)
    {
        lock (m_logs) return m_logs.Where(l => l.text.Contains(text)).Select(l => l.colour).DefaultIfEmpty(-1).First();
    }

    /// <summary>SIGTERM, as a user's kill would; returns the exit code.</summary>
    public int Stop()
    {
        if (!Process.HasExited)
        {
            kill(Process.Id, 15);
            if (!Process.WaitForExit(10000)) Process.Kill(true);
        }
        Process.WaitForExit();
        return Process.ExitCode;
    }

    public void Dispose()
    {
        Stop();
        m_logSink?.Dispose();
        if (m_ownDir)
            try { Directory.Delete(WorkDir, true); } catch (IOException) { }
    }
}
