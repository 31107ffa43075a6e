/*
 * Reports the plugin's status to the wizard through bindable Type, RestartRequired and Description
 * properties, and exposes an ApplyCommand that updates them. Executing the command calls
 * showDesktopIcon on a new CoreShredderHandler: true sets Type to EnrollmentRequired with the
 * enabled description, while false or any exception sets Type to Error with the exception's
 * message as Description.
 */
using DigitalPersona.Application.SDK.Plugin.SecuritySetup;
using DigitalPersona.Application.SDK.Site;
using System;
using System.Windows.Input;
using SecuritySetupPlugin.Common;
using SecuritySetupPlugin.Properties;
using ConsolePlugin;

namespace SecuritySetupPlugin
{
    public class PluginStatus : BindableBase, IPluginStatus
    {
        PluginStatusType _type;
        /// <summary>
        /// Text shown until ApplyCommand has run once.
        /// </summary>
        string _description = "ApplyCommand Error";
        RestartType _restartRequired;
        RelayCommand _applyCommand;  
      
        public PluginStatus()
        {
        }

        public PluginStatusType Type
        {
            get { return _type; }
            internal set
            {
                // SetProperty raises PropertyChanged only when the value differs, so setting the
                // same status again notifies nothing.
                SetProperty(ref this._type, value);
            }
        }

        public RestartType RestartRequired
        {
            get { return _restartRequired; }
            internal set
            {
                SetProperty(ref this._restartRequired, value);
            }
        }
        public string Description
        {
            get { return _description; }
            internal set
            {
                SetProperty(ref this._description, value);
            }
        }
        public ICommand ApplyCommand {
            get {
                if (_applyCommand == null) {
                    // Created once on first read; with no predicate and no async model, CanExecute
                    // is always true.
                    _applyCommand = new RelayCommand((parameter) =>
                    {
                        try
                        {
                            CoreShredderHandler handler = new CoreShredderHandler();

                            if (!handler.showDesktopIcon())
                            {
                                throw new Exception("ValroNia not responding or not running.");
                            }

                            Type = PluginStatusType.EnrollmentRequired;
                            Description = Resources.PluginStatus_Enabled;
                        }
                        catch (Exception ex)
                        {
                            Type = PluginStatusType.Error;
                            Description = ex.Message;
                        }
                    });
                }
                return _applyCommand;
            }
        }

    }
}
