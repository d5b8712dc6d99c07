using System;
using System.Collections.ObjectModel;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The messages that the program gathered during the session (shown in the message store view).
    /// </summary>
    public interface IMessageStore
    {
        ObservableCollection<StoredMessage> MessagesList { get; }

        void ClearMessagesList();
    }

    /// <summary>
    /// A gathered message: its number, kind, time and text.
    /// </summary>
    public class StoredMessage
    {
        public int Id { get; set; }

        public MessageType MessageType { get; set; }

        public DateTime DateCreated { get; set; }

        public string Message { get; set; }
    }
}
