/*
 * Plain holder of an Id, Shortcut and Name; no logic.
 */
namespace PrilaDex.Handel.Interfaces.DTO.Inventories
{
    public class InventoryChoiceInfo
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
    }
}
