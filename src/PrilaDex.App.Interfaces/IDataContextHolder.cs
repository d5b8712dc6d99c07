namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// A view that holds its view model as its data context (a WPF element's DataContext).
    /// </summary>
    public interface IDataContextHolder
    {
        object DataContext { get; set; }
    }
}
