/*
 * Provides the shared plumbing for view controllers: locating their view model, wiring commands,
 * and two-way binding of single properties to UI controls. The constructor uses reflection to find
 * the typed view model and subscribes to its PropertyChanged. BindControl records a
 * PropertyChangedInfo per property name. OnViewModelPropertyChanged later uses that record to push
 * model values out to the control. PropertyChangedInfo caches the last value seen from either
 * side, so a value echoed back by the other side does nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Utils.UI;
using Utils.UI.MVVM;

namespace ZWaveController.ViewControllers
{
    public abstract class ViewControllerBase<T> where T : EntityBase
    {
        private CommandsProvider _commandsProvider;
        protected T _viewModel;

        public MainWindowViewController MainWindowViewController { get; private set; }

        public T ViewModel
        {
            get { return _viewModel; }
        }

        private Dictionary<string, object> _controlsBindingsTable = new Dictionary<string, object>();

        public ViewControllerBase(MainWindowViewController mainWindowViewController)
        {
            MainWindowViewController = mainWindowViewController;
            // When T is the main view model's runtime type, the main controller's own ViewModel
            // property is read. Otherwise, the first public property of the main view model whose
            // declared type is exactly T is used.
            if (typeof (T) == mainWindowViewController.ViewModel.GetType())
            {
                _viewModel =
                    (T) mainWindowViewController.GetType().GetProperty("ViewModel").GetValue(mainWindowViewController);
                _viewModel.PropertyChanged += OnViewModelPropertyChanged;
            }
            else
            {
                var properties = MainWindowViewController.ViewModel.GetType().GetProperties();
                foreach (var propertyInfo in properties)
                {
                    if (propertyInfo.PropertyType == typeof (T))
                    {
                        _viewModel = (T) propertyInfo.GetValue(MainWindowViewController.ViewModel);
                        _viewModel.PropertyChanged += OnViewModelPropertyChanged;
                        break;
                    }
                }
            }
            _commandsProvider = new CommandsProvider(_viewModel);
        }

        public EventHandler BindCommand(string commandName, Action<bool> setEnabled)
        {
            return _commandsProvider.BindCommand(commandName, setEnabled, null);
        }

        public EventHandler BindCommand(string commandName, Action<bool> setEnabled, 
            Action beforeCommandRunAction)
        {
            return _commandsProvider.BindCommand(commandName, setEnabled, beforeCommandRunAction);
        }

        /// <summary>
        /// Fire-and-forget: the returned handler ignores its sender and arguments and starts the
        /// command asynchronously with a null parameter.
        /// </summary>
        public EventHandler BindCommand(CommandBase command)
        {
            return (obj, args) =>
            {
                CommandRunner.ExecuteAsync(command, null);
            };
        }

        /// <summary>
        /// The name match is case-sensitive. Binding the same name twice makes Dictionary.Add throw
        /// ArgumentException. An unknown name throws InvalidOperationException.
        /// </summary>
        public Action<T0> BindControl<T0>(string propertyName, Action<T0> onPropertyChanged)
        {
            var properties = _viewModel.GetType().GetProperties();
            foreach (var property in properties)
            {
                if (string.Compare(propertyName, property.Name) == 0)
                {
                    // Seeding with the current value calls onPropertyChanged at once only if that
                    // value differs from default(T). For example, a bool property that is true
                    // triggers the callback with true, while one that is false does not.
                    PropertyChangedInfo<T0> propertyChanger =
                        new PropertyChangedInfo<T0>((T0)property.GetValue(_viewModel), onPropertyChanged,
                            value =>
                            {
                                property.SetValue(_viewModel, value);
                            });
                    _controlsBindingsTable.Add(propertyName, propertyChanger);
                    // The returned action is what the control calls on user input; it writes
                    // through the reflected setter only when the value changed.
                    return value =>
                    {
                        propertyChanger.UpdateViewModelValue(value);
                    };
                }

            }
            throw new InvalidOperationException("Property with specified name does not exist in view model");
        }

        protected virtual void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_controlsBindingsTable.Count == 0)
            {
                return;
            }
            if (_controlsBindingsTable.ContainsKey(e.PropertyName))
            {
                var property = _viewModel.GetType().GetProperty(e.PropertyName);
                // Only string and bool bindings are refreshed here; bindings of any other type are
                // stored but never updated from the view model.
                if (_controlsBindingsTable[e.PropertyName] is PropertyChangedInfo<string>)
                {
                    ((PropertyChangedInfo<string>) _controlsBindingsTable[e.PropertyName]).
                        UpdateControlValue((string) property.GetValue(_viewModel));
                }
                else if(_controlsBindingsTable[e.PropertyName] is PropertyChangedInfo<bool>)
                {
                    ((PropertyChangedInfo<bool>)_controlsBindingsTable[e.PropertyName]).
                        UpdateControlValue((bool) property.GetValue(_viewModel));
                }
            }
        }
    }

    /// <summary>
    /// Value is the last value known to both sides. A control edit sets the model, and the model's
    /// PropertyChanged then calls UpdateControlValue with the same value. The equality check stops
    /// it there instead of looping back to the control.
    /// </summary>
    class PropertyChangedInfo<T>
    {
        private Action<T> _setValueByControl;
        private Action<T> _setValueByViewModel;
        public T Value { get; private set; }

        public PropertyChangedInfo(T value, Action<T> onPropertyChanged, Action<T> setValueByControl)
        {
            _setValueByViewModel = onPropertyChanged;
            _setValueByControl = setValueByControl;
            // Value starts as default(T), so the initial notification depends on the seed value
            // differing from that default.
            UpdateControlValue(value);
        }

        public void UpdateControlValue(T newValue)
        {
            if (!EqualityComparer<T>.Default.Equals(Value, newValue))
            {
                Value = newValue;
                _setValueByViewModel(Value);
            }
        }

        public void UpdateViewModelValue(T newValue)
        {
            if (!EqualityComparer<T>.Default.Equals(Value, newValue))
            {
                Value = newValue;
                _setValueByControl(Value);
            }
        }
    }
}
