using System;

namespace PrilaDex.OnlineLicencing.Interfaces.Exceptions
{
    /// <summary>
    /// A failure of a licensing operation, with the code that names it.
    /// </summary>
    public class LicencingException : Exception
    {
        public LicencingException(string message, string code)
            : base(message)
        {
            Code = code;
        }

        public LicencingException(string message, string code, Exception innerException)
            : base(message, innerException)
        {
            Code = code;
        }

        public string Code { get; }
    }
}
