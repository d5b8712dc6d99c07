using System;

namespace Symfonia.Common.Defs
{
    /// <summary>A datum of an object failed its validation: which property and why.</summary>
    public class ObjectValidationException : ArgumentException
    {
        public ObjectValidationException(string propertyName, string message)
            : base(message)
        {
            PropertyName = propertyName;
        }

        /// <summary>The name of the property whose value is wrong.</summary>
        public string PropertyName { get; }

    }
}
