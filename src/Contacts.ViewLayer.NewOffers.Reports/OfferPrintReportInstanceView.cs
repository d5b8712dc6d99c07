using System.Windows.Controls;
using Contacts.ApplicationLayer.ViewModels.NewOffers;
using PrilaDex.Handel.ApplicationLayer.ViewModels.Reports;

namespace Contacts.ViewLayer.NewOffers.Reports
{
    /// <summary>
    /// The print of an offer document: the choice of its print template.
    /// </summary>
    public class OfferPrintReportInstanceView : UserControl
    {
        public OfferPrintReportInstanceView(OfferPrintReportInstanceViewModel viewModel)
        {
            DataContext = viewModel;
            Content = new ListBox { ItemsSource = viewModel.ReportTemplates, DisplayMemberPath = "Name" };
        }

        public PrintReportInstanceViewModel GetViewModel()
        {
            return (PrintReportInstanceViewModel)DataContext;
        }
    }
}
