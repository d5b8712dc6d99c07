/*
 * One inventory document line: product references, two quantity and unit pairs, price and net
 * value, delivery, reservation and settlement settings, and free-form dynamic fields. It also
 * holds the settlement entries that record what was taken from warehouse deliveries.
 */
using PrilaDex.Handel.Interfaces.DTO.Products;
using PrilaDex.Handel.Interfaces.Enums;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO.InventoryDocuments
{
    public interface IInventoryPositionDTO
    {
        int? Id { get; set; }
        int OrdinalNumber { get; set; }
        Guid Guid { get; set; }
        int? ProductId { get; set; }
        string ProductCode { get; set; }
        string ProductDescription { get; set; }
        string ProductName { get; set; }
        string UnitOfMeasurement { get; set; }
        string EvidenceUnitOfMeasurement { get; set; }
        decimal Price { get; set; }
        decimal Quantity { get; set; }
        decimal EvidenceQuantity { get; set; }
        decimal ValueNet { get; set; }
        string DeliveryName { get; set; }
        short ReservationType { get; set; }
        string AccountingPattern { get; set; }
        short SettlementMethod { get; set; }
        IDictionary<string, object> DynamicFields { get; set; }
        IDocumentProductInfoDTO ProductInfo { get; }
        /// <summary>
        /// Each settlement carries an InventoryPositionId pointing back to a position. Its Quantity
        /// and Value are kept alongside OriginalQuantity and OriginalValue.
        /// </summary>
        IList<IInventoryPositionSettlementDTO> InventoryPositionSettlements { get; set; }
    }
}
