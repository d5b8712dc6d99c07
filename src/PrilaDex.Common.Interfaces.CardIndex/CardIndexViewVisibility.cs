/*
 * The view modes of a card index, which ICardIndexViewSelector gives per card index name.
 */
namespace PrilaDex.Common.Interfaces.CardIndex
{
    public enum CardIndexViewVisibility
    {
        SingleView,
        SwitchableView,
        TabularView,
    }
}
