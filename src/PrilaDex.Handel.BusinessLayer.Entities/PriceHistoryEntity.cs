// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>A row of the HM.PriceHistoryViewList view; price type, gross flag, date and time come as display text.</summary>
    public class PriceHistoryEntity
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int? PriceListId { get; set; }
        public string PriceListName { get; set; }
        public string PriceType { get; set; }
        public string PriceName { get; set; }
        public string Currency { get; set; }
        public string Brutto { get; set; }
        public decimal Price { get; set; }
        public string UserName { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public bool IsMistake { get; set; }
        public string ProductShortcut { get; set; }
        public string ProductName { get; set; }
    }
}
