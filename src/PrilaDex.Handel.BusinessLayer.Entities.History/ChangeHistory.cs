// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.History
{
    public class ChangeHistory
    {
        public int Id { get; set; }
        public string DataName { get; set; }
        public short ModificationType { get; set; }
        public short? ModificationSource { get; set; }
        public int EntityId { get; set; }
        public string EntityName { get; set; }
        public string CreatedByUser { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public virtual ICollection<ChangeHistoryDetail> Details { get; set; } = new List<ChangeHistoryDetail>();
    }
}
