namespace PrilaDex.Common.Metadata.API.Extensions
{
    public static class RepositoryParametersExtensions
    {
        /// <summary>Tag of the parameters passed to a stored procedure.</summary>
        public const string SqlProcParamTag = "SqlProcParam";
    }
}
