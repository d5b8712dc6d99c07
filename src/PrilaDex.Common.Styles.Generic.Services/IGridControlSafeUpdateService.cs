namespace PrilaDex.Common.Styles.Generic.Services
{
    /// <summary>
    /// The view's service that holds back a grid's refreshes while its rows are changed from the
    /// view model, and refreshes it once at the end.
    /// </summary>
    public interface IGridControlSafeUpdateService
    {
        void BeginUpdate();

        void EndUpdate();
    }
}
