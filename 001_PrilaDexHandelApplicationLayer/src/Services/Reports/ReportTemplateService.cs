/*
 * Thin pass-through over the report template repository. Each method hands its argument to the
 * repository method of the same name. The only change is that the template list is copied into a
 * List before it is returned.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities.ReportTemplates;
using PrilaDex.Handel.Interfaces.Repositories.Reports;
using PrilaDex.Handel.Interfaces.Services.Reports;

namespace PrilaDex.Handel.ApplicationLayer.Services.Reports
{
    public class ReportTemplateService : IReportTemplateService
    {
        private readonly IReportTemplateRepository reportTemplateRepository;
        public ReportTemplateService(IReportTemplateRepository reportTemplateRepository)
        {
            this.reportTemplateRepository = reportTemplateRepository;
        }


        public List<ReportTemplate> GetReportTemplates(ReportTemplateDocumentType reportTemplateDocumentType)
        {
            var reportTemplates = reportTemplateRepository.GetReportTemplates(reportTemplateDocumentType);
            // ToList enumerates the repository result at once and returns a new list, so adding
            // items to it or removing items from it does not change the sequence the repository
            // returned.
            return reportTemplates.ToList();
        }

        public ReportTemplate GetReportTemplate(int id)
        {
            return reportTemplateRepository.GetReportTemplate(id);
        }

        public void UpdateReportTemplate(ReportTemplate rt)
        {
             // No checks are made at this layer; persisting and any validation of the template
             // happen in the repository.
             reportTemplateRepository.UpdateReportTemplate(rt);
        }

        public void CreateReportTemplate(ReportTemplate rt)
        {
            reportTemplateRepository.CreateReportTemplate(rt);
        }
        
        public void RemoveReportTemplate(int id)
        {
            // The id is forwarded unchanged; what happens for an unknown id depends entirely on
            // the repository.
            reportTemplateRepository.RemoveReportTemplate(id);
        }

    }
}
