namespace PrilaDex.Documents
{
    /// <summary>
    /// Zamówienie własne: wysyłane do kontrahenta (odbiorcy).
    /// </summary>
    public interface IOwnOrder : ISendableDocument
    {
    }
}
