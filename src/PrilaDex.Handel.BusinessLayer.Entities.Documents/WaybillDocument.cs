// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Documents
{
    public class WaybillDocument
    {
        public int Id { get; set; }
        public string documentStatus { get; set; }
    }
}
