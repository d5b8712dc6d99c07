/*
 * Declares one BOM line of a production order. It links an order, an item, a receipt, a source
 * site and a ChildOrder. Planned, real and required quantities are settable, while nominal,
 * issued, stock and calculated quantities are get-only. AfterConstruction, IncreaseRealQTY and
 * ChangeRealQTY are its methods.
 */
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Helpers;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionOrderBOM
    {
        int ID { get; set; }

        IProductionOrder Order { get; set; }

        IProductionInventoryItem Item { get; set; }

        IProductionReceipt Receipt { get; set; }

        int ItemType { get; set; }

        decimal QTYPlanned { get; set; }
        
        decimal QTYReal { get; set; }
        
        decimal UnitQTY { get; set; }

        string ItemUoM { get; set; }

        IProductionSites SourceSite { get; set; }

        IProductionOrder ChildOrder { get; set; }
        
        int LP { get; set; }
        
        decimal UnitPrice { get; set; }
        
        string Status { get; set; }
        
        string Comments { get; set; }

        decimal QTYRequiredToGet { get; set; }

        decimal QTYRequiredToReturn { get; set; }

        decimal QTYNominal { get; }

        IList<IProductionInventoryDoc> ProductionInventoryDocs { get; }

        void AfterConstruction();

        decimal CurrentStock { get; }

        decimal CalculatedQTYToGet { get; }

        /// <summary>
        /// QTYReal also has a public setter, so the real quantity can change through this method,
        /// ChangeRealQTY or direct assignment.
        /// </summary>
        void IncreaseRealQTY(decimal qty);

        void ChangeRealQTY(decimal qty);

        decimal QTYIssued { get; }

        decimal IssuedMaterialsValue { get; }
    }
}
