// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds: the wrapper form of SaleBasePositionLight, written from that class, its subclasses and callers.
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>Sale document line in its metadata (wrapper) form; SaleBasePositionLight is its plain-row form.</summary>
    public class SaleBasePosition : TradeBasePosition
    {
        /// <summary>The wrapper row a plain sale line was read from (as each sibling position class converts).</summary>
        public static explicit operator SaleBasePosition(SaleBasePositionLight saleBasePositionLight)
            => saleBasePositionLight.GetXSourceRow<SaleBasePosition>();

        /// <summary>
        /// The line's VAT rate may be set from its product unless the user set the VAT of the line by hand.
        /// </summary>
        public bool CanChangeVatRate() => !IsVatModifiedManually.Value;

        [XmlElement("CN")]
        public virtual ISimpleTypeWrapper<string> CN => GetProp(nameof(CN), () => new SimpleTypeWrapper<string>());

        [XmlElement("CodePKWIU")]
        public virtual ISimpleTypeWrapper<string> CodePKWIU => GetProp(nameof(CodePKWIU), () => new SimpleTypeWrapper<string>());

        [XmlElement("PriceTypeId")]
        public virtual IDictionaryTypeWrapper<int> PriceTypeId => GetProp(nameof(PriceTypeId), () => new DictionaryTypeWrapper<int>());

        [XmlElement("PriceListPrice")]
        public virtual ISimpleTypeWrapper<decimal> PriceListPrice => GetProp(nameof(PriceListPrice), () => new SimpleTypeWrapper<decimal>());

        [XmlElement("PriceListPriceGross")]
        public virtual ISimpleTypeWrapper<decimal> PriceListPriceGross => GetProp(nameof(PriceListPriceGross), () => new SimpleTypeWrapper<decimal>());

        [XmlElement("OriginalPriceListPrice")]
        public virtual ISimpleTypeWrapper<decimal> OriginalPriceListPrice => GetProp(nameof(OriginalPriceListPrice), () => new SimpleTypeWrapper<decimal>());

        [XmlElement("OriginalPriceListPriceCurrency")]
        public virtual ISimpleTypeWrapper<string> OriginalPriceListPriceCurrency => GetProp(nameof(OriginalPriceListPriceCurrency), () => new SimpleTypeWrapper<string>());

        [XmlElement("OriginalBasePrice")]
        public virtual ISimpleTypeWrapper<decimal> OriginalBasePrice => GetProp(nameof(OriginalBasePrice), () => new SimpleTypeWrapper<decimal>());

        [XmlElement("OriginalBasePriceCurrency")]
        public virtual ISimpleTypeWrapper<string> OriginalBasePriceCurrency => GetProp(nameof(OriginalBasePriceCurrency), () => new SimpleTypeWrapper<string>());

        [XmlElement("BasePricePLN")]
        public virtual ISimpleTypeWrapper<decimal> BasePricePLN => GetProp(nameof(BasePricePLN), () => new SimpleTypeWrapper<decimal>());

        [XmlElement("Discount")]
        public virtual ISimpleTypeWrapper<decimal?> Discount => GetProp(nameof(Discount), () => new SimpleTypeWrapper<decimal?>());

        [XmlElement("IsProductDiscountAllowed")]
        public virtual ISimpleTypeWrapper<bool> IsProductDiscountAllowed => GetProp(nameof(IsProductDiscountAllowed), () => new SimpleTypeWrapper<bool>());

        [XmlElement("ReservationStockCode")]
        public virtual ISimpleTypeWrapper<string> ReservationStockCode => GetProp(nameof(ReservationStockCode), () => new SimpleTypeWrapper<string>());

        [XmlElement("ServiceExpense")]
        public virtual ISimpleTypeWrapper<decimal> ServiceExpense => GetProp(nameof(ServiceExpense), () => new SimpleTypeWrapper<decimal>());
    }
}
