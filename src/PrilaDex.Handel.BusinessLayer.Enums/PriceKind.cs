// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// A document's price kind as stored in its PriceKind field: 1 gross, 2 net (0 not chosen yet;
    /// the work parameters keep it one lower). The other names are the same two values.
    /// </summary>
    public enum PriceKind
    {
        Gross = 1,
        Net = 2,
        GrossPrice = Gross,
        Brutto = Gross,
        PriceGross = Gross,
        PriceNet = Net
    }
}
