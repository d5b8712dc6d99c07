// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class StElementKind
    {
        public int ElementKindId { get; set; }
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public int Owner { get; set; }
        public string Shortcut { get; set; }
    }
}
