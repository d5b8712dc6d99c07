using System;

namespace PrilaDex.Common.Interfaces.Attributes
{
    public class CardIndexCatalogNamePropertyAttribute : Attribute
    {
    }
}
