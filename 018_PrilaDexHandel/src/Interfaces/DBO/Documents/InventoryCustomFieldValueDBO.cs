/*
 * Holds one custom-field text value for an inventory document id.
 */
namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    public class InventoryCustomFieldValueDBO
    {
        public int DocumentId { get; set; }

        public string DimValue { get; set; } 
    }
}
