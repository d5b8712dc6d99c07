/*
 * Tracks KSeF XML import sessions so that a customization can run for each imported document with
 * that document's original KSeF data. StartImport registers a session holding the invoice batch
 * and returns its Guid. CustomizeDocument finds the document by session and internal id and runs
 * the KSeFXmlImport customization. FinishImport drops the session. These three methods touch the
 * session list only under a lock on the list, and logging off clears every session.
 */
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Common.Metadata.API.Services;
using Symfonia.PL.Common.eArchive.API.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Services.KSeF
{
	public class KSeFImportCustomizationService : IKSeFImportCustomizationService
	{
		private readonly Lazy<IKsefAdditionalSettingsRepository> _additionalSettingsRepository;
		private readonly Lazy<ICustomizationExecutionService> _customizationExecutionService;
		private readonly Lazy<IKsefDocumentAuditRepository> _ksefDocumentAudit;
        /// <summary>
        /// A session stays here from StartImport until FinishImport or until the user logs off.
        /// </summary>
        private readonly List<ImportSession> _importSessions;

        public KSeFImportCustomizationService(
			Lazy<IKsefAdditionalSettingsRepository> additionalSettingsRepository,
			Lazy<ICustomizationExecutionService> customizationExecutionService,
			Lazy<IKsefDocumentAuditRepository> ksefDocumentAudit,
			ILoginService loginService)
		{
			_additionalSettingsRepository = additionalSettingsRepository;
			_customizationExecutionService = customizationExecutionService;
			_ksefDocumentAudit = ksefDocumentAudit;
            _importSessions = new List<ImportSession>();

			loginService.UserLoggedOff += (s, e) =>
			{
				_importSessions.Clear();
			};
		}

		public Guid StartImport(object context)
		{
			// A session is created only when the context is a KsefInvoices batch and the
			// KSeFImportProcessing setting selector is non-zero. Otherwise Guid.Empty is returned.
			if (context is KsefInvoices ksefInvoices && _additionalSettingsRepository.Value.GetBySettingType(Handel.BusinessLayer.Enums.KsefAdditionalSettingsEnum.KSeFImportProcessing).SettingSelector != 0)
			{
				var importSession = new ImportSession(ksefInvoices);
				lock (_importSessions)
				{
					_importSessions.Add(importSession);
				}
				return importSession.Session;
			}
			return Guid.Empty;
		}

		public void CustomizeDocument(Guid importSession, Guid importDocumentInternalId, int docId)
		{
			try
			{
				lock (_importSessions)
				{
					var isess = _importSessions
						.FirstOrDefault(x => x.Session == importSession);
					if (isess == null)
					{
						throw new InvalidOperationException("Kastomizacja: brak sesji importu");
					}
					var dsess = isess.GetInvoice(importDocumentInternalId);
					if (dsess == null)
					{
						throw new InvalidOperationException("Kastomizacja: nieprawidłowy identyfikator dokumentu importu");
					}
					// The audit entry is written before the customization runs, so the attempt is
					// recorded even if the customization throws.
					_ksefDocumentAudit.Value.Insert(docId, "Uruchomiono kastomizacje importu XML KSeF");
					// The customization's result is cast to bool, and false aborts the import with
					// an exception.
					if (!(bool)_customizationExecutionService.Value.Execute(
						CustomizationType.KSeFXmlImport,
						dsess.invoiceV3,
						dsess.eArchiveId,
						dsess.KsefNumber,
						dsess.KSeFStatus,
						dsess.KSeFDate,
						docId))
					{
						throw new InvalidOperationException("Kastomizacja zgłosiła przerwanie importu XML KSeF");
					}
				}
			}
			catch (Exception ex)
			{
				// Every failure is written to the document's audit trail and then rethrown
				// unchanged, including a missing session or document id.
				_ksefDocumentAudit.Value.Insert(docId, ex.Message);
				throw;
			}
		}

		public void FinishImport(Guid importSession)
		{
			lock (_importSessions)
			{
				var isess = _importSessions
					.FirstOrDefault(x => x.Session == importSession);
				// Unknown session ids, Guid.Empty among them, are ignored.
				if (isess != null)
				{
					_importSessions.Remove(isess);
				}
			}
		}

		internal class ImportSession
		{
			internal Guid Session { get; }
			
			private KsefInvoices KsefInvoices { get; }
			
			internal ImportSession(KsefInvoices ksefInvoices)
			{
				Session = Guid.NewGuid();
				KsefInvoices = ksefInvoices;
			}

			internal KsefInvoice GetInvoice(Guid documentInternalId)
			{
				// Returns null when no invoice in the batch has the given internal id.
				return KsefInvoices.ksefInvoices.FirstOrDefault(x => x.InternalId == documentInternalId);
			}
		}
	}
}
