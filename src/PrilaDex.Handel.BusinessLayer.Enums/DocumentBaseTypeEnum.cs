// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// The KSeF services name one side by several names (the e-invoice builder by SaleDocument, the XML export by
    /// SellInvoice and Sale, the QR print by Sales): each names the same value.
    /// </summary>
    public enum DocumentBaseTypeEnum
    {
        SaleDocument,
        Purchase,
        InventoryDocument,
        PurchaseInvoice = Purchase,
        ForeignOrderDocument = 4,
        Sale = SaleDocument,
        PurchaseDocument = Purchase,
        SellInvoice = SaleDocument,
        WarehouseDeliveryPosition = 8,
        ForeignOrderPosition,
        ProductionTaskOrderPosition,
        SaleInvoice,
        CorrectionOfSaleInvoice,
        CorrectionOfPurchaseInvoice,
        ZwolnienieWz,
        ZwolnienieRw,
        ZamowienieTowarow,
        OfferDocument,
        WarehouseDocuments,
        SaleDocuments,
        PurchaseDocuments,
        ForeignOrdersDocuments,
        OfferDocuments,
        Rw,
        Order,
        PriceOffer,
        InternalDocument,
        SettledSale,
        SettledPurchase,
        Sales = SaleDocument
    }
}
