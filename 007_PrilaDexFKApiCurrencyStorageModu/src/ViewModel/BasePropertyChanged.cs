/*
 * Base for the view models and row models here; when no name is passed, it raises PropertyChanged
 * with the calling member's name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PrilaDex.FK.Api.CurrencyStorageModule.ViewModel
{
    public abstract class BasePropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
