using System.Collections.ObjectModel;
using PrilaDex.Administration.Interfaces.Models;

namespace PrilaDex.Administration.BusinessLayer.Models
{
    /// <summary>The outcome of the add-company wizard: whether it succeeded, its lines and its error log.</summary>
    public class CompanySummaryModel
    {
        public bool IsOK { get; set; }

        public ObservableCollection<ISummaryNode> CompanyDataSummary { get; set; } = new ObservableCollection<ISummaryNode>();

        public string LogText { get; set; }
    }
}
