/*
 * Declares one cost line of a production order. It holds the order and an IProductionCosts entry,
 * planned and real quantities with UoM, UnitPrice and a FixedPrice flag, and a CostDate.
 * RealValue, QTYNominal and NominalValue are get-only.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionOrderCost
    {
        int ID { get; set; }

        IProductionOrder Order { get; set; }

        int LP { get; set; }

        IProductionCosts Cost { get; set; }

        decimal QTYPlanned { get; set; }

        decimal QTYReal { get; set; }

        string UoM { get; set; }

        decimal UnitPrice { get; set; }

        bool FixedPrice { get; set; }

        string Status { get; set; }

        string Comments { get; set; }

        DateTime CostDate { get; set; }

        decimal RealValue { get; }

        decimal QTYNominal { get; }

        decimal NominalValue { get; }
    }
}
