namespace PrilaDex.App.Interfaces.DTO
{
    /// <summary>
    /// A card index that serves a link: it is connected to the proxy of the link's client, and
    /// closes, buries or minimizes its frame (Server_ClosingMode) when the link ends.
    /// </summary>
    public interface ILinkServer
    {
        FrameClosingMode Server_ClosingMode { get; set; }

        bool Server_Connected { get; }

        void Server_SetLink(ILinkServerProxy control);

        void Server_CloseLink(bool closeFrame);
    }
}
