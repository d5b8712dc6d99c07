using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Symfonia.MF.Reports.Common
{
    /// <summary>Base of the terminal's bindable items: tells the views which property has changed.</summary>
    public abstract class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
