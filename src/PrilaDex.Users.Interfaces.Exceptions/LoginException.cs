using System;
using PrilaDex.Common.Interfaces;

namespace PrilaDex.Users.Interfaces.Exceptions
{
    /// <summary>Logging on failed; the kind of message tells how to show it (a licence message is only information).</summary>
    public class LoginException : Exception
    {
        public LoginException(string message, MessageType messageType = MessageType.Error, Exception innerException = null)
            : base(message, innerException)
        {
            MessageType = messageType;
        }

        public MessageType MessageType { get; }
    }
}
