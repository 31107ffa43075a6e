using DigitalPersona.Application.SDK.Plugin.SecuritySetup;
using SecuritySetupPlugin.Common;
using SecuritySetupPlugin.Model;
using SecuritySetupPlugin.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SecuritySetupPlugin
{
    /// <summary>
    /// Interaction logic for PluginPage.xaml
    /// </summary>
    public partial class PluginPage: Page, IPage
    {
        public PluginPage() {
            InitializeComponent();
        }

        /// <summary>
        /// The view model becomes DataContext. Header and Commands cast DataContext, so both are
        /// null when the page is built with the parameterless constructor.
        /// </summary>
        public PluginPage(IPluginModel pluginModel) {
            InitializeComponent();
            DataContext = new PluginPageViewModel(pluginModel) { AuthenticateBox = AuthenticatePasswordPasswordBox };
        }

        #region IPage interface
        /// <summary>
        /// Gets the header interface, if any.
        /// </summary>
        public IPageHeader Header { get { return DataContext as IPageHeader; } }

        /// <summary>
        /// Gets the WPF page to display; it must be null if this interface does
        /// not provide its own WPF page. Otherwise, every property except Header
        /// and Commands should be completely ignored.
        /// </summary>
        public Page Page { get { return this; } }

        /// <summary>
        /// Gets the commands interface, if any.
        /// </summary>
        public IPageCommands Commands { get { return DataContext as IPageCommands; } }
        #endregion       
        #region Page

        void ThisPage_Loaded(object sender, RoutedEventArgs e) {
            var viewModel = DataContext as PluginPageViewModel; if(viewModel != null) {
                viewModel.LoadCommand.Execute(null);
            }
        }     
        
        // Event handler of the AuthenticationBox control change.
        void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e) {
            // Reading NextCommand already raises CanExecuteChanged on it, and this raises it again
            // so the button follows each password edit. Once authenticated, NextCommand is null
            // and nothing is raised.
            var viewModel = DataContext as PluginPageViewModel; if(viewModel != null && viewModel.NextCommand != null) {
                var commandUpdateNeeded = viewModel.NextCommand as RelayCommand; if(commandUpdateNeeded != null) {
                    commandUpdateNeeded.RaiseCanExecuteChanged();
                }
            }
        }

        // Event handler of the AuthenticationBox control visibility change.
        void AuthenticatePasswordPasswordBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // Focus moves to the password box each time it becomes visible, so the user can type
            // without clicking it first.
            var control = sender as UIElement; if(control != null && control.IsVisible)
            {
                Keyboard.Focus(control);
            }
        }
        #endregion
    }
}
