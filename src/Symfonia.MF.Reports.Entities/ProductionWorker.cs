using System.ComponentModel.DataAnnotations.Schema;

namespace Symfonia.MF.Reports.Entities
{
    [Table("ProductionWorker", Schema = "MF")]
    public class ProductionWorker
    {
        public int ID { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        /// <summary>Whether the worker uses the terminal.</summary>
        public bool? ReportActive { get; set; }

        public string ReportPassword { get; set; }

        public string ReportPasswordEncode { get; set; }

        public string CardNumber { get; set; }

        public int? ERPUserID { get; set; }

        public bool IsActive { get; set; }
    }

    /// <summary>A worker logged on to a module in a process of a host; one worker works in one session.</summary>
    [Table("ProductionSysUserLock", Schema = "MF")]
    public class ProductionSysUserLock
    {
        public int ID { get; set; }

        public int WorkerID { get; set; }

        public int UserID { get; set; }

        public string HostID { get; set; }

        public int ProcessID { get; set; }

        public System.DateTime DateCreated { get; set; }

        public System.DateTime LastResponding { get; set; }

        public string ModuleCode { get; set; }
    }
}
