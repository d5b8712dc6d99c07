/*
 * Abstract base for printing a document. At construction it loads the templates for the document
 * type a subclass supplies, lets the user pick one through SelectedReportTemplate, and then
 * fetches that template's full data from the service. Subclasses override the data source and
 * template check, whose defaults return an empty object and accept any template.
 */
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Handel.BusinessLayer.Entities.ReportTemplates;
using PrilaDex.Handel.Interfaces.Services.Reports;
using System.Collections.ObjectModel;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels.Reports
{
    public abstract class PrintReportInstanceViewModel : ViewModelBase
    {
        public string HeaderInfo => "Wydruk dokumentu";

        private readonly IReportTemplateService reportTemplateService;

        private ReportTemplate selectedReportTemplate;

        public ObservableCollection<ReportTemplate> ReportTemplates { get; set; }

        public ReportTemplate SelectedReportTemplate {
            get {
                return this.selectedReportTemplate;
            }
            set {
                this.selectedReportTemplate = value;
                this.OnPropertyChanged(nameof(SelectedReportTemplate));
            }
        }

        public int DocumentId { get; set; }

        public object AdditionalData { get; set; }

        protected PrintReportInstanceViewModel(IReportTemplateService reportTemplateService)
        {
            this.reportTemplateService = reportTemplateService;
            // InitializeData runs inside the base constructor, so an overriding
            // ReportTemplateDocumentType is read before the subclass constructor body runs and
            // must not depend on fields set there.
            this.InitializeData();
        }

        protected virtual ReportTemplateDocumentType ReportTemplateDocumentType { get; }

        public virtual bool IsValidTemplateChosen(object dataSource, string templateName)
        {
            return true;
        }

        public ReportTemplate GetSelectedReportTemplateWithData()
        {
            // Requires a selected template, because its Id is read directly.
            var template = this.reportTemplateService.GetReportTemplate(SelectedReportTemplate.Id);

            return template;
        }

        public virtual object GetReportDataSourceWithData()
        {
            return new object();
        }

        private void InitializeData()
        {
            var reportTemplates = reportTemplateService.GetReportTemplates(ReportTemplateDocumentType);
            ReportTemplates = new ObservableCollection<ReportTemplate>(reportTemplates);
        }
    }
}
