/*
 * Carries the e-invoice state fields of one document. SaleDocumentDBO holds the same types under
 * the names statusKsef, guidEarch and eInvoiceState.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    [Serializable]
    public class KsefDocumentInfoDBO
    {
        public int Id { get; set; }

        public Guid? GuidEarch { get; set; }

        public string DocumentNumber { get; set; }

        public short Canceled { get; set; }

        public int? StatusKsef { get; set; }

        public bool IsInBuffer { get; set; }

        public short EInvoiceState { get; set; }
    }
}
