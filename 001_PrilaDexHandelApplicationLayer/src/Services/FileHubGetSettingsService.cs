/*
 * Hands file hub requests straight to the injected eArchive settings service without adding logic
 * of its own: the sending settings for a document given by id and code, and a link expiry date
 * computed from a number of days.
 */
using PrilaDex.Handel.Interfaces.Services;
using Symfonia.PL.Common.eArchive.API.Interfaces;
using Symfonia.PL.Common.eArchive.DTO;
using System;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class FileHubGetSettingsService : IFileHubGetSettingsService
    {
        private readonly IFileHubSettingsService _fileHubSettingsService;

        public FileHubGetSettingsService(IFileHubSettingsService fileHubSettingsService)
        {
            _fileHubSettingsService = fileHubSettingsService;
        }
        
        public FileHubSendingSettingsDTO GetFileHubSettingsForDocument(int documentId, string documentCode)
        {
            return _fileHubSettingsService.GetFileHubSettingsForDocument(documentId, documentCode);
        }

        /// <summary>
        /// A null day count is passed on unchanged, so how null is handled is up to the inner
        /// service.
        /// </summary>
        public DateTime? GetExpirationLinkDate(int? linkExpirationDays)
        {
            return _fileHubSettingsService.GetExpirationLinkDate(linkExpirationDays);
        }
    }
}
