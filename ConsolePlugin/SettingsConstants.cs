/*
 * Gathers the registry paths, value names, schedule-type strings and default numbers shared by the
 * settings and scheduler code, as compile-time constants so switch statements can use them as case
 * labels.
 */
using System;

namespace ConsolePlugin
{
    public class SettingsConstants
    {
        /// <summary>
        /// Relative paths under a hive; UserSettings opens SettingsKey under the current user.
        /// ScheduleSettingsKey ends with a backslash so a scheduler subkey name such as Shred can
        /// be appended directly.
        /// </summary>
        public const string SettingsKey = @"Software\MellaDor\File Sanitizer\Settings";
        public const string ScheduleSettingsKey = @"Software\MellaDor\File Sanitizer\Scheduler\";
        public const string ConfigurationKey = @"Software\MellaDor\File Sanitizer";
        /// <summary>
        /// Shell and browser keys outside the product's own tree: UserSettings writes and reads the
        /// desktop icon value under the first and only reads the other two.
        /// </summary>
        public const string HideDesktopIconsKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\HideDesktopIcons\NewStartPanel";
        public const string ApprovedShellExtensionsKey = @"Software\Microsoft\Windows\CurrentVersion\Shell Extensions\Approved";
        public const string InternetExplorerKey = @"Software\Microsoft\Internet Explorer";

        public const string ShredSchedulerSubKey = @"Shred";
        public const string BleachSchedulerSubKey = @"Bleach";

        /// <summary>
        /// Registry value names, not values; several differ from their constant names, for example
        /// RecycleBin is stored as ShredRecycle and Version as svcVersion.
        /// </summary>
        public const string RecycleBin = "ShredRecycle";
        public const string TempSysFiles = "ShredTempFiles";
        public const string TempIntFiles = "ShredTempIntFiles";
        public const string Cookies = "ShredCookies";
        public const string RightClick = "RightClick";
        public const string ShredBrowser = "ActivateOnBrowserShutdown";
        public const string VerifyPW = "VerifyPassword";
        public const string ShredList = "ShredList";
        public const string NeverShredList = "NeverShredList";
        public const string TriggerType = "TriggerType";
        public const string External = "External";
        public const string Magnetic = "Magnetic";
        public const string SSD = "SSD";
        public const string InstallLocation = "InstallLocation";
        public const string Version = "svcVersion";
        public const string CommonHour = "CommonHour";
        public const string CommonMinute = "CommonMinute";
        public const string OnceYear = "OnceYear";
        public const string OnceMonth = "OnceMonth";
        public const string OnceDay = "OnceDay";
        public const string WeeklyDayOfWeek = "WeeklyDayOfWeek";
        public const string MonthlyWeekNumber = "MonthlyWeekNumber";
        public const string SSDNotificationDismissed = "SSDNotificationDismissed";
        public const string EPMNotificationDismissed = "EPMNotificationDismissed";
        
        /// <summary>
        /// Used as a value name both in the hide-icons key and in the approved shell extensions
        /// key.
        /// </summary>
        public const string DesktopIconUUID = @"{92644C80-C318-408A-9EDA-1B0C245D73A5}";

        /// <summary>
        /// The strings that SchedulerControl.ScheduleType returns and accepts.
        /// </summary>
        public const string TriggerType_Never = "Never";
        public const string TriggerType_Once = "Once";
        public const string TriggerType_Daily = "Daily";
        public const string TriggerType_Weekly = "Weekly";
        public const string TriggerType_Monthly = "Monthly";

        /// <summary>
        /// Defaults in the stored numeric forms: the hour and minute give a 2:00 time, and
        /// WeeklyDayOfWeek_Default 2 and MonthlyWeekNumber_Default 1 select DayBox index 1 and
        /// OrdinalBox index 0 through SchedulerControl's setters.
        /// </summary>
        public const int CommonHour_Default = 2; 
        public const int CommonMinute_Default = 0;
        public const int OnceYear_Default = 2000;
        public const int OnceMonth_Default = 1;
        public const int OnceDay_Default = 2;
        public const int WeeklyDayOfWeek_Default = 2;
        public const int MonthlyWeekNumber_Default = 1;
    }
}
