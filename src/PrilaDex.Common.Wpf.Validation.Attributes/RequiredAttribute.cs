using System;
using System.Collections;

namespace PrilaDex.Common.Wpf.Validation.Attributes
{
    /// <summary>
    /// The value must be given: not null, not an empty or blank text and not an empty collection.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RequiredAttribute : ValidationAttribute
    {
        public override bool IsValid(object propertyValue)
        {
            switch (propertyValue)
            {
                case null:
                    return false;
                case string text:
                    return !string.IsNullOrWhiteSpace(text);
                case ICollection collection:
                    return collection.Count > 0;
                default:
                    return true;
            }
        }
    }
}
