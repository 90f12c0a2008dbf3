using System;
using System.Threading;
using ZWaveController.ViewControllers;
using ZWaveController.ViewControllers.ViewDataFlow;

namespace Example
{
    /// <summary>
    /// Plays the settings dialog's part on the console: shows the busy state, the serial ports
    /// found and the close button's state, then closes the dialog.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            var controller = new SettingsDialogController(new MainWindowViewController());
            var closed = new ManualResetEventSlim();
            controller.BusyDialog += busy => Console.WriteLine("Busy: " + busy);
            controller.DataSourceCollectionChanged += args =>
            {
                Console.WriteLine("Data sources: " + args.Action);
                if (args.NewItems != null)
                {
                    foreach (DataSourcesFlowItem item in args.NewItems)
                    {
                        Console.WriteLine("  " + item.SourceName);
                    }
                }
            };
            controller.CloseDialog += sender => closed.Set();
            var close = controller.BindCommand("CloseCommand",
                enabled => Console.WriteLine("Close enabled: " + enabled));
            controller.RefreshDataSources();
            close(null, EventArgs.Empty);
            closed.Wait();
            Console.WriteLine("Dialog closed");
        }
    }
}
