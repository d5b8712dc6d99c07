namespace PrilaDex.Subjects.Interfaces.Contractors.Permissions
{
    /// <summary>
    /// Permission codes of the contractor form: viewing its details and changing its data (the codes the
    /// document services check for the same operations).
    /// </summary>
    public static class ContractorOperations
    {
        public const string ViewContractor = "{'Symfonia':'2140','SymfoniaERP':'6b12c9e0-7dde-425d-949b-e1bac2a03886'}";
        public const string EditContractor = "{'Symfonia':'2070','SymfoniaERP':'0c33b1fb-24dc-4f78-a3af-5b241f21d3a7'}";
    }
}
