namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// A message followed by a link (its text and address).
    /// </summary>
    public class MessageWithHyperLink
    {
        public string Message { get; set; }

        public string HyperLinkText { get; set; }

        public string HyperLinkUri { get; set; }
    }
}
