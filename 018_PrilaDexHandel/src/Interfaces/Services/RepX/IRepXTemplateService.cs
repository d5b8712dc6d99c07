/*
 * Manages print templates: opening the designer, copying, deleting, importing from a path,
 * toggling activity and listing templates for a document type.
 */
using PrilaDex.Handel.BusinessLayer.Entities.RepXTemplates;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.RepX
{
    public interface IRepXTemplateService
    {
        /// <summary>
        /// template defaults to null, so the designer can be opened without passing one.
        /// </summary>
        void OpenDesigner(RepXTemplate template = null);

        void CopyReportTemplate(RepXTemplate template);

        void DeleteReportTemplate(RepXTemplate template);

        List<RepXTemplate> GetReportTemplates(RepXTemplateDocumentType reportTemplateDocumentType);
        void ImportReportTemplate(string path);
        void ChangeReportTemplateActivity(RepXTemplate template);
    }
}
