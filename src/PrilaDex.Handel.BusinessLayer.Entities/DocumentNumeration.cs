// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class DocumentNumeration
    {
        public int Id { get; set; }
        public bool Active { get; set; }
        public int DocumentTypeId { get; set; }
        public string Shortcut { get; set; }
        public bool IsDepartmentNumeration { get; set; }
        public string Template { get; set; }
        public int NumerationPeriod { get; set; }
    }
}
