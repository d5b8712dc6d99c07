namespace PrilaDex.Handel.Interfaces.Metadata.Constants
{
    /// <summary>Names of the metadata DTOs (forms) that the trade services open or refresh.</summary>
    public static class DTONames
    {
        public const string ForeignOrderDocument = "ForeignOrderDocument";

        public const string ContactPerson = "ContactPerson";
    }
}
