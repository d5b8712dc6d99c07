using PrilaDex.Common.ApplicationLayer.Interfaces;
using PrilaDex.Common.Wpf.ViewModel;

namespace PrilaDex.Common.ApplicationLayer.ViewModels
{
    /// <summary>
    /// The view model of the view of the messages gathered during the session.
    /// </summary>
    public class MessageStoreViewModel : ViewModelBase
    {
        public MessageStoreViewModel(IMessagesListQueryableSource messagesSource)
        {
            MessagesSource = messagesSource;
        }

        /// <summary>The messages and the columns the view's grid shows.</summary>
        public IMessagesListQueryableSource MessagesSource { get; }

        /// <summary>The title of the view's tab.</summary>
        public string HeaderInfo => "Komunikaty";
    }
}
