// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.History
{
    public class ChangeHistoryDetail
    {
        public int Id { get; set; }
        public int DetailType { get; set; }
        public string DetailData { get; set; }
        public int? ChangeHistoryId { get; set; }
        public virtual ChangeHistory ChangeHistory { get; set; }
    }
}
