using System;

namespace PrilaDex.Common.Interfaces.Attributes
{
    public class CardIndexKindPropertyAttribute : Attribute
    {
    }
}
