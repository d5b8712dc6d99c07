// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (HM.ft_GetAllRelatedForeginOrdersForSaleDocument read by name).
using System;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// A foreign order related to a sale document: its id, number and date.
    /// </summary>
    public class KsefRelatedForeginOrder
    {
        public int Id { get; set; }
        public string Number { get; set; }
        public DateTime? Date { get; set; }
    }
}
