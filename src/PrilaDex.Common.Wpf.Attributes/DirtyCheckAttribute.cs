using System;

namespace PrilaDex.Common.Wpf.Attributes
{
    /// <summary>
    /// Marks a property whose change makes the form dirty (unsaved changes).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DirtyCheckAttribute : Attribute
    {
    }
}
