// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (WorkParametersRepository).
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// All defined groups of work parameters.
    /// </summary>
    public class WorkParametersGraph
    {
        public List<WorkParametersGroup> PrametersGroups { get; set; } = new List<WorkParametersGroup>();
    }
}
