using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SecuritySetupPlugin.Common
{
    /// <summary>
    /// Implements View Model classes that are normally used from XAML bindings.
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Checks if a object's property value as changed, updates it
        /// and notifies registered <see cref="PropertyChanged"/> event
        /// handlers.
        /// </summary>
        /// <typeparam name="T">The object type.</typeparam>
        /// <param name="storage">The property to be updated.</param>
        /// <param name="value">The new property value.</param>
        /// <param name="propertyName">
        /// Optional parameter. The property name represented by the storage.
        /// </param>
        /// <returns>True if value changed, otherwise False.</returns>
        protected bool SetProperty<T>(ref T storage,
            T value,
            [CallerMemberName] string propertyName = null)
        {
            // object.Equals handles null on either side and uses the type's own Equals, so
            // assigning an equal value raises no event and returns false.
            if (object.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Notifies PropertyChanged event handlers.
        /// </summary>
        /// <param name="propertyName">
        /// Optional parameter. The name of the registered property that changed.
        /// </param>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The handler is copied to a local first, so a subscriber that unsubscribes between
            // the null check and the call cannot leave a null delegate to invoke.
            var eventHandler = PropertyChanged;
            if (eventHandler != null) {
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
