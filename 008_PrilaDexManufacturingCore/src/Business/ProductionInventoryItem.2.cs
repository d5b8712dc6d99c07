/*
 * Declares the inventory item and item group contracts. Core item data such as code, name, UoM,
 * price, barcode, min and max levels and Active are get-only. Dimensions, delivery days, serial
 * and lot flags, SequencePattern, DefaultReceipt, precision and group are settable. An item lists
 * its receipts, and a group lists its items.
 */
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Helpers;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionInventoryItem
    {
        int ID { get; set; }

        string ItemCode { get; }

        string ItemName { get; }

        string UoM { get; }

        decimal Price { get; }

        string Barcode { get; }

        string SupplierID { get; }

        decimal ItemMin { get; }

        decimal ItemMax { get; }

        bool Active { get; }

        decimal Weight { get; set; }

        decimal Volume { get; set; }

        decimal Width { get; set; }

        decimal Length { get; set; }

        decimal Height { get; set; }

        int DeliveryDays { get; set; }

        bool EnableSerialNumbers { get; set; }

        bool EnableLotNumbers { get; set; }

        string SequencePattern { get; set; }

        /// <summary>
        /// DefaultReceipt is a nullable int here, not a reference like
        /// IProductionReceiptBOM.DefaultReceipt, so it can be null when no value is set.
        /// </summary>
        int? DefaultReceipt { get; set; }

        QuantityPrecision QTYPrecision { get; set; }

        IProductionInventoryItemGroup ItemGroup { get; set; }

        IList<IProductionReceipt> Receipts { get; }       
    }

    public interface IProductionInventoryItemGroup
    {
        int ID { get; set; }

        string Code { get; set; }

        string Name { get; set; }

        IList<IProductionInventoryItem> ProductionInventoryItems { get; }
    }
}
