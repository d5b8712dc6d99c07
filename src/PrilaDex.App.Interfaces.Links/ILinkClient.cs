using System;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.Common.Styles.Generic.Behaviors;

namespace PrilaDex.App.Interfaces.Links
{
    /// <summary>
    /// A view that takes rows from a card index over a link.
    /// </summary>
    public interface ILinkClient
    {
        void Client_SetLink(ILinkClientProxy control);

        void Client_CloseLink(bool activateFrame);

        void Client_UseLink(UseLinkData data);

        void Client_SetUseAction(Action<UseLinkData> action);
    }
}
