// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Prices;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Products
{
    /// <summary>
    /// Set with its own price: it derives from ProductSet, so it inherits the Elements list of
    /// ProductElement, and adds the VAT and pricing members of the single-item cards. It has no
    /// UnitOfMeassureDef, MinState, MaxState, Intrastat fields or AdditionalUoM slots, only the
    /// AdditionalUoMs collection.
    /// </summary>
    public class ProductsSetWithPrice : ProductSet, IProductVat, IProductPriceEditPermissionsInfo
    {
        public int? VatRateId { get; set; }
        public string PKWiU { get; set; }
        public string PCN { get; set; }
        public string FkAccount { get; set; }
        public int AccountingParameterType { get; set; }
        public string FiscalName { get; set; }
        public int Rounding { get; set; }
        /// <summary>
        /// A short so that it matches the IProductPriceEditPermissionsInfo member type exactly.
        /// </summary>
        public short IsPriceNegotiable { get; set; }
        public bool ReverseCharge { get; set; }
        /// <summary>
        /// Only a stored flag: this type computes no price from Elements or their Count.
        /// </summary>
        public bool IsPriceCalculatedFromElements { get; set; }
        public bool IsConstant { get; set; }
        public bool ShowElementsInReports { get; set; }
        /// <summary>
        /// The only unit field here; there is no UnitOfMeassureDef or conversion factor to go with
        /// it.
        /// </summary>
        public string DefaultUnitOfMeassure { get; set; }
        public virtual VatRate VatRate { get; set; }
        /// <summary>
        /// Prices-namespace SellingPrice items, not the Pricing ones with a decimal Margin. It
        /// starts empty.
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
