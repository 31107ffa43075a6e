// Stand-in for the host SDK's console plug-in contract: only the members the plug-ins implement,
// so that a host can call them through these interfaces.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DigitalPersona.Application.SDK.Site;

namespace DigitalPersona.Application.SDK.Plugin
{
    public enum SecurityLevel { Medium }

    public enum ScrollingMode { Automatic }

    public interface IClickableIcon { }

    public interface INotification : INotifyPropertyChanged
    {
        SecurityLevel Level { get; set; }
        string Explanation { get; }
        bool IsDismissible { get; set; }
        bool IsEnabled { get; set; }
        ICommand Action { get; }
    }

    public interface IPageInformation
    {
        ImageSource Branding { get; }
        ImageSource Icon { get; }
        ICommand LearnMore { get; }
        string Version { get; }
        IClickableIcon CustomIcon { get; }
    }

    public interface IConsolePage
    {
        string UniqueId { get; }
        string FormalName { get; }
        string FriendlyName { get; }
        string Description { get; }
        string Tooltip { get; }
        ImageSource Icon { get; }
        SecurityLevel Level { get; set; }
        string Explanation { get; }
        bool IsEnabled { get; set; }
        IConsoleSite Callback { get; set; }
        ObservableCollection<INotification> Notifications { get; }
        ICommand ShowHelp { get; }
        string Parameters { set; }
        Page Page { get; }
        bool IsDirty(out string messageText);
        ScrollingMode ScrollingMode { get; }
        IPageInformation PageInformation { get; }
    }
}

namespace DigitalPersona.Application.SDK.Site
{
    /// <summary>
    /// The console host's side, handed to a page through Callback.
    /// </summary>
    public interface IConsoleSite { }
}
