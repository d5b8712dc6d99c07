/*
 * Holds the same fields as PositionDeliveryDetail as plain auto-properties instead of wrappers.
 * The two collections become lists of DeliveryLight and ProductDeliveryLight, and a static Props
 * array names the scalar fields.
 */
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class PositionDeliveryDetailLight : LightDataRow
    {
        /// <summary>
        /// Lists the 20 scalar property names in declaration order. Deliveries and
        /// ExistingProductDeliveries are the only properties left out, so code driven by this list
        /// does not see the two collections.
        /// </summary>
        protected static readonly string[] LocalProps = new[] { "Shortcut", "Name", "ProductId", "PositionId", "PositionNodeId", "SettlementMethod", "EvidenceUnitOfMeasurment", "UnitOfMeasurment", "ConversionFactorUoM", "PositionQuantity", "IsNewDelivery", "IsSet", "Country", "InventoryId", "ContractorId", "BaseType", "IsIssued", "IsCorrectedPosition", "HasRelatedTradeDocuments", "ShowExhaustedDeliveries" };
        /// <summary>
        /// Returns the same array instance on every call, and readonly fixes only the reference, so
        /// writing into an element would change the list for every caller.
        /// </summary>
        public static string[] Props => LocalProps;
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public int ProductId { get; set; }
        public int PositionId { get; set; }
        public int PositionNodeId { get; set; }
        public string SettlementMethod { get; set; }
        public string EvidenceUnitOfMeasurment { get; set; }
        public string UnitOfMeasurment { get; set; }
        public decimal ConversionFactorUoM { get; set; }
        public decimal PositionQuantity { get; set; }
        public bool IsNewDelivery { get; set; }
        public bool IsSet { get; set; }
        public int Country { get; set; }
        /// <summary>
        /// Both lists stay null until they are assigned, because nothing in this class creates
        /// them.
        /// </summary>
        public List<DeliveryLight> Deliveries { get; set; }
        public List<ProductDeliveryLight> ExistingProductDeliveries { get; set; }
        public int InventoryId { get; set; }
        public int? ContractorId { get; set; }
        public short BaseType { get; set; }
        public bool IsIssued { get; set; }
        public bool IsCorrectedPosition { get; set; }
        public bool HasRelatedTradeDocuments { get; set; }
        public bool ShowExhaustedDeliveries { get; set; }
    }
}
