/*
 * Application-module exception whose message is always built with string.Format, with an optional
 * inner exception.
 */
using System;

namespace Accountancies.ApplicationServices.ApplicationModules
{
    public class AmException : Exception
    {
        #region Constructors

        /// <summary>
        /// Formatting always runs, so a message with literal braces must escape them as {{ }} or
        /// construction throws FormatException.
        /// </summary>
        public AmException(Exception innerException, string format, params object[] args) :
            base(string.Format(format, args), innerException)
        {
        }

        public AmException(Exception innerException) :
            this(innerException, "(See inner exception for details)")
        {
        }

        public AmException(string format, params object[] args) : this(null, format, args)
        {
        }

        #endregion
    }
}
