using System;

namespace Symfonia.Common.Defs
{
    /// <summary>
    /// Text of the errors that a result holds (IResult.GetErrors gives them as exceptions).
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>The message of the error; empty for none.</summary>
        public static string GetMessage(this Exception exception)
        {
            return exception?.Message ?? string.Empty;
        }
    }
}
