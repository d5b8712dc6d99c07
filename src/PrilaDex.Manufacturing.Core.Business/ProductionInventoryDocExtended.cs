using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Enums;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// A stock document line of an order as the order window's "Magazyn" tab lists it: the row of
    /// MF.ProductionInventory (read through its own class, beside ProductionInventoryDoc) with the item's
    /// code and name, the site code, and the corrected quantity and prices and the deliveries that the
    /// document line (ProductionInventoryDoc of the same ID) computes from the warehouse documents.
    /// </summary>
    [DeferredDeletion(false), Persistent("MF.ProductionInventory")]
    public class ProductionInventoryDocExtended : XPLiteObject
    {
        public ProductionInventoryDocExtended(Session session) : base(session) { }

        int fID;
        [Key(true)]
        public int ID { get { return fID; } set { SetPropertyValue(nameof(ID), ref fID, value); } }

        int fOrderID;
        public int OrderID { get { return fOrderID; } set { SetPropertyValue(nameof(OrderID), ref fOrderID, value); } }

        string fDocNumber;
        public string DocNumber { get { return fDocNumber; } set { SetPropertyValue(nameof(DocNumber), ref fDocNumber, value); } }

        string fCorrectionToNr;
        public string CorrectionToNr { get { return fCorrectionToNr; } set { SetPropertyValue(nameof(CorrectionToNr), ref fCorrectionToNr, value); } }

        DateTime fDocDate;
        public DateTime DocDate { get { return fDocDate; } set { SetPropertyValue(nameof(DocDate), ref fDocDate, value); } }

        string fDocExtType;
        public string DocExtType { get { return fDocExtType; } set { SetPropertyValue(nameof(DocExtType), ref fDocExtType, value); } }

        StockDocKind fStockDocKind;
        public StockDocKind StockDocKind { get { return fStockDocKind; } set { SetPropertyValue(nameof(StockDocKind), ref fStockDocKind, value); } }

        StockDocStatus fDocStatus;
        public StockDocStatus DocStatus { get { return fDocStatus; } set { SetPropertyValue(nameof(DocStatus), ref fDocStatus, value); } }

        ProductionInventoryItem fItem;
        [Persistent("ItemID")]
        public ProductionInventoryItem Item { get { return fItem; } set { SetPropertyValue(nameof(Item), ref fItem, value); } }

        ProductionSites fSite;
        [Persistent("SiteID")]
        public ProductionSites Site { get { return fSite; } set { SetPropertyValue(nameof(Site), ref fSite, value); } }

        decimal fItemPrice;
        public decimal ItemPrice { get { return fItemPrice; } set { SetPropertyValue(nameof(ItemPrice), ref fItemPrice, value); } }

        decimal fQTY;
        public decimal QTY { get { return fQTY; } set { SetPropertyValue(nameof(QTY), ref fQTY, value); } }

        string fCreatedBy;
        public string CreatedBy { get { return fCreatedBy; } set { SetPropertyValue(nameof(CreatedBy), ref fCreatedBy, value); } }

        string fAttribute1;
        public string Attribute1 { get { return fAttribute1; } set { SetPropertyValue(nameof(Attribute1), ref fAttribute1, value); } }

        bool fIsTrash;
        public bool IsTrash { get { return fIsTrash; } set { SetPropertyValue(nameof(IsTrash), ref fIsTrash, value); } }

        string fInfoMSG;
        public string InfoMSG { get { return fInfoMSG; } set { SetPropertyValue(nameof(InfoMSG), ref fInfoMSG, value); } }

        /// <summary>The document line of the same row, which computes the corrections and deliveries.</summary>
        ProductionInventoryDoc Doc => Session.GetObjectByKey<ProductionInventoryDoc>(ID);

        public string ItemCode => Item?.ItemCode;
        public string ItemName => Item?.ItemName;
        public string SiteCode => Site?.SiteCode;
        public decimal? QTYAfterCorrection => Doc?.QTYAfterCorrection;
        public decimal? PriceAfterCorrection => Doc?.PriceAfterCorrection;
        public decimal PriceDeliveries => Doc?.PriceDeliverys ?? 0M;
        /// <summary>The quantity after corrections; a correction line (which has none) shows its own quantity.</summary>
        public decimal QTYAfterCorrectionForUIDisplay => Doc?.QTYAfterCorrection ?? QTY;

        /// <summary>The deliveries the line was taken from (the order window's detail rows).</summary>
        public List<ProductionDeliveryDocInfo> DeliveryDetails =>
            (Doc?.DetailData ?? new List<DeliveryDocInfo>()).Select(d => new ProductionDeliveryDocInfo
            {
                Key = new ProductionDeliveryDocInfo.DeliveryDocKey { DocID = ID, DeliveryID = d.IdDw },
                DeliveryCode = d.DeliceryCode,
                Qty = d.Qty,
                Price = d.Price,
            }).ToList();
    }
}
