using System;
using PrilaDex.App.Interfaces.Enums;

namespace PrilaDex.App.Interfaces.DTO
{
    /// <summary>
    /// The side of a link that a card index (the link server) sends its rows to: the kind of
    /// link, its id, the rows used and the end of the link.
    /// </summary>
    public interface ILinkServerProxy
    {
        LinkType GetLinkType();

        Guid GetLinkId();

        void UseLink(UseLinkData data);

        /// <summary>Ends the link; closingFrame is true when the card index closes.</summary>
        void EndLink(bool closingFrame);
    }
}
