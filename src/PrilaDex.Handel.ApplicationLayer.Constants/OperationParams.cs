namespace PrilaDex.Handel.ApplicationLayer.Constants
{
    /// <summary>
    /// Keys of the parameters that the shell passes with a data operation.
    /// </summary>
    public static class OperationParams
    {
        /// <summary>Whether the record the operation runs on is being edited (bool).</summary>
        public const string IsEdited = "IsEdited";
    }
}
