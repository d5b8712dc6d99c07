namespace PrilaDex.FK.Api.BusinessLayer.Enums
{
    /// <summary>Where an accounting document is kept (stored as a byte on the document).</summary>
    public enum DocumentSource : byte
    {
        Journal = 0,
        Buffer = 1,
        Definitions = 2
    }
}
