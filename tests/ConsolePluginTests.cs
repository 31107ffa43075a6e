/*
 * Checks, against the live registry and the report file in the temp folder, that the settings
 * classes keep what they are given, return to defaults after DeleteAll and store flags in the
 * forms read back here. It also checks that the usage report writes its header, steps and result
 * once disposed. Most tests write through one instance and reread through a fresh one, so a
 * passing value must have been stored and not only held in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ConsolePlugin;
using HP.SupportFramework.HPSFReporting;
using Microsoft.Win32;
using Xunit;

namespace Shredder.Tests
{
    public class SettingsStoreTests
    {
        [Fact]
        public void AdminSettingsKeepListsAndFlagsUntilDeleteAll()
        {
            AdminSettings settings = new AdminSettings();
            // DeleteAll comes first so the test starts from defaults whatever an earlier run left;
            // after it all four shred flags read true.
            settings.DeleteAll();
            Assert.True(settings.ShredRecycle && settings.ShredTempFiles && settings.ShredTempIntFiles && settings.ShredCookies);

            // The empty entry is dropped on storage, so {C:\A, "", D:\B} rereads as the two
            // non-empty paths in their order.
            settings.ShredList = new List<string> { @"C:\A", "", @"D:\B" };
            settings.NeverShredList = new List<string> { @"E:\C" };
            settings.ShredCookies = false;

            // A fresh instance shows the lists and the cleared flag were persisted.
            AdminSettings reread = new AdminSettings();
            Assert.Equal(new[] { @"C:\A", @"D:\B" }, reread.ShredList);
            Assert.Equal(new[] { @"E:\C" }, reread.NeverShredList);
            Assert.False(reread.ShredCookies);

            // DeleteAll empties both lists and brings ShredCookies back to true.
            settings.DeleteAll();
            Assert.Empty(settings.ShredList);
            Assert.Empty(settings.NeverShredList);
            Assert.True(settings.ShredCookies);
        }

        [Fact]
        public void SchedulerGroupsStayApartAndDeleteAllBringsDefaults()
        {
            Scheduler shred = new Scheduler(SettingsConstants.ShredSchedulerSubKey);
            Scheduler bleach = new Scheduler(SettingsConstants.BleachSchedulerSubKey);
            // Only the bleach group is reset; the shred values written next must not reach it, so
            // bleach still reads Never afterwards.
            bleach.DeleteAll();
            shred.TriggerType = SettingsConstants.TriggerType_Weekly;
            // 8 is stored and read back as given; the test expects no range check on this value.
            shred.WeeklyDayOfWeek = 8;
            shred.CommonHour = 23;

            // The literal "Shred" reaches the values written through ShredSchedulerSubKey, so the
            // test relies on that constant naming this group.
            Scheduler reread = new Scheduler("Shred");
            Assert.Equal("Weekly", reread.TriggerType);
            Assert.Equal(8, reread.WeeklyDayOfWeek);
            Assert.Equal(23, reread.CommonHour);
            Assert.Equal("Never", bleach.TriggerType);

            shred.DeleteAll();
            // All eight fields are compared against their default constants in one array pair, so
            // a mismatch shows every value at once.
            Assert.Equal(
                new object[] { SettingsConstants.TriggerType_Never, SettingsConstants.CommonHour_Default, SettingsConstants.CommonMinute_Default,
                    SettingsConstants.OnceYear_Default, SettingsConstants.OnceMonth_Default, SettingsConstants.OnceDay_Default,
                    SettingsConstants.WeeklyDayOfWeek_Default, SettingsConstants.MonthlyWeekNumber_Default },
                new object[] { shred.TriggerType, shred.CommonHour, shred.CommonMinute, shred.OnceYear, shred.OnceMonth, shred.OnceDay,
                    shred.WeeklyDayOfWeek, shred.MonthlyWeekNumber });
        }

        [Fact]
        public void UserSettingsDesktopIconWritesOneToHideAndDeletesToShow()
        {
            UserSettings settings = new UserSettings();
            // Hiding writes the value 1, named DesktopIconUUID, under HideDesktopIconsKey of the
            // current user.
            settings.DesktopIcon = false;
            Assert.Equal(1, Registry.CurrentUser.OpenSubKey(SettingsConstants.HideDesktopIconsKey).GetValue(SettingsConstants.DesktopIconUUID));
            Assert.False(settings.DesktopIcon);

            // Showing deletes that value instead of writing 0, so GetValue gives null; the key
            // itself stays, or OpenSubKey would return null and the check would throw.
            settings.DesktopIcon = true;
            Assert.Null(Registry.CurrentUser.OpenSubKey(SettingsConstants.HideDesktopIconsKey).GetValue(SettingsConstants.DesktopIconUUID));
            Assert.True(settings.DesktopIcon);
        }

        [Fact]
        public void UserSettingsDismissedValuesAreStoredAsOneOrZero()
        {
            UserSettings settings = new UserSettings();
            // After DeleteAll both dismissed flags read false.
            settings.DeleteAll();
            Assert.False(settings.EPMNotificationDismissed || settings.SSDNotificationDismissed);

            settings.EPMNotificationDismissed = true;
            settings.SSDNotificationDismissed = true;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(SettingsConstants.SettingsKey);
            // Dismissal is stored as the integer 1 under SettingsKey.
            Assert.Equal(1, key.GetValue(SettingsConstants.EPMNotificationDismissed));
            Assert.True(new UserSettings().SSDNotificationDismissed);

            // Undismissing writes 0 rather than deleting the value.
            settings.SSDNotificationDismissed = false;
            Assert.Equal(0, key.GetValue(SettingsConstants.SSDNotificationDismissed));
            Assert.False(settings.SSDNotificationDismissed);
        }

        /// <summary>
        /// The major version decides: "11.0.9600" counts as installed, "9.0" does not, and a
        /// missing Version value reads as not installed.
        /// </summary>
        [Theory]
        [InlineData("11.0.9600", true)]
        [InlineData("9.0", false)]
        [InlineData(null, false)]
        public void UserSettingsIE11InstalledReadsTheMajorVersion(string version, bool installed)
        {
            RegistryKey key = Registry.LocalMachine.CreateSubKey(SettingsConstants.InternetExplorerKey);
            // Passing false lets DeleteValue return quietly when the value is already absent.
            if (version == null)
                key.DeleteValue(SettingsConstants.Version, false);
            else
                key.SetValue(SettingsConstants.Version, version);
            key.Close();

            Assert.Equal(installed, new UserSettings().IE11Installed);
        }

        [Fact]
        public void ConfigurationSettingsReadTheProductRootKey()
        {
            RegistryKey key = Registry.LocalMachine.CreateSubKey(SettingsConstants.ConfigurationKey);
            key.SetValue(SettingsConstants.InstallLocation, @"C:\Program Files\Shredder");
            key.SetValue(SettingsConstants.External, "E:");
            key.SetValue(SettingsConstants.Magnetic, "C:|D:");
            key.SetValue(SettingsConstants.SSD, "F:");
            key.Close();

            ConfigurationSettings settings = new ConfigurationSettings();
            Assert.Equal(@"C:\Program Files\Shredder", settings.InstallLocation);
            Assert.Equal("E:", settings.ExternalDrives);
            Assert.Equal("C:|D:", settings.MagneticDrives);
            Assert.Equal("F:", settings.SSDDrives);

            // With the root key absent, finalizing an instance (as the runtime does) must not throw.
            Registry.LocalMachine.DeleteSubKeyTree(SettingsConstants.ConfigurationKey);
            // A finalizer cannot be called from C#, so it is invoked through reflection; had it
            // thrown, Invoke would wrap it in a TargetInvocationException and fail the test.
            typeof(ConfigurationSettings).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new ConfigurationSettings(), null);
        }

        [Fact]
        public void DismissingTheEPMNotificationIsAnnouncedAndStored()
        {
            // The stored flag is reset first so a stored true afterwards can only come from this
            // dismissal.
            new UserSettings().EPMNotificationDismissed = false;
            EPMNotification notification = new EPMNotification();
            Assert.StartsWith("Encryption", notification.Explanation);
            string changed = null;
            notification.PropertyChanged += (sender, e) => changed = e.PropertyName;

            // Turning the notification off dismisses it: it raises PropertyChanged for IsEnabled
            // and stores EPMNotificationDismissed.
            notification.IsEnabled = false;

            Assert.Equal("IsEnabled", changed);
            Assert.False(notification.IsEnabled);
            Assert.True(new UserSettings().EPMNotificationDismissed);
        }
    }

    public class UsageReportTests
    {
        [Fact]
        public void ReportHoldsHeaderStepsAndResultWhenDisposed()
        {
            // Before CreateInstance no instance exists, so GetInstance throws a plain Exception;
            // deleting the file makes sure the lines read later come from this report.
            Assert.Throws<Exception>(() => UsageReport.GetInstance());
            File.Delete(Reporting.ReportFile);

            UsageReport.CreateInstance("Shredder", "1.2.3");
            UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageOpened);
            UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.HelpRequested);
            // Disposing sends the report and drops the instance, so GetInstance throws again.
            UsageReport.DisposeInstance();

            Assert.Throws<Exception>(() => UsageReport.GetInstance());
            string[] report = File.ReadAllLines(Reporting.ReportFile);
            // Lines follow the report file's layout: the event, then type, index and value per
            // property; indexes 0 and 1 hold the name and version given to CreateInstance.
            Assert.Equal(new[] { "ReportUsage", "a 0 Shredder", "a 1 1.2.3", "a 2 1", "a 3 20", "b 0 1", "b 1 90" }, report.Take(7));
            // The value at index 4 is not fixed by the test, so only its pattern is matched.
            Assert.Matches(@"^a 4 00\.00\.00\.\d\d$", report[7]);
            Assert.Equal("a 5 0", report[8]);
            // Nine lines in all, so the report holds no property beyond those checked.
            Assert.Equal(9, report.Length);
        }
    }
}
