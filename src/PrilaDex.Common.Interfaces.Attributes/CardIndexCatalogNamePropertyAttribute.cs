/*
 * Marks a property; it has no members, so only its presence counts.
 */
using System;

namespace PrilaDex.Common.Interfaces.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class CardIndexCatalogNamePropertyAttribute : Attribute
    {
    }
}
