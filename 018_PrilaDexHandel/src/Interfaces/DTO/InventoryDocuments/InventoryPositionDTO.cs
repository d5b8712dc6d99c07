/*
 * Holds inventory positions, their settlements against warehouse deliveries, and those deliveries;
 * each type has an empty constructor and one that copies a database object. The DBO constructors
 * copy scalar fields and, only when the DBO has a related object loaded, wrap it in its own DTO: a
 * position wraps Product in DocumentProductInfoDTO, and a settlement wraps WarehouseDelivery in
 * WarehouseDeliveryDTO. Settlements can be built from InventoryPositionSettlementDBO or
 * DocumentReservationSettlementDBO and store the loaded quantity and value twice, so the Original
 * pair keeps them after Quantity and Value are edited. Each DBO constructor needs a non-null dbo.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO.Products;

namespace PrilaDex.Handel.Interfaces.DTO.InventoryDocuments
{
    public class InventoryPositionDTO : IInventoryPositionDTO
    {
        public InventoryPositionDTO()
        {
        }

        /// <summary>
        /// ProductShortcut becomes ProductCode and Description becomes ProductDescription;
        /// ProductName, EvidenceUnitOfMeasurement, EvidenceQuantity, DeliveryName, DynamicFields
        /// and InventoryPositionSettlements are left at their defaults.
        /// </summary>
        public InventoryPositionDTO(InventoryPositionDBO dbo)
        {
            Id = dbo.Id;
            Guid = dbo.Guid;
            OrdinalNumber = dbo.OrdinalNumber;
            ProductId = dbo.ProductId;
            ProductCode = dbo.ProductShortcut;
            ProductDescription = dbo.Description;
            Quantity = dbo.Quantity;
            Price = dbo.Price;
            ValueNet = dbo.ValueNet;
            UnitOfMeasurement = dbo.UnitOfMeasurement;
            ReservationType = dbo.ReservationType;
            AccountingPattern = dbo.AccountingPattern;
            SettlementMethod = dbo.SettlementMethod;
            Guid = dbo.Guid;

            // ProductInfo stays null when the product was not loaded; its setter is private, so
            // within this class only this constructor sets it.
            if (dbo.Product != null)
                ProductInfo = new DocumentProductInfoDTO(dbo.Product);
        }

        public int? Id { get; set; }

        public Guid Guid { get; set; }

        public int OrdinalNumber { get; set; }

        public int? ProductId { get; set; }

        public string ProductCode { get; set; }

        public string ProductDescription { get; set; }

        public string ProductName { get; set; }

        public string UnitOfMeasurement { get; set; }

        public string EvidenceUnitOfMeasurement { get; set; }

        public decimal Price { get; set; }

        public decimal Quantity { get; set; }

        public decimal EvidenceQuantity { get; set; }

        public decimal ValueNet { get; set; }

        public string DeliveryName { get; set; }

        public short ReservationType { get; set; }

        public string AccountingPattern { get; set; }

        public short SettlementMethod { get; set; }

        public IDictionary<string, object> DynamicFields { get; set; }

        public IDocumentProductInfoDTO ProductInfo { get; private set; }

        /// <summary>
        /// Neither constructor creates this list, so it is null until assigned.
        /// </summary>
        public IList<IInventoryPositionSettlementDTO> InventoryPositionSettlements { get; set; }
    }

    public class InventoryPositionSettlementDTO : IInventoryPositionSettlementDTO
    {
        public InventoryPositionSettlementDTO()
        {
        }

        /// <summary>
        /// Current and Original fields start equal: a DBO with Quantity 5 and Value 50 yields
        /// Quantity 5, OriginalQuantity 5, Value 50 and OriginalValue 50.
        /// </summary>
        public InventoryPositionSettlementDTO(InventoryPositionSettlementDBO dbo)
        {
            Id = dbo.Id;
            WarehouseDeliveryId = dbo.WarehouseDeliveryId;
            InventoryPositionId = dbo.InventoryPositionId;
            OperationDate = dbo.OperationDate;
            Quantity = dbo.Quantity;
            OriginalQuantity = dbo.Quantity;
            Value = dbo.Value;
            OriginalValue = dbo.Value;
            // WarehouseDeliveryId is copied either way; the nested DTO exists only if the DBO
            // loaded the delivery.
            if (dbo.WarehouseDelivery != null)
                WarehouseDelivery = new WarehouseDeliveryDTO(dbo.WarehouseDelivery);
        }

        public InventoryPositionSettlementDTO(DocumentReservationSettlementDBO dbo)
        {
            Id = dbo.Id;
            WarehouseDeliveryId = dbo.WarehouseDeliveryId;
            // GetValueOrDefault turns a missing position id into 0, so this constructor never
            // leaves InventoryPositionId null.
            InventoryPositionId = dbo.InventoryPositionId.GetValueOrDefault();
            OperationDate = dbo.OperationDate;
            Quantity = dbo.Quantity;
            OriginalQuantity = dbo.Quantity;
            Value = dbo.Value;
            OriginalValue = dbo.Value;
            if (dbo.WarehouseDelivery != null)
                WarehouseDelivery = new WarehouseDeliveryDTO(dbo.WarehouseDelivery);
        }

        public int Id { get; set; }

        public int WarehouseDeliveryId { get; set; }

        public int? InventoryPositionId { get; set; }

        public DateTime OperationDate { get; set; }

        public decimal Quantity { get; set; }

        public decimal Value { get; set; }

        /// <summary>
        /// Only the DBO constructors fill these; the parameterless one leaves them at 0 like
        /// Quantity and Value.
        /// </summary>
        public decimal OriginalQuantity { get; set; }

        public decimal OriginalValue { get; set; }

        public WarehouseDeliveryDTO WarehouseDelivery { get; set; }
    }

    public class WarehouseDeliveryDTO
    {
        public WarehouseDeliveryDTO()
        {
        }

        /// <summary>
        /// Copies every property except DynamicFields, which stays null; the DBO's
        /// IsQuantityReservation lands in IsQuantitativeReservation.
        /// </summary>
        public WarehouseDeliveryDTO(WarehouseDeliveryDBO dbo)
        {
            Id = dbo.Id;
            Name = dbo.Name;
            CountryOfOriginId = dbo.CountryOfOriginId;
            Date = dbo.Date;
            IsExhausted = dbo.IsExhausted;
            IsIssued = dbo.IsIssued;
            Price = dbo.Price;
            StockQuantity = dbo.StockQuantity;
            StockValue = dbo.StockValue;
            AvailableQuantity = dbo.AvailableQuantity;
            AvailableValue = dbo.AvailableValue;
            IsQuantitativeReservation = dbo.IsQuantityReservation;
            InventoryId = dbo.InventoryId;
            Guid = dbo.Guid;
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public int? CountryOfOriginId { get; set; }

        public DateTime? Date { get; set; }

        public bool IsExhausted { get; set; }

        public bool IsIssued { get; set; }

        public decimal Price { get; set; }

        public decimal StockQuantity { get; set; }

        public decimal StockValue { get; set; }

        /// <summary>
        /// Ilość możliwa do rezerwacji (nie dotyczy rezerwacji zawsze wartościowej)
        /// </summary>
        public decimal AvailableQuantity { get; set; }

        /// <summary>
        /// Wartość możliwa do rezerwacji (nie dotyczy rezerwacji zawsze wartościowej)
        /// </summary>
        public decimal AvailableValue { get; set; }

        public bool IsQuantitativeReservation { get; set; }

        public int InventoryId { get; set; }

        public Guid Guid { get; set; }

        public IDictionary<string, object> DynamicFields { get; set; }
    }
}
