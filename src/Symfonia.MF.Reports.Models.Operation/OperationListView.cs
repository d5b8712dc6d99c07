using System;

namespace Symfonia.MF.Reports.Models.Operation
{
    /// <summary>
    /// A row of the worker's list of operations: a planned job with its order, operation, workstation and
    /// product, and the job done on it. Jobs of one order, workstation and operation form groups that end
    /// with a job that was not stopped.
    /// </summary>
    public class OperationListView
    {
        public int PlannedJobId { get; set; }

        public int OrderId { get; set; }

        public string DocNumber { get; set; }

        public int? OperationId { get; set; }

        public int OrderOperationId { get; set; }

        public DateTime? OperationDate { get; set; }

        public bool OperationCompleted { get; set; }

        public string OperationCode { get; set; }

        public string OperationName { get; set; }

        public int? MachineId { get; set; }

        public string MachineCode { get; set; }

        public string MachineName { get; set; }

        public string MachineCenterName { get; set; }

        public int? ProductId { get; set; }

        public string ProductCode { get; set; }

        public string ProductName { get; set; }

        public DateTime? DateStart { get; set; }

        public DateTime? DateEnd { get; set; }

        public decimal? QTYMaked { get; set; }

        public decimal? QTYRotten { get; set; }

        public JobStatus JobStatus { get; set; }

        public DateTime? PlannedDataEnd { get; set; }

        public int GroupIndex { get; set; }

        public bool IsGroupFinished { get; set; }

        public bool IsLastInGroup { get; set; }
    }
}
