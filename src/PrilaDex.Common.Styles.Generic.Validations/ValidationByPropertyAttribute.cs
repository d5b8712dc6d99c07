using System;

namespace PrilaDex.Common.Styles.Generic.Validations
{
    public class ValidationByPropertyAttribute : Attribute
    {
    }
}
