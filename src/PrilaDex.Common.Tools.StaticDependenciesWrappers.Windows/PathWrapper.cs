using System.IO;
using PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Windows;

namespace PrilaDex.Common.Tools.StaticDependenciesWrappers.Windows
{
    /// <summary>
    /// Passes the calls on to System.IO.Path.
    /// </summary>
    public class PathWrapper : IPathWrapper
    {
        public string GetTempPath() => Path.GetTempPath();

        public string Combine(params string[] paths) => Path.Combine(paths);
    }
}
