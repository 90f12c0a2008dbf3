using ZWaveController.ViewModels;

namespace ZWaveController.ViewControllers
{
    /// <summary>
    /// The main window's controller; the other controllers find their view models on its ViewModel.
    /// </summary>
    public class MainWindowViewController
    {
        public MainWindowViewController()
        {
            ViewModel = new MainViewModel();
        }

        public MainViewModel ViewModel { get; private set; }
    }
}
