using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Symfonia.MF.Reports.Entities
{
    /// <summary>A job planned for a worker (and a workstation) on an operation of an order.</summary>
    [Table("ProductionOrderPlannedJob", Schema = "MF")]
    public class ProductionOrderPlannedJob
    {
        public int Id { get; set; }

        public int OperationID { get; set; }

        [ForeignKey(nameof(OperationID))]
        public ProductionOrderOperation OrderOperation { get; set; }

        public int? WorkerId { get; set; }

        public string WorkerName { get; set; }

        public int? MachineID { get; set; }

        public string MachineName { get; set; }

        public string MachineCenterName { get; set; }

        /// <summary>The job's status (the values of JobStatus).</summary>
        [Column("OperationStatus")]
        public int JobStatus { get; set; }

        public bool OperationCompleted { get; set; }

        public DateTime? DateStart { get; set; }

        public DateTime? DateEnd { get; set; }

        [Column("LineComment")]
        public string Description { get; set; }
    }

    /// <summary>The start of a planned job; when the worker reports it, the job done (<see cref="FinishedJob"/>) is linked.</summary>
    [Table("ProductionOrderStartedJob", Schema = "MF")]
    public class ProductionOrderStartedJob
    {
        public int Id { get; set; }

        public int PlannedJobID { get; set; }

        [ForeignKey(nameof(PlannedJobID))]
        public ProductionOrderPlannedJob PlannedJob { get; set; }

        [Column("OrderJobID")]
        public int? FinishedJobId { get; set; }

        [ForeignKey(nameof(FinishedJobId))]
        public ProductionOrderJob FinishedJob { get; set; }

        public DateTime DateStart { get; set; }

        public DateTime? DateEnd { get; set; }

        public int? MachineID { get; set; }
    }

    /// <summary>A job done: who worked how long on which operation and workstation, and the good and scrap quantities.</summary>
    [Table("ProductionOrderJob", Schema = "MF")]
    public class ProductionOrderJob
    {
        public int Id { get; set; }

        public int? OrderID { get; set; }

        public int? OperationID { get; set; }

        [ForeignKey(nameof(OperationID))]
        public ProductionOrderOperation OrderOperation { get; set; }

        public int? WorkerID { get; set; }

        public string UserName { get; set; }

        public int? MachineID { get; set; }

        [ForeignKey(nameof(MachineID))]
        public ProductionMachine Machine { get; set; }

        public DateTime? OperationDate { get; set; }

        public DateTime DateStart { get; set; }

        public DateTime? DateEnd { get; set; }

        public decimal WorkHours { get; set; }

        public decimal? QTYMaked { get; set; }

        public decimal? QTYRotten { get; set; }

        public bool OperationCompleted { get; set; }

        public string Comments { get; set; }

        public int OptimisticLockField { get; set; }
    }

    /// <summary>An operation of a production order.</summary>
    [Table("ProductionOrderOperation", Schema = "MF")]
    public class ProductionOrderOperation
    {
        public int Id { get; set; }

        [Column("OrderID")]
        public int? OrderId { get; set; }

        [ForeignKey(nameof(OrderId))]
        public ProductionOrder ProductionOrder { get; set; }

        public int? OperationID { get; set; }

        [ForeignKey(nameof(OperationID))]
        public ProductionOperation ProductionOperation { get; set; }

        /// <summary>The operation's status (the values of OperationStatus).</summary>
        public int OperationStatus { get; set; }

        public string UoM { get; set; }

        /// <summary>The quantity of the operation for a unit of the product (0: the operation's output is the order's quantity).</summary>
        public decimal UnitQTY { get; set; }

        public decimal OutputQTY { get; set; }

        public decimal RealTime { get; set; }

        public decimal QTYProduced { get; set; }

        public decimal QTYRejected { get; set; }

        public string LineComment { get; set; }

        /// <summary>The workstation planned for the operation.</summary>
        public int? MachineID { get; set; }

        [ForeignKey(nameof(MachineID))]
        public ProductionMachine Machine { get; set; }

        public int OptimisticLockField { get; set; }
    }

    /// <summary>An operation of the production module's dictionary.</summary>
    [Table("ProductionOperation", Schema = "MF")]
    public class ProductionOperation
    {
        public int Id { get; set; }

        public string OperationCode { get; set; }

        public string OperationName { get; set; }
    }

    /// <summary>An operation of an order that must be done before another one of it.</summary>
    [Table("ProductionOrderRelations", Schema = "MF")]
    public class ProductionOrderRelation
    {
        public int Id { get; set; }

        public int OperationLineId { get; set; }

        public int PredecesorLineId { get; set; }
    }
}
