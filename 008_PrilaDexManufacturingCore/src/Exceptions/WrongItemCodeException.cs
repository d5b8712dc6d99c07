/*
 * Exception with a fixed message for an invalid item code. Its internal constructor limits
 * creation to this assembly, and a protected serialization constructor is provided.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace PrilaDex.Manufacturing.Core.Exceptions
{
    [Serializable]
    public class WrongItemCodeException : Exception
    {
        internal WrongItemCodeException() : base("Nieprawidłowy kod towaru!") { }
        protected WrongItemCodeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
