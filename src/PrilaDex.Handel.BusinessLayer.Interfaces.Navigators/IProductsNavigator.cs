// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Interfaces.Navigators
{
    public interface IProductsNavigator
    {
        /// <summary>The product with this id (017 ProductRepository reads it with its VAT rate), null when unknown.</summary>
        PrilaDex.Handel.BusinessLayer.Entities.Product GetProduct(int id);
    }
}
