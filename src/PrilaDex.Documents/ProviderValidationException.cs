using System;

namespace PrilaDex.Documents
{
    /// <summary>
    /// A document provider refuses a document it was given (to save or preprocess) because its data are not
    /// valid; the message says what is wrong.
    /// </summary>
    public class ProviderValidationException : Exception
    {
        public ProviderValidationException(string message) : base(message)
        {
        }

        public ProviderValidationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
