/*
 * Exception with a fixed message for an invalid technology code. Its internal constructor limits
 * creation to this assembly, and it keeps a serialization constructor.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace PrilaDex.Manufacturing.Core.Exceptions
{
    [Serializable]
    public class WrongReceiptCodeException : Exception
    {
        internal WrongReceiptCodeException() : base("Nieprawidłowy kod technologii!") { }
        protected WrongReceiptCodeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
