using System.ComponentModel;

namespace Utils.UI.MVVM
{
    /// <summary>
    /// Base of the view models: tells bound controllers which property has changed.
    /// </summary>
    public abstract class EntityBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Notify(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
