namespace PrilaDex.App.Interfaces.Lists
{
    /// <summary>
    /// Rows dragged out of a card index: the card index's drag name and the rows (their ids, or a
    /// filter that selects them).
    /// </summary>
    public class DragDropData
    {
        public DragDropData(string name, int[] ids)
        {
            Name = name;
            Data = ids;
        }

        public DragDropData(string name, ICardIndexQueryFilter filter)
        {
            Name = name;
            Data = filter;
        }

        public string Name { get; }

        public object Data { get; }
    }
}
