/*
 * Builds SettingsDialogController objects on a shared MainWindowViewController and records every
 * BusyDialog value and DataSourceCollectionChanged argument they raise. The tests drive the view
 * model directly or through the controller, then check what reached the view side. Some tests read
 * the machine's real serial ports, so their expected values come from SerialPort.GetPortNames at
 * run time.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using Utils;
using Utils.UI.Bind;
using Utils.UI.MVVM;
using Xunit;
using ZWaveController.ViewControllers;
using ZWaveController.ViewControllers.ViewDataFlow;
using ZWaveController.ViewModels;

namespace Tests
{
    /// <summary>
    /// The settings dialog's jobs, through the main window's controller as the program joins them.
    /// </summary>
    public class SettingsDialogControllerTests
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so each test gets its own main
        /// controller and empty record lists.
        /// </summary>
        private MainWindowViewController _main = new MainWindowViewController();
        private List<bool> _busy = new List<bool>();
        private List<NotifyCollectionChangedEventArgs> _changes = new List<NotifyCollectionChangedEventArgs>();

        private SettingsDialogController CreateController()
        {
            var controller = new SettingsDialogController(_main);
            controller.BusyDialog += _busy.Add;
            controller.DataSourceCollectionChanged += _changes.Add;
            return controller;
        }

        /// <summary>
        /// Checks that a controller typed on MainViewModel resolves to the main view model itself
        /// rather than a child.
        /// </summary>
        private class MainController : ViewControllerBase<MainViewModel>
        {
            public MainController(MainWindowViewController main) : base(main)
            {
            }
        }

        private class NamedSettingsViewModel : SettingsViewModel
        {
            private string _name;

            public string Name
            {
                get { return _name; }
                set
                {
                    _name = value;
                    Notify("Name");
                }
            }
        }

        [Fact]
        public void ControllersFindTheirViewModels()
        {
            Assert.Same(_main.ViewModel.SettingsViewModel, CreateController().ViewModel);
            Assert.Same(_main.ViewModel, new MainController(_main).ViewModel);
        }

        [Fact]
        public void NamedCommandFollowsBusyAndClosesTheDialog()
        {
            var controller = CreateController();
            var enabled = new List<bool>();
            var steps = new List<string>();
            var closed = new ManualResetEventSlim();
            object closedBy = null;
            controller.CloseDialog += sender =>
            {
                steps.Add("close");
                closedBy = sender;
                closed.Set();
            };
            var handler = controller.BindCommand("CloseCommand", enabled.Add, () => steps.Add("before"));
            controller.ViewModel.IsBusy = true;
            controller.ViewModel.IsBusy = false;
            // Expected: the state at binding, true since IsBusy starts false, then false when
            // IsBusy becomes true and true again when it turns back.
            Assert.Equal(new[] { true, false, true }, enabled);

            // The test waits up to five seconds for CloseDialog rather than asserting at once,
            // since the bound handler may finish on another thread.
            handler(null, EventArgs.Empty);
            Assert.True(closed.Wait(5000));
            Assert.Equal(new[] { "before", "close" }, steps);
            Assert.Same(controller, closedBy);
        }

        [Fact]
        public void DirectCommandBindingRunsTheCommand()
        {
            var ran = new ManualResetEventSlim();
            var command = new CommandBase(param => ran.Set(), param => true);
            CreateController().BindCommand(command)(null, EventArgs.Empty);
            Assert.True(ran.Wait(5000));
        }

        [Fact]
        public void BoundControlsAndViewModelStayInSync()
        {
            var viewModel = new NamedSettingsViewModel();
            // The property's setter is private, so reflection swaps in the subclass before the
            // controller is built.
            typeof(MainViewModel).GetProperty("SettingsViewModel").SetValue(_main.ViewModel, viewModel);
            var controller = CreateController();
            var busyShown = new List<bool>();
            var namesShown = new List<string>();
            var setBusy = controller.BindControl<bool>("IsBusy", busyShown.Add);
            var setName = controller.BindControl<string>("Name", namesShown.Add);

            setBusy(true);
            setName("COM1");
            Assert.True(viewModel.IsBusy);
            Assert.Equal("COM1", viewModel.Name);
            viewModel.IsBusy = false;
            viewModel.Name = "COM2";
            // Values set from the control side must not echo back; only the later view-model
            // changes reach the callbacks.
            Assert.Equal(new[] { false }, busyShown);
            Assert.Equal(new[] { "COM2" }, namesShown);

            // A property the view model lacks and a second binding of the same property are both
            // expected to throw.
            Assert.Throws<InvalidOperationException>(() => controller.BindControl<bool>("Missing", busyShown.Add));
            Assert.Throws<ArgumentException>(() => controller.BindControl<bool>("IsBusy", busyShown.Add));
        }

        [Fact]
        public void RefreshReportsBusyAndListsThePorts()
        {
            var controller = CreateController();
            controller.RefreshDataSources();
            // One refresh must report busy exactly twice, first true, then false.
            Assert.Equal(new[] { true, false }, _busy);
            // Compares names in order, so this holds only while the ports present stay the same
            // between the two GetPortNames calls.
            Assert.Equal(SerialPort.GetPortNames(), controller.ViewModel.DataSources.Select(item => item.SourceName));
        }

        [Fact]
        public void ListChangesReachTheViewAsFlowItems()
        {
            var viewModel = CreateController().ViewModel;
            var oldList = new SubscribeCollection<IDataSource>();
            viewModel.DataSources = oldList;
            oldList.Add(new SerialPortDataSource("COM1"));
            oldList.RemoveAt(0);
            oldList.Clear();
            Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Remove,
                NotifyCollectionChangedAction.Reset }, _changes.Select(change => change.Action));
            Assert.Equal("COM1", _changes[0].NewItems.Cast<DataSourcesFlowItem>().Single().SourceName);
            Assert.Equal("COM1", _changes[1].OldItems.Cast<DataSourcesFlowItem>().Single().SourceName);

            var newList = new SubscribeCollection<IDataSource>();
            viewModel.DataSources = newList;
            oldList.Add(new SerialPortDataSource("COM1"));
            newList.Add(new SerialPortDataSource("COM2"));
            // Three earlier changes plus COM2: the add to the replaced list is no longer
            // forwarded, and the assignment itself records nothing.
            Assert.Equal(4, _changes.Count);
            Assert.Equal("COM2", _changes[3].NewItems.Cast<DataSourcesFlowItem>().Single().SourceName);
        }

        [Fact]
        public void SettingsAreReadFromTheReloadedList()
        {
            var controller = CreateController();
            var viewModel = controller.ViewModel;
            controller.RefreshDataSources();
            var reloaded = new SerialPortDataSource("ZW-TEST");
            viewModel.DataSources.Add(reloaded);
            // A distinct object with the same name; ReadSettingsParameters must swap it for the
            // list's own instance.
            viewModel.SelectedDataSource = new SerialPortDataSource("ZW-TEST");
            viewModel.ReadSettingsParameters();
            Assert.Same(reloaded, viewModel.SelectedDataSource);

            controller.RefreshDataSources();
            // The refresh rebuilds the list from the real ports, where no port has this name, so
            // the selection is expected to become null.
            Assert.Null(viewModel.SelectedDataSource);
        }
    }
}
