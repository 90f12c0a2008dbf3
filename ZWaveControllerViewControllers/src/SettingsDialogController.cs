/*
 * Connects the settings view model to the settings dialog by turning model changes into plain .NET
 * events the view subscribes to. The constructor attaches to the current data-source collection.
 * Each collection change is re-raised with the source items wrapped as DataSourcesFlowItem.
 * Property changes re-raise the busy state, or move the collection subscription to a newly
 * assigned DataSources collection. Closing is requested by the view model through CloseCallback
 * and surfaces as CloseDialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Utils;
using Utils.UI.Bind;
using ZWaveController.ViewControllers.ViewDataFlow;
using ZWaveController.ViewModels;

namespace ZWaveController.ViewControllers
{
    public class SettingsDialogController : ViewControllerBase<SettingsViewModel>
    {
        private ISubscribeCollection<IDataSource> _dataSources;
        public event Action<object> CloseDialog;
        public event Action<bool> BusyDialog;
        public event Action<NotifyCollectionChangedEventArgs> DataSourceCollectionChanged; 
        public event Action<DataSourcesFlowItem> DataSourcesItemChanged;

        public SettingsDialogController(MainWindowViewController mainWindowViewController) : base(mainWindowViewController)
        {
            // The base constructor has already subscribed to PropertyChanged on the model it found
            // by type; here the field is set directly from the main view model's
            // SettingsViewModel.
            _viewModel = MainWindowViewController.ViewModel.SettingsViewModel;
            _viewModel.CloseCallback = OnCloseDialog;
            // DataSources may be null at construction; the subscription is then made later, when a
            // "DataSources" property change arrives.
            if (_viewModel.DataSources != null)
            {
                _dataSources = _viewModel.DataSources;
                _dataSources.CollectionChanged += DataSources_CollectionChanged;
            }
        }

        /// <summary>
        /// Only Reset, Add and Remove are forwarded; other actions such as Replace or Move raise
        /// nothing.
        /// </summary>
        private void DataSources_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                DataSourceCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                return;
            }
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                var dataSources = e.NewItems.Cast<IDataSource>();
                var viewDataSources = new List<DataSourcesFlowItem>();
                foreach (var dataSource in dataSources)
                {
                    viewDataSources.Add(new DataSourcesFlowItem(dataSource));
                }
                DataSourceCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, viewDataSources));
                return;
            }
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // The removed items are sent as newly created wrappers, not the same
                // DataSourcesFlowItem instances that were sent with Add.
                var dataSources = e.OldItems.Cast<IDataSource>();
                var viewDataSources = new List<DataSourcesFlowItem>();
                foreach (var dataSource in dataSources)
                {
                    viewDataSources.Add(new DataSourcesFlowItem(dataSource));
                }
                DataSourceCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, viewDataSources));
            }
        }

        /// <summary>
        /// Reloads the data-source list first and then the settings parameters.
        /// </summary>
        public void RefreshDataSources()
        {
            ViewModel.RefreshDataSources();
            ViewModel.ReadSettingsParameters();
        }

        private void OnCloseDialog()
        {
            CloseDialog(this);
        }

        protected override void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The base call runs first so bound string and bool controls are refreshed before the
            // dialog-specific handling.
            base.OnViewModelPropertyChanged(sender, e);

            if (string.Compare("IsBusy", e.PropertyName) == 0)
            {
                BusyDialog(((SettingsViewModel) sender).IsBusy);
                return;
            }
            if (string.Compare("DataSources", e.PropertyName) == 0)
            {
                // Detaching from the old collection stops its changes from still reaching the
                // dialog after it is replaced.
                if (_dataSources != null)
                {
                    _dataSources.CollectionChanged -= DataSources_CollectionChanged;
                }
                _dataSources = ViewModel.DataSources;
                _dataSources.CollectionChanged += DataSources_CollectionChanged;
            }
        }
    }
}
