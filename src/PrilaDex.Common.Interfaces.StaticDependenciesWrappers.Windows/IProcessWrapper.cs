namespace PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Windows
{
    /// <summary>
    /// System.Diagnostics.Process behind an interface (so that it can be replaced).
    /// </summary>
    public interface IProcessWrapper
    {
        /// <summary>Opens the file or program of the path.</summary>
        void Start(string fileName);
    }
}
