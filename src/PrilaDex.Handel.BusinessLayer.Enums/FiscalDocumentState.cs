// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers: a sale document's FiscalizationState is bit 0 of its document type's Flag
// (001 ChangeDocumentTypeService, XsltDocumentExtension), 1 for a fiscal document.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    public enum FiscalDocumentState : short
    {
        Fiscal = 1
    }
}
