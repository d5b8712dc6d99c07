/*
 * Defines exception types for a missing required value, a missing object and validation failures.
 * Each one only builds its message and adds no extra data.
 */
using System;
using System.Security.Permissions;

namespace PrilaDex.Manufacturing.Core.BaseObjects
{
    public class RequiredPropertyValueMissing : Exception
    {
        public RequiredPropertyValueMissing(string ObjectName, string propertyName) : base(string.Format("Pole {0} musi być wypełnione", propertyName)) { }
    }

    [Serializable]
    public class ObjectMissing : Exception
    {
        public ObjectMissing(string message) : base(message) { }
    }

    [Serializable]
    public class ValidationError : Exception
    {
        public ValidationError(string message) : base(message) { }
        /// <summary>
        /// Puts the property name in front of the message, separated by a newline. For example, the
        /// property "Qty" and the message "must be positive" give a two-line text.
        /// </summary>
        public ValidationError(string message, string propertyName) : base(string.Format("Błąd w polu: {0}\n{1}", propertyName, message)) { }
    }

    [Serializable]
    public class ScheduleValidationError : Exception
    {
        public ScheduleValidationError(string message) : base(message) { }
    }

    [Serializable]
    public class ValidationErrorMessage : Exception
    {
        public ValidationErrorMessage(string message) : base(message) { }        
    }
}
