using System;
using System.IO;

/// <summary>
/// Writes an exception that ends the process to crash.log in the working folder.
/// </summary>
public static class CrashReportManager
{
    public static void InitCrashReport()
    {
        AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
        {
            File.AppendAllText("crash.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + e.ExceptionObject + Environment.NewLine);
        };
    }
}

/// <summary>
/// The log of the helper classes: a red line on the console and to the server log.
/// </summary>
public static class Log
{
    public static void Write(string tag, string message)
    {
        Shell.LogError("[{0}] {1}", tag, message);
    }
}
