// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    public class RelatedElementDTO
    {
        public int DocumentId { get; set; }
        public RelatedElementType Type { get; set; }
        public string TypeName { get; set; }
        public string Details { get; set; }
        public bool InBuffer { get; set; }
    }
}
