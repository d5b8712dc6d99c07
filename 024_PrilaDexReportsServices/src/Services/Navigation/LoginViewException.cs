/*
 * Exception type carrying an optional message and inner cause; it has no serialization attribute
 * and no serialization constructor.
 */
using System;

namespace PrilaDex.Reports.Services.Services.Navigation
{
    public class LoginViewException : Exception
    {
        public LoginViewException() { }
        public LoginViewException(string message) : base(message) { }
        public LoginViewException(string message, Exception inner) : base(message, inner) { }
    }
}
