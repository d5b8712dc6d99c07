// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (WorkParametersRepository).
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// One group of the work parameters graph with the definitions of its parameters.
    /// </summary>
    public class WorkParametersGroup
    {
        public List<WorkParameter> Parameters { get; set; } = new List<WorkParameter>();
    }
}
