// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Products.Parameters
{
    /// <summary>Product subtype stored in HM.Products.Subtype (values as the DAL mappings write them).</summary>
    public enum ProductType
    {
        Article = 0,
        Service = 1,
        ProductSetWithoutPrice = 2,
        ProductSetWithPrice = 3,
        Packaging = 5
    }
}
