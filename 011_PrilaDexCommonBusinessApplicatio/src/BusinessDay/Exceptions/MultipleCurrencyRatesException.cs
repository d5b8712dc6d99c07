/*
 * Declares an exception type with no state of its own, whose three constructors pass their
 * arguments straight to the base Exception constructors.
 */
using System;

namespace PrilaDex.Common.Business.ApplicationLayer.Server.BusinessDay.Exceptions
{
    public class MultipleCurrencyRatesException : Exception
    {
        public MultipleCurrencyRatesException() : base() { }

        public MultipleCurrencyRatesException(string message)
            : base(message) { }

        /// <summary>
        /// Keeps the underlying exception as InnerException so its stack trace survives the
        /// wrapping.
        /// </summary>
        public MultipleCurrencyRatesException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
