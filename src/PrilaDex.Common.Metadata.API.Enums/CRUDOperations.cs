/*
 * Names the built-in operations of a record form as string constants and adds an extension method
 * that tells the five record operations apart from the rest.
 */
namespace PrilaDex.Common.Metadata.API.Enums
{
    /// <summary>The built-in operations of a record form.</summary>
    public static class CRUDOperations
    {
        public const string BuildIn = "BuildIn";
        public const string WithUI = "WithUI";

        public const string New = "New";
        public const string Create = "Create";
        public const string Read = "Read";
        public const string Update = "Update";
        public const string Delete = "Delete";
        public const string Edit = "Edit";
        public const string Validation = "Validation";
        public const string ValueChanged = "ValueChanged";
        public const string Close = "Close";
        public const string DummyClose = "DummyClose";
        public const string Use = "Use";
        public const string AddItemToList = "AddItemToList";
        public const string RemoveItemsFromList = "RemoveItemsFromList";

        /// <summary>True for the record operations New, Create, Read, Update and Delete.</summary>
        public static bool IsCRUD(this string operationName)
        {
            // The match is exact and case-sensitive, so "read", null and every other constant,
            // such as Edit, Validation or Close, give false.
            switch (operationName)
            {
                case New:
                case Create:
                case Read:
                case Update:
                case Delete:
                    return true;
                default:
                    return false;
            }
        }
    }
}
