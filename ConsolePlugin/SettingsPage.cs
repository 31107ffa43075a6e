using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Controls;

namespace ConsolePlugin
{
    /// <summary>
    /// ConsolePlugin page that provides access to the File Sanitizer configuration
    /// </summary>
    public class SettingsPage : ConsolePageBase
    {
        private SettingsPageUI m_settingsPageUI;
        private AdminSettings m_settings;
        private Scheduler m_shredSettings;
        private Scheduler m_bleachSettings;

        /// <summary>
        /// Returns whether this page has pending changes that the user needs to be
        /// warned about before leaving or reverting. Typically you need to check whether
        /// the user has entered changes but not clicked save yet.
        /// </summary>
        /// <param name="messageText">Set to the message that should be displayed as a warning to the 
        /// user in case they are in an unsaved state. Note that when the user
        ///  changes focus to different tabs/navigation areas of the console window, typically the 
        ///  console framework will display this message and provide the user with the opportuinity to either save,
        ///  discard or continue editing.</param>
        /// <returns>true if IsDirty, otherwise false</returns>
        public override bool IsDirty(out string messageText)
        {
            // This is the message that will be shown to the user in case there are unsaved changes
            messageText = Properties.Resources.SettingsPage_UnsavedMessage;
            // Changes are saved as soon as they are made, so this reports whatever unsaved state
            // the UI tracks.
            return (m_settingsPageUI.HasUnsavedChanges);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SettingsPage()
        {
            // Initialize page info
            this._uniqueId = "{a5dd220a-db17-4164-87bc-f6683a6692d7}";
            this._formalName = Properties.Resources.Settings_DisplayName;
            this._friendlyName = Properties.Resources.Settings_DisplayName;
            this._description = Properties.Resources.Settings_Description;
            this._tooltip = Properties.Resources.Settings_Description;

            // Create usage report
            UsageReport.CreateInstance("File Sanitizer", Assembly.GetExecutingAssembly().GetName().Version.ToString());

            // Set exit handler to dispose the usage report
            System.Windows.Application.Current.Exit += new System.Windows.ExitEventHandler(Current_Exit);

            // Create settings page UI
            m_settingsPageUI = new SettingsPageUI();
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
        /// <returns></returns>
        protected override Page GetPage()
        {
            // Initialize settings

            Initialize();

            // Setup event handling

            m_settingsPageUI.ShredScheduleModified += ShredScheduleEvent;
            m_settingsPageUI.BleachScheduleModified += BleachScheduleEvent;
            m_settingsPageUI.ShredListModified += ShredListEvent;
            m_settingsPageUI.NeverShredListModified += NeverShredListEvent;

            return m_settingsPageUI;
        }

        /// <summary>
        /// Initialize the settings used by this page
        /// </summary>
        private void Initialize()
        {
            // Initialize settings

            m_settings = new AdminSettings();
            // New settings objects are created each time the page is built, so the UI always
            // starts from the currently stored values.
            m_shredSettings = new Scheduler(SettingsConstants.ShredSchedulerSubKey);
            m_bleachSettings = new Scheduler(SettingsConstants.BleachSchedulerSubKey);

            m_settingsPageUI.RecycleBin = m_settings.ShredRecycle;
            m_settingsPageUI.TempSysFiles = m_settings.ShredTempFiles;
            m_settingsPageUI.TempIntFiles = m_settings.ShredTempIntFiles;
            m_settingsPageUI.Cookies = m_settings.ShredCookies;

            m_settingsPageUI.ShredList = m_settings.ShredList;
            m_settingsPageUI.NeverShredList = m_settings.NeverShredList;

            m_settingsPageUI.ShredTriggerType = m_shredSettings.TriggerType;
            // The DateTime constructor throws ArgumentOutOfRangeException if the stored values are
            // out of range, such as month 13 or minute 60, so the page cannot load with such a
            // schedule.
            var cshred = new DateTime(m_shredSettings.OnceYear, m_shredSettings.OnceMonth, m_shredSettings.OnceDay,
                m_shredSettings.CommonHour, m_shredSettings.CommonMinute, 0);
            // The same DateTime feeds both pickers. The date picker uses its date part and the
            // time picker uses its time part.
            m_settingsPageUI.ShredDate = cshred;
            m_settingsPageUI.ShredTime = cshred;
            m_settingsPageUI.ShredWeeklyDayOfWeek = m_shredSettings.WeeklyDayOfWeek;
            m_settingsPageUI.ShredMonthlyWeekNumber = m_shredSettings.MonthlyWeekNumber;
            // For schedules other than "Once" the date picker shows yesterday instead of the
            // stored one-time date. The stored OnceDay/OnceMonth/OnceYear are left untouched,
            // because ShredScheduleEvent writes them only when the trigger is "Once".
            if (m_shredSettings.TriggerType != SettingsConstants.TriggerType_Once)
            {
                // Decrement the date so this option doesn't show as 'grayed out'
                m_settingsPageUI.ShredDate = DateTime.Today.AddDays(-1);
            }

            m_settingsPageUI.BleachTriggerType = m_bleachSettings.TriggerType;
            var cbleach = new DateTime(m_bleachSettings.OnceYear, m_bleachSettings.OnceMonth, m_bleachSettings.OnceDay,
                m_bleachSettings.CommonHour, m_bleachSettings.CommonMinute, 0);
            m_settingsPageUI.BleachDate = cbleach;
            m_settingsPageUI.BleachTime = cbleach;
            m_settingsPageUI.BleachWeeklyDayOfWeek = m_bleachSettings.WeeklyDayOfWeek;
            m_settingsPageUI.BleachMonthlyWeekNumber = m_bleachSettings.MonthlyWeekNumber;
            // This follows the same rule as the shred schedule: a non-"Once" bleach schedule shows
            // yesterday in its date picker, and the stored one-time date is kept.
            if (m_bleachSettings.TriggerType != SettingsConstants.TriggerType_Once)
            {
                // Decrement the date so this option doesn't show as 'grayed out'
                m_settingsPageUI.BleachDate = DateTime.Today.AddDays(-1);
            }
        }

        /// <summary>
        /// Shred schedule modified event handling
        /// </summary>
        private void ShredScheduleEvent()
        {
            // The trigger type is saved before the switch. Fields the new type does not use keep
            // their old values. For example, switching from Monthly to Daily leaves
            // WeeklyDayOfWeek and MonthlyWeekNumber as they were.
            m_shredSettings.TriggerType = m_settingsPageUI.ShredTriggerType;
            switch (m_settingsPageUI.ShredTriggerType)
            {
                // "Never" keeps the previous date and time, so they come back if another trigger
                // type is chosen later.
                case SettingsConstants.TriggerType_Never:
                    // No updates
                    break;

                case SettingsConstants.TriggerType_Once:
                    // The date and time come from separate pickers. Only the date part of
                    // ShredDate and the time part of ShredTime are used.
                    m_shredSettings.OnceDay = m_settingsPageUI.ShredDate.Day;
                    m_shredSettings.OnceMonth = m_settingsPageUI.ShredDate.Month;
                    m_shredSettings.OnceYear = m_settingsPageUI.ShredDate.Year;
                    m_shredSettings.CommonHour = m_settingsPageUI.ShredTime.Hour;
                    m_shredSettings.CommonMinute = m_settingsPageUI.ShredTime.Minute;
                    break;

                case SettingsConstants.TriggerType_Daily:
                    m_shredSettings.CommonHour = m_settingsPageUI.ShredTime.Hour;
                    m_shredSettings.CommonMinute = m_settingsPageUI.ShredTime.Minute;
                    break;

                case SettingsConstants.TriggerType_Weekly:
                    m_shredSettings.WeeklyDayOfWeek = m_settingsPageUI.ShredWeeklyDayOfWeek;
                    m_shredSettings.CommonHour = m_settingsPageUI.ShredTime.Hour;
                    m_shredSettings.CommonMinute = m_settingsPageUI.ShredTime.Minute;
                    break;

                // A monthly run is identified by a day of the week plus a week number, as in the
                // second Tuesday of each month.
                case SettingsConstants.TriggerType_Monthly:
                    m_shredSettings.WeeklyDayOfWeek = m_settingsPageUI.ShredWeeklyDayOfWeek;
                    m_shredSettings.MonthlyWeekNumber = m_settingsPageUI.ShredMonthlyWeekNumber;
                    m_shredSettings.CommonHour = m_settingsPageUI.ShredTime.Hour;
                    m_shredSettings.CommonMinute = m_settingsPageUI.ShredTime.Minute;
                    break;
            }

            // The native scheduler update runs off the UI thread so the console stays responsive.
            // Unlike the bleach schedule, the shred controls stay enabled during the call.
            Thread thread = new Thread(new ThreadStart(ShredScheduleThread));
            thread.Start();
        }

        private void ShredScheduleThread()
        {
            NativeMethods.FSSchedulerShredUpdateTask();
        }

        /// <summary>
        /// Bleach schedule modified event handling
        /// </summary>
        private void BleachScheduleEvent()
        {
            m_bleachSettings.TriggerType = m_settingsPageUI.BleachTriggerType;
            switch (m_settingsPageUI.BleachTriggerType)
            {
                case SettingsConstants.TriggerType_Never:
                    // No updates
                    break;

                case SettingsConstants.TriggerType_Once:
                    m_bleachSettings.OnceDay = m_settingsPageUI.BleachDate.Day;
                    m_bleachSettings.OnceMonth = m_settingsPageUI.BleachDate.Month;
                    m_bleachSettings.OnceYear = m_settingsPageUI.BleachDate.Year;
                    m_bleachSettings.CommonHour = m_settingsPageUI.BleachTime.Hour;
                    m_bleachSettings.CommonMinute = m_settingsPageUI.BleachTime.Minute;
                    break;

                case SettingsConstants.TriggerType_Daily:
                    m_bleachSettings.CommonHour = m_settingsPageUI.BleachTime.Hour;
                    m_bleachSettings.CommonMinute = m_settingsPageUI.BleachTime.Minute;
                    break;

                case SettingsConstants.TriggerType_Weekly:
                    m_bleachSettings.WeeklyDayOfWeek = m_settingsPageUI.BleachWeeklyDayOfWeek;
                    m_bleachSettings.CommonHour = m_settingsPageUI.BleachTime.Hour;
                    m_bleachSettings.CommonMinute = m_settingsPageUI.BleachTime.Minute;
                    break;

                case SettingsConstants.TriggerType_Monthly:
                    m_bleachSettings.WeeklyDayOfWeek = m_settingsPageUI.BleachWeeklyDayOfWeek;
                    m_bleachSettings.MonthlyWeekNumber = m_settingsPageUI.BleachMonthlyWeekNumber;
                    m_bleachSettings.CommonHour = m_settingsPageUI.BleachTime.Hour;
                    m_bleachSettings.CommonMinute = m_settingsPageUI.BleachTime.Minute;
                    break;
            }

            // The bleach controls are disabled before the worker thread starts, so no second
            // change can begin while the native update is running. BleachScheduleThread re-enables
            // them when it finishes.
            m_settingsPageUI.BleachScheduler.IsEnabled = false;
            Thread thread = new Thread(new ThreadStart(BleachScheduleThread));
            thread.Start();
        }

        private void BleachScheduleThread()
        {
            NativeMethods.FSSchedulerBleachUpdateTask();

            // WPF controls can only be touched on the thread that owns them, so re-enabling goes
            // through the Dispatcher. BeginInvoke queues the work without making the worker thread
            // wait for the UI.
            m_settingsPageUI.Dispatcher.BeginInvoke(new Action(() =>
            {
                m_settingsPageUI.BleachScheduler.IsEnabled = true;
            }));
        }

        /// <summary>
        /// Shred list item added or removed event handling
        /// </summary>
        private void ShredListEvent()
        {
            // Any list change rewrites the four category flags along with the list, so checkbox
            // state is saved through this handler too.
            m_settings.ShredList = m_settingsPageUI.ShredList;
            m_settings.ShredRecycle = m_settingsPageUI.RecycleBin;
            m_settings.ShredTempFiles = m_settingsPageUI.TempSysFiles;
            m_settings.ShredTempIntFiles = m_settingsPageUI.TempIntFiles;
            m_settings.ShredCookies = m_settingsPageUI.Cookies;
        }

        /// <summary>
        /// Never shred list item add or removed event handling
        /// </summary>
        private void NeverShredListEvent()
        {
            m_settings.NeverShredList = m_settingsPageUI.NeverShredList;
        }
    }
}
