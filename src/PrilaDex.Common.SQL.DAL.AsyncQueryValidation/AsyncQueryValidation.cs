namespace PrilaDex.Common.SQL.DAL.AsyncQueryValidation
{
    /// <summary>
    /// The validation of queries run asynchronously. The first commit names it only in a using alias
    /// and uses no member of it.
    /// </summary>
    public class AsyncQueryValidation
    {
    }
}
