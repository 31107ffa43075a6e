/*
 * Drives the plugin page's header text and wizard buttons from an IPluginModel. Every model
 * property change, IsBusy included, is re-raised as changes of AuthenticateVisibility, PageAction
 * and NextCommand so bindings re-read them; once IsAuthenticated turns true the password box
 * collapses, the action text switches and NextCommand becomes null. Load and Authenticate share
 * one pair of callbacks: success clears Error, failure stores the exception in Error. Commands are
 * created lazily on first read and follow the model's busy state when the model implements
 * IAsyncModel.
 */
using DigitalPersona.Application.SDK.Plugin.SecuritySetup;
using SecuritySetupPlugin.Common;
using SecuritySetupPlugin.Properties;
using System;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows;
using SecuritySetupPlugin.Model;
using ConsolePlugin;

namespace SecuritySetupPlugin.ViewModel
{    
    /// <summary>
    /// The <see cref="PluginPage"/> view model.
    /// </summary>
    class PluginPageViewModel : BindableBase,
        IPageHeader, IPageCommands
    {
        /// <summary>
        /// Last reported failure; null means none.
        /// </summary>
        Exception _error;

        IPluginModel _PluginModel;
        RelayCommand _loadCommand;       
        RelayCommand _authCommand;
        RelayCommand _cancelCommand;       
        Action _succeededAction;
        Action<Exception> _failedAction;

        /// <summary>        
        /// Value of AuthenticateVisibility property.
        /// </summary>
        public const string _authenticateVisibilityPropertyName = "AuthenticateVisibility";
       /// <summary>
        /// Value of PageAction property.
        /// </summary>
        public const string _pageActionPropertyName = "PageAction";
        /// <summary>
        /// Value of NextCommand property.
        /// </summary>
        public const string _nextCommandPropertyName = "NextCommand";              
        
        /// <summary>
        /// Creates a new <see cref="PluginPageViewModel"/> object.
        /// </summary>
        /// <param name="PluginModel">
        /// The model provides actual algorithm.
        /// </param>
        public PluginPageViewModel(IPluginModel PluginModel) {
         
            _PluginModel = PluginModel;

            // The names raised here must match the property names exactly, or bindings to those
            // properties are not refreshed.
            _PluginModel.PropertyChanged += (sender, propertyChanged) =>
            {
                OnPropertyChanged(_authenticateVisibilityPropertyName);
                OnPropertyChanged(_pageActionPropertyName);
                OnPropertyChanged(_nextCommandPropertyName);
            };

            // Setting null goes through SetProperty, so a page that failed earlier is notified
            // that the error is gone.
            _succeededAction = () => {Error = null;};  //clear Error on success. it needs for the second invocation of the same page.
            _failedAction = exception => this.Error = exception;
        }

        /// <summary>
        /// <see cref="IPageHeader"/>
        /// </summary>
        public string PageTitle { get { return Resources.PluginPage_PageTitle; } }
        public string PageDescription { get { return Resources.PluginPage_PageDescription; } }
        public string PageAction {
            get {
                // Read again whenever the model raises any PropertyChanged, through the handler
                // set up in the constructor.
                if(_PluginModel.IsAuthenticated)
                {
                    return Resources.PluginPage_Authenticated_PageAction;
                }
                else
                {
                    return Resources.PluginPage_Authenticate_PageAction;
                }
            }
        }
        public string StepTitle { get { return Resources.PluginPage_StepTitle; } }

        /// <summary>
        /// <see cref="IPageCommands"/>
        /// </summary>
        public ICommand NextCommand {
            get {
                    RelayCommand command = null;

                    // Only the unauthenticated state offers a Next command; after authentication
                    // this getter returns null.
                    if(!_PluginModel.IsAuthenticated)
                    {       
                       command = AuthCommand;                        
                    }
                    
                    if(command != null)
                    {
                        // Raising CanExecuteChanged on every read means each binding refresh, such
                        // as one triggered by the model's PropertyChanged, also re-evaluates
                        // whether Authenticate is enabled.
                        command.RaiseCanExecuteChanged();
                    }
                    return command;
            }
        }
        public ICommand BackCommand { get { return null;} }
        public ICommand CancelCommand {
            get {
                if(_cancelCommand == null) {
                    _cancelCommand = new RelayCommand(parameter => {                        
                        // Forwards to the site's default cancel with the same parameter; disabled
                        // while the model is busy.
                        _PluginModel.Site.DefaultCancel.Execute(parameter);   
                    }, _PluginModel as IAsyncModel);
                }
                return _cancelCommand;
            }
        }
        public ICommand SkipCommand { get { return null; } }
        public PasswordBox AuthenticateBox { get; set; }             
         public Visibility AuthenticateVisibility {
            get { return _PluginModel.IsAuthenticated ? Visibility.Collapsed : Visibility.Visible; }
        }

        public Exception Error
        {
            get
            {
                // With no error stored, a new COMException with HResult zero is returned on each
                // read, so bindings to Error's members never see null.
                if(_error == null)
                {
                    return new COMException("", 0);
                }
                return _error;
            }
            set {
                    SetProperty(ref _error, value);
            }
        }        

        internal RelayCommand LoadCommand {
            get {
                if(_loadCommand == null) {
                    _loadCommand = new RelayCommand(parameter => {                                                
                        // Passes the shared callbacks, so a failed load shows up in Error just as
                        // a failed authentication does.
                        _PluginModel.Load(_succeededAction, _failedAction);                        
                    }, _PluginModel as IAsyncModel);
                }
                return _loadCommand;
            }
        }

        internal RelayCommand AuthCommand {
            get {
                if(_authCommand == null) {
                    _authCommand = new RelayCommand(parameter => {
                        // The password is read only when the command executes; CanExecute stays
                        // false until AuthenticateBox is set and while the model is busy.
                        _PluginModel.Authenticate(PluginModel.PasswordBoxToPassword(AuthenticateBox), () =>
                        {
                            _succeededAction.Invoke();
                            // On success the error is cleared first, then the site's default Next
                            // runs with the original command parameter.
                            _PluginModel.Site.DefaultNext.Execute(parameter);
                        }, _failedAction); 
                    }, parameter => AuthenticateBox != null, _PluginModel as IAsyncModel);
                }
                return _authCommand;
            }
        }

    }
}
