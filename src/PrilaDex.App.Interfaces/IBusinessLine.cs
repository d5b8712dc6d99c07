namespace PrilaDex.App.Interfaces
{
    /// <summary>The business line of the running product, as registered in the service locator.</summary>
    public interface IBusinessLine
    {
        /// <summary>The line's name (e.g. "Symfonia ERP").</summary>
        string Line { get; }
    }
}
