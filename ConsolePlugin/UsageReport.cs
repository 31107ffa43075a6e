using System;

namespace ConsolePlugin
{
    /// <summary>
    /// UsageReport is a singleton class sending app usage information to the support framework cloud.
    /// </summary>
    class UsageReport : IDisposable
    {
        //Report attribute index 
        private enum AAttributeIndex : int
        {
            /// <summary>
            /// These are the indices of the "a" properties. Indices 0 to 3 are set at creation, and
            /// 4 and 5 are set at Dispose.
            /// </summary>
            Name = 0,
            Version = 1,
            Type = 2,
            LaunchPoint = 3,
            Duration = 4,
            Result = 5,
        }
          
        /// <summary>
        /// NavigationPath represent the App's key navigation when use the APP.
        /// </summary>
        public enum NavigationPath : int
        {
            /// <summary>
            /// These numbers are sent as report values, so changing one changes what the reports
            /// mean.
            /// </summary>
            MainPageOpened = 1,
            MainPageShredClicked = 2,
            MainPageBleachClicked = 3,
            MainPageRecycleBinChecked = 4,
            MainPageRecycleBinUnchecked = 5,
            MainPageTempSysChecked = 6,
            MainPageTempSysUnchecked = 7,
            MainPageIntFilesChecked = 8,
            MainPageIntFilesUnchecked = 9,
            MainPageCookiesChecked = 10,
            MainPageCookiesUnchecked = 11,
            MainPageDesktopIconChecked = 12,
            MainPageDesktopIconUnchecked = 13,
            MainPageRightClickChecked = 14,
            MainPageRightClickUnchecked = 15,
            MainPageShredBrowserChecked = 16,
            MainPageShredBrowserUnchecked = 17,
            MainPageVerifyPasswordChecked = 18,
            MainPageVerifyPasswordUnchecked = 19,
            SettingPageOpened = 30,
            SettingPageRecycleBinChecked = 31,
            SettingPageRecycleBinUnchecked = 32,
            SettingPageTempSysChecked = 33,
            SettingPageTempSysUnchecked = 34,
            SettingPageIntFilesChecked = 35,
            SettingPageIntFilesUnchecked = 36,
            SettingPageCookiesChecked = 37,
            SettingPageCookiesUnchecked = 38,
            SettingPageShredAddClicked = 39,
            SettingPageNeverShredAddClicked = 40,
            SettingPageShredSchedulerUpdated = 41,
            SettingPageBleachSchedulerUpdated = 42,
            HelpRequested = 90
        }

        /// <summary>
        /// AppExecResult report the status when the APP exit with it.
        /// </summary>
        public enum AppExecResult : int
        {
            /// <summary>
            /// The field's default value 0 reports as success.
            /// </summary>
            success = 0,
            ErrorGeneral = 1,
            ErrorTimeout = 2
        }

        //Report AppType 
        private enum AppType : int
        {
            HPSFResource = 0,
            HPApplicationWindows = 1,
            HPApplicationUEFI =2,
        }

        //LaunchPoint type, that could be used to represent where is this App launched.
        private enum LaunchPoint : int
        {
            Unknown = 0,
            StartMenu = 1,
            Desktop = 2,
            SystemTray = 4,
            /// <summary>
            /// This value is sent as the number "20".
            /// </summary>
            ConsolePlugin = 20,
        }

        //Max allowed to save the navigation path
        private const int NavigationPathIndexLimit = 99;

        //SingleInstance of this class
        private static UsageReport singleInstance = null;

        //DateTime value, use to calculate the total time that the app has been used by user.
        private DateTime startTime;

        //Report instance
        private HP.SupportFramework.HPSFReporting.ApplicationData appData;

        //Save the running result
        private AppExecResult appExecResult;

        //Current path index
        private int curNavigationPathIndex;

        //Check whether Report has been send, that ensure the report with only send once.
        private bool reportSend;

        /// <summary>
        /// check whether HPSupportFramework is install.
        /// </summary>
        private bool isHPSupportFrameworkInstalled;

