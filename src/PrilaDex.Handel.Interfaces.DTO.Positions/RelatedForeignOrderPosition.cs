// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DTO.Positions
{
    /// <summary>Customer order line offered in the advance invoice drop-down.</summary>
    public class RelatedForeignOrderPosition
    {
        public int Id { get; set; }
        public string CodePKWiU { get; set; }
        public string UserOrdinalNumber { get; set; }
        public string VATRate { get; set; }
        public decimal AmountToSettle { get; set; }
        public string Shortcut { get; set; }
        public string Description { get; set; }
        public bool IsUsed { get; set; }
        public string IsUsedText { get; set; }
        public bool SelectableByDrop { get; set; }
    }
}
