/*
 * Wraps parameterless delegates in lambdas that discard the command parameter and hands them to
 * the generic base, while IRelayCommand adds RaiseCanExecuteChanged to ICommand.
 */
using System;
using System.Windows.Input;

namespace ReflectionIT.Windows8.Helpers {
    public interface IRelayCommand : ICommand {
        void RaiseCanExecuteChanged();
    }

    public class RelayCommand : RelayCommand<object> {
        public RelayCommand(Action executeAction) : base(o => executeAction(), null) { }

        public RelayCommand(Action executeAction, Func<bool> canExecute) : base(o => executeAction(), o => canExecute()) { }
    }
}
