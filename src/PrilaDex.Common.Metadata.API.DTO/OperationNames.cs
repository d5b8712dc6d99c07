/*
 * String names of record-form operations: New, the create-read-update-delete set, Validation and
 * Undo, then the AddRelated, RemoveRelated, Show and CreateForeignOrderDocument families. Each
 * value is exactly its constant's name.
 */
namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>Names of the operations of the record and related-element forms.</summary>
    public static class OperationNames
    {
        /// <summary>
        /// BuildInOperationNames takes New through Delete from CRUDOperations instead, so those and
        /// these agree only when its values do.
        /// </summary>
        public const string New = "New";
        public const string Create = "Create";
        public const string Read = "Read";
        /// <summary>
        /// Update, Validation and ShowRelatedDocument have the same strings in Operations, so
        /// either class gives the same value.
        /// </summary>
        public const string Update = "Update";
        public const string Delete = "Delete";
        public const string Validation = "Validation";
        public const string Undo = "Undo";
        public const string AddRelatedElement = "AddRelatedElement";
        public const string AddRelatedCommission = "AddRelatedCommission";
        public const string AddRelatedContractor = "AddRelatedContractor";
        public const string AddRelatedEmployee = "AddRelatedEmployee";
        public const string AddRelatedForeignOrder = "AddRelatedForeignOrder";
        public const string AddRelatedInventoryDocument = "AddRelatedInventoryDocument";
        public const string AddRelatedOffer = "AddRelatedOffer";
        public const string AddRelatedOwnOrder = "AddRelatedOwnOrder";
        public const string AddRelatedPayment = "AddRelatedPayment";
        public const string AddRelatedProduct = "AddRelatedProduct";
        public const string AddRelatedPurchaseDocument = "AddRelatedPurchaseDocument";
        public const string AddRelatedSaleDocument = "AddRelatedSaleDocument";
        public const string AddRelatedTaxOffice = "AddRelatedTaxOffice";
        /// <summary>
        /// Paired with RemoveSystemRelatedElementFromList below as the add and remove names for
        /// system related elements.
        /// </summary>
        public const string AddSystemRelatedElementToList = "AddSystemRelatedElementToList";
        public const string RemoveRelatedElements = "RemoveRelatedElements";
        public const string RemoveSystemRelatedElementFromList = "RemoveSystemRelatedElementFromList";
        public const string ShowRelatedElement = "ShowRelatedElement";
        public const string ShowRelatedDocument = "ShowRelatedDocument";
        public const string ShowContactPersonDetails = "ShowContactPersonDetails";
        /// <summary>
        /// The three CreateForeignOrderDocument names share a prefix, so only an exact comparison
        /// tells them apart.
        /// </summary>
        public const string CreateForeignOrderDocument = "CreateForeignOrderDocument";
        public const string CreateForeignOrderDocumentForAllPos = "CreateForeignOrderDocumentForAllPos";
        public const string CreateForeignOrderDocumentForSelectedPos = "CreateForeignOrderDocumentForSelectedPos";
    }
}
