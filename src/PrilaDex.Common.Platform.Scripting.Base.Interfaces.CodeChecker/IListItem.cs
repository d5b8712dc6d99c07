namespace PrilaDex.Common.Platform.Scripting.Base.Interfaces.CodeChecker
{
    public interface IListItem
    {
    }
}
