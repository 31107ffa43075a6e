/*
 * Declares native entry points: two exports of a scheduler library that take no arguments and
 * return an int status, window lookup and message sending from user32, and the shell
 * change-notification call.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace ConsolePlugin
{
    internal class NativeMethods
    {
        [DllImport("FSScheduler.dll", CharSet = CharSet.Unicode)]
        public static extern int FSSchedulerShredUpdateTask();

        [DllImport("FSScheduler.dll", CharSet = CharSet.Unicode)]
        public static extern int FSSchedulerBleachUpdateTask();

        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        public static extern System.IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Two SendMessage overloads share one export; this one passes a StringBuilder buffer as
        /// lParam, the other plain integers and a pointer.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern System.IntPtr SendMessage(System.IntPtr hWnd, uint Msg, System.IntPtr wParam, System.Text.StringBuilder lParam);

        [DllImport("user32.dll")]
        public static extern uint SendMessage(System.IntPtr hWnd, uint Msg, uint wParam, System.IntPtr lParam);

        [DllImport("Shell32.dll")]
        public static extern int SHChangeNotify(int eventId, int flags, System.IntPtr item1, System.IntPtr item2);
    }
}
