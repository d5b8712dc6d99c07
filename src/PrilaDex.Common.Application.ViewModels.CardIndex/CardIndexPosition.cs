/*
 * Enumerates the position kinds ICardIndexGrid.GetRowPositionType reports for a row id.
 */
namespace PrilaDex.Common.Application.ViewModels.CardIndex
{
    public enum CardIndexPosition
    {
        Down,
        FirstNotFirstRowLast,
        FirstNotFirstRowNotLast,
        FirstRow,
        OnlyFirstAndLast,
        Undefined,
    }
}
