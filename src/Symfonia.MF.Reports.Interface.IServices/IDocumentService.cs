using System.Collections.Generic;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Attachment;

namespace Symfonia.MF.Reports.Interface.IServices
{
    /// <summary>The documents of the documentation screen (attachments of the order, operation, product ... or label templates).</summary>
    public interface IDocumentService
    {
        /// <summary>Chooses what the documentation screen shows the documents of.</summary>
        void SetGetDocumentationFor(GetDocumentationFor getDocumentationFor);

        GetDocumentationFor GetDocumentationForValue();

        /// <summary>Whether there is a document to show for the current choice.</summary>
        bool DoesDocumentExists();

        /// <summary>Shows the label templates on the documentation screen.</summary>
        void SetRepxDocuments(List<RepxItem> repxItems);
    }
}
