namespace PrilaDex.Common.Business.Interfaces
{
    /// <summary>
    /// Names of the operation parameters (ExecuteOperationArgs.OperationParams) that the common
    /// data operations read.
    /// </summary>
    public static class OperationParametersConstants
    {
        /// <summary>Whether the record is being edited (bool).</summary>
        public const string IsEdited = "IsEdited";

        /// <summary>Whether the contractor's bank account is asked for (bool).</summary>
        public const string GetContractorBankAccount = "GetContractorBankAccount";

        /// <summary>The template the new record is initialised from (int; 0 for an empty record).</summary>
        public const string Template = "Template";
    }
}
