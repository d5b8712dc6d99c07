// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class ForeignCode
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public int ContractorId { get; set; }
        public int ProductId { get; set; }
        public short Type { get; set; }
    }
}
