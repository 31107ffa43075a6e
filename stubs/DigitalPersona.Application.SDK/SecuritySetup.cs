// Stand-in for the host SDK's Security Setup wizard contract: only the members the plug-in
// implements or calls, so that a wizard host can call them through these interfaces.
using System;
using System.Windows.Controls;
using System.Windows.Input;
using DigitalPersona.Application.SDK.Site.SecuritySetup;

namespace DigitalPersona.Application.SDK.Plugin.SecuritySetup
{
    public enum PluginStatusType { Error, EnrollmentRequired }

    public enum RestartType { }

    public interface IPluginStatus
    {
        PluginStatusType Type { get; }
        RestartType RestartRequired { get; }
        string Description { get; }
        ICommand ApplyCommand { get; }
    }

    public interface IPageHeader
    {
        string PageTitle { get; }
        string PageDescription { get; }
        string PageAction { get; }
        string StepTitle { get; }
    }

    public interface IPageCommands
    {
        ICommand NextCommand { get; }
        ICommand BackCommand { get; }
        ICommand CancelCommand { get; }
        ICommand SkipCommand { get; }
    }

    public interface IPage
    {
        IPageHeader Header { get; }
        Page Page { get; }
        IPageCommands Commands { get; }
    }

    public interface IPlugin
    {
        Guid Id { get; }
        string DisplayName { get; }
        ISecuritySetupSite Site { set; }
        IPage[] Pages { get; }
        IPluginStatus Status { get; }
    }
}

namespace DigitalPersona.Application.SDK.Site.SecuritySetup
{
    /// <summary>
    /// The wizard host's side: what its own Next and Cancel buttons do.
    /// </summary>
    public interface ISecuritySetupSite
    {
        ICommand DefaultNext { get; }
        ICommand DefaultCancel { get; }
    }
}
