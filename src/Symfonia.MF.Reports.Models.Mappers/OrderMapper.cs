/*
 * Maps an order row, with whatever linked rows were loaded, into the terminal's order, plan, plan
 * line and scrap models, and returns null for a null row. Operations go through OperationMapper,
 * so each operation gets its own shallow order object instead of a reference to the order built
 * here. Members with no source here, such as BomItems, PlannedJobItems and the produced
 * quantities, keep their defaults.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Models.Order;

namespace Symfonia.MF.Reports.Models.Mappers
{
    /// <summary>Turns the order rows into the terminal's orders, with the linked rows that were loaded; a missing row gives null.</summary>
    public static class OrderMapper
    {
        /// <summary>
        /// OrderType.Type takes the type row's Code. ProductionOrderOperations, and Demands when a
        /// plan is loaded, must be non-null because Select runs over them. Receipt is the entity
        /// itself. The stored status is cast to OrderStatus without a check.
        /// </summary>
        public static Order.Order ToOrder(this ProductionOrder entity) =>
            entity == null ? null : new Order.Order
            {
                ID = entity.Id,
                DocNumber = entity.DocNumber,
                OrderType = entity.ProductionOrderType == null ? null : new OrderType
                {
                    ID = entity.ProductionOrderType.Id,
                    DepartmentID = entity.ProductionOrderType.DepartmentID,
                    Type = entity.ProductionOrderType.Code,
                    LadderReservation = entity.ProductionOrderType.LadderReservation
                },
                OrderStatus = (OrderStatus)entity.OrderStatus,
                QTYPlanned = entity.QTYPlanned,
                EnableLotNumbers = entity.EnableLotNumbers,
                EnableSerialNumbers = entity.EnableSerialNumbers,
                SequencePattern = entity.SequencePattern,
                ParentOrderLineID = entity.ParentOrderLineID,
                ReceiptID = entity.ReceiptID,
                DestSiteID = entity.DestSiteID,
                ProductView = entity.ProductView,
                OrderOperations = new ObservableCollection<Operation.OrderOperation>(entity.ProductionOrderOperations.Select(x => x.ToOrderOperation())),
                AdditionalDate = entity.AdditionalDate,
                AdditionalDate2 = entity.AdditionalDate2,
                AdditionalString1 = entity.AdditionalString1,
                AdditionalString2 = entity.AdditionalString2,
                AdditionalNum1 = entity.AdditionalNum1,
                AdditionalNum2 = entity.AdditionalNum2,
                AdditionalBool1 = entity.AdditionalBool1,
                AdditionalBool2 = entity.AdditionalBool2,
                AdditionalCmbValue1 = entity.AdditionalCmbValue1,
                AdditionalCmbValue2 = entity.AdditionalCmbValue2,
                AdditionalFields = entity.AdditionalFields,
                Plan = entity.ProductionPlan == null ? null : new Plan.Plan
                {
                    Id = entity.ProductionPlan.Id,
                    Number = entity.ProductionPlan.DocNumber,
                    PlanDemands = entity.ProductionPlan.Demands.Select(ToPlanDemand).ToList()
                },
                PlanDetail = entity.PlanDetail.ToPlanDetail(),
                ItemUoM = entity.ItemUoM,
                Receipt = entity.Receipt,
                Comments = entity.Comments
            };

        /// <summary>
        /// This method has no null check, and each demand is copied one to one. It is passed as a
        /// method group to Select for both plan demands and plan-line demands.
        /// </summary>
        public static Plan.PlanDemand ToPlanDemand(this ProductionPlanDemand d) =>
            new Plan.PlanDemand { Id = d.Id, SalesOrderLineId = d.SalesOrderLineID, ItemID = d.ItemID, QTYRequired = d.QTYRequired, DueDate = d.DueDate, IsCurrentReservation = d.IsCurrentReservation };

        /// <summary>
        /// This follows MasterProduct upward until it reaches a null one. For example, a
        /// semi-product line maps its own demands, then the product line it goes into maps its
        /// demands, and then the chain stops at null. Demands must be non-null at every level.
        /// </summary>
        public static Plan.PlanDetail ToPlanDetail(this ProductionPlanDetail entity) =>
            entity == null ? null : new Plan.PlanDetail
            {
                Id = entity.Id,
                PlanDemands = entity.Demands.Select(ToPlanDemand).ToList(),
                MasterProduct = entity.MasterProduct.ToPlanDetail()
            };

        /// <summary>
        /// ProductCode and ProductName are null when the product row was not loaded. The remaining
        /// values are copied as stored.
        /// </summary>
        public static Trash.Trash ToTrash(this ProductionOrderTrash entity) =>
            entity == null ? null : new Trash.Trash
            {
                Id = entity.Id,
                OrderId = entity.OrderId,
                ProductId = entity.ProductId,
                ProductCode = entity.Product?.ItemCode,
                ProductName = entity.Product?.ItemName,
                QTYPlanned = entity.QTYPlanned,
                ItemUoM = entity.ItemUoM,
                DestSiteId = entity.DestSiteID,
                UnitPrice = entity.UnitPrice
            };
    }
}
