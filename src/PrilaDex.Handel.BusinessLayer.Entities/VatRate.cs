// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings (HM.VatRate, mapped by convention).
using System;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class VatRate
    {
        /// <summary>
        /// Bits of Flag; an active rate has 128 set (the dictionary lists test Flag &amp; 128).
        /// </summary>
        public const int ActiveFlag = 128;
        public const int NPFlag = 1;
        public const int RRFlag = 2;

        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public double Value { get; set; }
        public int Flag { get; set; }
        public VatRateType Type { get; set; }
        public int OrderNumber { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }

        public bool IsActive => (Flag & ActiveFlag) != 0;
        public bool IsRR => (Flag & RRFlag) != 0;
        public bool IsNP => (Flag & NPFlag) != 0;
    }
}
