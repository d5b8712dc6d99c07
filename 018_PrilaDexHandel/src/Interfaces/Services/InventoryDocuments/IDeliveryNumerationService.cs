/*
 * Contract for numbering deliveries: getting the next number for a product, naming a delivery from
 * a template, and checking a number series for a product. Several members take an optional
 * unique-numeration flag that defaults to false.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System;

namespace PrilaDex.Handel.Interfaces.Services.InventoryDocuments
{
    public interface IDeliveryNumerationService
    {
        int GetNextDeliveryNumber(int productId, bool isUniqueDeliveryNumeration = false);

        string GetDeliveryName(Delivery delivery, string template, bool isUniqueDeliveryNumeration = false);
        string GetDeliveryName(DeliveryLight delivery, string template, bool isUniqueDeliveryNumeration = false);

        /// <summary>
        /// Currency defaults to the string PLN, and the inventory and contractor ids are optional.
        /// </summary>
        string GenerateDeliveryNameByTemplate(string template, int serialNumber, string userName, DateTime deliveryDate, int? inventoryId = null, int? contractorId = null, string currency = "PLN");

        bool CheckIsDeliverySeriesValid(int productId, int firstNumber, int lastNumber);
    }
}
