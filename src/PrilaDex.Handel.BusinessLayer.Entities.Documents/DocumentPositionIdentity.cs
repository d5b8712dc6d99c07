// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Documents
{
    public class DocumentPositionIdentity
    {
        public int PositionBaseId { get; set; }
        public int PositionId { get; set; }
        public int DocumentId { get; set; }
        public int DocumentBaseId { get; set; }
    }
}
