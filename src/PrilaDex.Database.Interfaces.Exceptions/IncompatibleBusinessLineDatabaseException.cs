using System;

namespace PrilaDex.Database.Interfaces.Exceptions
{
    /// <summary>The company database belongs to another product line than the running program.</summary>
    public class IncompatibleBusinessLineDatabaseException : Exception
    {
        public IncompatibleBusinessLineDatabaseException(string message)
            : base(message)
        {
        }
    }
}
