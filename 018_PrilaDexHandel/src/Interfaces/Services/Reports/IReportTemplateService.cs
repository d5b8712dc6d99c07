/*
 * Reads, creates, updates and removes report templates, each addressed by id or listed by document
 * type.
 */
using PrilaDex.Handel.BusinessLayer.Entities.ReportTemplates;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.Reports
{

    public interface IReportTemplateService
    {
        /// <summary>
        /// Pobieranie szablonów wydruków
        /// </summary>
        List<ReportTemplate> GetReportTemplates(ReportTemplateDocumentType reportTemplateDocumentType);
        ReportTemplate GetReportTemplate(int id);
        void UpdateReportTemplate(ReportTemplate rt);
        void CreateReportTemplate(ReportTemplate rt);
        void RemoveReportTemplate(int id);
    }
}
