/*
 * Code-behind for a WPF settings page with four cleanup checkboxes, two schedule controls and two
 * folder lists, which reports edits to its host. The host fills the page through the public
 * properties and reads them back the same way. Change handlers set one of four dirty flags and
 * enable Apply, but only once the page is loaded, so values assigned earlier count as unchanged.
 * Apply raises one event per set flag, then clears the flags. Each folder list lives both as
 * checkboxes in a StackPanel and in a matching list used to read paths back and find duplicates.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Forms;

namespace ConsolePlugin
{
    /// <summary>
    /// Interaction logic for SettingsPageUI.xaml
    /// </summary>
    public partial class SettingsPageUI : Page
    {
        /// <summary>
        /// Handlers of the four modification events get no data, so they must read the new values
        /// back through the page's properties.
        /// </summary>
        public delegate void UpdateEvent();
        public delegate void CheckBoxEvent(Boolean state);

        public event UpdateEvent ShredScheduleModified;
        public event UpdateEvent BleachScheduleModified;
        public event UpdateEvent ShredListModified;
        public event UpdateEvent NeverShredListModified;
        /// <summary>
        /// Checkboxes currently in ShredListPanel, in display order; an unchecked box is removed
        /// from both this list and the panel.
        /// </summary>
        List<System.Windows.Controls.CheckBox> m_shredListEntries = new List<System.Windows.Controls.CheckBox>();
        /// <summary>
        /// Same role for NeverShredListPanel.
        /// </summary>
        List<System.Windows.Controls.CheckBox> m_neverShredListEntries = new List<System.Windows.Controls.CheckBox>();
        /// <summary>
        /// Dirty flags, one per event; set by SettingModified and cleared by InitData.
        /// </summary>
        private Boolean isShredScheduleModified;
        private Boolean isBleachScheduleModified;
        private Boolean isShredListModified;
        private Boolean isNeverShredListModified;

        /// <summary>
        /// Takes the flag by ref so one helper serves all four fields. Changes before Loaded are
        /// ignored, which keeps checkbox events raised while the host fills the page from marking
        /// it dirty.
        /// </summary>
        private void SettingModified(ref Boolean settingFlagToSetTrue)
        {
            if (!this.IsLoaded)
                return;

            // Apply stays enabled until InitData runs after Apply or on the next load.
            settingFlagToSetTrue = true;
            ApplyButton.IsEnabled = true;
        }

        /// <summary>
        /// An event with no subscribers is null, so invoking it without this check would throw.
        /// </summary>
        private void RaiseUpdateEvent(UpdateEvent ue)
        {
            if (ue != null)
                ue();
        }

        /// <summary>
        /// Controls exist only after InitializeComponent, so the font change has to follow it.
        /// </summary>
        public SettingsPageUI()
        {
            this.InitializeComponent();
            ChangeFontFamily();
        }

        /// <summary>
        /// True while any flag is set, that is between an edit and the next Apply or page load.
        /// </summary>
        public Boolean HasUnsavedChanges
        {
            get { return (isShredScheduleModified || isBleachScheduleModified || isShredListModified || isNeverShredListModified); }
        }
        /// <summary>
        /// Sets the page language from the current UI culture tag; for any tag beginning with "zh",
        /// such as "zh-CN", the four section labels get a comma-separated font list, where WPF uses
        /// the first installed family. Any exception here is caught and ignored, leaving the
        /// defaults.
        /// </summary>
        private void ChangeFontFamily()
        {
            string cultureIetf = System.Globalization.CultureInfo.CurrentUICulture.IetfLanguageTag;
            try
            {
                Language = System.Windows.Markup.XmlLanguage.GetLanguage(cultureIetf);
                //Fonts and language changes when running
                if (cultureIetf.ToLower().StartsWith("zh"))
                {

                    ShredScheduleListLabel.FontFamily = new FontFamily("MS Yahei, Simsun");
                    ShredScheduleLabel.FontFamily = new FontFamily("MS Yahei, Simsun");
                    BleachScheduleLabel.FontFamily = new FontFamily("MS Yahei, Simsun");
                    NeverShredListLabel.FontFamily = new FontFamily("MS Yahei, Simsun");
                }

            }
            catch (Exception e) { }
        }

        /// <summary>
        /// IsChecked is bool?, so the cast requires a two-state box; a null value would throw.
        /// </summary>
        public Boolean RecycleBin
        {
            get { return (Boolean)RecycleBinCheckBox.IsChecked; }
            set { RecycleBinCheckBox.IsChecked = value; }
        }
        public Boolean TempSysFiles
        {
            get { return (Boolean)TempSysFilesCheckBox.IsChecked; }
            set { TempSysFilesCheckBox.IsChecked = value; }
        }
        public Boolean TempIntFiles
        {
            get { return (Boolean)TempIntFilesCheckBox.IsChecked; }
            set { TempIntFilesCheckBox.IsChecked = value; }
        }
        public Boolean Cookies
        {
            get { return (Boolean)CookiesCheckBox.IsChecked; }
            set { CookiesCheckBox.IsChecked = value; }
        }

        /// <summary>
        /// This and the following Shred properties pass straight through to the ShredScheduler
        /// control, with no conversion or checks here.
        /// </summary>
        public string ShredTriggerType
        {
            get
            {
                return ShredScheduler.ScheduleType;
            }
            set
            {
                ShredScheduler.ScheduleType = value;
            }
        }

        public DateTime ShredDate
        {
            get
            {
                return ShredScheduler.Date;
            }
            set
            {
                ShredScheduler.Date = value;
            }
        }

        public DateTime ShredTime
        {
            get
            {
                return ShredScheduler.Time;
            }
            
            set
            {
                ShredScheduler.Time = value;
            }
        }

        public int ShredWeeklyDayOfWeek
        {
            get
            {
                return ShredScheduler.DayOfWeek;
            }
            set
            {
                ShredScheduler.DayOfWeek = value;
            }
        }
        public int ShredMonthlyWeekNumber
        {
            get
            {
                return ShredScheduler.WeekOfMonth;
            }
            set
            {
                ShredScheduler.WeekOfMonth = value;
            }
        }

        /// <summary>
        /// Same pass-through, to the BleachScheduler control.
        /// </summary>
        public string BleachTriggerType
        {
            get
            {
                return BleachScheduler.ScheduleType;
            }
            set
            {
                BleachScheduler.ScheduleType = value;
            }
        }

        

        public DateTime BleachDate
        {
            get
            {
                return BleachScheduler.Date;
            }
            set
            {
                BleachScheduler.Date = value;
            }
        }

        public DateTime BleachTime
        {
            get
            {
                return BleachScheduler.Time;
            }

            set
            {
                BleachScheduler.Time = value;
            }
        }

        public int BleachWeeklyDayOfWeek
        {
            get
            {
                return BleachScheduler.DayOfWeek;
            }
            set
            {
                BleachScheduler.DayOfWeek = value;
            }
        }
        public int BleachMonthlyWeekNumber
        {
            get
            {
                return BleachScheduler.WeekOfMonth;
            }
            set
            {
                BleachScheduler.WeekOfMonth = value;
            }
        }
        /// <summary>
        /// Returns the paths of checked entries in list order; since unchecking an entry removes
        /// it, this is normally every entry.
        /// </summary>
        private List<string> CreatePathsList(List<System.Windows.Controls.CheckBox> cbList)
        {
            List<string> retn = new List<string>();

            foreach (System.Windows.Controls.CheckBox cb in cbList)
                if ((Boolean)cb.IsChecked)
                    retn.Add(cb.Content.ToString());

            return retn;
        }
        /// <summary>
        /// Adds each path in order through AddListEntry; an empty list adds nothing.
        /// </summary>
        private void AddEntries(List<string> paths, StackPanel sp)
        {
            foreach (string path in paths)
                AddListEntry(path, sp);
        }
        /// <summary>
        /// Setting replaces the whole list: the tracking list and the panel are both cleared, then
        /// the new paths are added checked, without touching the dirty flags.
        /// </summary>
        public List<string> ShredList
        {
            get
            {
                return CreatePathsList(m_shredListEntries);
            }

            set
            {
                m_shredListEntries.Clear();
                ShredListPanel.Children.Clear();
                AddEntries(value, ShredListPanel);
            }
        }
        public List<string> NeverShredList
        {
            get
            {
                return CreatePathsList(m_neverShredListEntries);
            }

            set
            {
                m_neverShredListEntries.Clear();
                NeverShredListPanel.Children.Clear();
                AddEntries(value, NeverShredListPanel);
            }
        }

        /// <summary>
        /// The usage record is skipped before load and SettingModified ignores the call then too,
        /// so the scheduler's initial values don't count as an edit.
        /// </summary>
        private void ShredSchedulerUpdated(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.SettingPageShredSchedulerUpdated);
            }
            SettingModified(ref isShredScheduleModified);
         }

        /// <summary>
        /// Same as ShredSchedulerUpdated, for the bleach schedule.
        /// </summary>
        private void BleachSchedulerUpdated(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.SettingPageBleachSchedulerUpdated);
            }
            SettingModified(ref isBleachScheduleModified);
        }

      

        /// <summary>
        /// Chooses the tracking list by the panel holding the checkbox; a box not yet in either
        /// panel yields null.
        /// </summary>
        private List<System.Windows.Controls.CheckBox> GetEntryList(System.Windows.Controls.CheckBox entry)
        {
            if (entry.Parent == NeverShredListPanel)
                return m_neverShredListEntries;

            if (entry.Parent == ShredListPanel)
                return m_shredListEntries;

            return null;
        }

        /// <summary>
        /// Searches the never-shred entries first, then the shred entries, stopping at the first
        /// match. onTheOtherList is set only when the match is on the list other than sp: adding to
        /// ShredListPanel a path already on the never-shred list returns true with onTheOtherList
        /// true, while a path already on ShredListPanel returns true with it false.
        /// </summary>
        private Boolean EntryExisted(string path, StackPanel sp, ref Boolean onTheOtherList)
        {
            Boolean existed = false;
            onTheOtherList = false;

            foreach (System.Windows.Controls.CheckBox cb in m_neverShredListEntries)
            {
                if (cb.Content.ToString() == path)
                {
                    existed = true;
                    if (ShredListPanel != sp)
                        break;

                    onTheOtherList = true;
                    break;
                }
            }

            if (!existed)
            {
                foreach (System.Windows.Controls.CheckBox cb in m_shredListEntries)
                {
                    if (cb.Content.ToString() == path)
                    {
                        existed = true;

                        if (NeverShredListPanel != sp)
                            break;

                        onTheOtherList = true;
                        break;
                    }
                }
            }
            
            return existed;
        }
        /// <summary>
        /// The box must join the panel before GetEntryList runs, because the list is chosen by
        /// cb.Parent; in the other order the entry would show but never be tracked or removable.
        /// Handlers are hooked after IsChecked is set, so the initial check raises no event.
        /// </summary>
        private void AddListEntry(string path, StackPanel sp)
        {
            System.Windows.Controls.CheckBox cb = new System.Windows.Controls.CheckBox();
            cb.IsChecked = true;
            cb.Content = path;


            sp.Children.Add(cb);
            List<System.Windows.Controls.CheckBox> entryList = GetEntryList(cb);

            if (entryList != null)
            {
                entryList.Add(cb);
                cb.Checked += new RoutedEventHandler(CustomEntryCheckBox_Checked);
                cb.Unchecked += new RoutedEventHandler(CustomEntryCheckBox_UnChecked);
            }
        }


        /// <summary>
        /// Nothing to do: new entries start checked and an unchecked one is removed at once.
        /// </summary>
        private void CustomEntryCheckBox_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Unchecking deletes the entry. The dirty flag is picked by cb.Parent before the box
        /// leaves its panel, since removal clears Parent and neither branch would match afterwards.
        /// </summary>
        private void CustomEntryCheckBox_UnChecked(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox cb = (System.Windows.Controls.CheckBox)sender;
            List<System.Windows.Controls.CheckBox> entryList = GetEntryList(cb);

            if (entryList.Remove(cb))
            {
                if (cb.Parent == ShredListPanel)
                    SettingModified(ref isShredListModified);
                else if (cb.Parent == NeverShredListPanel)
                    SettingModified(ref isNeverShredListModified);

                ((StackPanel)cb.Parent).Children.Remove(cb);
            }
        }

        /// <summary>
        /// Adds a chosen folder to the shred list unless it is already on either list; a cancelled
        /// dialog changes nothing. A duplicate on the same list is ignored silently, while one
        /// found on the never-shred list shows a warning.
        /// </summary>
        private void ShredAddButton_Click(object sender, RoutedEventArgs e)
        {
            UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.SettingPageShredAddClicked);
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            DialogResult result = dialog.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                Boolean onTheOtherList = false;
                // Paths are compared as exact strings, so the same folder written with different
                // letter case counts as new.
                Boolean exist = EntryExisted(dialog.SelectedPath, ShredListPanel, ref onTheOtherList);
                if (!exist)
                {
                    AddListEntry(dialog.SelectedPath, ShredListPanel);
                    SettingModified(ref isShredListModified);
                }
                else
                {
                    if (onTheOtherList)
                    {
                        // The format resource gets the never-shred heading, naming the list that
                        // already holds the folder.
                        string errorMessage = string.Format(Properties.Resources.SettingsPage_FolderOnOtherList, Properties.Resources.SettingsPage_NeverShredListHeading);
                        System.Windows.MessageBox.Show(errorMessage, Properties.Resources.ProductName,
                            MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }
            }
        }
        /// <summary>
        /// Mirror of ShredAddButton_Click for the never-shred list; the warning names the shred
        /// list heading instead.
        /// </summary>
        private void NeverShredAddButton_Click(object sender, RoutedEventArgs e)
        {
            UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.SettingPageNeverShredAddClicked);
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            DialogResult result = dialog.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                Boolean onTheOtherList = false;

                Boolean exist = EntryExisted(dialog.SelectedPath, NeverShredListPanel, ref onTheOtherList);
                if (!exist)
                {
                    AddListEntry(dialog.SelectedPath, NeverShredListPanel);
                    SettingModified(ref isNeverShredListModified);
                }
                else
                {
                    if (onTheOtherList)
                    {
                        string errorMessage = string.Format(Properties.Resources.SettingsPage_FolderOnOtherList, Properties.Resources.SettingsPage_ShredListHeading);
                        System.Windows.MessageBox.Show(errorMessage, Properties.Resources.ProductName,
                            MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }
            }

        }

        /// <summary>
        /// Each of the four cleanup checkbox handlers marks isShredListModified, so toggling any of
        /// them makes Apply raise ShredListModified.
        /// </summary>
        private void RecycleBin_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.SettingPageRecycleBinChecked);
            }
            SettingModified(ref isShredListModified);
        }

        private void RecycleBin_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.SettingPageRecycleBinUnchecked);
            }
            SettingModified(ref isShredListModified);
        }

        private void TempSysFiles_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.SettingPageTempSysChecked);
            }
            SettingModified(ref isShredListModified);
        }

        private void TempSysFiles_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.SettingPageTempSysUnchecked);
            }
            SettingModified(ref isShredListModified);
        }

        private void TempIntFiles_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.SettingPageIntFilesChecked);
            }
            SettingModified(ref isShredListModified);
        }

        private void TempIntFiles_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.SettingPageIntFilesUnchecked);
            }
            SettingModified(ref isShredListModified);
        }

        private void Cookies_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.SettingPageCookiesChecked);
            }
            SettingModified(ref isShredListModified);
         }

        private void Cookies_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.SettingPageCookiesUnchecked);
            }
            SettingModified(ref isShredListModified);
         }

        /// <summary>
        /// Logs the page visit, then clears all flags so anything set before or during load starts
        /// as unchanged.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.SettingPageOpened);
            InitData();
        }

        /// <summary>
        /// Also disables Apply, so it is enabled again only by the next edit after load.
        /// </summary>
        private void InitData()
        {
            //Indicating no modifications to all fields
            isShredScheduleModified = false;
            isBleachScheduleModified = false;
            isShredListModified = false;
            isNeverShredListModified = false;
            ApplyButton.IsEnabled = false;
        }

        /// <summary>
        /// Raises the events for modified groups in a fixed order (shred schedule, bleach schedule,
        /// shred list, never-shred list), then InitData clears the flags and disables Apply; a
        /// handler that throws stops the later events and leaves the flags set.
        /// </summary>
        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            if (isShredScheduleModified)
                RaiseUpdateEvent(ShredScheduleModified);
            if (isBleachScheduleModified)
                RaiseUpdateEvent(BleachScheduleModified);
            if (isShredListModified)
                RaiseUpdateEvent(ShredListModified);
            if (isNeverShredListModified)
                RaiseUpdateEvent(NeverShredListModified);
            InitData();
        }
    }
}
