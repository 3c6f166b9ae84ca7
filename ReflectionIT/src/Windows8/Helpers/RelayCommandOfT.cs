/*
 * Wraps an execute delegate and an optional canExecute delegate as a command. Each object
 * parameter is cast to T before either delegate sees it.
 */
using System;

namespace ReflectionIT.Windows8.Helpers {
    /// <summary>
    /// A command over delegates; without canExecute it can always execute.
    /// </summary>
    public class RelayCommand<T> : IRelayCommand {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public RelayCommand(Action<T> execute) : this(execute, null) { }

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute) {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) {
            return _canExecute == null || _canExecute((T)parameter);
        }

        public void Execute(object parameter) {
            _execute((T)parameter);
        }

        /// <summary>
        /// Nothing raises this by itself. Callers must invoke it after any state that canExecute
        /// reads changes.
        /// </summary>
        public void RaiseCanExecuteChanged() {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