        private UsageReport(string appName, string version, AppType appType, LaunchPoint launchPoint)
        {
            LoadHPSupportFrameworkInfo();

            // Without the framework, appData stays null. Every member that touches appData must
            // check this flag first.
            if (!isHPSupportFrameworkInstalled)
                return;

            // Duration is measured from instance creation to Dispose.
            startTime = DateTime.Now;
            appData = new HP.SupportFramework.HPSFReporting.ApplicationData();

            AddProperty(type:"a", index:(int)AAttributeIndex.Name, value:appName);
            AddProperty(type: "a", index: (int)AAttributeIndex.Version, value: version);
            AddProperty(type: "a", index: (int)AAttributeIndex.Type, value:((int)appType).ToString());
            AddProperty(type: "a", index: (int)AAttributeIndex.LaunchPoint, value: ((int)launchPoint).ToString());
        }

        private void LoadHPSupportFrameworkInfo()
        {
            // The flag turns false only if creating a Reporting object throws.
            isHPSupportFrameworkInstalled = true;
            try
            {
                HP.SupportFramework.HPSFReporting.Reporting report = new HP.SupportFramework.HPSFReporting.Reporting();
                if (report == null)
                {
                    isHPSupportFrameworkInstalled = false;
                }
            }
            catch
            {
                isHPSupportFrameworkInstalled = false;
            }
        }

        /// <summary>
        /// Release the SigleInstance of USageReport. 
        /// </summary>
      
        public void Dispose()
        {
            if (!isHPSupportFrameworkInstalled)
                return;

            //report had send, skip
            if (reportSend)
                return;

            // The flag is set before sending, so a second Dispose, or one after a failed send,
            // never resends.
            reportSend = true;

            TimeSpan time = DateTime.Now - startTime;

            AddProperty(type: "a", index: (int)AAttributeIndex.Duration, value: time.ToString(@"dd\.hh\.mm\.ss"));
            AddProperty(type: "a", index: (int)AAttributeIndex.Result, value: ((int)appExecResult).ToString());
            HP.SupportFramework.HPSFReporting.Reporting reporting = new HP.SupportFramework.HPSFReporting.Reporting();
            reporting.sendReport(appData, HP.SupportFramework.HPSFReporting.EventToken.ReportUsage);
        }

        private void AddProperty(string type, int index, string value)
        {
            if (!isHPSupportFrameworkInstalled)
                return;

            HP.SupportFramework.HPSFReporting._Property property = new HP.SupportFramework.HPSFReporting._Property();
            property.Type = type;
            property.Index = index;
            property.Value = value;
            appData.addProperty(property);
        }

        /// <summary>
        /// Create the usage report.
        /// </summary>
        /// <param name="appName">ApName</param>
        /// <param name="version">App version</param>
        /// <returns></returns>
        public static UsageReport CreateInstance(string appName, string version)
        {
            //SingletonInstance has been initilized, return directly.
            if (singleInstance != null)
                return singleInstance;

            // Only the first call's name and version are used. Type and launch point are always
            // the same for this plugin.
            singleInstance = new UsageReport(appName, version, AppType.HPApplicationWindows, LaunchPoint.ConsolePlugin);
            return singleInstance;
        }

        /// <summary>
        /// Get the SigleInstance of USageReport.
        /// </summary>
        /// <returns> SigleInstance of USageReport class. If the instance is not initialized, it throws an exception.</returns>
       public static UsageReport GetInstance()
        {
            if (singleInstance == null)
            {
                // This also throws after DisposeInstance until CreateInstance is called again.
                throw new Exception("Please call CreateInstance to create instance first.");
            }
            return singleInstance;
        }

        /// <summary>
        /// Release the single instance of USageReport class
        /// </summary>
       public static void DisposeInstance()
        {
            if (singleInstance !=null)
            {
                singleInstance.Dispose();
                // Clearing the field lets a later CreateInstance start a new report with a fresh
                // start time and navigation index 0.
                singleInstance = null;
            }
        }

        /// <summary>
        /// Add current navigation point to t the report instance.
        /// </summary>
        /// <param name="navigationPath"></param>
       public void AddNavigationPath(NavigationPath navigationPath)
        {
            //Do not record navigation path more than limite
            if (curNavigationPathIndex >= NavigationPathIndexLimit)
                return;

            // Navigation steps are "b" properties whose index is their position in sequence,
            // starting at 0, and whose value is the enum number. For example, opening the main
            // page and then clicking Shred gives index 0 = "1" and index 1 = "2".
            AddProperty(type: "b", index: curNavigationPathIndex, value: ((int)navigationPath).ToString());
            curNavigationPathIndex++;
        }
    }
}
