/*
 * Exception type for production validation failures, with the usual constructor set.
 */
using System;
using System.Runtime.Serialization;

namespace PrilaDex.Manufacturing.Integration.Utils
{
    [Serializable]
    public class ProductionValidationException : Exception
    {
        public ProductionValidationException()
        {
        }

        public ProductionValidationException(string message) : base(message)
        {
        }

        public ProductionValidationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor the runtime uses to rebuild the exception from
        /// SerializationInfo, needed because the class is marked Serializable.
        /// </summary>
        protected ProductionValidationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
