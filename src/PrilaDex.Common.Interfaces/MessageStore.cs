using System;
using System.Collections.ObjectModel;
using PrilaDex.App.Interfaces.Events;
using PrilaDex.App.Interfaces.ShowInformation;
using Prism.Events;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The texts the program put in the information area during the session (ShowInformationEvent, which the message
    /// service's AddMessage publishes), numbered and timed as they came, for the message store view that the area's
    /// command opens. An empty text clears the area and is no message.
    /// </summary>
    public class MessageStore : IMessageStore
    {
        public MessageStore(IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<ShowInformationEvent>().Subscribe(Add, ThreadOption.PublisherThread, true);
        }

        public ObservableCollection<StoredMessage> MessagesList { get; } = new ObservableCollection<StoredMessage>();

        public void ClearMessagesList() => MessagesList.Clear();

        private void Add(ShowInformation information)
        {
            if (!string.IsNullOrEmpty(information?.Information))
                MessagesList.Add(new StoredMessage { Id = MessagesList.Count + 1, MessageType = MessageType.Information, DateCreated = DateTime.Now, Message = information.Information });
        }
    }
}
