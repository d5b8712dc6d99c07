using System;
using System.Threading.Tasks;

namespace Symfonia.PL.Common.eArchive.API.Interfaces
{
    /// <summary>
    /// Stand-in for the vendor's online document archive (the SoD cloud), which is not configured here:
    /// asking for a document's address says so.
    /// </summary>
    public class SodCloudService : ISodCloudService
    {
        public Task<string> GetDocumentUrlByGuidAsync(Guid documentGuid) =>
            Task.FromException<string>(new InvalidOperationException(
                "Archiwum dokumentów online nie jest tu skonfigurowane: adresu dokumentu " + documentGuid + " nie pobrano."));
    }
}
