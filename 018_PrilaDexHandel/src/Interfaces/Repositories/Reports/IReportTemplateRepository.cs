/*
 * Declares create, read, update and remove of report templates, with listing filtered by document
 * type; single templates are addressed by an integer id.
 */
using PrilaDex.Handel.BusinessLayer.Entities.ReportTemplates;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories.Reports
{
    public interface IReportTemplateRepository
    {
        IEnumerable<ReportTemplate> GetReportTemplates(ReportTemplateDocumentType reportTemplateDocumentType);

        void UpdateReportTemplate(ReportTemplate rt);

        void CreateReportTemplate(ReportTemplate rt);

        ReportTemplate GetReportTemplate(int id);

        void RemoveReportTemplate(int id);
    }
}
