using System;

namespace PrilaDex.Accountancies.ComponentERP.Data
{
    /// <summary>
    /// A task for an administration helper: which program and helper it comes from and goes to,
    /// what to do, its input and, once done, its status and output (both as compressed
    /// <see cref="StringData"/> text).
    /// </summary>
    public class TaskERP
    {
        public int Id { get; set; }

        /// <summary>The secret of the program that sent the task.</summary>
        public Guid AccId { get; set; }

        /// <summary>The helper run that is to do it.</summary>
        public Guid ModuleId { get; set; }

        public string CompanyName { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool IntegratedSecurity { get; set; }

        public TaskTypes TaskType { get; set; }

        public TaskStatusEnum Status { get; set; }

        public string StartData { get; set; }

        public string ResultData { get; set; }
    }
}
