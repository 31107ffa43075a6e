/*
 * Sends commands to another program's window with Win32 messages, so this plugin can start
 * shredding or bleaching, show or hide a desktop icon, and install or remove a browser plugin.
 * Every public method goes through sendMessageToCoreShredder. That method finds the target window
 * by title and sends a pair of WM_SETTEXT messages: the first carries the command id in wParam
 * plus optional text, and the second marks the end of the command. No state is kept between calls.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;      //for DllImport and Marshal
using System.Timers;
using System.Windows;

using System.Windows.Interop;


namespace ConsolePlugin
{
    public class CoreShredderHandler
    {
        private const Int32 WM_SETTEXT = 0x000C;
        private const Int32 MSG_SHREDNOW_NOCONF = 0x00BABE20;
        private const Int32 MSG_BLEACHNOW = 0x00BABE03;
        private const Int32 MSG_SHREDMANY = 0x00BABE16;
        private const Int32 MSG_SHOWDESKTOPICON = 0x00BABE18;
        private const Int32 MSG_HIDEDESKTOPICON = 0x00BABE19;
 
        // plugin changes to KShredder/Mule app
        private const Int32 MSG_IEBHO_OP = 0x00BABE04;  // IE BHO installer opts - eg. plugin to kshredder/mule
        private const Int32 MSG_FFBHO_OP = 0x00BABE05;  // FF BHO installer opts - eg. plugin to kshredder/mule

        // Process names for kshredder core (Kshredder.exe reload Mule.exe aka CoreShredder)
        private const string CORESHREDDER_PROCESS_NAME = "CORESHREDDER"; 

        private const string INSTALL_FF_CMD = "InstallFFBho";
        private const string UNINSTALL_FF_CMD = "RemoveFFBho";

        public CoreShredderHandler() { }

        /// <summary>
        /// Returns false only when no window titled with the name constant is found. Once the
        /// window is found it returns true without checking what either SendMessage call returned.
        /// </summary>
        private bool sendMessageToCoreShredder(int messageId, StringBuilder message)
        {
            // FindWindow gets a null class name and the name constant as the window title, so the
            // lookup matches on title alone.
            IntPtr winHandle = NativeMethods.FindWindow(null, CORESHREDDER_PROCESS_NAME);
            if (winHandle == IntPtr.Zero)
                return false;

            // The command id travels in wParam rather than in the text. Commands that carry no
            // data pass null as the text.
            NativeMethods.SendMessage(winHandle, WM_SETTEXT, (IntPtr)messageId, message);
            // send something after to tell it we're done
            StringBuilder endMessage = new StringBuilder(CORESHREDDER_PROCESS_NAME);
            // A zero wParam with the name constant as text tells the receiver the command is
            // complete, so it must follow the first message.
            NativeMethods.SendMessage(winHandle, WM_SETTEXT, IntPtr.Zero, endMessage);
            
            return true;
        }

        public bool shredNow()
        {
            return this.sendMessageToCoreShredder(MSG_SHREDNOW_NOCONF, null);
        }

        public bool bleachNow() 
        {
            return this.sendMessageToCoreShredder(MSG_BLEACHNOW, null);
        }

        public bool showDesktopIcon() 
        {
            return this.sendMessageToCoreShredder(MSG_SHOWDESKTOPICON, null);
        }

        public bool hideDesktopIcon() {
            return this.sendMessageToCoreShredder(MSG_HIDEDESKTOPICON, null);
        }

        /// <summary>
        /// Both FF plugin commands share one id and differ only by the command string sent as text.
        /// </summary>
        public bool installFFPlugin() {
            return this.sendMessageToCoreShredder(MSG_FFBHO_OP, new StringBuilder(INSTALL_FF_CMD));
        }

        public bool uninstallFFPlugin() {
            return this.sendMessageToCoreShredder(MSG_FFBHO_OP, new StringBuilder(UNINSTALL_FF_CMD));
        }
    }
}
