using DevExpress.Mvvm.DataAnnotations;

namespace PrilaDex.Administration.ApplicationLayer.ViewModels
{
    /// <summary>
    /// The outcome of an operation on companies: an icon, the message, its details and the
    /// companies concerned. With details or companies the window gets a size of its own
    /// (500 x 400); a bare message leaves the size to the host.
    /// </summary>
    [POCOViewModel]
    public class DialogForResultsViewModel
    {
        public DialogForResultsViewModel(string icon, string message, string details = null, string companies = null)
        {
            Icon = icon;
            Message = message;
            Details = details;
            Companies = companies;
        }

        /// <summary>The picture shown beside the message (a pack or file URI).</summary>
        public string Icon { get; }

        public string Message { get; }

        public string Details { get; }

        public string Companies { get; }

        public bool HasDetails => !string.IsNullOrWhiteSpace(Details);

        public bool HasCompanies => !string.IsNullOrWhiteSpace(Companies);

        public int Width => HasDetails || HasCompanies ? 500 : 0;

        public int Height => HasDetails || HasCompanies ? 400 : 0;

        public virtual bool? DialogResult { get; set; }

        public void Close()
        {
            DialogResult = true;
        }
    }
}
