// Part of the trade metadata DTOs (PrilaDex.Handel.Interfaces.Metadata.DTO) that no part of the first
// commit holds: the plain-row form of Delivery.
using System;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class DeliveryLight : LightDataRow
    {
        public int Id { get; set; }

        public Guid Guid { get; set; }

        public int Number { get; set; }

        public string Name { get; set; }

        public DateTime Date { get; set; }

        public decimal Price { get; set; }

        public decimal DeliveredQuantity { get; set; }

        public decimal ReleasedQuantity { get; set; }

        public decimal AvailableQuantity { get; set; }

        public int InventoryId { get; set; }

        public int? CountryId { get; set; }

        public int? ContractorId { get; set; }

        public int ProductId { get; set; }

        public bool IsUniqueNumeration { get; set; }

        public decimal DeliveredValue { get; set; }

        /// <summary>Marks a delivery changed by splitting; not a field of the delivery.</summary>
        public bool IsChangedForSplit { get; set; }

        protected static readonly string[] LocalProps = new string[] { nameof(Id), nameof(Guid), nameof(Number), nameof(Name), nameof(Date), nameof(Price), nameof(DeliveredQuantity), nameof(ReleasedQuantity), nameof(AvailableQuantity), nameof(InventoryId), nameof(CountryId), nameof(ContractorId), nameof(ProductId), nameof(IsUniqueNumeration), nameof(DeliveredValue) };

        public static string[] Props => LocalProps;
    }
}
