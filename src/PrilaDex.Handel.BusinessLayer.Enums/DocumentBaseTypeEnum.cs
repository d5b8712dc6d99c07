// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Enums
{
    public enum DocumentBaseTypeEnum
    {
        SaleDocument,
        Purchase,
        InventoryDocument,
        PurchaseInvoice,
        ForeignOrderDocument,
        Sale,
        PurchaseDocument,
        SellInvoice,
        WarehouseDeliveryPosition,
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
        Sales
    }
}
