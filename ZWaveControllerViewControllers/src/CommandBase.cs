/*
 * Wraps two delegates as an ICommand: Execute and CanExecute pass their parameter straight to
 * them, and CanExecuteChanged fires only when RaiseCanExecuteChanged is called.
 */
using System;
using System.Windows.Input;

namespace Utils.UI.MVVM
{
    /// <summary>
    /// A view-model command built from an execute action and a can-execute function.
    /// </summary>
    public class CommandBase : ICommand
    {
        private Action<object> _execute;
        private Func<object, bool> _canExecute;

        public event EventHandler CanExecuteChanged;

        public CommandBase(Action<object> execute, Func<object, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            // Copying the event to a local keeps a handler removed after the null check from
            // leaving a null delegate to invoke.
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
