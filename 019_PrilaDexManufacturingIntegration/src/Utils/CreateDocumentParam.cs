/*
 * Bundles into read-only properties everything needed to create one inventory document: its type,
 * the document itself, its order, optional numbering and correction data, a destination site code,
 * a delivery number and an int-to-int callback. All values are fixed in the constructor, and only
 * the delivery number is derived.
 */
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Model.Enums;
using System;

namespace PrilaDex.Manufacturing.Integration.Utils
{
    public class CreateDocumentParam
    {
        public CreateDocumentParam(InventoryDocumentType inventoryDocumentType, InventoryDocument inventoryDocument, IntegrationOrder order, DocumentNumberInfo documentNumberInfo = null, bool bufor = false,
                                   IntegrationCorrectionInfo correctionInfo = null, string destinationSiteCode = null, string deliveryNumber = null, Func<int, int> getRelatedMm = null)
        {
            this.InventoryDocumentType = inventoryDocumentType;
            this.InventoryDocument = inventoryDocument;
            this.Order = order;
            this.DocumentNumberInfo = documentNumberInfo;
            this.Bufor = bufor;
            this.CorrectionInfo = correctionInfo;
            this.DestinationSiteCode = destinationSiteCode;
            this.GetRelatedMm = getRelatedMm;
            // When deliveryNumber is null the order number is used, so order must be non-null in
            // that case; an empty string is kept as passed.
            DeliveryNumber = deliveryNumber == null ? order.OrderNumber : deliveryNumber;
        }

        public InventoryDocument InventoryDocument { get; }
        public IntegrationOrder Order { get; }
        public DocumentNumberInfo DocumentNumberInfo { get; }
        public bool Bufor { get; }
        public IntegrationCorrectionInfo CorrectionInfo { get; }
        public InventoryDocumentType InventoryDocumentType { get; }
        public string DestinationSiteCode { get; }
        /// <summary>
        /// Optional callback, null unless supplied to the constructor.
        /// </summary>
        public Func<int, int> GetRelatedMm { get; }
        public string DeliveryNumber { get; }
    }
}
