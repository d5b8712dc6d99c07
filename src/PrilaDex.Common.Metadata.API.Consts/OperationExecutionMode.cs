namespace PrilaDex.Common.Metadata.API.Consts
{
    /// <summary>How an operation is run: by the engine alone or with the user interface.</summary>
    public static class OperationExecutionMode
    {
        public const string BuildIn = "BuildIn";
        public const string WithUI = "WithUI";
    }
}
