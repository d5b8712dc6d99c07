// Part of the trade application layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (001 purchase document and product data operations services).
namespace PrilaDex.Handel.ApplicationLayer
{
    /// <summary>
    /// Names of the metadata data operations that the trade services execute or publish; each
    /// name is the operation's own name (as 001's *Operations constants spell them).
    /// </summary>
    public static class DataOperationNames
    {
        public const string ValueChanged = nameof(ValueChanged);
        public const string Edit = nameof(Edit);
        public const string Issue = nameof(Issue);
        public const string Update = nameof(Update);
        public const string UpdateWithoutValidation = nameof(UpdateWithoutValidation);
        public const string ReadExt = nameof(ReadExt);
        public const string Lock = nameof(Lock);
        public const string Unlock = nameof(Unlock);
        public const string CancelDocument = nameof(CancelDocument);
        public const string DocCorrection = nameof(DocCorrection);
        public const string ShowFPRPayments = nameof(ShowFPRPayments);
        public const string CheckBankAccountWithWhiteList = nameof(CheckBankAccountWithWhiteList);
        public const string ShowContractorBankAccountsDetails = nameof(ShowContractorBankAccountsDetails);
        public const string PrepareOperationParameters = nameof(PrepareOperationParameters);
        public const string RecalculateCost = nameof(RecalculateCost);
        public const string RecalculateCostAutomatically = nameof(RecalculateCostAutomatically);
        public const string ViewDocumentInEDokumenty = nameof(ViewDocumentInEDokumenty);
        public const string ModifyVAT = nameof(ModifyVAT);
        public const string AddItemToList = nameof(AddItemToList);
        public const string AddItemsFromCardIndex = nameof(AddItemsFromCardIndex);
        public const string AddItemsFromClipboard = nameof(AddItemsFromClipboard);
        public const string RemoveItemsFromList = nameof(RemoveItemsFromList);
        public const string CopyItemsToClipboard = nameof(CopyItemsToClipboard);
    }
}
