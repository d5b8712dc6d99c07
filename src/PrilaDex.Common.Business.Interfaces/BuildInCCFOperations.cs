namespace PrilaDex.Common.Business.Interfaces
{
    /// <summary>
    /// Names of the built-in operations that the common forms run on their data.
    /// </summary>
    public static class BuildInCCFOperations
    {
        public const string Initialize = "Initialize";

        public const string Validation = "Validation";
    }
}
