using System;

namespace PrilaDex.App.Interfaces.Events
{
    /// <summary>
    /// Asks, in every tab, whether the client of a link is there to take pushed rows; the client
    /// answers with an event of its own that is a response.
    /// </summary>
    public class PingLinkDataEvent
    {
        public PingLinkDataEvent(object sender, Guid linkId, bool response)
        {
            Sender = sender;
            LinkId = linkId;
            Response = response;
        }

        public object Sender { get; }

        public Guid LinkId { get; }

        public bool Response { get; }

        /// <summary>True when this is another party's response for the receiver's link.</summary>
        public bool AcceptResponse(object receiver, Guid linkId)
        {
            return Response && linkId != Guid.Empty && LinkId == linkId && !ReferenceEquals(Sender, receiver);
        }
    }
}
