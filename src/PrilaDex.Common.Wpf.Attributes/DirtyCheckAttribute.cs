using System;

namespace PrilaDex.Common.Wpf.Attributes
{
    public class DirtyCheckAttribute : Attribute
    {
    }
}
