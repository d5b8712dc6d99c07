// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class PaymentForm
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public int RegistryType { get; set; }
        public int Long { get; set; }
        public short Flag { get; set; }
        public int Super { get; set; }
        public int SubTyp { get; set; }
        public int? Klient { get; set; }
        public int? Typplksef { get; set; }
    }
}
