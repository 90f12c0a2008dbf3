/*
 * Lists the machine's serial ports as SerialPortDataSource items in DataSources and keeps the
 * user's choice in SelectedDataSource. IsBusy is set around each refresh, and its setter both
 * notifies bindings and re-enables or disables CloseCommand.
 */
using System;
using System.IO.Ports;
using System.Linq;
using Utils;
using Utils.UI.Bind;
using Utils.UI.MVVM;

namespace ZWaveController.ViewModels
{
    /// <summary>
    /// The settings dialog's view model: the serial ports to choose from and the one selected.
    /// </summary>
    public class SettingsViewModel : EntityBase
    {
        private bool _isBusy;
        private ISubscribeCollection<IDataSource> _dataSources;

        public SettingsViewModel()
        {
            // Close is allowed only while not busy; the IsBusy setter re-raises this check.
            CloseCommand = new CommandBase(param => CloseCallback(), param => !IsBusy);
        }

        public Action CloseCallback { get; set; }

        public CommandBase CloseCommand { get; private set; }

        public IDataSource SelectedDataSource { get; set; }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                Notify("IsBusy");
                CloseCommand.RaiseCanExecuteChanged();
            }
        }

        public ISubscribeCollection<IDataSource> DataSources
        {
            get { return _dataSources; }
            set
            {
                _dataSources = value;
                Notify("DataSources");
            }
        }

        public void RefreshDataSources()
        {
            IsBusy = true;
            if (DataSources == null)
            {
                DataSources = new SubscribeCollection<IDataSource>();
            }
            // Once created, the same collection is cleared and refilled, so subscribers see a
            // Reset followed by one Add per port.
            DataSources.Clear();
            foreach (var portName in SerialPort.GetPortNames())
            {
                DataSources.Add(new SerialPortDataSource(portName));
            }
            IsBusy = false;
        }

        public void ReadSettingsParameters()
        {
            if (SelectedDataSource != null)
            {
                var sourceName = SelectedDataSource.SourceName;
                // Refreshes create new objects, so the selection is matched by name; it becomes
                // null when no listed port has that name.
                SelectedDataSource = DataSources.FirstOrDefault(item => item.SourceName == sourceName);
            }
        }
    }
}
