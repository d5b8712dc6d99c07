using Symfonia.PL.Common.eArchive.DTO;
using PrilaDex.Handel.BusinessLayer.DTO;
using PrilaDex.Handel.BusinessLayer.Entities;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services
{
    /// <summary>
    /// Service for FileHub settings, notification e-mails and link expiry.
    /// </summary>
    public interface IFileHubSettingsService
    {
        /// <summary>
        /// Table name used as the owner of attachments. It can be set, so callers may change it.
        /// </summary>
        string AttachmentsOwnerTableName { get; set; }
        FileHubSettingDTO GetFileHubSettings();

        /// <summary>
        /// Metoda zapisująca ustawienia dla modułu FileHub 
        /// </summary>
        /// <param name="fileHubSetting">obekt ustawień do zapisu</param>
        void SaveFileHubSettings(FileHubSettingDTO fileHubSetting);

        /// <summary>
        /// Metoda zwraca obiekt ustawień modułu File Hub załadowany wartościami domyślnymi
        /// </summary>
        /// <returns>wypełniony obiekt ustaweiń</returns>
        FileHubSetting GetDefaultData();

        /// <summary>
        /// Maps the settings entity onto its DTO.
        /// </summary>
        FileHubSettingDTO MapSettings(FileHubSetting fileHubSetting);
                
        /// <summary>
        /// Builds the HTML text of the notification e-mail from the notification text, the company
        /// short name and the document code.
        /// </summary>
        string GetHtmlEmailMessageNotificationText(string notificationText, string companyShortName, string documentCode);
        /// <summary>
        /// Gets the addresses that attachments of the given owner were already sent to.
        /// </summary>
        List<string> GetEmailsFromSentAttachments(string ownerName, int ownerId);
        /// <summary>
        /// Returns a date when the number of days is given, otherwise it may return null.
        /// </summary>
        DateTime? GetExpirationLinkDate(int? linkExpirationDays);
        /// <summary>
        /// Gets the sending settings for the document with the given id and code.
        /// </summary>
        FileHubSendingSettingsDTO GetFileHubSettingsForDocument(int documentId, string documentCode);

        /// <summary>
        /// Metoda łączy adresy mailowe kontrahenta (na które mają być wysyłane załączniki) oraz reguły adresów mailowych dla załączników na dokumencie
        /// </summary>
        /// <param name="contractorId">Id kontrahenta do którego ma zostać wysłany dokument</param>
        /// <param name="documentId">Id dokumentu</param>
        /// <param name="useAlsoMainEmailAddress">Wskazuje czy dołączyć do listy odbiorów także osnowowy adres e-mail kontrahenta, niezależnie od reguł</param>
        /// <returns>Połączoną kolekcję (bez powtórzeń) z zarówno z adresów osnowowych jak i z reguł adresów dla załączników na dokumencie</returns>
        List<string> UnionValidEmailsForContractorAndDocumentAttachments(int? contractorId, int documentId, bool useAlsoMainEmailAddress);
    }
}
