/*
 * IResult failure carrying a message and, optionally, the caught exception and an object tied to
 * the error.
 */
using System;

namespace PrilaDex.Manufacturing.Integration.Utils.Result
{
    public class Error : IResult
    {
        public Error(string message, Exception exception, object errorObject)
        {
            Message = message;
            Exception = exception;
            ErrorObject = errorObject;
        }

        /// <summary>
        /// Takes the exception before the message, the reverse of the three-argument form;
        /// ErrorObject stays null.
        /// </summary>
        public Error(Exception exception, string message)
        {
            Message = message;
            Exception = exception;
        }

        /// <summary>
        /// Exception stays null; only the message and object are kept.
        /// </summary>
        public Error(string message, object errorObject)
        {
            Message = message;
            ErrorObject = errorObject;
        }

        /// <summary>
        /// Message-only form; Exception and ErrorObject both stay null.
        /// </summary>
        public Error(string message)
        {
            Message = message;
        }

        public string Message { get; }
        public Exception Exception { get; }
        public object ErrorObject { get; }
    }
}
