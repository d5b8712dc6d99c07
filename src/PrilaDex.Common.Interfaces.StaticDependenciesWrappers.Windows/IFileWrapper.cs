namespace PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Windows
{
    /// <summary>
    /// System.IO.File behind an interface (so that it can be replaced).
    /// </summary>
    public interface IFileWrapper
    {
        void WriteAllText(string path, string contents);

        void WriteAllBytes(string path, byte[] bytes);

        void Delete(string path);
    }
}
