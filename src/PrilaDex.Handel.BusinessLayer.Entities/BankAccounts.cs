// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class BankAccounts
    {
        public int BankAccountId { get; set; }
        public Guid Guid { get; set; }
        public string Title { get; set; }
        public bool Active { get; set; }
        public string Description { get; set; }
        public int? ElementKindId { get; set; }
        public string Shortcut { get; set; }
        public bool Electronic { get; set; }
        public string BankName { get; set; }
        public string AccountNumber { get; set; }
        public string SWIFT { get; set; }
        public string Currency { get; set; }
    }
}
