// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class StElements
    {
        public int ElementId { get; set; }
        public Guid Guid { get; set; }
        public string Title { get; set; }
        public bool Active { get; set; }
        public string AccountNo { get; set; }
        public string Description { get; set; }
        public int? ElementKindId { get; set; }
        public string Shortcut { get; set; }
        public int Position { get; set; }
        public int ObjVer { get; set; }
        public DateTime st_last_modified { get; set; }
    }
}
