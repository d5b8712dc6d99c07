// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products
{
    public class Product
    {
        public int Id { get; set; }
        public int? KindId { get; set; }
        public int? CatalogId { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public short Subtype { get; set; }
        public bool SplitPayment { get; set; }
        public int? VatRateId { get; set; }
        public string UnitOfMeassure { get; set; }
        public string JPK_V7 { get; set; }
        public string PCN { get; set; }
        public string PKWiU { get; set; }
        public string UnitOfMeassure1st { get; set; }
        public decimal ConversionFactorUoM1st { get; set; }
        public string UnitOfMeassure2nd { get; set; }
        public decimal ConversionFactorUoM2nd { get; set; }
        public string UnitOfMeassureDef { get; set; }
        public decimal ConversionFactorUoMDef { get; set; }
        public short SaleMethod { get; set; }
        public short Flag { get; set; }
        public short Rounding { get; set; }
        public bool IsActive { get; set; }
        public bool Vat50 { get; set; }
        public bool NoEditOfSet { get; set; }
        public bool PriceOfSetCalculatedBasedOfElements { get; set; }

        /// <summary>Only stock goods are reserved: services and sets never are.</summary>
        public bool CanHasReservation =>
            Subtype != (int)ProductSubtype.Service
            && Subtype != (int)ProductSubtype.SetWithoutPrice
            && Subtype != (int)ProductSubtype.SetWithPrice;

        /// <summary>
        /// The unit of the named unit type of the 017 dictionary "UnitTypes" (Ewidencyjna: the
        /// evidence unit, Dodatkowa1/Dodatkowa2: the additional ones); any other name gives the default unit.
        /// </summary>
        public string GetUnit(string unitTypeName)
        {
            switch (unitTypeName)
            {
                case "Ewidencyjna":
                    return UnitOfMeassure;
                case "Dodatkowa1":
                    return UnitOfMeassure1st;
                case "Dodatkowa2":
                    return UnitOfMeassure2nd;
                default:
                    return UnitOfMeassureDef;
            }
        }
    }
}
