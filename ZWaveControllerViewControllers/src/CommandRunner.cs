using System.Threading.Tasks;
using Utils.UI.MVVM;

namespace Utils.UI
{
    /// <summary>
    /// Runs view-model commands off the calling thread, so a control's handler returns at once.
    /// </summary>
    public static class CommandRunner
    {
        public static Task ExecuteAsync(CommandBase command, object parameter)
        {
            return Task.Run(() =>
            {
                if (command.CanExecute(parameter))
                {
                    command.Execute(parameter);
                }
            });
        }
    }
}
