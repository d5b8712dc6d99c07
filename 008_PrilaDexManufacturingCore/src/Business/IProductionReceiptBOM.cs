/*
 * Declares one BOM line of a receipt. It holds item, description, sequence, quantity, UoM and
 * price, a source site, both a Tools text and a ToolID reference, a picture, a receipt operation
 * and a default receipt. ScrapPercentage is an int, so it holds whole numbers only. Get-only
 * members give value, calculation and scrap quantities, and stock and order figures.
 */
using System.Drawing;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Helpers;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionReceiptBOM
    {
        int ID { get; set; }

        IProductionReceipt Receipt { get; set; }

        int LP { get; set; }

        IProductionInventoryItem Item { get; set; }

        string Description { get; set; }

        int Sequence { get; set; }

        decimal ItemQTY { get; set; }

        string ItemUoM { get; set; }

        decimal ItemPrice { get; set; }

        IProductionSites SourceSite { get; set; }

        string Comments { get; set; }

        string Tools { get; set; }

        IProductionTool ToolID { get; set; }

        Image Picture { get; set; }

        IProductionReceiptOperation OperationLine { get; set; }

        int ScrapPercentage { get; set; }

        IProductionReceipt DefaultReceipt { get; set; }

        #region calculated_fields

        decimal ItemValue { get; }

        decimal CalculationQTY { get; }

        decimal CalculationValue { get; }

        decimal CalculationScrapQTY { get; }
        
        decimal CurrentStock { get; }

        decimal CurrentOrdersRequirements { get; }

        decimal CurrentManufacturedItemQTYs { get; }

        #endregion
    }
}
