/*
 * Holds one product delivery row for the metadata layer, adding a selection flag and a State
 * quantity to Delivery. Each property reads its value wrapper through GetProp by name. The two
 * FillFromDelivery overloads copy a row in: one from another Delivery, the other from a
 * WarehouseDeliveryDTO, where some quantities are derived rather than copied. In both, IsSelected
 * comes from the caller instead of the source.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Interfaces.DTO.InventoryDocuments;
using System.Xml.Serialization;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ProductDelivery : Delivery
    {
        [XmlElement("IsSelected")]
        public virtual ISimpleTypeWrapper<bool> IsSelected
            => GetProp(nameof(IsSelected), () => new SimpleTypeWrapper<bool>());

        [XmlElement("State")]
        public virtual ISimpleTypeWrapper<decimal> State
            => GetProp(nameof(State), () => new SimpleTypeWrapper<decimal>());

        /// <summary>
        /// Overriding DeliveredQuantity lets this type give the property its own XML element
        /// mapping and wrapper factory.
        /// </summary>
        [XmlElement(nameof(DeliveredQuantity))]
        public override ISimpleTypeWrapper<decimal> DeliveredQuantity
            => GetProp(nameof(DeliveredQuantity), () => new SimpleTypeWrapper<decimal>());

        public void FillFromDelivery(Delivery delivery, bool isSelected = false)
        {            
            Id.Value = delivery.Id.Value;
            // State is seeded from the source's available quantity, so right after a copy State
            // equals AvailableQuantity.
            State.Value = delivery.AvailableQuantity.Value;

            Guid.Value = delivery.Guid.Value;
            AvailableQuantity.Value = delivery.AvailableQuantity.Value;
            DeliveredQuantity.Value = delivery.DeliveredQuantity.Value;
            ReleasedQuantity.Value = delivery.ReleasedQuantity.Value;
            Price.Value = delivery.Price.Value;

            Date.Value = delivery.Date.Value;
            Name.Value = delivery.Name.Value;

            InventoryId.Value = delivery.InventoryId.Value;
            CountryId.Value = delivery.CountryId.Value;
            // The selection flag is never read from the source delivery; it takes the caller's
            // argument, which defaults to false.
            IsSelected.Value = isSelected;
        }

        public void FillFromDelivery(WarehouseDeliveryDTO dto, bool isSelected = false)
        {
            Id.Value = dto.Id;
            State.Value = dto.AvailableQuantity;

            Guid.Value = dto.Guid;
            // The warehouse DTO supplies no delivered amount, so it starts at zero.
            DeliveredQuantity.Value = 0.0m;
            // Released is derived rather than copied: stock 10 and available 7 give 3. The result
            // is not clamped, so available above stock gives a negative value.
            ReleasedQuantity.Value = dto.StockQuantity - dto.AvailableQuantity;
            AvailableQuantity.Value = dto.AvailableQuantity;            
            Price.Value = dto.Price;

            Date.Value = dto.Date.Value;
            Name.Value = dto.Name;

            InventoryId.Value = dto.InventoryId;
            CountryId.Value = dto.CountryOfOriginId;
            IsSelected.Value = isSelected;
        }
    }
}
