// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds: the wrapper form of DeliveryLight, written from that class, its subclasses and callers.
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    /// <summary>A delivery (stock receipt) of a product in its metadata form; DeliveryLight is its plain-row form.</summary>
    public class Delivery : ComplexTypeWrapper
    {
        [XmlElement("Id")]
        public virtual ISimpleTypeWrapper<int> Id => GetProp(nameof(Id), () => new SimpleTypeWrapper<int>());

        [XmlElement("Guid")]
        public virtual ISimpleTypeWrapper<Guid> Guid => GetProp(nameof(Guid), () => new SimpleTypeWrapper<Guid>());

        [XmlElement("Number")]
        public virtual ISimpleTypeWrapper<int> Number => GetProp(nameof(Number), () => new SimpleTypeWrapper<int>());

        [XmlElement("Name")]
        public virtual ISimpleTypeWrapper<string> Name => GetProp(nameof(Name), () => new SimpleTypeWrapper<string>());

        [XmlElement("Date")]
        public virtual ISimpleTypeWrapper<DateTime> Date => GetProp(nameof(Date), () => new SimpleTypeWrapper<DateTime>());

        [XmlElement("Price")]
        public virtual ISimpleTypeWrapper<decimal> Price => GetProp(nameof(Price), () => new SimpleTypeWrapper<decimal>());

        [XmlElement("DeliveredQuantity")]
        public virtual ISimpleTypeWrapper<decimal> DeliveredQuantity => GetProp(nameof(DeliveredQuantity), () => new SimpleTypeWrapper<decimal>());

        [XmlElement("ReleasedQuantity")]
        public virtual ISimpleTypeWrapper<decimal> ReleasedQuantity => GetProp(nameof(ReleasedQuantity), () => new SimpleTypeWrapper<decimal>());

        [XmlElement("AvailableQuantity")]
        public virtual ISimpleTypeWrapper<decimal> AvailableQuantity => GetProp(nameof(AvailableQuantity), () => new SimpleTypeWrapper<decimal>());

        [XmlElement("InventoryId")]
        public virtual ISimpleTypeWrapper<int> InventoryId => GetProp(nameof(InventoryId), () => new SimpleTypeWrapper<int>());

        [XmlElement("CountryId")]
        public virtual ISimpleTypeWrapper<int?> CountryId => GetProp(nameof(CountryId), () => new SimpleTypeWrapper<int?>());

        [XmlElement("ContractorId")]
        public virtual ISimpleTypeWrapper<int?> ContractorId => GetProp(nameof(ContractorId), () => new SimpleTypeWrapper<int?>());

        [XmlElement("ProductId")]
        public virtual ISimpleTypeWrapper<int> ProductId => GetProp(nameof(ProductId), () => new SimpleTypeWrapper<int>());

        [XmlElement("IsUniqueNumeration")]
        public virtual ISimpleTypeWrapper<bool> IsUniqueNumeration => GetProp(nameof(IsUniqueNumeration), () => new SimpleTypeWrapper<bool>());

        [XmlElement("DeliveredValue")]
        public virtual ISimpleTypeWrapper<decimal> DeliveredValue => GetProp(nameof(DeliveredValue), () => new SimpleTypeWrapper<decimal>());

        /// <summary>The stock document that brought the delivery in.</summary>
        [XmlElement("InventoryDocumentId")]
        public virtual ISimpleTypeWrapper<int> InventoryDocumentId => GetProp(nameof(InventoryDocumentId), () => new SimpleTypeWrapper<int>());

        /// <summary>The delivery as a reservation row shows it: its name (the receiving document's number, or the
        /// quantity-reservation label of a row without a delivery).</summary>
        public virtual ISimpleTypeWrapper<string> Value => Name;
    }
}
