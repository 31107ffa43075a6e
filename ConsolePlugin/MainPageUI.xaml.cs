/*
 * Code-behind for a WPF page with a shred button, a bleach button and eight option checkboxes.
 * Each checkbox's state is exposed as a bool property and also raised as a CheckBoxEvent carrying
 * the new state, and each button click is raised as a ClickEvent. A host can therefore subscribe
 * to events and read or set the properties instead of touching controls. Every click handler and
 * the Loaded handler record a navigation path in the UsageReport singleton, while checkbox changes
 * are recorded only once the page has loaded. The constructor also switches label fonts for
 * Chinese UI cultures.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Globalization;
using System.Windows.Markup;
using System.Windows.Baml2006;

namespace ConsolePlugin
{
    /// <summary>
    /// Interaction logic for MainPageUI.xaml
    /// </summary>
    public partial class MainPageUI : Page
    {
        public MainPageUI() {
            InitializeComponent();
            // Runs after InitializeComponent because the labels it changes exist only once the
            // XAML has been loaded.
            ChangeFontFamily();
        }

        // Change the Font Family based on CultureInfo
        private void ChangeFontFamily()
        {
            // The tag comes from the UI culture, e.g. "zh-CN" or "en-US". Any tag starting with
            // "zh" in any case, such as "zh-TW", switches the fonts, while "en-US" only sets
            // Language.
            String lang = CultureInfo.CurrentUICulture.IetfLanguageTag;
            // Any exception is swallowed, leaving whatever was already set before the throw and
            // the default fonts otherwise.
            try
            {
                this.Language = XmlLanguage.GetLanguage(lang);
                //change font family for CH
                if (lang.ToLower().StartsWith("zh"))
                {
                    // WPF reads the comma-separated string as a fallback list, so Simsun is used
                    // for glyphs the first family lacks or when the first family is not installed.
                    BleachLabel.FontFamily = new FontFamily("MS Yahei, Simsun");
                    BleachOptionLabel.FontFamily = new FontFamily("MS Yahei, Simsun");
                    ShredLabel.FontFamily = new FontFamily("MS Yahei, Simsun");
                }
            }
            catch (Exception e) { }
        }
                // Event handling infrastructure

        public delegate void ClickEvent();
        /// <summary>
        /// Carries the checkbox's new state: true from a Checked handler, false from an Unchecked
        /// handler.
        /// </summary>
        public delegate void CheckBoxEvent(bool state);
        
        /// <summary>
        /// No subscribers are added in this class, so until a host subscribes, clicks and toggles
        /// only produce usage records.
        /// </summary>
        public event ClickEvent ShredClicked;
        public event ClickEvent BleachClicked;
        public event CheckBoxEvent RecycleBinModified;
        public event CheckBoxEvent TempSysFilesModified;
        public event CheckBoxEvent TempIntFilesModified;
        public event CheckBoxEvent CookiesModified;
        public event CheckBoxEvent DesktopIconModified;
        public event CheckBoxEvent RightClickModified;
        public event CheckBoxEvent ShredBrowserModified;
        public event CheckBoxEvent VerifyPasswordModified;
        /// <summary>
        /// An event with no subscribers is null, so invoking it without this check would throw
        /// NullReferenceException.
        /// </summary>
        private void RaiseClickEvent(ClickEvent ce)
        {
            if (ce != null)
                ce();
        }
        private void RaiseCheckBoxEvent(CheckBoxEvent cbe, Boolean state)
        {
            if (cbe != null)
                cbe(state);
        }

        // Publicly-accessible properties
        public bool RecycleBin
        {
            // IsChecked is a nullable bool, and reading Value throws InvalidOperationException
            // when it is null, so these getters assume the boxes stay two-state.
            get { return RecycleBinCheckBox.IsChecked.Value; }
            // Assigning a different value raises the box's Checked or Unchecked event. Assigning
            // the value it already has raises neither.
            set { RecycleBinCheckBox.IsChecked = value; }
        }
        public bool TempSysFiles
        {
            get { return TempSysFilesCheckBox.IsChecked.Value; }
            set { TempSysFilesCheckBox.IsChecked = value; }
        }
        public bool TempIntFiles
        {
            get { return TempIntFilesCheckBox.IsChecked.Value; }
            set { TempIntFilesCheckBox.IsChecked = value; }
        }
        public bool Cookies
        {
            get { return CookiesCheckBox.IsChecked.Value; }
            set { CookiesCheckBox.IsChecked = value; }
        }
        public bool DesktopIcon
        {
            get { return DesktopIconCheckBox.IsChecked.Value; }
            set { DesktopIconCheckBox.IsChecked = value; }
        }
        public bool RightClick {
            get { return RightClickCheckBox.IsChecked.Value; }
            set { RightClickCheckBox.IsChecked = value; }
        }
        public bool ShredBrowser
        {
            get { return ShredBrowserCheckBox.IsChecked.Value; }
            set { ShredBrowserCheckBox.IsChecked = value; }
        }
        public bool VerifyPassword
        {
            get { return VerifyPasswordCheckBox.IsChecked.Value; }
            set { VerifyPasswordCheckBox.IsChecked = value; }
        }

        // Event Handlers for anything.

        private void ShredButton_Click(object sender, RoutedEventArgs e)
        {
            // Subscribers run before the usage record is added, so an exception thrown by a
            // subscriber skips the record.
            RaiseClickEvent(ShredClicked);
            UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageShredClicked);
        }

        /// <summary>
        /// Same order as the shred button: subscribers run first, then the usage entry is added.
        /// </summary>
        private void BleachButton_Click(object sender, RoutedEventArgs e)
        {
            RaiseClickEvent(BleachClicked);
            UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageBleachClicked);
        }

        private void RecycleBin_Checked(object sender, RoutedEventArgs e)
        {
            // Before load, state changes are not recorded as usage; examples are values applied
            // during InitializeComponent or property sets made by the host. The Modified event
            // below is still raised in both cases.
            if (this.IsLoaded)
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageRecycleBinChecked);
            RaiseCheckBoxEvent(RecycleBinModified, true);
        }

        private void RecycleBin_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageRecycleBinUnchecked);
            RaiseCheckBoxEvent(RecycleBinModified, false);
        }

        private void TempSysFiles_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageTempSysChecked);
            RaiseCheckBoxEvent(TempSysFilesModified, true);
        }

        private void TempSysFiles_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageTempSysUnchecked);
            RaiseCheckBoxEvent(TempSysFilesModified, false);
        }

        private void TempIntFiles_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageIntFilesChecked);
            RaiseCheckBoxEvent(TempIntFilesModified, true);
        }

        private void TempIntFiles_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageIntFilesUnchecked);
            RaiseCheckBoxEvent(TempIntFilesModified, false);
        }

        private void Cookies_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageCookiesChecked);
            RaiseCheckBoxEvent(CookiesModified, true);
        }

        private void Cookies_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageCookiesUnchecked);
            RaiseCheckBoxEvent(CookiesModified, false);
        }

        private void DesktopIcon_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageDesktopIconChecked);
            RaiseCheckBoxEvent(DesktopIconModified, true);
        }
    
        private void DesktopIcon_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageDesktopIconUnchecked);
            RaiseCheckBoxEvent(DesktopIconModified, false);
        }

        private void RightClicked_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageRightClickChecked);
            RaiseCheckBoxEvent(RightClickModified, true);
        }

        private void RightClicked_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageRightClickUnchecked);
            RaiseCheckBoxEvent(RightClickModified, false);
        }

        private void ShredBrowser_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageShredBrowserChecked);
            RaiseCheckBoxEvent(ShredBrowserModified, true);
        }

        private void ShredBrowser_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageShredBrowserUnchecked);
            RaiseCheckBoxEvent(ShredBrowserModified, false);
        }

        /// <summary>
        /// Only reports the toggle of this option; no password is checked or handled here.
        /// </summary>
        private void VerifyPassword_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageVerifyPasswordChecked);
            RaiseCheckBoxEvent(VerifyPasswordModified, true);
        }

        private void VerifyPassword_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
                UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageVerifyPasswordUnchecked);
            RaiseCheckBoxEvent(VerifyPasswordModified, false);
        }

        /// <summary>
        /// Loaded fires each time the page enters the element tree, so removing and re-adding the
        /// page records another MainPageOpened entry.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            UsageReport.GetInstance().AddNavigationPath(UsageReport.NavigationPath.MainPageOpened);
        }

        /// <summary>
        /// Nothing is recorded or released on unload.
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {

        }
   }
}
