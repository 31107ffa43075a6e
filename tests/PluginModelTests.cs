/*
 * Checks that PluginModel runs Authenticate and Load without blocking: each call marks the model
 * busy, ends by calling exactly one of its success or failure callbacks, and then clears IsBusy.
 * An empty password fails with a COMException, a wrong one with the access-refused message, and
 * the right one sets IsAuthenticated.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using SecuritySetupPlugin.Model;
using Xunit;

namespace Shredder.Tests
{
    public class PluginModelTests
    {
        /// <summary>
        /// Starts a model call, checks that the model is busy while it runs, and waits until it is
        /// idle again; gives the failure, or null after a success.
        /// </summary>
        private static async Task<Exception> RunAsync(PluginModel model, Action<Action, Action<Exception>> call)
        {
            bool succeeded = false;
            Exception error = null;
            TaskCompletionSource<bool> idle = new TaskCompletionSource<bool>();
            // Subscribed before the call starts, so the change back to idle cannot be missed.
            model.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "IsBusy" && !model.IsBusy)
                    idle.TrySetResult(true);
            };

            call(() => succeeded = true, exception => error = exception);
            // The model is still busy when the call returns, so its work finishes later and must
            // be awaited.
            Assert.True(model.IsBusy);
            await idle.Task;

            // Exactly one outcome is allowed: success with no error, or an error without success.
            Assert.NotEqual(succeeded, error != null);
            return error;
        }

        [Fact]
        public async Task AuthenticateWithAnEmptyPasswordFails()
        {
            PluginModel model = new PluginModel(null);
            Exception error = await RunAsync(model, (succeeded, failed) => model.Authenticate("", succeeded, failed));

            Assert.IsType<COMException>(error);
            Assert.Equal("Password cannot be empty!!!", error.Message);
            Assert.False(model.IsAuthenticated);
        }

        [Fact]
        public async Task AuthenticateWithAWrongPasswordIsRefused()
        {
            PluginModel model = new PluginModel(null);
            Exception error = await RunAsync(model, (succeeded, failed) => model.Authenticate("aaaaab", succeeded, failed));

            // Compared by message, so any exception type carrying the standard
            // UnauthorizedAccessException text passes.
            Assert.Equal(new UnauthorizedAccessException().Message, error.Message);
            Assert.False(model.IsAuthenticated);
        }

        [Fact]
        public async Task AuthenticateWithTheRightPasswordSucceeds()
        {
            PluginModel model = new PluginModel(null);
            // IsAuthenticated is posted to the caller's context, which may run it after the call ends.
            TaskCompletionSource<bool> authenticated = new TaskCompletionSource<bool>();
            model.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "IsAuthenticated")
                    authenticated.TrySetResult(model.IsAuthenticated);
            };

            Assert.Null(await RunAsync(model, (succeeded, failed) => model.Authenticate("aaaaaa", succeeded, failed)));
            // The 5-second delay bounds the wait; WhenAny returning the authenticated task shows
            // the change arrived in time.
            Assert.Same(authenticated.Task, await Task.WhenAny(authenticated.Task, Task.Delay(5000)));
            Assert.True(model.IsAuthenticated);
        }

        [Fact]
        public async Task LoadSucceeds()
        {
            PluginModel model = new PluginModel(null);
            // Load already has the shape the helper expects, so it is passed as a method group.
            Assert.Null(await RunAsync(model, model.Load));
        }
    }
}
