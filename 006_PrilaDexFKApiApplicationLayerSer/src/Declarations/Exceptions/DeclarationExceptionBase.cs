using System;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Exceptions
{
    /// <summary>
    /// Klasa bazowa dla wyjątków związanych z funkcją drukowania/eksportowania deklaracji płatnika
    /// </summary>
    [Serializable]
    public abstract class DeclarationExceptionBase : Exception
    {
        /// <summary>
        /// The base class is abstract, so callers only ever throw a derived type and can catch this
        /// base to handle every declaration print or export failure at once.
        /// </summary>
        public DeclarationExceptionBase() { }
        public DeclarationExceptionBase(string message) : base(message) { }
        public DeclarationExceptionBase(string message, Exception innerException) : base(message, innerException) { }
    }
}
