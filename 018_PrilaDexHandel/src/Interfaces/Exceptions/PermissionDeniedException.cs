/*
 * Exception for a denied permission; the caller supplies the whole message.
 */
using System;

namespace PrilaDex.Handel.Interfaces.Exceptions
{
    public class PermissionDeniedException : Exception
    {
        public PermissionDeniedException(string message) : base(message)
        {
        }
    }
}
