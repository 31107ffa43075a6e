// Example host for the two plug-ins. It does the console host's part (a tab per console page, with
// its notifications and Help, and the unsaved-changes question when the window closes) and the
// Security Setup wizard host's part (a tab with the plug-in's page, its header, Next and Cancel).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Navigation;
using ConsolePlugin;
using DigitalPersona.Application.SDK.Plugin;
using DigitalPersona.Application.SDK.Plugin.SecuritySetup;
using DigitalPersona.Application.SDK.Site.SecuritySetup;
using SecuritySetupPlugin;
using SecuritySetupPlugin.Common;

namespace Host
{
    /// <summary>
    /// Program is both the window that holds every tab and the wizard plug-in's site, so the
    /// plug-in reaches the host's own Next and Cancel through DefaultNext and DefaultCancel.
    /// </summary>
    public class Program : ISecuritySetupSite
    {
        private readonly Window m_window = new Window { Title = ConsolePlugin.Properties.Resources.ProductName, Width = 640, Height = 640 };
        private readonly TabControl m_tabs = new TabControl();
        /// <summary>
        /// The pages are kept here so that Window_Closing can ask each one for unsaved changes.
        /// </summary>
        private readonly List<IConsolePage> m_consolePages = new List<IConsolePage>();
        private readonly Plugin m_plugin = new Plugin();

        /// <summary>
        /// WPF needs its UI thread to be a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // The application comes first: the console pages dispose the usage report on its exit.
            Application application = new Application();
            // Program is built only after the Application exists, because MainPage's constructor
            // subscribes to Application.Current.Exit, and that would be null before this point.
            application.Run(new Program().m_window);
        }

        private Program()
        {
            // Next runs the plug-in status's ApplyCommand with the same parameter, then shows the
            // status description under the plug-in's display name.
            DefaultNext = new RelayCommand(parameter =>
            {
                m_plugin.Status.ApplyCommand.Execute(parameter);
                MessageBox.Show(m_plugin.Status.Description, m_plugin.DisplayName);
            });
            DefaultCancel = new RelayCommand(parameter => m_window.Close());

            // Tabs appear in the order they are added: main page, settings page, then the wizard
            // page.
            AddConsolePage(new MainPage());
            AddConsolePage(new SettingsPage());
            AddWizardPage();
            m_window.Content = m_tabs;
            m_window.Closing += Window_Closing;
        }

        public ICommand DefaultNext { get; }

        public ICommand DefaultCancel { get; }

        private void AddConsolePage(IConsolePage page)
        {
            m_consolePages.Add(page);
            DockPanel panel = new DockPanel();
            // Notifications are read once, when the tab is built, so a notification added later is
            // not shown.
            foreach (INotification notification in page.Notifications)
                AddNotification(panel, notification);
            AddDocked(panel, new Button { Content = "Help", Command = page.ShowHelp, HorizontalAlignment = HorizontalAlignment.Right }, Dock.Top);
            panel.Children.Add(new Frame { Content = page.Page, NavigationUIVisibility = NavigationUIVisibility.Hidden });
            m_tabs.Items.Add(new TabItem { Header = page.FriendlyName, Content = panel });
        }

        /// <summary>
        /// Each notification gets a row; only a dismissible one gets a Dismiss button, which
        /// disables the notification and removes that row from the panel.
        /// </summary>
        private static void AddNotification(DockPanel panel, INotification notification)
        {
            DockPanel row = new DockPanel();
            if (notification.IsDismissible)
            {
                Button dismiss = new Button { Content = "Dismiss" };
                dismiss.Click += (sender, e) =>
                {
                    notification.IsEnabled = false;
                    panel.Children.Remove(row);
                };
                AddDocked(row, dismiss, Dock.Right);
            }
            row.Children.Add(new TextBlock { Text = notification.Explanation, TextWrapping = TextWrapping.Wrap });
            AddDocked(panel, row, Dock.Top);
        }

        /// <summary>
        /// The dock is set before the element is added; a DockPanel gives space to children in the
        /// order they were added, and the last child fills what is left.
        /// </summary>
        private static void AddDocked(DockPanel panel, UIElement element, Dock dock)
        {
            DockPanel.SetDock(element, dock);
            panel.Children.Add(element);
        }

        private void AddWizardPage()
        {
            // The plug-in needs its site before its pages are read.
            m_plugin.Site = this;
            // Pages builds a new page on every read, so it is read once and that page is used
            // throughout.
            IPage page = m_plugin.Pages[0];
            DockPanel panel = new DockPanel();
            AddDocked(panel, new TextBlock { Text = page.Header.PageTitle, FontSize = 18 }, Dock.Top);
            AddDocked(panel, new TextBlock { Text = page.Header.PageDescription, TextWrapping = TextWrapping.Wrap }, Dock.Top);
            TextBlock action = new TextBlock();
            // The title and description are copied once, but PageAction is bound, so the text can
            // follow later changes to it.
            action.SetBinding(TextBlock.TextProperty, new Binding("PageAction") { Source = page.Header });
            AddDocked(panel, action, Dock.Top);

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            Button next = new Button { Content = "Next", MinWidth = 75 };
            // The view model replaces NextCommand once the password is accepted.
            next.SetBinding(Button.CommandProperty, new Binding("NextCommand") { Source = page.Commands });
            buttons.Children.Add(next);
            buttons.Children.Add(new Button { Content = "Cancel", MinWidth = 75, Command = page.Commands.CancelCommand });
            // The buttons are docked before the Frame is added, so the page fills the space
            // between the header and the buttons.
            AddDocked(panel, buttons, Dock.Bottom);

            panel.Children.Add(new Frame { Content = page.Page, NavigationUIVisibility = NavigationUIVisibility.Hidden });
            m_tabs.Items.Add(new TabItem { Header = m_plugin.DisplayName, Content = panel });
        }

        /// <summary>
        /// Asks each console page for unsaved changes; Yes keeps the window open so they can be applied.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            foreach (IConsolePage page in m_consolePages)
            {
                string message;
                // Every dirty page is asked in turn. A Yes to any of them keeps the window open,
                // and a later No does not reset that.
                if (page.IsDirty(out message) && MessageBox.Show(message, m_window.Title, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    e.Cancel = true;
            }
        }
    }
}
