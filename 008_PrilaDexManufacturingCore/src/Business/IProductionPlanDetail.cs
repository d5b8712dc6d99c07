/*
 * Declares one node of a plan structure, which carries a PositionType. A node links to the plan, a
 * parent and a master product, and lists its child details, demands, order operations, machine
 * allocations and relations both as operation line and as predecessor. Many quantities and times
 * are nullable, while hour, stock and child enumeration members are get-only.
 * RecalculateSubDetailQTYs and RemoveSubStructure are its methods.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Helpers;
using Symfonia.Common.DAL.Helpers;

namespace PrilaDex.Manufacturing.Core.Business
{
    public interface IProductionPlanDetail
    {
        int ID { get; set; }

        IProductionPlan Plan { get; set; }

        PositionType PositionType { get; set; }

        int? LP { get; set; }

        /// <summary>
        /// Parent and MasterProduct both refer to another IProductionPlanDetail, so details can be
        /// linked into a tree.
        /// </summary>
        IProductionPlanDetail Parent { get; set; }

        IProductionReceipt Receipt { get; set; }

        int ElementID { get; set; }

        IProductionInventoryItem Item { get; set; }

        DateTime? DueDate { get; set; }

        PlanningPriority Priority { get; set; }

        /// <summary>
        /// These four quantities are nullable, so readers must handle null. QTYBase and OutputQTY
        /// are plain decimals that cannot be null.
        /// </summary>
        decimal? QTYPlanned { get; set; }

        decimal? QTYFromSite { get; set; }

        decimal? QTYProduced { get; set; }

        decimal? QTYToMake { get; set; }

        IProductionSites DestSite { get; set; }

        IProductionSites SourceSite { get; set; }

        decimal QTYBase { get; set; }

        string UOM { get; set; }

        bool FixedTime { get; set; }

        decimal? PlanedTime { get; set; }

        decimal? SetupTime { get; set; }

        IProductionOperation Operation { get; set; }

        int? Sequence { get; set; }

        IProductionMachineCenter MachineCenter { get; set; }

        IProductionMachine Machine { get; set; }

        decimal OutputQTY { get; set; }

        int MaxEntities { get; set; }

        int BOMLevel { get; set; }

        string Comment { get; set; }

        IProductionReceiptBOM ReceiptBOM { get; set; }

        IProductionReceiptOperation ReceiptOperation { get; set; }

        DateTime? PlannedStartDate { get; set; }

        DateTime? PlannedEndDate { get; set; }

        decimal Duration { get; set; }

        IProductionCalendarTypes Calendar { get; set; }

        string AdditionalAttributeValue { get; set; }

        IProductionPlanDetail MasterProduct { get; set; }

        IProductionSchedule Schedule { get; set; }

        bool ASAP { get; set; }

        /// <summary>
        /// Gets planned time in hours
        /// </summary>
        decimal PlannedTimeHRS { get; }

        /// <summary>
        /// Gets setup time in hours
        /// </summary>
        decimal SetupTimeHRS { get; }

        DateTime? EarliestStartDate { get; set; }

        IList<IProductionPlanDemand> ProductionPlanDemands { get; }

        IList<IProductionOrderOperation> ProductionOrderOperations { get; }     

        IList<IProductionPlanDetail> ProductionPlanDetailCollection { get; }

        IList<IProductionPlanRelations> ProductionPlanDetailRelationsCollection { get; } 

        IList<IProductionPlanRelations> ProductionPlanDetailRelationsCollectionPredecesors { get; }

        IList<IProductionMachineAllocation> ProductionMachineAllocations { get; }

        /// <summary>
        /// The parameter is the concrete ProductionPlanDetail class rather than this interface, so
        /// a caller needs an instance of that class to pass in.
        /// </summary>
        void RecalculateSubDetailQTYs(ProductionPlanDetail masterdetail);

        void RemoveSubStructure();

        #region calculated_fields

        decimal CurrentStock { get; }

        decimal CurrentStockSum { get; }

        decimal CurrentItemQtysRequiredForOrders { get; }

        decimal CurrentManufacturedReceiptQTYs { get; }

        /// <summary>
        /// Child Operations for product or semiproduct - Only BOM line is supported
        /// </summary>
        IEnumerable<IProductionPlanDetail> ChildOperations { get; }

        /// <summary>
        /// Like ChildOperations, these are IEnumerable rather than IList, so callers get a sequence
        /// to read and have no Add through this member.
        /// </summary>
        IEnumerable<IProductionPlanDetail> ChildSemiProducts { get; }

        IEnumerable<IProductionReceiptBOM> ChildMaterials { get; }

        decimal CurrentPlanQTYFromStock { get; }

        string ObjectGuid { get; }

        #endregion
    }
}
