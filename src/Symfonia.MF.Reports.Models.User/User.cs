using Symfonia.MF.Reports.Models.Operation;

namespace Symfonia.MF.Reports.Models.User
{
    /// <summary>A production worker who logs on to the terminal.</summary>
    public class User
    {
        public int ID { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        /// <summary>The identifier the worker logs on with (typed or scanned).</summary>
        public string ReportPassword { get; set; }

        /// <summary>Whether the worker may use the terminal.</summary>
        public bool? ReportActive { get; set; }

        /// <summary>The encoded identifier, compared with the one a scanned bar code carries.</summary>
        public string ReportPasswordEncode { get; set; }

        /// <summary>The ERP (system) user the worker is linked to.</summary>
        public int? ERPUserID { get; set; }

        public WorkerPermissions WorkerPermissions { get; set; }

        /// <summary>The job the worker has started and not yet finished.</summary>
        public StartedJob StartedJob { get; set; }
    }
}
