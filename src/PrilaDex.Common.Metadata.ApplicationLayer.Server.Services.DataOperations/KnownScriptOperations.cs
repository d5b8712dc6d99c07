namespace PrilaDex.Common.Metadata.ApplicationLayer.Server.Services.DataOperations
{
    /// <summary>Operations that the document scripts and the forms run on documents.</summary>
    public static class KnownScriptOperations
    {
        public const string Edit = "Edit";
        public const string ValueChanged = "ValueChanged";
        public const string CreateSaleDocument = "CreateSaleDocument";
    }

    /// <summary>Who runs an operation: the engine alone or the user interface.</summary>
    public static class KnownScriptInvokers
    {
        public const string BuildIn = "BuildIn";
        public const string WithUI = "WithUI";
    }

    /// <summary>Names of operation parameters the engine sets.</summary>
    public static class KnownOperationParameters
    {
        public const string IsEdited = "IsEdited";
    }
}
