/*
 * Holds one permission string, for group operations on documents, in the shared two-key format.
 */
namespace PrilaDex.Handel.Interfaces.Permissions
{
    public static class CommonOperations
    {
        public const string GroupOperationDocuments = "{'Lorvomex':'2274','LorvomexERP':'HMF2274'}";
    }
}
