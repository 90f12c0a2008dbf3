using Utils.UI.MVVM;

namespace ZWaveController.ViewModels
{
    /// <summary>
    /// The main window's view model, holding the view models of its dialogs.
    /// </summary>
    public class MainViewModel : EntityBase
    {
        public MainViewModel()
        {
            SettingsViewModel = new SettingsViewModel();
        }

        public SettingsViewModel SettingsViewModel { get; private set; }
    }
}
