using System.ComponentModel;

namespace SecuritySetupPlugin.Common
{
    /// <summary>
    /// Provides additional information about model change state.
    /// </summary>
    public interface IAsyncModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Indicates whether the model is busy or idle.
        /// </summary>
        bool IsBusy { get; }
    }
}
