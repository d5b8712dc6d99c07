// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using PrilaDex.Handel.BusinessLayer.Entities.Prices;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// A product; it implements IDocumentBase like the order and offer documents, so it carries
    /// KindId and CatalogId along with a SetCatalogId setter.
    /// </summary>
    public class Product : IDocumentBase
    {
        public int Id { get; set; }
        public bool IsActive { get; set; }
        public int Mpp { get; set; }
        public int? KindId { get; set; }
        public int? CatalogId { get; set; }
        public short Flag { get; set; }
        public string Tag { get; set; }
        public string Info { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public string Barcode { get; set; }
        public int? FullNameId { get; set; }
        public int SaleMethod { get; set; }
        public int PriceRecalculationMethod { get; set; }
        public string SupplyTemplate { get; set; }
        public string UnitOfMeassure { get; set; }
        public int Super { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime? CreationDate { get; set; }
        public int? ModifiedBy { get; set; }
        public DateTime? ModificationDate { get; set; }
        public string JPK_V7 { get; set; }
        /// <summary>The product's CN (combined nomenclature) code, the HM.Products PCN column.</summary>
        public string PCN { get; set; }
        /// <summary>
        /// Both collections start empty, so prices and currency parameters can be added to a new
        /// product without a null check.
        /// </summary>
        public virtual ICollection<Price> Prices { get; set; } = new List<Price>();
        public virtual ICollection<CurrencyPriceParameter> CurrencyPriceParameters { get; set; } = new List<CurrencyPriceParameter>();
        /// <summary>
        /// Builds a new ProductFlatView on every read and copies Shortcut and Name at that moment,
        /// so later changes to the product do not reach a view taken earlier. PKWiU is filled only
        /// when the instance is also a Products.IProductVat; Product itself does not declare that
        /// interface, so for a plain Product the cast gives null and PKWiU is null.
        /// </summary>
        public ProductFlatView ProductFlatView => new ProductFlatView
        {
            Shortcut = Shortcut,
            Name = Name,
            PKWiU = (this as Products.IProductVat)?.PKWiU
        };
        public void SetCatalogId(int catalogId) => CatalogId = catalogId;
    }
}
