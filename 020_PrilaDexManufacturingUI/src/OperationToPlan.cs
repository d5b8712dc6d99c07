/*
 * Flattens one production order operation, together with its order, order type, plan, machine and
 * machine center, into an object of settable properties. Convert fills most of them from the
 * source. IsFinished, MasterOrderNumber, KhCode, KhName, SalesOrderNumber and PlannedJobs are left
 * for the caller to set.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;

namespace PrilaDex.Manufacturing.UI
{
    public class OperationToPlan
    {
        /// <summary>
        /// Overwrites this instance's properties from viewData. Order and Operation are
        /// dereferenced directly. Machine, MachineCenter, the order type and the plan use
        /// null-conditional access, so a missing one yields a null name or code.
        /// </summary>
        public void Convert(ProductionOrderOperation viewData)
        {
            LineID = viewData.ID;
            DocNumber = viewData.Order.DocNumber;
            ParentOrderNumber = viewData.Order.ParentOrderNumber;
            OrderTypeCode = viewData.Order?.OrderType?.Code;
            OperationCode = viewData.Operation.OperationCode;
            OperationName = viewData.Operation.OperationName;
            ItemCode = viewData.Order.ItemCode;
            ItemName = viewData.Order.ItemName;
            MachineName = viewData.Machine?.Name;
            MachineCenter = viewData.MachineCenter?.Name;
            // The planned quantity comes from the parent order, while the produced and rejected
            // quantities come from the operation itself.
            ProductQTYPlanned = viewData.Order.QTYPlanned;
            QTYRejected = viewData.QTYRejected;
            QTYProduced = viewData.QTYProduced;
            PlanedTime = viewData.PlanedTime;
            RealTime = viewData.RealTime;
            PlanNumber = viewData.Order?.Plan?.DocNumber;
            // The IDs are assigned only when the reference exists. A missing machine or center
            // keeps the value already held, which is 0 on a fresh instance.
            if (viewData.Machine != null)
                MachineID = viewData.Machine.ID;
            if (viewData.MachineCenter != null)
                MachineCenterID = viewData.MachineCenter.ID;
            LineComment = viewData.LineComment;
            TimeJm = viewData.UoM;
            DueDate = viewData.Order.DueDate;
            CreateDate = viewData.Order.CreateDate;
            // The status is stored as the text returned by EnumHelper.GetDescription rather than
            // as the enum value.
            OperationStatus = EnumHelper.GetDescription(viewData.OperationStatus);
        }

        public string PlanNumber { get; set; }

        public DateTime? DueDate { get; set; }

        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// Czy operacja została zakończona
        /// </summary>
        public bool IsFinished { get; set; }

        public string LineComment { get; set; }

        public string TimeJm { get; set; }

        public int MachineID { get; set; }
        public int MachineCenterID { get; set; }

        public decimal RealTime { get; set; }

        public decimal PlanedTime { get; set; }

        public decimal QTYProduced { get; set; }

        public string MachineName { get; set; }

        public string MachineCenter { get; set; }
        public decimal ProductQTYPlanned { get; set; }

        public decimal QTYRejected { get; set; }

        public string ItemCode { get; set; }

        public string ItemName { get; set; }

        public string OperationCode { get; set; }

        public string OperationName { get; set; }

        public string DocNumber { get; set; }

        public string ParentOrderNumber { get; set; }

        public string MasterOrderNumber { get; set; }

        public string OrderTypeCode { get; set; }

        public string OperationStatus { get; set; }

        /// <summary>
        /// Holds the operation's own ID, unlike DocNumber, which is taken from the parent order.
        /// </summary>
        public int LineID { get; set; }

        public string KhCode { get; set; }

        public string KhName { get; set; }

        public string SalesOrderNumber { get; set; }

        /// <summary>
        /// Czy operacja ma zaplanowane zadania produkcyjne
        /// </summary>
        public bool HasPlannedJobs => PlannedJobs != null && PlannedJobs.Count > 0;

        /// <summary>
        /// Kolekcja zadań produkcyjnych
        /// </summary>
        public List<ProductionOrderPlannedJob> PlannedJobs { get; set; } = new List<ProductionOrderPlannedJob>();
    }
}
