namespace PrilaDex.Documents
{
    /// <summary>
    /// A document's data that a condition on documents names: its identifier, its type, a contractor among its
    /// subjects, or a data column of the document kept under the same name.
    /// </summary>
    public enum DocumentDataColumn
    {
        None,
        Id,
        TypeGuid,
        Contractor,
        Name,
        SymbolCategory,
        SymbolInDocument,
        PeriodKind,
        PeriodYear,
        PeriodMonth,
        ApproverIdentifier,
        OwnerIdentifier,
        LocalFirmIdentifier,
        LocalBranchIdentifier,
        LocalFirmOfficeIdentifier,
        LocalPositionIdentifier,
        RemoteFirmIdentifier,
        RemoteBranchIdentifier,
        RemoteFirmOfficeIdentifier,
        RemotePositionIdentifier,
        TransferredGeneralLedgerReceiptIdentifier,
        TransferredGeneralLedgerReceiptSyncDateTime
    }
}
