/*
 * String names of the operations known to the engine and the forms, all in Operations, plus three
 * small classes: built-in CRUD names and the BuildIn category, both taken from CRUDOperations, a
 * literal Crud category, and a Dictionary category. Most values equal their constant's name.
 * RemoveItemsFromList and the BuildIn aliases copy CRUDOperations values instead, so their strings
 * are defined there.
 */
using PrilaDex.Common.Metadata.API.Enums;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>Names of the operations the engine and the forms know.</summary>
    public static class Operations
    {
        /// <summary>
        /// These are const fields, so their strings are copied into every assembly compiled against
        /// them, and a changed value reaches those assemblies only after they are rebuilt.
        /// </summary>
        public const string AddItemToList = "AddItemToList";
        public const string AddItemsFromCardIndex = "AddItemsFromCardIndex";
        public const string AddItemsFromClipboard = "AddItemsFromClipboard";
        public const string CancelDocument = "CancelDocument";
        public const string ChangeDocumentNumber = "ChangeDocumentNumber";
        public const string ChangeHistory = "ChangeHistory";
        public const string CheckBankAccountWithWhiteList = "CheckBankAccountWithWhiteList";
        public const string CompareDocuments = "CompareDocuments";
        public const string ContractorDeliveryAddresses = "ContractorDeliveryAddresses";
        public const string CopyItemsToClipboard = "CopyItemsToClipboard";
        public const string CopyNoteFromKind = "CopyNoteFromKind";
        public const string CustomClose = "CustomClose";
        public const string DeleteFromBuffer = "DeleteFromBuffer";
        public const string DisplayPackage = "DisplayPackage";
        public const string DocCorrection = "DocCorrection";
        public const string Edit = "Edit";
        public const string GetPropertyValue = "GetPropertyValue";
        public const string HideAutoFilterRow = "HideAutoFilterRow";
        public const string IncompleteReservation = "IncompleteReservation";
        public const string Issue = "Issue";
        public const string Lock = "Lock";
        public const string MainOperations = "MainOperations";
        public const string ModifyVAT = "ModifyVAT";
        /// <summary>
        /// OnBeforeBuforDelete and OnAfterBuforDelete differ only in Before and After;
        /// DeleteFromBuffer is a separate name.
        /// </summary>
        public const string OnAfterBuforDelete = "OnAfterBuforDelete";
        public const string OnBeforeBuforDelete = "OnBeforeBuforDelete";
        public const string OperationNote = "OperationNote";
        public const string PositionUpdate = "PositionUpdate";
        public const string PrepareOperationParameters = "PrepareOperationParameters";
        public const string PublishDocToolbar = "PublishDocToolbar";
        public const string QueryBasUpdate = "QueryBasUpdate";
        public const string QueryLock = "QueryLock";
        public const string ReadExt = "ReadExt";
        public const string RecalculateCost = "RecalculateCost";
        public const string RecalculateCostAutomatically = "RecalculateCostAutomatically";
        /// <summary>
        /// The one entry in Operations whose value comes from CRUDOperations rather than a literal,
        /// so it follows that class.
        /// </summary>
        public const string RemoveItemsFromList = CRUDOperations.RemoveItemsFromList;
        public const string SaveAndIssueDocumentViaBIORec = "SaveAndIssueDocumentViaBIORec";
        public const string SaveViaBIORec = "SaveViaBIORec";
        public const string SendAttachmentsToFileHub = "SendAttachmentsToFileHub";
        public const string ShowAutoFilterRow = "ShowAutoFilterRow";
        public const string ShowContractorAddress = "ShowContractorAddress";
        public const string ShowContractorBankAccountsDetails = "ShowContractorBankAccountsDetails";
        public const string ShowContractorDetails = "ShowContractorDetails";
        public const string ShowFPRPayments = "ShowFPRPayments";
        public const string ShowPositionsDimensions = "ShowPositionsDimensions";
        public const string ShowRelatedDocument = "ShowRelatedDocument";
        public const string ShowXMLDMwithAMBasicForm = "ShowXMLDMwithAMBasicForm";
        public const string TranslationXMLDataMetadataToBIORec = "TranslationXMLDataMetadataToBIORec";
        public const string Unlock = "Unlock";
        /// <summary>
        /// Update, Validation and ShowRelatedDocument have the same strings as their counterparts
        /// in OperationNames; UpdateWithoutValidation is a distinct string.
        /// </summary>
        public const string Update = "Update";
        public const string UpdateWithoutValidation = "UpdateWithoutValidation";
        public const string Validation = "Validation";
        public const string ValueChanged = "ValueChanged";
        public const string VatUpdate = "VatUpdate";
        public const string ViewDocumentInEDokumenty = "ViewDocumentInEDokumenty";
    }

    /// <summary>
    /// Aliases of the CRUDOperations built-in names; being const, each takes that class's value at
    /// compile time.
    /// </summary>
    public static class BuildInOperationNames
    {
        public const string New = CRUDOperations.New;
        public const string Create = CRUDOperations.Create;
        public const string Read = CRUDOperations.Read;
        public const string Update = CRUDOperations.Update;
        public const string Delete = CRUDOperations.Delete;
    }

    /// <summary>
    /// BuildIn has the same value as ExpressionOperations.RecalculationParams.BuildIn, since both
    /// copy CRUDOperations.BuildIn; Crud is a literal of its own.
    /// </summary>
    public static class BuildInOperationCategoryNames
    {
        public const string BuildIn = CRUDOperations.BuildIn;
        public const string Crud = "Crud";
    }

    /// <summary>
    /// Holds one category, Dictionary, given as a literal rather than taken from CRUDOperations.
    /// </summary>
    public static class CommonOperationCategoryNames
    {
        public const string Dictionary = "Dictionary";
    }
}
