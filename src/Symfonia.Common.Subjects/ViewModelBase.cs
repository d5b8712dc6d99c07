using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Symfonia.Common.Subjects
{
    /// <summary>The base of view models: tells bound views of changed properties.</summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
