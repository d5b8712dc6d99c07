namespace PrilaDex.Common.Styles.Generic.Behaviors
{
    /// <summary>
    /// The client end of a link between a view and the card index that serves it.
    /// </summary>
    public interface ILinkClientProxy
    {
        /// <summary>Ends the link; closingFrame tells that the client's frame is closing.</summary>
        void EndLink(bool closingFrame);
    }
}
