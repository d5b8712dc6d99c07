/*
 * Declares a production receipt for one item. It holds code, name, type, quantity and UoM, work
 * and cost fields, group, status, pricing and flush options, and audit data. Five read-only lists
 * hold its relations, BOM lines, costs, operations and trash lines, and AddMaterial and AddTrash
 * take an item. Get-only members give starting and ending operation sequences, stock and summary
 * cost figures, and total and simulated times and prices. GenerateOrder takes a decimal quantity
 * and returns a string.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Helpers;
using Symfonia.Common.DAL.Helpers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionReceipt
    {
        int ID { get; set; }

        string ReceiptCode { get; set; }

        int ReceiptType { get; set; }

        string ReceiptName { get; set; }

        IProductionInventoryItem Item { get; set; }

        decimal Qty { get; set; }

        string UoM { get; set; }

        /// <summary>
        /// Workhours calculated from operations
        /// </summary>
        decimal Workhours { get; set; }

        /// <summary>
        /// Unit of work
        /// </summary>
        string WorkUnit { get; set; }

        /// <summary>
        /// Unit cost
        /// </summary>
        decimal UnitPrice { get; set; }

        IProductionSites DestSite { get; set; }

        IProductionDepartment Department { get; set; }

        IProductionWorker Worker { get; set; }

        ReceiptGroup ReceiptGroup { get; set; }

        ReceiptStatus Status { get; set; }       

        PriceCalculateType PriceCalculateType { get; set; }

        MaterialFlushMethod MaterialFlushMethod { get; set; }

        bool IsExternal { get; set; }

        /// <summary>
        /// Comments
        /// </summary>
        string Comments { get; set; }

        /// <summary>
        /// Receipt picture
        /// </summary>
        Image Picture { get; set; }

        /// <summary>
        /// Revision
        /// </summary>
        int Revision { get; set; }

        /// <summary>
        /// QuantityPrecision is the same type IProductionInventoryItem uses for its own
        /// QTYPrecision.
        /// </summary>
        QuantityPrecision QTYPrecision { get; set; }

        /// <summary>
        /// Ratio for unit cost/ sale price calulation
        /// </summary>
        decimal SalePriceFactor { get; set; }

        decimal Charge { get; set; }

        decimal LotSize { get; set; }

        string CreatedBy { get; set; }

        DateTime CreateDate { get; set; }

        string ModifiedBy { get; set; }

        DateTime ModifiedDate { get; set; }

        /// <summary>
        /// QTYToMake is a plain decimal here, while IProductionPlanDetail declares QTYToMake as a
        /// nullable decimal.
        /// </summary>
        decimal QTYToMake { get; set; }

        decimal ParentReceiptDelay { get; set; }

        /// <summary>
        /// This decimal and OperationRelationType pair matches the Delay and Direction pair on the
        /// order and plan relation interfaces.
        /// </summary>
        OperationRelationType ParentReceiptDelayType { get; set; }

        string ItemCode { get; }

        string ItemName { get; }

        bool IsDirty { get; set; }

        #region Collections

        IList<IProductionReceiptRelation> ProductionReceiptRelations { get; }

        IList<IProductionReceiptBOM> ProductionReceiptBOMs { get; }

        IList<IProductionReceiptCost> ProductionReceiptCosts { get; }

        IList<IProductionReceiptOperation> ProductionReceiptOperations { get; }

        IList<IProductionReceiptTrash> ProductionReceiptTrashes { get; }

        /// <summary>
        /// AddMaterial has two overloads, one with a decimal quantity and one with only the item;
        /// AddTrash takes only the item.
        /// </summary>
        void AddMaterial(IProductionInventoryItem item, decimal qty);

        void AddMaterial(IProductionInventoryItem item);


        void AddTrash(IProductionInventoryItem item);

        #endregion

        #region calculated_fields

        /// <summary>
        /// Both members are IEnumerable rather than IList, so they give a sequence to read instead
        /// of a list to modify.
        /// </summary>
        IEnumerable<IProductionReceiptOperation> EndingSequenceOperations { get; }

        IEnumerable<IProductionReceiptOperation> StartingSequenceOperations { get; }

        string GenerateOrder(decimal qty);

        decimal SummaryStock { get; }

        decimal SummaryCostsFlex { get; }

        decimal SummaryCostsConst { get; }

        decimal SummaryOperationFlex { get; }

        decimal SummaryOperationConst { get; }

        decimal SummaryOperation { get; }

        decimal SummaryTotal { get; }

        decimal OperationsTimeTotalHRS { get; }

        decimal SimulatedUnitTimeHRS { get; }

        decimal SimulatedUnitCost { get; }

        decimal SimulatedSalePrice { get; }

        #endregion
    }
}
