using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using DigitalPersona.Application.SDK.Plugin;

namespace ConsolePlugin
{
    /// <summary>
    /// ConsolePlugin page that shreds and bleaches on demand and holds the shred options
    /// </summary>
    public class MainPage : ConsolePageBase
    {
        private MainPageUI m_mainPageUI;
        private UserSettings m_settings = new UserSettings();
        private CoreShredderHandler m_coreShredder = new CoreShredderHandler();

        /// <summary>
        /// Constructor
        /// </summary>
        public MainPage()
        {
            // Initialize page info
            this._uniqueId = Guid.NewGuid().ToString();
            this._formalName = Properties.Resources.MainPage_DisplayName;
            this._friendlyName = Properties.Resources.MainPage_DisplayName;
            this._description = Properties.Resources.MainPage_Description;
            this._tooltip = Properties.Resources.MainPage_Tooltip;

            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // Create usage report
            UsageReport.CreateInstance("File Sanitizer", version);

            // Set exit handler to dispose the usage report
            System.Windows.Application.Current.Exit += new System.Windows.ExitEventHandler(Current_Exit);

            this._pageInformation = new PageInformation()
            {
                LearnMore = new HelpCommand(),
                Version = version
            };

            // Create main page UI
            m_mainPageUI = new MainPageUI();
        }

        /// <summary>
        /// This disposes the usage report created in the constructor when the WPF application
        /// exits.
        /// </summary>
        private void Current_Exit(object sender, System.Windows.ExitEventArgs e)
        {
            UsageReport.DisposeInstance();
        }

        /// <summary>
        /// Gets the page, in this case a WPF page
        /// </summary>
        protected override Page GetPage()
        {
            // Initialize settings; the page is filled before the handlers are attached, so filling
            // it stores nothing and sends nothing.
            m_mainPageUI.RecycleBin = m_settings.ShredRecycle;
            m_mainPageUI.TempSysFiles = m_settings.ShredTempFiles;
            m_mainPageUI.TempIntFiles = m_settings.ShredTempIntFiles;
            m_mainPageUI.Cookies = m_settings.ShredCookies;
            m_mainPageUI.DesktopIcon = m_settings.DesktopIcon;
            m_mainPageUI.RightClick = m_settings.RightClick;
            m_mainPageUI.ShredBrowser = m_settings.ShredBrowser;
            m_mainPageUI.VerifyPassword = m_settings.VerifyPassword;

            // Setup event handling

            m_mainPageUI.RecycleBinModified += state => m_settings.ShredRecycle = state;
            m_mainPageUI.TempSysFilesModified += state => m_settings.ShredTempFiles = state;
            m_mainPageUI.TempIntFilesModified += state => m_settings.ShredTempIntFiles = state;
            m_mainPageUI.CookiesModified += state => m_settings.ShredCookies = state;
            m_mainPageUI.DesktopIconModified += DesktopIconEvent;
            m_mainPageUI.RightClickModified += state => m_settings.RightClick = state;
            m_mainPageUI.ShredBrowserModified += state => m_settings.ShredBrowser = state;
            m_mainPageUI.VerifyPasswordModified += state => m_settings.VerifyPassword = state;
            m_mainPageUI.ShredClicked += ShredEvent;
            m_mainPageUI.BleachClicked += BleachEvent;

            return m_mainPageUI;
        }

        /// <summary>
        /// The privacy notice is listed until the user dismisses it.
        /// </summary>
        protected override ObservableCollection<INotification> GetNotifications()
        {
            ObservableCollection<INotification> notifications = new ObservableCollection<INotification>();
            if (!m_settings.EPMNotificationDismissed)
                notifications.Add(new EPMNotification());
            return notifications;
        }

        /// <summary>
        /// Desktop icon modified event handling: stores the option and tells the core to show or
        /// hide the icon.
        /// </summary>
        private void DesktopIconEvent(bool state)
        {
            m_settings.DesktopIcon = state;
            if (state)
                m_coreShredder.showDesktopIcon();
            else
                m_coreShredder.hideDesktopIcon();
        }

        /// <summary>
        /// Shred Now: needs at least one choice and the user's confirmation.
        /// </summary>
        private void ShredEvent()
        {
            if (!(m_mainPageUI.RecycleBin || m_mainPageUI.TempSysFiles || m_mainPageUI.TempIntFiles || m_mainPageUI.Cookies))
            {
                MessageBox.Show(Properties.Resources.NothingToShredMessage, Properties.Resources.ProductName,
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (Confirm(Properties.Resources.ShredConfirm_Question) && !m_coreShredder.shredNow())
                MessageBox.Show(Properties.Resources.Shred_InProgress_Error, Properties.Resources.ProductName,
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// Bleach Now: needs the user's confirmation.
        /// </summary>
        private void BleachEvent()
        {
            if (Confirm(Properties.Resources.BleachConfirm_Question) && !m_coreShredder.bleachNow())
                MessageBox.Show(Properties.Resources.Bleach_InProgress_Error, Properties.Resources.ProductName,
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        private bool Confirm(string question)
        {
            return MessageBox.Show(question, Properties.Resources.ProductName,
                MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }
    }
}
