using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using ConsolePlugin.Properties;

namespace ConsolePlugin
{
    public class HelpCommand : ICommand
    {
        public void Execute(object parameter)
        {
            try
            {
                // Each call builds a new usage report named for this assembly's version, so the
                // help request below is logged against it.
                UsageReport.CreateInstance("File Sanitizer", Assembly.GetExecutingAssembly().GetName().Version.ToString());
                // The report is disposed only when the application exits. The handler is removed
                // before it is added, so repeated calls keep one exit handler.
                Application.Current.Exit -= new ExitEventHandler(Current_Exit);
                Application.Current.Exit += new ExitEventHandler(Current_Exit);
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.HelpRequested);

                // The help file is resolved next to this plugin's assembly, not the working
                // directory, so it opens whatever the host's current folder is.
                string HelpFilePath = Path.GetDirectoryName(Assembly.GetAssembly(typeof(HelpCommand)).Location);
                HelpFilePath += @"\Help\" + Resources.HelpFile;

                // The shell opens the file with its registered viewer. Any failure here or above
                // is shown to the user.
                Process.Start(HelpFilePath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.ProductName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Releases the usage report created in Execute when the host application shuts down.
        /// </summary>
        private static void Current_Exit(object sender, ExitEventArgs e)
        {
            UsageReport.DisposeInstance();
        }

        /// <summary>
        /// Help is always available, so the command never raises CanExecuteChanged.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }
    }
}
