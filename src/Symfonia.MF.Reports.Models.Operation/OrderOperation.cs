namespace Symfonia.MF.Reports.Models.Operation
{
    /// <summary>An operation of a production order.</summary>
    public class OrderOperation
    {
        public int ID { get; set; }

        public int OrderId { get; set; }

        public Order.Order Order { get; set; }

        /// <summary>The operation of the dictionary that this line of the order does.</summary>
        public int? OperationId { get; set; }

        /// <summary>That operation of the dictionary (code and name), when loaded.</summary>
        public Entities.ProductionOperation Operation { get; set; }

        public string UoM { get; set; }

        /// <summary>The quantity of the operation for a unit of the product; 0 when the operation makes <see cref="OutputQTY"/> a unit.</summary>
        public decimal? UnitQTY { get; set; }

        public decimal? OutputQTY { get; set; }

        public decimal QTYPlanned { get; set; }

        public string LineComment { get; set; }

        /// <summary>The workstation planned for the operation.</summary>
        public Machine.Machine Machine { get; set; }

        public OperationStatus OperationStatus { get; set; }

        /// <summary>How the terminal shows the operation (chosen, in progress ...); not stored.</summary>
        public OperationState? OperationState { get; set; }
    }

    /// <summary>A job planned for a worker (and a workstation) on an operation.</summary>
    public class PlannedJob
    {
        public int Id { get; set; }

        public int OperationID { get; set; }

        public OrderOperation OrderOperation { get; set; }

        public int? WorkerId { get; set; }

        public int? MachineID { get; set; }

        public JobStatus JobStatus { get; set; }

        public System.DateTime? DateStart { get; set; }

        public System.DateTime? DateEnd { get; set; }

        public string Description { get; set; }

        public StartedJob StartedJob { get; set; }
    }

    /// <summary>A job that a worker has started on an operation (on a workstation).</summary>
    public class StartedJob
    {
        public int Id { get; set; }

        public int PlannedJobID { get; set; }

        public PlannedJob PlannedJob { get; set; }

        public int? MachineID { get; set; }

        public System.DateTime DateStart { get; set; }

        public System.DateTime? DateEnd { get; set; }

        public int? FinishedJobId { get; set; }

        public FinishedJob FinishedJob { get; set; }
    }

    /// <summary>A job done and reported: its time, quantities and note.</summary>
    public class FinishedJob
    {
        public int Id { get; set; }

        public OrderOperation OrderOperation { get; set; }

        public Machine.Machine Machine { get; set; }

        public System.DateTime DateStart { get; set; }

        public System.DateTime? DateEnd { get; set; }

        public decimal WorkHours { get; set; }

        public decimal? QTYMaked { get; set; }

        public decimal? QTYRotten { get; set; }

        public bool OperationCompleted { get; set; }

        public string Comments { get; set; }
    }
}
