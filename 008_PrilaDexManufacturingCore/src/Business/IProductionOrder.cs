/*
 * Declares the production order contract; the BOM, cost, job, operation and trash line interfaces
 * each point back to it through an Order member. Settable members cover numbering, status, item
 * and quantities, sites, pricing and flush options, audit users and dates, and generic Additional
 * slots. Get-only members are values an implementation must supply itself, such as the produced
 * quantity, value totals, item and receipt texts, and stock document counts. Read-only lists hold
 * the order's inventory documents and lines.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Helpers;
using Symfonia.Common.DAL.Helpers;
using Symfonia.Common.Application.Resources;
using DevExpress.Utils;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionOrder
    {
        #region Calculated Fields

        /// <summary>
        /// These four calculated members are get-only, unlike QTYAll, QTYPlanned and QTYRejected,
        /// so callers cannot write them through this interface.
        /// </summary>
        decimal QTYProduced { get; }

        decimal MaterialsValue { get; }

        decimal CostsValue { get; }

        decimal OperationsValue { get; }

        #endregion 

        int ID { get; set; }

        int OrderSource { get; set; }

        IProductionOrderType OrderType { get; set;  }

        PlanningPriority Priority { get; set; }

        string Prefix { get; set; }

        int Number { get; set; }

        string Sufix { get; set; }

        string DocNumber { get; set; }

        ProductionOrderStatus OrderStatus { get; set; }

        /// <summary>
        /// ParentOrderLine refers to an IProductionOrderBOM line, and that line's ChildOrder refers
        /// back to an IProductionOrder, so orders can be chained parent to child through BOM lines.
        /// </summary>
        IProductionOrderBOM ParentOrderLine { get; set; }

        IProductionReceipt Receipt { get; set; }

        IProductionInventoryItem Item { get; set; }

        decimal QTYAll { get; set; }

        decimal QTYPlanned { get; set; }

        decimal QTYRejected { get; set; }

        string ItemUoM { get; set; }

        IProductionSites DestSite { get; set; }

        MaterialFlushMethod MaterialFlushMethod { get; set; }

        PriceCalculateType PriceCalculateType { get; set; }

        string Comments { get; set; }

        decimal CalcStockValue { get; set; }

        decimal CalcNonStockValue { get; set; }

        int OrderGroupSequence { get; set; }

        DateTime Period { get; set; }

        string ClosedBy { get; set; }

        string CreatedBy { get; set; }

        string CancelledBy { get; set; }

        /// <summary>
        /// CreateDate, CloseDate and CancelledDate are non-nullable, so they always hold some
        /// DateTime. DueDate, DateStart and DateStop can be null.
        /// </summary>
        DateTime CreateDate { get; set; }

        DateTime CloseDate { get; set; }

        DateTime CancelledDate { get; set; }

        DateTime? DueDate { get; set; }

        DateTime? DateStart { get; set; }

        DateTime? DateStop { get; set; }

        DateTime AdditionalDate { get; set; }

        DateTime AdditionalDate2 { get; set; }

        string AdditionalString1 { get; set; }

        string AdditionalString2 { get; set; }

        decimal AdditionalNum1 { get; set; }

        decimal AdditionalNum2 { get; set; }

        bool AdditionalBool1 { get; set; }

        bool AdditionalBool2 { get; set; }

        string AdditionalCmbValue1 { get; set; }

        string AdditionalCmbValue2 { get; set; }

        IProductionPlanDetail PlanDetail { get; set; }

        /// <summary>
        /// OriginalOrder has the same type as this interface, so one order can reference another
        /// order.
        /// </summary>
        IProductionOrder OriginalOrder { get; set; }

        string ItemCode { get; }

        string ItemName { get; }

        string ReceiptCode { get; }

        string PlanNumber { get; }

        string ParentOrderNumber { get; }

        decimal QTYToGet { get; set; }

        decimal QTYToPut { get; set; }

        decimal QTYToReturn { get; set; }

        /// <summary>
        /// Both stock document counts are get-only ints, and this interface gives no way to set
        /// them.
        /// </summary>
        int AwaitingStockDocsCount { get; }

        int CancelledStockDocsCount { get; }

        /// <summary>
        /// Flag for ProductionPlanDetail creation after order generating
        /// </summary>
        bool IsNewObject { get; }

        /// <summary>
        /// Object edit state
        /// </summary>
        ObjectState EditState { get; }

        #region Collections

        IList<IProductionInventoryDoc> ProductionInventoryDocs { get; }

        IList<IProductionOrderOperation> ProductionOrderOperations { get; }

        IList<IProductionOrderBOM> ProductionOrderBOMs { get; }

        IList<IProductionOrderCost> ProductionOrderCosts { get; }

        IList<IProductionOrderJob> ProductionOrderJobs { get; }

        IList<IProductionOrderTrash> ProductionOrderTrashes { get; }
        #endregion
    }
}
