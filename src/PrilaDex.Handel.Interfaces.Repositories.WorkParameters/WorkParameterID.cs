namespace PrilaDex.Handel.Interfaces.Repositories.WorkParameters
{
    /// <summary>
    /// Ids of the work parameters that the repository reads by name (the other ones it reads by number).
    /// </summary>
    public static class WorkParameterID
    {
        public const int ContractorLimitOverstepping = 2483;
        public const int CalculationAfterProductValueChanged = 2484;
        public const int BlockDocumentIssueWithMarginServicePositions = 2485;
        public const int InvoiceToForeignOrderQuantitySuggestionMethod = 2486;
        public const int XmlKsefUpdateMode = 2487;
    }
}
