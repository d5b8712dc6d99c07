// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Pricing.PriceLists
{
    /// <summary>
    /// Price list header: validity dates, week-day flags, priority and currency settings, plus four
    /// lists of the products, product kinds, contractors and contractor kinds it covers. Each of
    /// the four lists starts empty, not null, on a new instance.
    /// </summary>
    public class PriceList
    {
        public int Id { get; set; }
        public string Tag { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Both bounds are nullable, so a list may have no start date, no end date, or neither.
        /// </summary>
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public int Type { get; set; }
        public bool IsCurrencyPriceList { get; set; }
        /// <summary>
        /// Currency shortcut kept as a plain string beside IsCurrencyPriceList; this type does not
        /// keep the two consistent.
        /// </summary>
        public string PriceListCurrency { get; set; }
        public bool IsForAllContractors { get; set; }
        public int Priority { get; set; }
        public int PriceListsConnectionType { get; set; }
        public int MinPriorityForCombinedPriceLists { get; set; }
        /// <summary>
        /// Stored on its own beside the seven day flags below; nothing in this type ties it to
        /// them.
        /// </summary>
        public bool IsValidInSpecificWeekDays { get; set; }
        public bool IsValidOnMonday { get; set; }
        public bool IsValidOnTuesday { get; set; }
        public bool IsValidOnWednesday { get; set; }
        public bool IsValidOnThursday { get; set; }
        public bool IsValidOnFriday { get; set; }
        public bool IsValidOnSaturday { get; set; }
        public bool IsValidOnSunday { get; set; }
        public int? DepartmentId { get; set; }
        public bool IsPriceHistoryEnabled { get; set; }
        /// <summary>
        /// Each entry has its own Prices list of PriceListProductPrice, whose Type is the Pricing
        /// namespace's SellingPriceType (IsGross, Symbol, LinkId), not the Prices one.
        /// </summary>
        public virtual List<PriceListProductInfo> Products { get; set; } = new List<PriceListProductInfo>();
        /// <summary>
        /// Kind prices are PriceListProductKindPrice, which, unlike product prices, also hold an
        /// optional OmnibusPrice.
        /// </summary>
        public virtual List<PriceListProductKindInfo> ProductKinds { get; set; } = new List<PriceListProductKindInfo>();
        public virtual List<PriceListContractorInfo> Contractors { get; set; } = new List<PriceListContractorInfo>();
        public virtual List<PriceListContractorKindInfo> ContractorKinds { get; set; } = new List<PriceListContractorKindInfo>();
    }
}
