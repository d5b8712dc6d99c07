/*
 * Holds KSeF-related values of a sale document: statusKsef, dataWystawieniaKsef, guidEarch and
 * numberKsef.
 */
using PrilaDex.Handel.Interfaces.DTO.Sale;
using System;

namespace PrilaDex.Handel.Interfaces.DTO.Sale
{
    public class SaleDocumentKsefDTO
        : ISaleDocumentKsefDTO
    {
        public int statusKsef { get; set; }
        public DateTime? dataWystawieniaKsef { get; set; }
        public Guid guidEarch { get; set; }
        public string numberKsef { get; set; }
    }
}
