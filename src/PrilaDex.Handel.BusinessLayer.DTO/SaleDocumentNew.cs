// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (SaleDocumentRepository.GetSaleDocumentNewById).
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.BusinessLayer.DTO
{
    /// <summary>
    /// A sale document read whole: the document row, its positions, buyer, recipient and their addresses.
    /// </summary>
    public class SaleDocumentNew
    {
        public SaleDocumentDTO Document { get; set; }
        public IEnumerable<SalePositionDTO> Positions { get; set; }
        public Contractor Buyer { get; set; }
        public Contractor Recipient { get; set; }
        public Address BuyerAddress { get; set; }
        public Address RecipientAddress { get; set; }
    }
}
