namespace PrilaDex.Puchatek.AppClient.Archives
{
    /// <summary>A query of the portal's file archive: the items carrying a label with this text.</summary>
    public class ArchiveRequest
    {
        public string LabelText { get; set; }
    }
}
