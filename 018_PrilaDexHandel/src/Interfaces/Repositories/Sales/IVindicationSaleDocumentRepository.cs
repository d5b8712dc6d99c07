/*
 * Declares status reads and writes for documents keyed by GUID; the longer overload also takes a
 * rejection reason and a sent date.
 */
using System;

namespace PrilaDex.Handel.Interfaces.Repositories.Sales
{
    public interface IVindicationSaleDocumentRepository
    {
        void UpdateDocumentsStatusByDocumentGuid(Guid documentguid, string status);
        void UpdateDocumentsStatusByDocumentGuid(Guid documentguid, string status, string rejectionReason, DateTime sentData);
        string GetDocumentStatus(Guid documentGuid);
    }
}
