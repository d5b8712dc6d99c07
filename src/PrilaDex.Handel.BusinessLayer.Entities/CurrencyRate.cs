// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class CurrencyRate
    {
        public bool Active { get; set; }
        public int Id { get; set; }
        public int CurrencyId { get; set; }
        public double Value { get; set; }
        public DateTime Date { get; set; }
        public virtual Currency Currency { get; set; }
    }
}
