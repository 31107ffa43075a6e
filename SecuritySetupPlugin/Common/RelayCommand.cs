/*
 * Adapts delegates to the WPF ICommand interface: Execute calls the stored action, and CanExecute
 * is true only when the optional async model is not busy and the optional predicate passes. When
 * an async model is given, each property change it raises becomes CanExecuteChanged, marshalled to
 * the application dispatcher, so bound controls re-query CanExecute whenever busy state flips.
 */
using System;
using System.Windows.Input;
using System.Windows;

namespace SecuritySetupPlugin.Common
{
    public class RelayCommand : BindableBase, ICommand
    {
        Action<object> _execute;
        Predicate<object> _canExecute;
        IAsyncModel _asyncModel;

        public RelayCommand(Action<object> execute) {
            Init(execute, null, null);
        }

        public RelayCommand(Action<object> execute, IAsyncModel asyncModel) {
            Init(execute, null, asyncModel);
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute) {
            Init(execute, canExecute, null);
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute, IAsyncModel asyncModel) {
            Init(execute, canExecute, asyncModel);
        }

        public bool CanExecute(object parameter) {

            // The busy check comes first, so the predicate is never called while the model is
            // busy.
            return (_asyncModel == null || !_asyncModel.IsBusy) &&
                   (_canExecute == null || _canExecute(parameter));

        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter) {
            _execute(parameter);
        }

        public void RaiseCanExecuteChanged() {
            if (CanExecuteChanged != null)
                CanExecuteChanged(this, new EventArgs());
        }

        public static void Invoke(Action action) {
            var dispatchObject = Application.Current.Dispatcher;

            // Runs inline when there is no dispatcher or the caller is already on its thread;
            // otherwise blocks until the dispatcher thread has run the action.
            if (dispatchObject == null || dispatchObject.CheckAccess())
            {
                action();
            }
            else
            {
                dispatchObject.Invoke(action);
            }
        }

        void Init(Action<object> execute, Predicate<object> canExecute, IAsyncModel asyncModel) {
            if (execute == null)
                throw new ArgumentException();

            _execute = execute;
            _canExecute = canExecute;
            _asyncModel = asyncModel;

            if (_asyncModel != null) {
                // Fires for any property of the model, not only IsBusy, and the handler keeps this
                // command reachable for as long as the model is.
                _asyncModel.PropertyChanged += (sender, e) =>
                {
                    Invoke(() => RaiseCanExecuteChanged());
                };

            }
        }
    }
}
