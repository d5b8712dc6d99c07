using System.Windows;

namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// The control of a card index, as its side bars see it: the grid of its items.
    /// </summary>
    public interface ICardIndexControl
    {
        DependencyObject GridControl { get; }
    }
}
