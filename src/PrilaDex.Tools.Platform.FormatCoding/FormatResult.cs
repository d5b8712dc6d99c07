namespace PrilaDex.Tools.Platform.FormatCoding
{
    /// <summary>
    /// The result of a format coding. The first commit names it only in a using alias and uses no
    /// member of it.
    /// </summary>
    public class FormatResult
    {
    }
}
