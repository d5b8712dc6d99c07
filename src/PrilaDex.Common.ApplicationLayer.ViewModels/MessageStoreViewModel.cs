using PrilaDex.Common.Wpf.ViewModel;

namespace PrilaDex.Common.ApplicationLayer.ViewModels
{
    /// <summary>
    /// The view model of the view of the messages gathered during the session.
    /// </summary>
    public class MessageStoreViewModel : ViewModelBase
    {
        /// <summary>The title of the view's tab.</summary>
        public string HeaderInfo => "Komunikaty";
    }
}
