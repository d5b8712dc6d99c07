// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Prices;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Products
{
    /// <summary>
    /// Article card: an Entities.Product that also carries VAT, price negotiability, units and
    /// pricing data. Implementing IProductVat and IProductPriceEditPermissionsInfo lets callers
    /// read those members without knowing the concrete class. MarginService declares the same
    /// members but shares no code with this type, so an edit here is not carried there.
    /// </summary>
    public class Article : global::PrilaDex.Handel.BusinessLayer.Entities.Product, IProductVat, IProductPriceEditPermissionsInfo
    {
        public int? VatRateId { get; set; }
        public string PKWiU { get; set; }
        public string PCN { get; set; }
        public string FkAccount { get; set; }
        public int AccountingParameterType { get; set; }
        public string FiscalName { get; set; }
        public string UnitOfMeassureDef { get; set; }
        /// <summary>
        /// Factor kept beside UnitOfMeassureDef. Each AdditionalUoM has its own ConversionFactor,
        /// so every extra unit has a separate factor.
        /// </summary>
        public decimal ConversionFactorUoMDef { get; set; }
        public string DefaultUnitOfMeassure { get; set; }
        public decimal MinState { get; set; }
        public decimal MaxState { get; set; }
        public int Rounding { get; set; }
        /// <summary>
        /// A short, not a bool, because the IProductPriceEditPermissionsInfo member is a short, and
        /// an implementing property must match that type exactly.
        /// </summary>
        public short IsPriceNegotiable { get; set; }
        public int? AgriculturalPromotionFundId { get; set; }
        public decimal ConversionFactorKg { get; set; }
        public decimal ConversionFactorAUoMIntrastat { get; set; }
        public string AUoMIntrastat { get; set; }
        public int IntrastatConversionType { get; set; }
        public bool ReverseCharge { get; set; }
        public bool ApplyVat50Deduction { get; set; }
        public bool SkipInventoryTurnover { get; set; }
        /// <summary>
        /// Navigation for VatRateId; setting one does not update the other inside this class.
        /// </summary>
        public virtual VatRate VatRate { get; set; }
        /// <summary>
        /// Two fixed slots besides the AdditionalUoMs collection below; nothing here links the
        /// slots to the entries of that collection.
        /// </summary>
        public virtual AdditionalUoM AdditionalUoM1 { get; set; }
        public virtual AdditionalUoM AdditionalUoM2 { get; set; }
        /// <summary>
        /// This is the Prices-namespace SellingPrice (ParameterKind, Parameter, a double Margin,
        /// Markup, SellingPriceType), not the Pricing one with a decimal Margin and MarkUp. It
        /// starts as an empty list.
        /// </summary>
        public virtual ICollection<global::PrilaDex.Handel.BusinessLayer.Entities.Prices.SellingPrice> SellingPrices { get; set; } = new List<global::PrilaDex.Handel.BusinessLayer.Entities.Prices.SellingPrice>();
        public virtual global::PrilaDex.Handel.BusinessLayer.Entities.Prices.BasePrice BasePrice { get; set; }
        public virtual PurchaseCurrencyPrice PurchaseCurrencyPrice { get; set; }
        public virtual PurchasePlnPrice PurchasePlnPrice { get; set; }
        public virtual AdditionalPriceParameter AdditionalPriceParameter { get; set; }
        public virtual Duty Duty { get; set; }
        public virtual Excise Excise { get; set; }
        public virtual ICollection<AdditionalUoM> AdditionalUoMs { get; set; } = new List<AdditionalUoM>();
    }
}
