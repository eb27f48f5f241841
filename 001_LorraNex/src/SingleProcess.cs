/*
 * Blocks a second client instance. The static field builds an instance when the class is first
 * used, which claims a named system mutex. If that mutex already existed, it shows a Win32 message
 * box and ends the process.
 */
using System.Threading;
using System.Runtime.InteropServices;

    public class SingleProcess
    {
        Mutex m_mutex;


    [DllImport("kernel32")]
        public static  extern int ExitProcess(uint code);

    [DllImport("User32", CharSet = CharSet.Unicode)]
        public static extern int MessageBoxW(int hwnd, string text, string title, uint uType);
        
        public static SingleProcess singleProcess = new SingleProcess();
        public SingleProcess()
        {
            SingleFilter();
        }

        private void SingleFilter()
        {
            bool createNew = false;
            // Held in a field so the mutex stays referenced for the process lifetime.
            m_mutex = new Mutex(true, "PelsanoClient", out createNew);  //创建一个全局命名的互斥对象

            //检测当前创建的互斥对象是否创建成功，如创建成功则说明该程序没有运行 

            if (!createNew)
            {
                MessageBoxW(0, "Client Already Exist", "Warning", 0);
                ExitProcess(0);
            }
        }
}
