/*
 * Passes whole-file writes and deletes straight on to System.IO.File behind IFileWrapper; each
 * call behaves and throws as the File method does.
 */
using System.IO;
using PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Windows;

namespace PrilaDex.Common.Tools.StaticDependenciesWrappers.Windows
{
    /// <summary>
    /// Passes the calls on to System.IO.File.
    /// </summary>
    public class FileWrapper : IFileWrapper
    {
        public void WriteAllText(string path, string contents) => File.WriteAllText(path, contents);

        public void WriteAllBytes(string path, byte[] bytes) => File.WriteAllBytes(path, bytes);

        /// <summary>
        /// File.Delete does not fail on a missing file, but does fail on a missing directory.
        /// </summary>
        public void Delete(string path) => File.Delete(path);
    }
}
