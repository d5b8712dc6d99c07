namespace PrilaDex.Documents
{
    /// <summary>
    /// Check of a change a control or service is about to make to a document; the handler cancels
    /// the change through the event args.
    /// </summary>
    public delegate void DocumentPermissions(object source, CancelDocumentOperationEventArgs e);
}
