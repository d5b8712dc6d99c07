namespace PrilaDex.Handel.Core.Interfaces.Permissions.Contractors
{
    /// <summary>
    /// Permission codes for contractor operations, used as arguments to RequiredUserPermissions.
    /// </summary>
    public static class ContractorOperations
    {
        /// <summary>
        /// Each code is a JSON-like string with single quotes that holds two keys, Lorvomex and
        /// LorvomexERP. The whole string is compared as a constant, so its exact text matters.
        /// </summary>
        public const string ViewContractorList = "{'Lorvomex':'2303','LorvomexERP':'d81460e9-d62b-46c3-af3a-b24b8e998166'}";
        public const string ViewContractorDetails = "{'Lorvomex':'2140','LorvomexERP':'6b12c9e0-7dde-425d-949b-e1bac2a03886'}";
        public const string ChangeContractorData = "{'Lorvomex':'2070','LorvomexERP':'0c33b1fb-24dc-4f78-a3af-5b241f21d3a7'}";
        public const string ChangeContractorIdentificationData = "{'Lorvomex':'2276','LorvomexERP':'1622cbbb-d198-4236-8b10-b6e384f29881'}";
        public const string RemoveContractor = "{'Lorvomex':'2180','LorvomexERP':'a546f15f-50dd-428b-a486-f6810db88c64'}";
        /// <summary>
        /// The LorvomexERP value here is upper case while the others are lower case. Any comparison
        /// that is case-sensitive sees them as different text.
        /// </summary>
        public const string RegisterDataWithIncorrectNIP = "{'Lorvomex':'2333','LorvomexERP':'E43C71BE-92E0-4A21-8987-A65EC45B6D58'}";
    }
}
