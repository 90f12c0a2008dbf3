/*
 * Finds a command on the view model by name through reflection, keeps a control's enabled state in
 * step with that command's CanExecute, and returns a click handler that runs an optional pre-step
 * and then starts the command off the calling thread.
 */
using System;
using Utils.UI.MVVM;

namespace Utils.UI
{
    /// <summary>
    /// Binds a view model's commands, found by name, to the enabled state and click of a control.
    /// </summary>
    public class CommandsProvider
    {
        private EntityBase _viewModel;

        public CommandsProvider(EntityBase viewModel)
        {
            _viewModel = viewModel;
        }

        public EventHandler BindCommand(string commandName, Action<bool> setEnabled, Action beforeCommandRunAction)
        {
            // An unknown commandName makes GetProperty return null, so this line throws.
            var command = (CommandBase) _viewModel.GetType().GetProperty(commandName).GetValue(_viewModel);
            setEnabled(command.CanExecute(null));
            command.CanExecuteChanged += (obj, args) =>
            {
                setEnabled(command.CanExecute(null));
            };
            return (obj, args) =>
            {
                if (beforeCommandRunAction != null)
                {
                    beforeCommandRunAction();
                }
                // The task is not awaited, so the handler returns before the command runs.
                CommandRunner.ExecuteAsync(command, null);
            };
        }
    }
}
