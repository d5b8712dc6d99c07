/*
 * Declares a contractor data window for a document. Flags set the incidental, edit, read-only NIP,
 * correction and advance invoice modes, and the window returns a bool.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using PrilaDex.Handel.Interfaces.Metadata.DTO;

    public interface IDocumentContractorDataViewer
    {
        bool ShowContractorData(DocumentContractorData contractorData, bool incidental, bool editMode, bool isNipReadOnly, bool isCorrectionDocu, bool isAdvanceInvoice);
    }
}
