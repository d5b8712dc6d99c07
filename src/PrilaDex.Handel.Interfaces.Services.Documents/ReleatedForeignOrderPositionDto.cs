// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>Line of a customer order as hm.GetRelatedForeignOrderPositions returns it for advance invoices.</summary>
    public class ReleatedForeignOrderPositionDto
    {
        public int Id { get; set; }
        public int VatRateId { get; set; }
        public int ProductId { get; set; }
        public bool IsElementOfSet { get; set; }
        public string CodePKWIU { get; set; }
        public string UserOrdinalNumber { get; set; }
        public string Description { get; set; }
        public decimal ForSettlement { get; set; }
        public decimal ForSettlementPLN { get; set; }
        public string UnitOfMeasurement { get; set; }
        public string CN { get; set; }
        public bool PriceOfSetCalculatedBasedOfElements { get; set; }
        public bool IsSet { get; set; }
        public short PriceRounding { get; set; }
        public string EvidenceUnitOfMeasurement { get; set; }
        public decimal Value { get; set; }
        public decimal ValuePLN { get; set; }
        public decimal ValueGross { get; set; }
        public decimal ValueGrossPLN { get; set; }
        public bool OO { get; set; }
        public int ParentId { get; set; }
        public int? TaxCategoryId { get; set; }
        public bool SelectableByDrop { get; set; }
    }
}
