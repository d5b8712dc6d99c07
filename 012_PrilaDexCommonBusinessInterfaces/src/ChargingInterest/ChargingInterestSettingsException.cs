/*
 * Declares an Exception subclass whose two constructors only pass a message, and optionally an
 * inner exception, to the base.
 */
using System;

namespace PrilaDex.Common.Business.Interfaces.ChargingInterest
{
    public class ChargingInterestSettingsException : Exception
    {
        public ChargingInterestSettingsException(string message) : base(message) { }
        public ChargingInterestSettingsException(string message, Exception innerException) : base(message, innerException) { }
    }
}
