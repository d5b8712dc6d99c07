using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Symfonia.MF.Reports.Entities;
using PrilaDex.Manufacturing.Common.Interfaces;
using Symfonia.MF.Reports.Models.Operation;

namespace Symfonia.MF.Reports.Models.Order
{
    /// <summary>A production order as the terminal shows it: its operations and its bill of materials.</summary>
    public class Order
    {
        public int ID { get; set; }

        public string DocNumber { get; set; }

        public OrderType OrderType { get; set; }

        /// <summary>The product the order makes.</summary>
        public ProductsView ProductView { get; set; }

        public OrderStatus OrderStatus { get; set; }

        public decimal? QTYPlanned { get; set; }

        public bool? EnableLotNumbers { get; set; }

        public bool? EnableSerialNumbers { get; set; }

        public string SequencePattern { get; set; }

        public int? ParentOrderLineID { get; set; }

        /// <summary>The jobs planned on the order's operations, as loaded for the screen.</summary>
        public ICollection<PlannedJob> PlannedJobItems { get; set; }

        /// <summary>The quantity taken in to the warehouse (issued receipt documents).</summary>
        public decimal QtyProduced { get; set; }

        /// <summary>The quantity on receipt documents still in the buffer.</summary>
        public decimal QtyBufored { get; set; }

        /// <summary>The quantity on receipt documents awaiting issue.</summary>
        public decimal ProducedQtyAwaiting { get; set; }

        /// <summary>The decimal places of the order's quantities (from its recipe).</summary>
        public int QTYPrecision { get; set; }

        public int? ReceiptID { get; set; }

        /// <summary>The warehouse the product goes to.</summary>
        public int? DestSiteID { get; set; }

        public Site.Site SelectedSite { get; set; }

        public DateTime AdditionalDate { get; set; }

        public DateTime AdditionalDate2 { get; set; }

        public string AdditionalString1 { get; set; }

        public string AdditionalString2 { get; set; }

        public decimal AdditionalNum1 { get; set; }

        public decimal AdditionalNum2 { get; set; }

        public bool AdditionalBool1 { get; set; }

        public bool AdditionalBool2 { get; set; }

        public string AdditionalCmbValue1 { get; set; }

        public string AdditionalCmbValue2 { get; set; }

        /// <summary>The order's values of the production module's additional fields.</summary>
        public ICollection<ProductionOrderAdditionalField> AdditionalFields { get; set; } = new List<ProductionOrderAdditionalField>();

        /// <summary>The fixed and the defined additional fields, as shown.</summary>
        public List<IAdditionalField> AllAdditionalFields { get; set; }

        public List<IAdditionalField> ProductClassifications { get; set; }

        public ICollection<OrderOperation> OrderOperations { get; set; } = new ObservableCollection<OrderOperation>();

        public ObservableCollection<BomItem> BomItems { get; set; }

        /// <summary>The plan the order was made from.</summary>
        public Plan.Plan Plan { get; set; }

        /// <summary>The plan line the order was generated for (its demands, and the line of the product it goes into).</summary>
        public Plan.PlanDetail PlanDetail { get; set; }

        public string ItemUoM { get; set; }

        /// <summary>The recipe the order is made by.</summary>
        public ProductionReceipt Receipt { get; set; }

        public string Comments { get; set; }
    }

    /// <summary>The status of a production order, as stored with it.</summary>
    public enum OrderStatus
    {
        Canceled = -1,
        New = 0,
        Waiting = New,
        InProcess = 10,
        InProduction = InProcess,
        InProgress = InProcess,
        Closed = 20,
        /// <summary>Closed with all its operations.</summary>
        CloseAndCancel = 30
    }

    /// <summary>The type of a production order; a type of a department is for that department's workers.</summary>
    public class OrderType
    {
        public int ID { get; set; }

        public int? DepartmentID { get; set; }

        /// <summary>The type's code, put before the order's number on its documents.</summary>
        public string Type { get; set; }

        /// <summary>How the received product is reserved for the plan's sales orders (0 none, 10 by due date, 20 by quantity, 30 both).</summary>
        public int LadderReservation { get; set; }
    }
}
