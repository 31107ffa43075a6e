/*
 * Describes a dismissible notification whose explanation text comes from the resources and which
 * carries no action command. Assigning IsEnabled raises PropertyChanged and marks the notification
 * as dismissed in a settings object.
 */
using System.ComponentModel;
using System.Windows.Input;
using DigitalPersona.Application.SDK.Plugin;
using ConsolePlugin.Properties;
using System;

namespace ConsolePlugin
{
    internal class EPMNotification : INotification
    {
        /// <summary>
        /// The notification starts enabled, dismissible and at medium level; these defaults hold
        /// until a caller assigns otherwise.
        /// </summary>
        private bool _isEnabled = true;
        private bool _isDismissible = true;
        private SecurityLevel _securityLevel = SecurityLevel.Medium;
        private UserSettings m_settings = new UserSettings();

        public SecurityLevel Level
        {
            get
            {
                return _securityLevel;
            }

            set { _securityLevel = value; }
        }

        public string Explanation
        {
            get { return Resources.Notification_EPM; }
         
        }

        public bool IsDismissible
        {
            get { return _isDismissible; }
            set { _isDismissible = value; }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { 
                _isEnabled = value;
                NotifyPropertyChanged("IsEnabled");
                // This runs for any assigned value, so even setting IsEnabled to true records the
                // notification as dismissed.
                m_settings.EPMNotificationDismissed = true;
            }
        }

        public ICommand Action
        {
            // No command is attached, so the notification offers nothing to run.
            get { return null; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
