using PrilaDex.App.Interfaces.DTO;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// What a menu operation of a card index runs on: the card index command data, the item's id and
    /// the group of the item.
    /// </summary>
    public class CardIndexOperationCommandParam : CardIndexCommandParam
    {
        /// <summary>The id of the item the operation runs on.</summary>
        public int Id { get; set; }

        public string GroupDescription { get; set; }
    }
}
