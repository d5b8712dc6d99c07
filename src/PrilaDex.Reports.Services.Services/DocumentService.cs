using Symfonia.MF.Reports.Models;

namespace PrilaDex.Reports.Services.Services
{
    /// <summary>
    /// The documentation as the services of the Symfonia.MF.Reports contracts ask for it: what it is shown for is
    /// the part's <see cref="GetDocumentationFor"/>.
    /// </summary>
    public partial class DocumentService : Symfonia.MF.Reports.Interface.IServices.IDocumentService
    {
        public void SetGetDocumentationFor(GetDocumentationFor getDocumentationFor) => GetDocumentationFor = getDocumentationFor;

        public GetDocumentationFor GetDocumentationForValue() => GetDocumentationFor;
    }
}
