/*
 * Declares one trash line of a production order. It holds the order, item and destination site,
 * planned and unit quantities, UoM, price, status and comments, a settable QTYToPut, and get-only
 * value and nominal figures. Here QTYReal is get-only, whereas the BOM and cost line interfaces
 * make it settable.
 */
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Enums;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionOrderTrash
    {
        int ID { get; set; }

        IProductionOrder Order { get; set; }

        int LP { get; set; }

        IProductionInventoryItem Item { get; set; }

        decimal QTYPlanned { get; set; }

        decimal UnitQTY { get; set; }

        string ItemUoM { get; set; }

        IProductionSites DestSite { get; set; }

        decimal UnitPrice { get; set; }

        string Status { get; set; }

        string Comments { get; set; }

        decimal RealValue { get; }

        decimal NominalValue { get; }

        decimal QTYNominal { get; }

        decimal QTYToPut { get; set; }

        IList<IProductionInventoryDoc> ProductionInventoryDocs { get; }

        void AfterConstruction();

        /// <summary>
        /// Calculated Field
        /// </summary>
        decimal QTYReal { get; }

    }
}
