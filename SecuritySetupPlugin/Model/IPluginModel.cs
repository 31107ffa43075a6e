using System;
using System.ComponentModel;
using DigitalPersona.Application.SDK.Site.SecuritySetup;

namespace SecuritySetupPlugin.Model
{
    /// <summary>
    /// Interface for model of the plugin.
    /// </summary>
    public interface IPluginModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Get the flag indicating if the Security Setup plugin is authenticated.
        /// </summary>
        bool IsAuthenticated { get; }

        /// <summary>
        /// Get security setup site.
        /// </summary>
        ISecuritySetupSite Site { get; }

        /// <summary>
        /// Load resources required by the plugin and the Security Setup task.
        /// </summary>
        /// <param name="succeededAction">Action invoked if load succeeded.</param>
        /// <param name="failedAction">Action invoked if load failed.</param>
        void Load(Action succeededAction, Action<Exception> failedAction);

        /// <summary>
        /// Authenticate the task with given password asynchronously.
        /// </summary>
        /// <param name="password">Password to authenticate the task.</param>
        /// <param name="succeededAction">Action invoked if authentication succeeded.</param>
        /// <param name="failedAction">Action invoked if authentication failed.</param>
        void Authenticate(string password, Action succeededAction, Action<Exception> failedAction);
    }
}
