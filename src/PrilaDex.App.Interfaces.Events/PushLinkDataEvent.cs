using System;
using System.Collections.Generic;
using PrilaDex.App.Interfaces.DTO;

namespace PrilaDex.App.Interfaces.Events
{
    /// <summary>
    /// Pushes rows of a card index to the client of its link, in whatever tab the client is.
    /// </summary>
    public class PushLinkDataEvent
    {
        public PushLinkDataEvent(object sender, Guid linkId, UseLinkData data)
        {
            Sender = sender;
            LinkId = linkId;
            Data = data;
        }

        public PushLinkDataEvent(object sender, Guid linkId, int currentRowId, List<int> selected, decimal amount)
            : this(sender, linkId, new UseLinkData(currentRowId, selected, amount))
        {
        }

        public object Sender { get; }

        public Guid LinkId { get; }

        public UseLinkData Data { get; }
    }
}
