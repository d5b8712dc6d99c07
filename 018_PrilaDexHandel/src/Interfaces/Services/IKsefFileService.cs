/*
 * Declares KSeF file path lookups: existing file paths and a save path.
 */
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services
{
    public interface IKsefFileService
    {
        IEnumerable<string> GetFilesPath();
        string GetSavePath();
    }
}
