namespace Symfonia.MF.Reports.Models.Operation
{
    /// <summary>An operation of a production order.</summary>
    public class OrderOperation
    {
        public int ID { get; set; }

        public int OrderId { get; set; }
    }

    /// <summary>A job that a worker has started on an operation (on a workstation) and not yet finished.</summary>
    public class StartedJob
    {
        public int Id { get; set; }

        public int PlannedJobID { get; set; }

        public int? MachineID { get; set; }

        public System.DateTime DateStart { get; set; }

        public System.DateTime? DateEnd { get; set; }

        public int? FinishedJobId { get; set; }
    }
}
