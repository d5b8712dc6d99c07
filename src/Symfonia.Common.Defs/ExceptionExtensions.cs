using System;

namespace Symfonia.Common.Defs
{
    /// <summary>Reading the errors a result carries (<see cref="IResult.GetErrors{T}"/>) as text for the user.</summary>
    public static class ExceptionExtensions
    {
        /// <summary>The text of the error, as it is shown to the user beside the field it concerns.</summary>
        public static string GetMessage(this Exception exception) => exception?.Message;
    }
}
