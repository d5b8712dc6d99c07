namespace PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Windows
{
    /// <summary>
    /// System.IO.Path behind an interface (so that it can be replaced).
    /// </summary>
    public interface IPathWrapper
    {
        string GetTempPath();

        string Combine(params string[] paths);
    }
}
