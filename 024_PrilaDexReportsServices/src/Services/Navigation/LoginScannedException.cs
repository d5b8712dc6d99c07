/*
 * Exception type that can be raised with no details, with a message, or with a message plus an
 * inner cause, and that supports serialization.
 */
using System;
using System.Runtime.Serialization;

namespace PrilaDex.Reports.Services.Services.Navigation
{
    [Serializable]
    public class LoginScannedException : Exception
    {
        public LoginScannedException()
        {
        }

        public LoginScannedException(string message) : base(message)
        {
        }

        public LoginScannedException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Called during deserialization to rebuild the exception from its stored
        /// SerializationInfo.
        /// </summary>
        protected LoginScannedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
