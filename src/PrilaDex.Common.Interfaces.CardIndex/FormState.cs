namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>
    /// The mode in which a form of a card index item opens.
    /// </summary>
    public enum FormState
    {
        View,
        Read,
        Preview,
        Open,
        Edit,
        EditItem,
        Editing,
        New,
        NewItem,
        NewState,
        AddNew,
        Create,
        Copy,
        InsertWithCommit,
    }
}
