/*
 * Byte-sized choice of list for a multi-select dialog.
 */
namespace PrilaDex.Common.Business.Interfaces.Dictionaries.Enums
{
    public enum MultiSelectType : byte
    {
        ContractorGroups,
        Warehouses
    }
}
