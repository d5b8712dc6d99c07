using PrilaDex.Handel.Interfaces.Consts;

namespace PrilaDex.Handel.Interfaces.Repositories.WorkParameters
{
    /// <summary>
    /// The names under which the work-parameters repository reads some of the ids that
    /// <see cref="WorkParametersIds"/> holds.
    /// </summary>
    public static class WorkParameterID
    {
        public const int ContractorLimitOverstepping = WorkParametersIds.TypeOfMessageWhenContractorLimitIsExceeded;
        public const int CalculationAfterProductValueChanged = WorkParametersIds.CalculationAfterProductValueChanged;
        public const int BlockDocumentIssueWithMarginServicePositions = WorkParametersIds.BlockDocumentIssueWithMarginServicePositions;
        public const int InvoiceToForeignOrderQuantitySuggestionMethod = WorkParametersIds.InvoiceToForeignOrderProductQuantity;
        public const int XmlKsefUpdateMode = WorkParametersIds.XmlKsefUpdateMode;
    }
}
