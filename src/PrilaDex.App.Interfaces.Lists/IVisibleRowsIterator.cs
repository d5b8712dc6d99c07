namespace PrilaDex.App.Interfaces.Lists
{
    /// <summary>
    /// Steps through the row handles of the rows a grid shows, in their visible order.
    /// </summary>
    public interface IVisibleRowsIterator
    {
        int FirstVisibleRowHandle();

        int PreviousVisibleRowHandle(int rowHandle);

        int NextVisibleRowHandle(int rowHandle);

        int LastVisibleRowHandle();
    }
}
