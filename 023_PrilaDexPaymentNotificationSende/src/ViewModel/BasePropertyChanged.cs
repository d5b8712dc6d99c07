/*
 * Base for view models that raise PropertyChanged, filling in the calling member's name when none
 * is passed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PrilaDex.PaymentNotificationSender.ViewModel {
    public abstract class BasePropertyChanged : INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
