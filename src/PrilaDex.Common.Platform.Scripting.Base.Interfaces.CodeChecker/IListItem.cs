namespace PrilaDex.Common.Platform.Scripting.Base.Interfaces.CodeChecker
{
    /// <summary>
    /// An error that checking a script found: the line of the script source and the text.
    /// </summary>
    public interface IListItem
    {
        int Line { get; }

        string ErrorText { get; }
    }
}
