// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO
{
    /// <summary>Accounting scheme as offered in a lookup (the name keeps the callers' spelling).</summary>
    public class IAccountingScheme
    {
        public int AccountingSchemeId { get; set; }
        public int DocumentTypeId { get; set; }
        public string DocumentType { get; set; }
        public string AccountingPattern { get; set; }
        public string Name { get; set; }
    }
}
