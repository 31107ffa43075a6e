/*
 * Supplies a base for console pages: derived classes fill the protected name, description and
 * security fields and override the GetIcon, GetNotifications and GetPage hooks, while the base
 * exposes them through the console page interface. Icon, notifications and page are built on first
 * read and then kept in private fields. Several members give fixed answers: the page is always
 * enabled, reports no unsaved changes unless overridden, scrolls automatically and ignores
 * parameters.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;
using DigitalPersona.Application.SDK.Plugin;
using DigitalPersona.Application.SDK.Site;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace ConsolePlugin
{
    public abstract class ConsolePageBase : IConsolePage, INotifyPropertyChanged
    {
        private IConsoleSite _callback;
        private ImageSource _icon;
        private ObservableCollection<INotification> _notifications;
        private Page _page;

        /// <summary>
        /// Left for derived classes to assign; the base only returns it through PageInformation and
        /// never sets it.
        /// </summary>
        protected IPageInformation _pageInformation;

        /// <summary>
        /// Derived classes set these identity strings; the read-only properties below just return
        /// them, so an unset field reads as null.
        /// </summary>
        protected String _uniqueId;
        protected String _formalName;
        protected String _friendlyName;
        protected String _description;
        protected String _tooltip;
        protected SecurityLevel _securityLevel;


        public string UniqueId
        {
            get { return _uniqueId; } 
        }
        public string FormalName
        {
            get { return _formalName; } 
        }

        public string FriendlyName
        {
            get { return _friendlyName; } 
        }

        public string Description
        {
            get { return _description; } 
        }

        public string Tooltip
        {
            get { return _tooltip; } 
        }

        public ImageSource Icon
        {
            // Keeps the first non-null result of GetIcon; because the default GetIcon returns
            // null, a class that does not override it calls GetIcon again on every read.
            get { return _icon ?? (_icon = GetIcon()); }
        }

        public SecurityLevel Level
        {
            get
            { return _securityLevel; }
            set
            { _securityLevel = value; }
        }

        public string Explanation
        {
            get { return null; }
        }

        public bool IsEnabled
        {
            get { return true; }
            // Pages built on this base cannot be disabled: reading always gives true and any
            // assignment throws.
            set { throw new InvalidOperationException(); }
        }

        public IConsoleSite Callback
        {
            get
            {
                return _callback;
            }

            set
            {
                _callback = value;
            }
        }

        public ObservableCollection<INotification> Notifications
        {
            // The collection is created once and the same instance is returned afterwards, so
            // items added later are seen by every caller that already holds it.
            get { return _notifications ?? (_notifications = GetNotifications()); }
        }

        public ICommand ShowHelp
        {
            // A new HelpCommand is created on every read rather than kept.
            get { return new HelpCommand(); }
        }

        public string Parameters
        {
            set { /* Not interested in parameters. */ }
        }

        public Page Page
	    {
            // As with Icon, a null result from GetPage is not kept, so GetPage runs again on the
            // next read.
            get { return _page ?? (_page = GetPage()); }
	    }

        /// <summary>
        /// Derived pages override this to report unsaved changes; the default reports none and
        /// gives no message.
        /// </summary>
        public virtual bool IsDirty(out string messageText)
        {
            messageText = null;
            return false;
        }

        public ScrollingMode ScrollingMode
        {
            get { return ScrollingMode.Automatic; }
        }

        public IPageInformation PageInformation
        {
            get { return _pageInformation; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(String propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual ImageSource GetIcon()
        {
            return null;
        }

        protected virtual ObservableCollection<INotification> GetNotifications()
        {
            return new ObservableCollection<INotification>();
        }

        protected virtual Page GetPage()
        {
            return null;
        }
    }
}
