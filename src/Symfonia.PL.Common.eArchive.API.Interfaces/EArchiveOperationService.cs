using System;
using System.Threading.Tasks;

namespace Symfonia.PL.Common.eArchive.API.Interfaces
{
    /// <summary>
    /// Stand-in for the vendor's e-archive service (KSeF, the file hub, the SoD cloud), which is not
    /// configured here: each operation says so.
    /// </summary>
    public class EArchiveOperationService : IeArchiveOperationService
    {
        public Task<TResult[]> ExecuteOperationAsync<TResult, TArgs>(string operationName, TArgs args) =>
            Task.FromException<TResult[]>(new InvalidOperationException(
                "Usługa e-Archiwum (KSeF, FileHub) nie jest tu skonfigurowana: operacji '" + operationName + "' nie wykonano."));
    }
}
