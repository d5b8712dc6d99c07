/*
 * Contract for handling RepX report templates: opening the designer, importing from a path,
 * copying, deleting, and listing the templates of one document type.
 */
using PrilaDex.Handel.BusinessLayer.Entities.RepXTemplates;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.RepX
{
    public interface IRepXService
    {
        void OpenDesigner(RepXTemplate template = null);

        void CopyReportTemplate(RepXTemplate template);
        
        void DeleteReportTemplate(RepXTemplate template);

        List<RepXTemplate> GetReportTemplates(RepXTemplateDocumentType reportTemplateDocumentType);

        void ImportReportTemplate(string path);
    }
}
