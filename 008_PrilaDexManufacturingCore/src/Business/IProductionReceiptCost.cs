/*
 * Declares one cost line of a receipt. It holds an IProductionCosts entry with description, QTY,
 * UoM and Price, an LP and comments, and a FixedPrice flag. ItemValue, CalculationQTY and
 * CalculationValue are get-only.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Enums;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionReceiptCost
    {
        int ID { get; set; }

        IProductionReceipt Receipt { get; set; }

        IProductionCosts Cost { get; set; }

        string Description { get; set; }

        decimal QTY { get; set; }

        string UoM { get; set; }

        decimal Price { get; set; }

        int LP { get; set; }

        string Comments { get; set; }

        bool FixedPrice { get; set; }

        #region calculated_fields

        decimal ItemValue { get; }

        decimal CalculationQTY { get; }

        decimal CalculationValue { get; }

        #endregion
    }
}
