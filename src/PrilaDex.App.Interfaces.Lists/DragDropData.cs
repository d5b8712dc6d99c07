namespace PrilaDex.App.Interfaces.Lists
{
    /// <summary>
    /// Rows dragged out of a card index: the card index's drag name and the rows (their ids, or a
    /// filter that selects them).
    /// </summary>
    public class DragDropData
    {
        public DragDropData(string name, object data)
        {
            Name = name;
            Data = data;
        }

        public string Name { get; }

        public object Data { get; }
    }
}
