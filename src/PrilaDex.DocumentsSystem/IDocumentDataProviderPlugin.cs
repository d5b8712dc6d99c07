using System.Collections.Generic;
using PrilaDex.Documents;
using PrilaDex.UI;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem
{
    /// <summary>
    /// The UI side of the documents: importing, showing, sending and signing them, making an
    /// invoice from unknown files, the question and check before deleting, and the portal steps of
    /// the company wizard.
    /// </summary>
    public interface IDocumentDataProviderPlugin
    {
        IResult ProvideImportDocuments();
        IResult ProvideShowDocuments(IListedDetailedElementType et, List<IListedDetailedElementFeatureGroupValue> filters, bool previewFilter, bool allowUserFilters,
            bool allowUserFilterEdit, bool fixedFilter);
        IResult ProvideSendDocuments(List<IDocument> documents);
        IResult ProvideSignDocuments(IEnumerable<IDocument> documents);
        IResult ProvideCreateInvoiceFromUnknownFiles(List<IDocument> documents);
        IResult ConfirmDelete(bool multiple, out bool delete);
        IResult ValidateDelete(IEnumerable<IDocument> documents, out List<IDocument> validDocument, out Dictionary<string, int> invalidDocuments);
        IList<IWizardStep> ProvideCreateCompanyWithAdditonalPoohServiceSteps(
            NotifyOutEventHandler<Symfonia.Common.Subjects.Company.ICompany, Symfonia.Common.Licencing.ILicence> getCompanyAndLicenceData);
        /// <summary>Imports the given document files (packages, XML, PDF).</summary>
        IResult ProvideImportDocuments(string[] filePaths);
    }
}
