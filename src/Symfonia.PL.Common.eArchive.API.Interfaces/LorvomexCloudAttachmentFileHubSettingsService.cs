using System;
using System.Threading.Tasks;

namespace Symfonia.PL.Common.eArchive.API.Interfaces
{
    /// <summary>
    /// Stand-in for the file hub's settings of the files it accepts (the vendor's cloud, which is not
    /// configured here): each request says so.
    /// </summary>
    public class LorvomexCloudAttachmentFileHubSettingsService : ILorvomexCloudAttachmentFileHubSettingsService
    {
        public Task<bool> IsSupportedAttachmentFileAsync(string fileName, int documentId) =>
            Task.FromException<bool>(new InvalidOperationException("FileHub nie jest tu skonfigurowany: nie wiadomo, czy przyjmie plik '" + fileName + "'."));
    }
}
