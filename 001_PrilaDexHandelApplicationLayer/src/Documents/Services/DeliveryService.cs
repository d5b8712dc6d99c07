/*
 * Keeps the delivery items stored in the Deliveries XML of an inventory document position in step
 * with that position. CreateDelivery adds one new delivery with a fresh number and a price per
 * evidence unit. When the product has a supply template, it also gets a generated name; releases
 * and positions without a product get no delivery. UpdateDeliveries either creates a delivery or
 * updates the stored ones in three steps: copying document data, matching quantities to the
 * position's evidence quantity, and splitting the position value across them. ReCreateDelivery
 * deletes the deliveries and then builds a new one.
 */
using System;
using System.Linq;
using PrilaDex.Common.Business.Interfaces.Services;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.InventoryDocuments;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class DeliveryService : IDeliveryService
    {
        private readonly IDeliveryNumerationService deliveryNumerationService;
        private readonly IProductRepository productRepository;
        private readonly IPriceRoundService priceRoundService;

        public DeliveryService(
            IDeliveryNumerationService deliveryNumerationService, 
            IProductRepository productRepository, 
            IPriceRoundService priceRoundService)
        {
            this.deliveryNumerationService = deliveryNumerationService;
            this.productRepository = productRepository;
            this.priceRoundService = priceRoundService;
        }

        public void CreateDelivery(InventoryDocument document, InventoryPosition position)
        {
            // Releases and positions with ProductId 0 get no delivery. The same release check
            // guards UpdateDeliveries.
            if (document.IsRelease.Value || position.ProductId.Value == 0)
            {
                return;
            }

            // An empty Deliveries XML is given an empty root element before an item is added to
            // it.
            if (string.IsNullOrWhiteSpace(position.Deliveries.Xml))
            {
                position.Deliveries.Xml = "<Deliveries />";
            }

            position.IsNewDelivery.Value = true;

            DeliveryLight delivery = new DeliveryLight();
            delivery.Id = 0;
            delivery.Date = document.OperationDate.Value.Value;
            delivery.CountryId = GetDeliveryCountryFromContractorData(document);
            delivery.Guid = Guid.NewGuid();
            delivery.ContractorId = document.ContractorId.Value;
            delivery.InventoryId = document.InventoryId.Value;
            delivery.DeliveredQuantity = position.EvidenceQuantity.Value;
            delivery.DeliveredValue = position.Value.Value;
            delivery.ProductId = position.ProductId.Value;
            // A number is requested from deliveryNumerationService on every call, including calls
            // made through ReCreateDelivery.
            delivery.Number = this.deliveryNumerationService.GetNextDeliveryNumber(delivery.ProductId, false);
            delivery.Price = GetEvicencePrice(position);

            // dostawa przyjęta ma numerację jak EW
            delivery.IsUniqueNumeration = false;

            // The name is built after Number, ProductId, Date, InventoryId and ContractorId are
            // set, because the template codes can read them.
            TryCreateDeliveryName(delivery);
            position.Deliveries.AddItem(delivery, DeliveryLight.Props);
        }

        public void CreateDelivery(InventoryDocument document, System.Collections.Generic.IList<InventoryPosition> positions)
        {
            positions.ForEach(x => CreateDelivery(document, x));
        }

        public void ReCreateDelivery(InventoryDocument document, InventoryPosition position)
        {
            DeleteDeliveries(position);
            CreateDelivery(document, position);
        }

        public void ReCreateDelivery(InventoryDocument document, System.Collections.Generic.IList<InventoryPosition> positions)
        {
            foreach (var position in positions)
            {
                DeleteDeliveries(position);
                CreateDelivery(document, position);
            }
        }

        public void DeleteDeliveries(InventoryPosition position)
        {
            if (string.IsNullOrWhiteSpace(position.Deliveries.Xml) || position.Deliveries.Count == 0)
            {
                return;
            }
            position.Deliveries.DeleteAll(); // dla nowych dostaw wymazuję je, ponieważ zostaną stworzone od zera
        }

        public void UpdateDeliveries(InventoryDocument document, InventoryPosition position)
        {
            if (document.IsRelease.Value)
            {
                return;
            }
            // A position with no stored deliveries gets a new one instead of an update.
            if (!position.Deliveries.GetItems<Delivery>().Any())
            {
                CreateDelivery(document, position);
                return;
            }
            // Order matters: SplitDeliveredValue divides the value by the quantities that
            // UpdateDeliveredQuantities leaves behind.
            UpdateBasicDeliveryInformation(document, position);
            UpdateDeliveredQuantities(document, position);
            SplitDeliveredValue(document, position);
        }

        public void UpdateBasicDeliveryInformation(InventoryDocument document, InventoryPosition position)
        {
            var deliveries = position.Deliveries.GetItems<Delivery>();
            if (!deliveries.Any())
            {
                return;
            }
            foreach (var delivery in deliveries)
            {
                delivery.ContractorId.Value = document.ContractorId.Value;
                delivery.InventoryId.Value = document.InventoryId.Value;
                delivery.ProductId.Value = position.ProductId.Value;
                delivery.Price.Value = GetEvicencePrice(position);
            }
        }

        private decimal GetEvicencePrice(InventoryPosition pos)
        {
            // A conversion factor of 0 gives a price of 0 instead of dividing by zero. Otherwise,
            // Price 10 with factor 3 gives 3.333333 after rounding to six places.
            if (pos.ConversionFactorUoM.Value == 0)
                return 0;

            return priceRoundService.RoundPrice(pos.Price.Value / pos.ConversionFactorUoM.Value, PriceRounding.SixDecimalPlaces);
        }

        public void UpdateDeliveredQuantities(InventoryDocument document, InventoryPosition position)
        {
            var deliveries = position.Deliveries.GetItems<Delivery>();
            if (!deliveries.Any())
            {
                return;
            }
            int index = deliveries.Count - 1;
            // A positive difference goes entirely to the last delivery. For example, an evidence
            // quantity of 10 over deliveries of 4 and 5 adds 1 to the second one.
            decimal difference = position.EvidenceQuantity.Value - deliveries.Sum(d => d.DeliveredQuantity.Value);
            if (difference > 0)
            {
                deliveries[index].DeliveredQuantity.Value += difference;
                return;
            }

            // A shortfall is taken from the last delivery backwards, and no delivery goes below
            // its released quantity. Example: delivered 5 and 4, released 0 and 3, evidence 3
            // gives a difference of -6. The second delivery drops to 3 (difference -5), and the
            // first drops to 0 and is deleted. If the released quantities cannot absorb all of it,
            // the loop ends with the rest of the difference unapplied.
            while (index >= 0 && difference < 0)
            {
                if (CanSubtractQuantityFromDelivery(deliveries[index], difference))
                {
                    deliveries[index].DeliveredQuantity.Value += difference;
                    difference = 0;
                }
                else
                {
                    var temp = deliveries[index].DeliveredQuantity.Value - deliveries[index].ReleasedQuantity.Value;
                    deliveries[index].DeliveredQuantity.Value -= temp;
                    difference += temp;
                }
                if (deliveries[index].DeliveredQuantity.Value == 0)
                {
                    position.Deliveries.Delete(index);
                }
                index--;
            }
        }

        public void SplitDeliveredValue(InventoryDocument document, InventoryPosition position)
        {
            var deliveries = position.Deliveries.GetItems<Delivery>();
            if (!deliveries.Any())
            {
                return;
            }
            // Each delivery gets its share of the remaining value over the remaining quantity.
            // Rounding leftovers therefore move to the last delivery, and the shares add up to the
            // position value. Example: value 10 over quantities 1 and 2 gives 3.33, then 2 * 6.67
            // / 2 = 6.67.
            decimal total = position.Value.Value;
            decimal totalEvidenceQuantity = deliveries.Sum(x => x.DeliveredQuantity.Value);
            foreach (var delivery in deliveries)
            {
                delivery.DeliveredValue.Value = totalEvidenceQuantity != 0 ? priceRoundService.RoundPrice(delivery.DeliveredQuantity.Value * total / totalEvidenceQuantity, PriceRounding.TwoDecimalPlaces) : 0;
                totalEvidenceQuantity -= delivery.DeliveredQuantity.Value;
                total -= delivery.DeliveredValue.Value;
            }
        }

        private bool TryCreateDeliveryName(DeliveryLight delivery)
        {
            // A missing product or an empty supply template leaves Name unchanged and returns
            // false.
            string template = productRepository.GetProduct(delivery.ProductId)?.SupplyTemplate;

            if (!string.IsNullOrEmpty(template))
            {
                delivery.Name = deliveryNumerationService.GetDeliveryName(
                    delivery,
                    template
                );
                return true;
            }
            return false;
        }

        private static bool CanSubtractQuantityFromDelivery(Delivery delivery, decimal value)
        {
            // The passed value is negative here. Subtracting is allowed only if the quantity not
            // yet released stays at zero or above.
            return delivery.DeliveredQuantity.Value - delivery.ReleasedQuantity.Value + value >= 0;
        }

        private int GetDeliveryCountryFromContractorData(InventoryDocument document)
        {
            var data = document.ContractorData;
            // Empty contractor data gives 0. So does a null "Kraje" dictionary, or one with no
            // element whose Shortcut equals the address country.
            if (data.IsEmpty())
            {
                return 0;
            }
            var elements = document.GetDictionaryElements("Kraje");
            return elements?.FirstOrDefault(x => x.Shortcut == data.Address.Country.Value)?.Id ?? 0;
        }
    }
}
