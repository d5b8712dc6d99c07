/*
 * Holds the terminal's shared texts as read-only string properties, each obtained by calling Get
 * of LanguageManagerBase with no argument. Every property is expression-bodied, so each read calls
 * Get again and nothing is cached in this class. LanguageManager creates one instance and exposes
 * it to screens and services.
 */
namespace Symfonia.MF.Reports.Common.Language
{
    /// <summary>The texts of the terminal shared by its screens and services, in the chosen language.</summary>
    public class CommonManager : LanguageManagerBase
    {
        /// <summary>
        /// The properties run in ordinal, case-sensitive order, so capitals sort before lower case:
        /// DataLockedByUserOnDifferentSession comes before DatabaseNotSelected, and
        /// DoYouWantToContinue before DocumentAddedCorrectly. Keeping that order tells where a new
        /// text belongs.
        /// </summary>
        public string AddDocumentProblem => Get();

        public string Cancel => Get();

        public string CannotRemovePositionDueToRelations => Get();

        public string Change => Get();

        public string Choose => Get();

        public string CreatedChargeSelectedCorrectionDocuments => Get();

        public string CreatedJointSelectedCorrectionDocuments => Get();

        public string CreatedPartialSelectedCorrectionDocuments => Get();

        public string CreatingReservationError => Get();

        /// <summary>
        /// This text and DatabaseNotSelected sit next to each other only because of the ordinal
        /// sort, not because they are related.
        /// </summary>
        public string DataLockedByUserOnDifferentSession => Get();

        public string DatabaseNotSelected => Get();

        public string Default => Get();

        public string DefaultLabelTemplateNotFoundInProductionManagement => Get();

        public string DoYouWantToChangeTheLabel => Get();

        public string DoYouWantToContinue => Get();

        public string DoYouWantToPrintLabels => Get();

        public string DoYouWantToPrintLabelsForSelectedDocuments => Get();

        public string DocumentAddedCorrectly => Get();

        public string DocumentCreatedSuccessfully => Get();

        public string DocumentCreationError => Get();

        public string DocumentsForMaterials => Get();

        public string DocumentsNotFound => Get();

        public string ForSelectedSerialNumbersLabelsWillBePrinted => Get();

        public string InProcess => Get();

        public string IncorrectPassword => Get();

        public string IntegrationInitialization => Get();

        public string ItRemained => Get();

        public string ItemWasNotRemoved => Get();

        public string Lack => Get();

        public string No => Get();

        public string NoActiveLabel => Get();

        public string NoAuthorizationToTeportAnOperation => Get();

        /// <summary>
        /// NoDatabaseSelected and DatabaseNotSelected are separate properties and therefore
        /// separate texts; changing one does not affect the other.
        /// </summary>
        public string NoDatabaseSelected => Get();

        public string NoDepartmentPermissionToOrder => Get();

        public string NoIntegration => Get();

        public string NoItemsToCorrect => Get();

        public string NoOperationSelected => Get();

        public string NoPermission => Get();

        public string NoPermissionSystemUserToInventory => Get();

        public string NoProductsAreIndicated => Get();

        public string NoSelectedUser => Get();

        public string NoUserFound => Get();

        public string NoUserPermissionToUsePmfModule => Get();

        public string NotAllWasteHasBeenAccepted => Get();

        /// <summary>
        /// The four NotConfigured texts pair default and non-default types with income and issue
        /// documents, one property for each combination.
        /// </summary>
        public string NotConfiguredDefaultTypeInIncomeDocument => Get();

        public string NotConfiguredDefaultTypeInIssueDocument => Get();

        public string NotConfiguredTypeInIncomeDocument => Get();

        public string NotConfiguredTypeInIssueDocument => Get();

        public string Opened => Get();

        public string OperationError => Get();

        public string OperationInProgressSelectWorkstationMessage => Get();

        public string OrderCanceled => Get();

        public string Print => Get();

        public string PrintLabel => Get();

        public string ProblemWithPickingTheOrderedQuantity => Get();

        /// <summary>
        /// The two QtyAfterCorrection texts state the lower and upper limits of a corrected
        /// quantity separately.
        /// </summary>
        public string QtyAfterCorrectionMustBeGreaterThanZero => Get();

        public string QtyAfterCorrectionMustBeLowerThanDocumentQty => Get();

        public string QuantityLabelsToPrint => Get();

        public string QuantityToIncomeMustBeGreaterThanZero => Get();

        public string SaveError => Get();

        public string ScannedCodeDoesNotContainFunctionInfo => Get();

        public string ScannerError => Get();

        public string SelectDocument => Get();

        public string SelectInventory => Get();

        public string SelectPrinter => Get();

        public string SelectSerialNumbersToPrint => Get();

        public string SetLabelDefaultError => Get();

        public string TheEmployeeDoesNotHaveAnAssignedsystemUser => Get();

        public string TheOperationWasStartedByAnotherEmployeeDoYouWantToContinue => Get();

        public string TheOrderIsClosed => Get();

        public string TheQuantityOfTheGoodCannotExceedThePlannedQuantity => Get();

        public string ThereAreNoIssuedAcceptanceDocumentsForTheFinishedProduct => Get();

        public string ThereAreOpenJobCardsForOrder => Get();

        public string ThereWasAProblemReadingTheNumber => Get();

        public string ToGoToTheOrderYouMustFirstLogIn => Get();

        public string ToStartOperationYouNeedToLoginFirst => Get();

        public string UserDisabled => Get();

        public string WantLogout => Get();

        public string WarehouseValidationShowedConfigurationErrors => Get();

        public string WereCorrected => Get();

        /// <summary>
        /// Yes and No are plain properties like the rest, read through Get on each access.
        /// </summary>
        public string Yes => Get();
    }
}
