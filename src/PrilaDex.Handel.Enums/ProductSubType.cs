// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Enums
{
    /// <summary>Product subtype stored in HM.Products.Subtype.</summary>
    public enum ProductSubType
    {
        Article = 0,
        Service = 1,
        ProductSetWithoutPrice = 2,
        ProductSetWithPrice = 3,
        Packaging = 5,
        MarginService = 6
    }
}
