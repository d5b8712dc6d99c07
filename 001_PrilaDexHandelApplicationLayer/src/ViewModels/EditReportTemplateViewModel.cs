/*
 * Keeps the list of report templates for one document type and creates, updates and removes them
 * through IReportTemplateService. The constructor filters the toolbar commands by the
 * print-template visibility switch and then loads the list, and each change reloads it in place.
 * Derived classes supply ReportTemplateDocumentType and may override GetReportDataSource.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Prism.Commands;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Handel.BusinessLayer.Entities.ReportTemplates;
using PrilaDex.Handel.Interfaces.Providers;
using PrilaDex.Handel.Interfaces.Services.Reports;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public abstract class EditReportTemplateViewModel : ViewModelBase
    {
        private readonly IReportTemplateService reportTemplateService;
        private readonly IShowMessage showMessageService;
        private ReportTemplate selectedReportTemplate;

        public EditReportTemplateViewModel(IReportTemplateService reportTemplateService,
            IEnumerable<ICommandPlugin<ReportTemplate>> toolbarCommands,
            IShowMessage showMessageService,
            IHMFCardIndexFeaturesSwitch iHMFCardIndexFeaturesSwitch)
        {
            this.reportTemplateService = reportTemplateService;
            this.showMessageService = showMessageService;

            // With VisibilityPrintTemplates on, every command except the one whose HeaderInfo is
            // "Podgląd" is kept; with it off, only that one is kept. The comparison is exact and
            // case-sensitive.
            var result = new List<ICommandPlugin<ReportTemplate>>();

            foreach (var item in toolbarCommands)
            {
                if (iHMFCardIndexFeaturesSwitch.VisibilityPrintTemplates)
                {
                    if (item.HeaderInfo != "Podgląd")
                    {
                        result.Add(item);
                    }
                }
                else
                {
                    if (item.HeaderInfo == "Podgląd")
                    {
                        result.Add(item);
                    }
                }
            }

            ToolbarCommands = new ObservableCollection<ICommandPlugin<ReportTemplate>>(result);
            // InitializeData reads the virtual ReportTemplateDocumentType from inside the base
            // constructor. A derived override therefore runs before the derived constructor body
            // and must not depend on its fields.
            InitializeData();
        }

        private void InitializeData()
        {
            var reportTemplates = reportTemplateService.GetReportTemplates(ReportTemplateDocumentType);
            ReportTemplates = new ObservableCollection<ReportTemplate>(reportTemplates);
        }

        /// <summary>
        /// Refills the existing collection instead of assigning a new one. The ReportTemplates
        /// setter raises no change notification, so bound views would keep the old instance.
        /// </summary>
        private void RefreshReportTemplates()
        {
            ReportTemplates.Clear();
            var reportTemplates = reportTemplateService.GetReportTemplates(ReportTemplateDocumentType);

            ReportTemplates.AddRange(reportTemplates);
        }

        /// <summary>
        /// Update ReportTemplate in database
        /// </summary>
        /// <param name="rt">ReportTemplates</param>
        public void UpdateReportTemplate(ReportTemplate rt)
        {
            // Stamps the template with this view model's document type before saving, which
            // overrides whatever type the caller set.
            rt.ReportTemplateDocumentType = ReportTemplateDocumentType;
            reportTemplateService.UpdateReportTemplate(rt);
            RefreshReportTemplates();
        }

        /// <summary>
        /// Create ReportTemplate in database
        /// </summary>
        /// <param name="rt">ReportTemplates</param>
        public void CreateReportTemplate(ReportTemplate rt)
        {
            rt.ReportTemplateDocumentType = ReportTemplateDocumentType;
            reportTemplateService.CreateReportTemplate(rt);
            RefreshReportTemplates();
        }

        public string HeaderInfo
        {
            get
            {
                return "Szablony wydruków dokumentu";
            }
        }

        public ObservableCollection<ReportTemplate> ReportTemplates
        {
            get;
            set;
        }

        public ObservableCollection<ICommandPlugin<ReportTemplate>> ToolbarCommands
        {
            get;
            set;
        }

        public ReportTemplate SelectedReportTemplate
        {
            get
            {
                return selectedReportTemplate;
            }

            set
            {
                selectedReportTemplate = value;
                OnPropertyChanged(nameof(SelectedReportTemplate));
            }
        }

        /// <summary>
        /// Requires a selection. SelectedReportTemplate must not be null, because its Id is read to
        /// fetch the full template from the service.
        /// </summary>
        public ReportTemplate GetSelectedReportTemplateWithData()
        {
            return reportTemplateService.GetReportTemplate(SelectedReportTemplate.Id);
        }

        /// <summary>
        /// The base version returns a plain new object; derived classes override this to supply
        /// report data.
        /// </summary>
        public virtual object GetReportDataSource()
        {
            var reportDataSource = new object();

            return reportDataSource;
        }

        protected virtual ReportTemplateDocumentType ReportTemplateDocumentType { get; }

        /// <summary>
        /// Does nothing when nothing is selected. The template is removed by Id, and the list
        /// reloaded, only after the user answers Yes.
        /// </summary>
        public void RemoveReportTemplate()
        {
            if (SelectedReportTemplate == null)
            {
                return;
            }

            if (showMessageService.ShowQuestion("Czy na pewno chcesz usunąć szablon wydruku?") == MessageResult.Yes)
            {
                reportTemplateService.RemoveReportTemplate(SelectedReportTemplate.Id);
                RefreshReportTemplates();
            }
        }
    }
}
