using System;

namespace PrilaDex.Common.Wpf.Validation.Attributes
{
    public class RequiredAttribute : Attribute
    {
    }
}
