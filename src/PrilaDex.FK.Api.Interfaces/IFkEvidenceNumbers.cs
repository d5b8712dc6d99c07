namespace PrilaDex.FK.Api.Interfaces
{
    /// <summary>The evidence numbers (full register numbers) of FK documents.</summary>
    public interface IFkEvidenceNumbers
    {
        /// <summary>The document's full evidence number, empty when it has none (a buffer document).</summary>
        string GetFullEvidenceNumber(int yearId, int documentId);
    }
}
