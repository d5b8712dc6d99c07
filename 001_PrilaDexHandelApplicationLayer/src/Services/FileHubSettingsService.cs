/*
 * Reads and writes the single file-sharing settings row in the trade database and turns it into
 * sending settings for one document. GetFileHubSettings loads the first row and converts it with
 * MapSettings, while SaveFileHubSettings overwrites that row and creates it from GetDefaultData
 * when the table is empty. GetFileHubSettingsForDocument combines the settings with the company
 * short name, an HTML notification text, a link expiry date and the recipient emails built by
 * UnionValidEmailsForContractorAndDocumentAttachments. A missing settings row or any exception
 * there is written to the sending history as a warning and yields null.
 */
using PrilaDex.Common.Business.Interfaces.Attachments;
using PrilaDex.Common.Business.Interfaces.ContactPerson;
using PrilaDex.Common.Business.Interfaces.ContactPersons.Enums;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.BusinessLayer.DTO;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Dal.Entities.Handel;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Services;
using Symfonia.PL.Common.eArchive.API.Interfaces;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.DTO.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Company.Interfaces.Services;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
	public class FileHubSettingsService : IFileHubSettingsService
	{
		private readonly ITradeDbContextFactory _tradeDbContextFactory;
		private readonly ICompanyDataService _companyDataService;
		private readonly IKsefSendingHistoryService _ksefSendingHistoryService;
		private readonly ISaleDocumentRepository _saleDocumentRepository;
		private readonly IContactPersonEmailService _contactPersonEmailService;
		/// <summary>
		/// Both lazy dependencies are resolved only on first use of Value, which happens during
		/// email validation and attachment lookup.
		/// </summary>
		private readonly Lazy<ILorvomexCloudFileHubUserInputHelperService> _fileHubHelperService;
		private readonly Lazy<IAttachmentsRepository> _attachmentsRepository;

		/// <summary>
		/// Owner name passed to the attachment lookup in
		/// UnionValidEmailsForContractorAndDocumentAttachments; it must be set before that call to
		/// query another owner type.
		/// </summary>
		private string _attachmentsOwnerTableName = "SaleDocument";

		public string AttachmentsOwnerTableName
		{
			get { return _attachmentsOwnerTableName; }
			set { _attachmentsOwnerTableName = value; }
		}

		public FileHubSettingsService(ITradeDbContextFactory tradeDbContextFactory,
			ICompanyDataService companyDataService,
			IKsefSendingHistoryService ksefSendingHistoryService,
			ISaleDocumentRepository saleDocumentRepository,
			IContactPersonEmailService contactPersonEmailService,
			Lazy<ILorvomexCloudFileHubUserInputHelperService> fileHubHelperService,
			Lazy<IAttachmentsRepository> attachmentsRepository)
		{
			_tradeDbContextFactory = tradeDbContextFactory;
			_companyDataService = companyDataService;
			_ksefSendingHistoryService = ksefSendingHistoryService;
			_saleDocumentRepository = saleDocumentRepository;
			_contactPersonEmailService = contactPersonEmailService;
			_fileHubHelperService = fileHubHelperService;
			_attachmentsRepository = attachmentsRepository;
		}

		/// <summary>
		/// Row inserted by SaveFileHubSettings when none exists; its 60 expiry days match the
		/// fallback in GetExpirationLinkDate.
		/// </summary>
		public FileHubSetting GetDefaultData()
		{
			return new FileHubSetting
			{
				NotificationText = FileHubSettingsMessages.GetFileHubDefaultNotificationText(),
				PinProtection = false,
				UseAlsoMainEmailAddress = false,
				IsAttachmentsDefaultPrivate = true,
				AttachmentSendType = (int)FileHubAttachmentsSendTypeEnum.Both,
				DocumentSendPdf = false,
				DocumentSendXml = false,
				SaveUrlLink = false,
				LinkExpirationDays = 60
			};
		}

		public FileHubSettingDTO GetFileHubSettings()
		{
			FileHubSetting fileHubSetting = new FileHubSetting();
			using (var dbTrade = _tradeDbContextFactory.Create())
			{
				// The table is treated as holding one row; when it is empty this is null and
				// MapSettings returns null.
				fileHubSetting = dbTrade.FileHubSettings.FirstOrDefault();
			}
			return MapSettings(fileHubSetting);
		}

		public FileHubSettingDTO MapSettings(FileHubSetting fileHubSetting)
		{
			if (fileHubSetting == null)
				return null;

			// A non-positive LinkExpirationDays is stored in the DTO as null, e.g. 0 gives null
			// and 30 stays 30.
			return new FileHubSettingDTO
			{
				Id = fileHubSetting.Id,
				DocumentSendPdf = fileHubSetting.DocumentSendPdf,
				DocumentSendXml = fileHubSetting.DocumentSendXml,
				SaveUrlLink = fileHubSetting.SaveUrlLink,
				AttachmentSendType = (FileHubAttachmentsSendTypeEnum)fileHubSetting.AttachmentSendType,
				NotificationText = fileHubSetting.NotificationText,
				PinProtection = fileHubSetting.PinProtection,
				UseAlsoMainEmailAddress = fileHubSetting.UseAlsoMainEmailAddress,
				IsAttachmentsDefaultPrivate = fileHubSetting.IsAttachmentsDefaultPrivate,
				LinkExpirationDays = fileHubSetting.LinkExpirationDays > 0 ? fileHubSetting.LinkExpirationDays : null
			};
		}

		public void SaveFileHubSettings(FileHubSettingDTO fileHubSetting)
		{
			using (var dbTrade = _tradeDbContextFactory.Create())
			{
				// With no row yet, a default row is added and then overwritten by the DTO values,
				// so a first save creates the row.
				var settings = dbTrade.FileHubSettings.FirstOrDefault() ?? dbTrade.FileHubSettings.Add(GetDefaultData());
				if (fileHubSetting != null && settings != null)
				{
					settings.Id = fileHubSetting.Id;
					settings.DocumentSendPdf = fileHubSetting.DocumentSendPdf;
					settings.DocumentSendXml = fileHubSetting.DocumentSendXml;
					settings.SaveUrlLink = fileHubSetting.SaveUrlLink;
					settings.AttachmentSendType = (int)fileHubSetting.AttachmentSendType;
					settings.NotificationText = fileHubSetting.NotificationText;
					settings.PinProtection = fileHubSetting.PinProtection;
					settings.UseAlsoMainEmailAddress = fileHubSetting.UseAlsoMainEmailAddress;
					settings.IsAttachmentsDefaultPrivate = fileHubSetting.IsAttachmentsDefaultPrivate;
					// Same rule as in MapSettings: zero or negative days are stored as null.
					settings.LinkExpirationDays = fileHubSetting.LinkExpirationDays > 0 ? fileHubSetting.LinkExpirationDays : null;
				}
				// Runs even when the DTO is null, so such a call still persists the default row if
				// the table was empty.
				dbTrade.SaveChanges();
			}
		}
		public string GetHtmlEmailMessageNotificationText(string notificationText, string companyShortName, string documentCode)
		{
			// Replacements run in order: line breaks become <br>, the document number tag becomes
			// the bold code, the company tag becomes the short name; a null text returns null, and
			// a null short name removes the company tag.
			return notificationText?.Replace(Environment.NewLine, "<br>")?.Replace(FileHubSettingsMessages.FileHubNotificationDocumentNumberTag, $"<b>{documentCode}</b>")?
				.Replace(FileHubSettingsMessages.FileHubNotificationCompanyTag, companyShortName);
		}

		public DateTime? GetExpirationLinkDate(int? linkExpirationDays)
		{
			// Null, zero or negative days fall back to 60 days from now in local time, e.g. 14
			// gives now plus 14 days.
			return linkExpirationDays > 0 ? DateTime.Now.AddDays((int)linkExpirationDays) : DateTime.Now.AddDays(60);
		}

		public List<string> GetEmailsFromSentAttachments(string ownerName, int ownerId)
		{
			return _attachmentsRepository.Value.GetAttachmentsByOwner(ownerName, ownerId)
					.Where(x => !string.IsNullOrWhiteSpace(x.EmailRecipients))
					.SelectMany(x => x.EmailRecipients.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(email => email))
					.Where(email => !string.IsNullOrEmpty(email))
					.Distinct()
					.ToList();
		}

		public List<string> UnionValidEmailsForContractorAndDocumentAttachments(int? contractorId, int documentId, bool useAlsoMainEmailAddress)
		{
			var validEmailAdresses = new List<string>();

			// Without a contractor the contact-person part is an empty list, so only attachment
			// emails remain.
			List<string> contractorContactPersonEmails = contractorId.HasValue ?
					_contactPersonEmailService.GetEmailListFromContractorId(contractorId.Value, ContactPersonDocumentTypes.Customer, useAlsoMainEmailAddress) : new();

			List<string> emailsFromExistingAttachments = GetEmailsFromSentAttachments(AttachmentsOwnerTableName, documentId);

			// Union drops exact, case-sensitive duplicates before trimming, so two entries
			// differing only in surrounding spaces both stay.
			var contractorAndDocumentSentAttachmentEmails = contractorContactPersonEmails.Union(emailsFromExistingAttachments).ToList();

			if (contractorAndDocumentSentAttachmentEmails?.Count > 0)
			{
				contractorAndDocumentSentAttachmentEmails = contractorAndDocumentSentAttachmentEmails.Select(e => e?.Trim()).ToList();
				// Only addresses accepted by the helper's validation are kept, in their union
				// order.
				foreach (var email in contractorAndDocumentSentAttachmentEmails.Where(x => _fileHubHelperService.Value.IsEmailAddressValid(x)))
				{
					validEmailAdresses.Add(email);
				}
			}
			return validEmailAdresses;
		}

		/// <summary>
		/// Returns null both when no settings row exists and when any step throws, after writing a
		/// warning for the document.
		/// </summary>
		public FileHubSendingSettingsDTO GetFileHubSettingsForDocument(int documentId, string documentCode)
		{
			try
			{
				var fileHubSettings = GetFileHubSettings();

				if (fileHubSettings == null)
				{
					_ksefSendingHistoryService.InsertIntoSendingHistory(DateTime.Now, documentId, KSeFSendingHistoryType.Document, KSeFSendingHistoryKind.Warning, PrilaDex.Common.Metadata.API.DTO.MessageSeverity.Warning,
					"Brak ustawień udostępniania.");
					return null;
				}
				var companyShortName = _companyDataService.GetCompanyData()?.ShortName;
				// The contractor may be null, in which case no contact-person emails are
				// collected.
				var contractorId = _saleDocumentRepository.GetContractorForDocument(documentId);

				var contractorAndDocumentSentAttachmentEmails = UnionValidEmailsForContractorAndDocumentAttachments(contractorId, documentId, fileHubSettings.UseAlsoMainEmailAddress);

				return new FileHubSendingSettingsDTO
				{
					DocumentId = documentId,
					IncludePdf = fileHubSettings.DocumentSendPdf,
					IncludeXml = fileHubSettings.DocumentSendXml,
					SaveUrlLink = fileHubSettings.SaveUrlLink,
					AttachmentSendType = fileHubSettings.AttachmentSendType,
					EmailMessage = GetHtmlEmailMessageNotificationText(fileHubSettings.NotificationText, companyShortName, documentCode),
					IsPinProtection = fileHubSettings.PinProtection,
					UseAlsoMainEmailAddress = fileHubSettings.UseAlsoMainEmailAddress,
					IsAttachmentsDefaultPrivate = fileHubSettings.IsAttachmentsDefaultPrivate,
					EmailAdresses = contractorAndDocumentSentAttachmentEmails,
					ExpirationLinkDate = GetExpirationLinkDate(fileHubSettings.LinkExpirationDays)
				};
			}
			catch (Exception ex)
			{
				var msg = $"Błąd pobierania ustawień udostępniania dla dokumentu: {ex.Message}";
				// Exceptions from the repositories, the company data or email validation all land
				// here; only the exception message is recorded.
				_ksefSendingHistoryService.InsertIntoSendingHistory(DateTime.Now, documentId, KSeFSendingHistoryType.Document, KSeFSendingHistoryKind.Warning, PrilaDex.Common.Metadata.API.DTO.MessageSeverity.Warning,
					msg);
				return null;
			}			
		}
	}
}
