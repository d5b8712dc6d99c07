namespace PrilaDex.App.Interfaces.DynamicDataAccess
{
    /// <summary>
    /// An element that carries an identifier unique among the elements of its kind.
    /// </summary>
    public interface IUniqueElement
    {
        string UniqueId { get; set; }
    }
}
