using System.ComponentModel;

namespace Symfonia.MF.Reports.Common
{
    /// <summary>Base of the terminal's bindable items: tells the views which property has changed.</summary>
    public abstract class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
