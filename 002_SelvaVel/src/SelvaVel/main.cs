/*
 * Entry point for the server. It first ensures that only one instance runs, then sets up crash
 * reporting and code-page encodings, and creates and starts all services. It then installs a
 * shutdown hook: the console close event on Windows, SIGINT and SIGTERM elsewhere. Afterwards the
 * main thread only sleeps, since the service threads do the work. CloseServer posts a quit event
 * to every registered service and blocks until each one's thread has stopped.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace SelvaVel
{
    public class SingleProcess
    {
        private Mutex m_mutex;
        public SingleProcess()
        {
            bool retValue;
            // The mutex is requested as initially owned. retValue is false when another process
            // already holds the named mutex, in which case this process kills itself.
            m_mutex = new Mutex(true, "SelvaVel", out retValue);
            if (!retValue)
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// The static instance is built the first time SingleProcess is touched, so Main reads it
        /// first to run the check before anything else starts.
        /// </summary>
        public static SingleProcess singleProcess = new SingleProcess();
    }

    class Program
    {
        private delegate bool ConsoleCtrlDelegate(int dwCtrlType);
        private const int CTRL_CLOSE_EVENT = 2;
        /// <summary>
        /// The delegate is kept in a static field so it is not collected while native code still
        /// holds a pointer to it.
        /// </summary>
        private static ConsoleCtrlDelegate m_ctrlHandler;
        /// <summary>
        /// The registrations are kept alive, because disposing a PosixSignalRegistration
        /// unregisters its handler.
        /// </summary>
        private static PosixSignalRegistration[] m_signalHandlers;

        [DllImport("kernel32.dll")]
        private static extern bool SetConsoleCtrlHandler(ConsoleCtrlDelegate HandlerRoutine, bool Add);

        static void Main(string[] args)
        {
            var process = SingleProcess.singleProcess;

            CrashReportManager.InitCrashReport();
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            ServiceManager svcManager = ServiceManager.Instance;
            svcManager.Init();
            svcManager.Run();
            if (OperatingSystem.IsWindows())
            {
                m_ctrlHandler = new ConsoleCtrlDelegate(HandlerRoutine);
                SetConsoleCtrlHandler(m_ctrlHandler, true);
            }
            else
            {
                // Ctrl+C and SIGTERM close the server as the console's close event does on Windows.
                Action<PosixSignalContext> onSignal = ctx =>
                {
                    // Cancelling stops the runtime's default termination, so CloseServer can wait
                    // for the threads before the process exits explicitly.
                    ctx.Cancel = true;
                    CloseServer();
                    Environment.Exit(0);
                };
                m_signalHandlers = new[] { PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal),
                    PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal) };
            }

            // The service threads are background threads and would not keep the process alive, so
            // Main must never return.
            while (true)
            {
                Thread.Sleep(1000);
            }
        }

        public static bool HandlerRoutine(int CtrlType)
        {
            switch (CtrlType)
            {
                case CTRL_CLOSE_EVENT:
                    CloseServer();
                    break;
            }
            // Returns true for every control type, which tells Windows that the event was handled.
            return true;
        }

        public static void CloseServer()
        {
            BaseService[] arrsvc = ServiceManager.Instance.m_svcArr;
            for (int i = 0; i < arrsvc.Length; ++i)
            {
                if (arrsvc[i] != null)
                {
                    // The slot index is passed as the target service id, matching the ids that
                    // AddService assigned.
                    ServiceManager.Instance.m_svcArr[i].PostEvent(i, new QuitThreadEvent());
                }
            }
            System.Console.WriteLine("正在等待各线程关闭...");
            // Polls every 10 ms with no timeout until every service thread reports Stopped.
            while (true)
            {
                bool canExit = true;
                for (int i = 0; i < arrsvc.Length; ++i)
                {
                    if (arrsvc[i] != null)
                    {
                        if (arrsvc[i].m_thread.ThreadState != ThreadState.Stopped)
                        {
                            canExit = false;
                            break;
                        }
                    }
                }
                if (canExit)
                {
                    System.Console.WriteLine("服务器退出");
                    return;
                }
                else
                {
                    Thread.Sleep(10);
                }
            }
        }
    }
}
