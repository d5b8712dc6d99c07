using System;

namespace PrilaDex.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// Stand-in for the trade program's internal invoices (created and opened by the host program that
    /// runs these parts inside it, which is not here): creating one says so. Whether one can be created
    /// is decided here from the document's flags.
    /// </summary>
    public class HmfInternalInvoiceService : IHmfInternalInvoiceService
    {
        public int CreateForDocument(int documentId, short documentBase, bool isRelease) => throw NotHere();

        public void CreateAndOpenForDocument(int documentId, short documentBase, bool isRelease) => throw NotHere();

        /// <summary>Only an issued, not cancelled document with no internal invoice and no related trade documents.</summary>
        public bool CanCreate(bool isCanceled, bool isIssued, bool hasInternalInvoice, bool hasRelatedTradeDocuments) =>
            !isCanceled && isIssued && !hasInternalInvoice && !hasRelatedTradeDocuments;

        private static NotSupportedException NotHere() =>
            new NotSupportedException("Faktury wewnętrzne wystawia program handlowy, którego tu nie ma.");
    }
}
