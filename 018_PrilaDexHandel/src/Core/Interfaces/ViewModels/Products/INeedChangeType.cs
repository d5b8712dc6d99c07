/*
 * Raises an event carrying the ProductType that the view model asks to change to.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using System;

namespace PrilaDex.Handel.Core.Interfaces.ViewModels.Products
{
    public interface INeedChangeType
    {
        event Action<ProductType> NeedChangeType;
    }
}
