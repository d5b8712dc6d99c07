namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>Categories of the data operations (DataOperation.Categories).</summary>
    public static class DataOperations
    {
        /// <summary>Who runs an operation: the engine itself or a command with its own UI; a hidden one is not shown on the form.</summary>
        public static class Execution
        {
            public const string BuildIn = DataOperation.ExecutorName_BuildInCommand;
            public const string WithUI = DataOperation.ExecutorName_CommandWithUI;
            public const string Hidden = "Hidden";
        }
    }
}
