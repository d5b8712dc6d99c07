/*
 * Lists the print templates of one document type and runs designer, copy, delete, import and
 * activity-toggle actions through IRepXTemplateService. The constructor filters the toolbar
 * commands, loads the templates for ReportTemplateDocumentType and subscribes to
 * RefreshRepXTemplatesEvent. Each action that changes templates reloads the list in place through
 * refreshDataSource, and so does the event. The event subscription manager is static, so every
 * instance of every derived class shares it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Prism.Events;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Handel.ApplicationLayer.Events;
using PrilaDex.Handel.BusinessLayer.Entities.RepXTemplates;
using PrilaDex.Handel.Interfaces.Providers;
using PrilaDex.Handel.Interfaces.Services.RepX;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public abstract class EditRepXTemplateViewModel : ViewModelBase
    {
        private readonly IRepXTemplateService reportService;
        private readonly IEnumerable<ICommandPlugin<RepXTemplate>> toolbarCommands;
        private readonly IShowMessage showMessageService;
        private readonly IHMFCardIndexFeaturesSwitch hmfCardIndexFeaturesSwitch;
        /// <summary>
        /// Because it is static and shared, each new instance cancels the subscriptions held so
        /// far. Only the most recently constructed instance then reacts to
        /// RefreshRepXTemplatesEvent.
        /// </summary>
        private static PrilaDex.App.Interfaces.Services.EventPubSubManager eventPubSubManager;
        private RepXTemplate selectedReportTemplate;

        public EditRepXTemplateViewModel(IRepXTemplateService reportService,
            IEnumerable<ICommandPlugin<RepXTemplate>> toolbarCommands,
            IShowMessage showMessageService,
            IHMFCardIndexFeaturesSwitch hmfCardIndexFeaturesSwitch,
            IEventAggregator eventAggregator)
        {
            this.reportService = reportService;
            this.toolbarCommands = toolbarCommands;
            this.showMessageService = showMessageService;
            this.hmfCardIndexFeaturesSwitch = hmfCardIndexFeaturesSwitch;
            // The order matters. initializeData reads the virtual ReportTemplateDocumentType, and
            // a derived override answers it before the derived constructor body has run, so that
            // override must not rely on fields the body sets.
            this.initialize();
            this.initializeData();
            this.subscribeEvents(eventAggregator);
        }


        protected virtual RepXTemplateDocumentType ReportTemplateDocumentType { get; }

        public string HeaderInfo => "Szablony wydruków dokumentu";

        public ObservableCollection<RepXTemplate> ReportTemplates { get; set; }

        public ObservableCollection<ICommandPlugin<RepXTemplate>> ToolbarCommands { get; set; }

        public RepXTemplate SelectedReportTemplate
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
        /// When VisibilityPrintTemplates is on, every command except the one whose HeaderInfo is
        /// "Podgląd" is kept; when it is off, only that one is kept. The header match is exact and
        /// case-sensitive.
        /// </summary>
        private void initialize()
        {            
            var result = new List<ICommandPlugin<RepXTemplate>>();

            foreach (var item in toolbarCommands)
            {
                if (hmfCardIndexFeaturesSwitch.VisibilityPrintTemplates)
                {
                    if ("Podgląd" != item.HeaderInfo)
                    {
                        result.Add(item);
                    }
                }
                else
                {
                    if ("Podgląd" == item.HeaderInfo)
                    {
                        result.Add(item);
                    }
                }
            }

            this.ToolbarCommands = new ObservableCollection<ICommandPlugin<RepXTemplate>>(result);
        }

        private void initializeData()
        {
            var reportTemplates = reportService.GetReportTemplates(this.ReportTemplateDocumentType);
            this.ReportTemplates = new ObservableCollection<RepXTemplate>(reportTemplates);
        }
        
        private void subscribeEvents(IEventAggregator eventAggregator)
        {
            // The manager is created only on first use. Later constructions unsubscribe the
            // previous instance's handlers and then reuse the same manager.
            if (eventPubSubManager != null)
            {
                eventPubSubManager.Unsubscribe();
            }

            if (eventPubSubManager == null)
            {
                eventPubSubManager = PrilaDex.App.Interfaces.Services.EventPubSubManager.Create(eventAggregator);
            }

            eventPubSubManager.Subscribe<RefreshRepXTemplatesEvent>(x =>
            {
                this.refreshDataSource();
            });
        }



        /// <summary>
        /// Returns the selected object as it is, without reloading it from the service, and returns
        /// null when nothing is selected.
        /// </summary>
        public RepXTemplate GetSelectedReportTemplateWithData()
        {
            return this.SelectedReportTemplate;
        }

        /// <summary>
        /// A null template is passed to OpenDesigner unchanged, and the list is reloaded once that
        /// call returns.
        /// </summary>
        public void OpenReportTemplate(RepXTemplate template = null)
        {
            this.reportService.OpenDesigner(template);
            this.refreshDataSource();
        }

        public void CopyReportTemplate(RepXTemplate template)
        {
            if (template == null)
            {
                return;
            }
            this.reportService.CopyReportTemplate(template);
            this.refreshDataSource();
        }

        public void RemoveReportTemplate(RepXTemplate template)
        {
            if (template == null)
            {
                return;
            }

            if (showMessageService.ShowQuestion("Czy na pewno chcesz usunąć szablon wydruku?") == MessageResult.Yes)
            {
                this.reportService.DeleteReportTemplate(template);
                this.refreshDataSource();
            }
        }

        public void ImportReportTemplate(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            this.reportService.ImportReportTemplate(path);
            this.refreshDataSource();
        }

        /// <summary>
        /// Clears and refills the existing collection instead of assigning a new one. The
        /// ReportTemplates setter raises no change notification, so bound views would keep showing
        /// the old instance.
        /// </summary>
        private void refreshDataSource()
        {
            ReportTemplates.Clear();
            var reportTemplates = reportService.GetReportTemplates(this.ReportTemplateDocumentType);
            ReportTemplates.AddRange(reportTemplates);
        }

        public void UpdateReportTemplate(RepXTemplate rt)
        {
        }

        /// <summary>
        /// Flips Active on the selected object before passing it to the service. The list is not
        /// reloaded afterwards.
        /// </summary>
        public void ChangeReportTemplateActivity()
        {
            if (SelectedReportTemplate != null)
            {
                SelectedReportTemplate.Active = !SelectedReportTemplate.Active;
                this.reportService.ChangeReportTemplateActivity(this.SelectedReportTemplate);
            }
        }
    }
}
