namespace PrilaDex.App.Interfaces.BasUpdate
{
    /// <summary>
    /// The kind of record a change notification is about, sent as the "typ" value of its data
    /// (the typ column of the table named in the notification).
    /// </summary>
    public enum BasUpdateType
    {
        /// <summary>A sale document kind (HM.DK row with typ 110).</summary>
        DK_SaleDocumentKind = 110
    }
}
