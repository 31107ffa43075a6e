/*
 * Backs the plugin page with two asynchronous operations, Load and Authenticate, each of which
 * sets IsBusy, runs a two-second blocking step on a thread-pool task under a lock on this model,
 * then reports through the caller's success or failure callback. Both are async void, so callers
 * learn the outcome only through those callbacks, and any exception reaches the failure callback
 * wrapped as a COMException carrying the original message and HResult. IsBusy going false in
 * finally is what re-enables commands built with this model as their IAsyncModel.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using DigitalPersona.Application.SDK.Site.SecuritySetup;
using SecuritySetupPlugin.Common;
using SecuritySetupPlugin.Properties;
using System.Linq;
using DigitalPersona.Application.SDK.Site;
using System.Windows;
using DigitalPersona.Application.SDK.Plugin.SecuritySetup;
using ConsolePlugin;

namespace SecuritySetupPlugin.Model
{
    /// <summary>
    /// The view model of the plugin
    /// </summary>
    internal class PluginModel : BindableBase, IAsyncModel, IPluginModel
    {                    
        bool _isBusy = false;
        bool _isAuthenticated = false;
        ISecuritySetupSite _site;

        public bool IsBusy {
            get { return _isBusy; }
            private set {
                SetProperty(ref this._isBusy, value);
            }
        }

        /// <summary>
        /// Creates a new <see cref="PluginModel"/>.
        /// </summary>
        /// <param name="site">
        /// The <see cref="ISecuritySetupSite"/> interface for this plugin.
        /// </param>
        public PluginModel(ISecuritySetupSite site) {   
            _site = site;
        }    

        /// <summary>
        /// Whether or not is Authenticated
        /// </summary>
        public bool IsAuthenticated {
            get { return _isAuthenticated; }
            private set { SetProperty(ref this._isAuthenticated, value); }
        }

        /// <summary>
        /// The <see cref="ISecuritySetupSite"/> interface of this plugin.
        /// </summary>
        public ISecuritySetupSite Site {
            get { return _site; }
        }

        /// <summary>
        /// Async Load and execute "succeededAction.Invoke" or "failedAction.Invoke"
        /// </summary>  
        public async void Load(Action succeededAction, Action<Exception> failedAction)
        {
            try
            {
                IsBusy = true;
                // Captured before the await so the background work can post back to the caller's
                // thread; if there is no current context, Post throws inside the task and the
                // failure callback runs instead.
                var thisContext = SynchronizationContext.Current;           

                //waiting load result
                await Task.Factory.StartNew(
                    () =>
                    {
                        // Locking this serializes overlapping Load and Authenticate calls on the
                        // same model, so a second call waits until the first one's blocking step
                        // ends.
                        lock (this)
                        {                   
                                Thread.Sleep(2000);
                                thisContext.Post(state =>
                                {
                                }, null);

                        }

                    }
                );

                // Reached only when the awaited task completed without throwing.
                if (succeededAction != null)
                {
                   succeededAction.Invoke();
             
                }
            }
            catch (Exception ex)
            {
                if (failedAction != null)
                {
                    failedAction.Invoke(new COMException(ex.Message, ex.HResult));
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Async Authenticate and execute "succeededAction.Invoke" or "failedAction.Invoke"
        /// </summary>  
        /// <param name="password">The password to authenticate with.</param>
        /// <param name="succeededAction">The action to execute if authentication succeeds.</param>
        /// <param name="failedAction">The action to execute if authentication fails.</param>
        public async void Authenticate(string password, Action succeededAction, Action<Exception> failedAction) {

            try
            {
                IsBusy = true;
                var thisContext = SynchronizationContext.Current;
           
                //waiting authenticate result
                await Task.Factory.StartNew(
                    () =>
                    {
                        lock (this)
                        {
                            Thread.Sleep(2000);
                            // An empty password fails before the comparison with a plain
                            // Exception; a null password throws NullReferenceException here, which
                            // also ends in the failure callback.
                            if (password.Length == 0)
                            {
                                throw new Exception("Password cannot be empty!!!");
                            }
                            // Any password other than the fixed literal fails with
                            // UnauthorizedAccessException, whose HResult is carried into the
                            // wrapping COMException.
                            if (password != "aaaaaa"){

                                throw new UnauthorizedAccessException();
                            }
                            // IsAuthenticated is set through the captured context, so its
                            // PropertyChanged, and the view model notifications chained to it, are
                            // raised on the caller's thread rather than the pool thread.
                            thisContext.Post(state =>
                            {
                                IsAuthenticated = true;
                                
                            }, null);

                        }
                    }
                );

                if (succeededAction != null) {

                    succeededAction.Invoke();

                }


            }
            catch (Exception ex)
            {
                if (failedAction != null) {
                    // For example, an empty password yields a COMException whose message is the
                    // "Password cannot be empty!!!" text.
                    failedAction.Invoke(new COMException(ex.Message, ex.HResult));
                }
            }
            finally
            {
                IsBusy = false;
            }     
        }

        // Gets the security password from the PasswordBox.
        public static string PasswordBoxToPassword(PasswordBox passwordBox) {
            SecureString securePassword = null;
            IntPtr bstr = IntPtr.Zero;
            try
            {
                // Copies the password out of the SecureString into a BSTR and then a managed
                // string; finally disposes the SecureString and zeroes and frees the BSTR even if
                // the conversion throws.
                securePassword = passwordBox.SecurePassword;
                bstr = Marshal.SecureStringToBSTR(securePassword);
                return Marshal.PtrToStringBSTR(bstr);
            }
            finally
            {
                if (securePassword != null) securePassword.Dispose();
                Marshal.ZeroFreeBSTR(bstr);
                bstr = IntPtr.Zero;
            }     
        }
    }
}
