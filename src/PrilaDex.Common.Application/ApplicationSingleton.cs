namespace PrilaDex.Common.Application
{
    /// <summary>
    /// The application-wide instance. The first commit names it only in a using alias and uses no
    /// member of it.
    /// </summary>
    public class ApplicationSingleton
    {
    }
}
