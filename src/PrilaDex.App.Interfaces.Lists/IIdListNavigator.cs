namespace PrilaDex.App.Interfaces.Lists
{
    /// <summary>
    /// Moves through the rows of a list by their ids (a form steps through the list it was opened
    /// from); each move returns the id of the row reached, null when there is none.
    /// </summary>
    public interface IIdListNavigator
    {
        int? MoveFirst();

        int? MoveNext();

        int? MovePrevious();

        int? MoveLast();

        int? Move(int rowId);

        void Refresh();
    }
}
