namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// The product line of the running program.
    /// </summary>
    public interface IProductLineInfo
    {
        ProductLineType ProductLine { get; }
    }
}
