using System.Diagnostics;
using System.Text;

namespace LorraNex.Tests;

/// <summary>
/// Runs the client's host example (001_LorraNex/example) as the README does, in a fresh working
/// folder, and acts on it through its typed lines.
/// </summary>
public sealed class ClientHost : IDisposable
{
    public readonly string WorkDir;
    public readonly Process Process;
    private readonly StringBuilder m_out = new StringBuilder();

    public ClientHost(Action<string> prepare = null, string args = "")
    {
        WorkDir = Path.Combine(Path.GetTempPath(), "lorranex-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(WorkDir);
        prepare?.Invoke(WorkDir);
        var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "LorraNexHost.dll") + "\" " + args)
        {
            WorkingDirectory = WorkDir,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        Process = Process.Start(info);
        Process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (m_out) m_out.AppendLine(e.Data); };
        Process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (m_out) m_out.AppendLine(e.Data); };
        Process.BeginOutputReadLine();
        Process.BeginErrorReadLine();
    }

    public string Output
    {
        get { lock (m_out) return m_out.ToString(); }
    }

    public void Do(string line)
    {
        Process.StandardInput.WriteLine(line);
        Process.StandardInput.Flush();
    }

    /// <summary>Waits until the output holds the text.</summary>
    public bool WaitFor(string text, int timeoutMs = 10000)
    {
        var sw = Stopwatch.StartNew();
        while (sw.ElapsedMilliseconds < timeoutMs)
        {
            if (Output.Contains(text)) return true;
            Thread.Sleep(20);
        }
        return false;
    }

    /// <summary>Asks for the screen until it satisfies the condition; returns the last one.</summary>
    public string ShowUntil(Func<string, bool> condition, int timeoutMs = 10000)
    {
        var sw = Stopwatch.StartNew();
        string screen;
        do
        {
            int start = Output.Length;
            Do("show");
            var wait = Stopwatch.StartNew();
            int begin, end = -1;
            // a screen starts at the first root object and ends at the blank line after it
            while (((begin = Output.IndexOf("GameManager" + Environment.NewLine, start, StringComparison.Ordinal)) < 0
                || (end = Output.IndexOf(Environment.NewLine + Environment.NewLine, begin, StringComparison.Ordinal)) < 0) && wait.ElapsedMilliseconds < 5000)
                Thread.Sleep(20);
            screen = begin < 0 ? "" : end < 0 ? Output.Substring(begin) : Output.Substring(begin, end - begin);
            if (condition(screen)) return screen;
            Thread.Sleep(100);
        } while (sw.ElapsedMilliseconds < timeoutMs);
        return screen;
    }

    /// <summary>Types "quit"; returns the exit code.</summary>
    public int Quit()
    {
        if (!Process.HasExited)
        {
            Do("quit");
            if (!Process.WaitForExit(10000)) Process.Kill(true);
        }
        Process.WaitForExit();
        return Process.ExitCode;
    }

    public void Dispose()
    {
        Quit();
        try { Directory.Delete(WorkDir, true); } catch (IOException) { }
    }
}
