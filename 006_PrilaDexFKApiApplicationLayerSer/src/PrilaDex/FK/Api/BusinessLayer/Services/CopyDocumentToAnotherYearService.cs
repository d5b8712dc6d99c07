/*
 * Copies one accounting document, with its accounting records, VAT register rows and VAT register
 * service and exchange-rate rows, into the previous, current or next financial year.
 * CopyDocumentToAnotherYear checks a permission, opens a transaction, reads the source document
 * and its child rows, and lets a validation service veto the copy. It then changes the read DTOs
 * in place so they describe the target year and writes them back as new rows. The document is
 * created first because its new id must be stamped on every child row before those rows are saved.
 * Telemetry is recorded only after a successful commit.
 */
using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.Interfaces.Services;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Models;
using System.Transactions;
using PrilaDex.App.Interfaces.Transactions;
using PrilaDex.FK.Api.Interfaces.Models.Keys;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Interfaces;
using PrilaDex.FK.Api.DAL.Sage50.Wrappers;
using Microsoft.Practices.Prism.Logging;

namespace PrilaDex.FK.Api.BusinessLayer.Services
{
	/// <summary>
	/// Holds only injected collaborators and constants; each call works on DTOs it reads itself, so
	/// calls share no data.
	/// </summary>
	public class CopyDocumentToAnotherYearService : ICopyDocumentToAnotherYearService
	{
		private readonly IPermissionsManager _permissionsManager;
		private readonly IDocumentRepository _documentRepository;
		private readonly IDocumentDefinitionRepository _documentDefinitionRepository;
		private readonly IDocumentFeatureRepository _documentFeatureRepository;
		private readonly IAccountingRecordsRepository _accountingRecordsRepository;
		private readonly IVatRegisterRepository _vatRegisterRepository;
		private readonly IDbTransactionFactory _transactionFactory;
		private readonly ICopyDocumentToAnotherYearValidationService _copyDocumentToAnotherYearValidationService;
		private readonly IPeriodRepository _periodRepository;
		private readonly IVatRegisterServiceAndExchangeRateRepository _vatRegisterServiceAndExchangeRateRepository;
		private readonly IOneTimeContractorDataService _oneTimedocumentContractorDataService;
		private readonly ITelemetryLimitedService _telemetryService;
		private readonly ILoggerFacade _loggerFacade;

		/// <summary>
		/// Registration-number kind passed to the repository when looking up the highest number in
		/// use.
		/// </summary>
		private const int _registrationNumberKind = 1;
		private const int _cardinalError = 524288; //bedące kardynalnymi
		/// <summary>
		/// Contractor ids at or above this value are handled as one-time contractors, whose data is
		/// looked up or created again for the copied document.
		/// </summary>
		private const int _minOneTimeContractorId = 1000000;

		public CopyDocumentToAnotherYearService(
			IPermissionsManager permissionsManager,
			IDocumentRepository documentRepository, 
			IDocumentDefinitionRepository documentDefinitionRepository,
			IDocumentFeatureRepository documentFeatureRepository,
			IAccountingRecordsRepository accountingRecordsRepository,
			IVatRegisterRepository vatRegisterRepository,
			IDbTransactionFactory transactionFactory,
			ICopyDocumentToAnotherYearValidationService copyDocumentToAnotherYearValidationService,
			IPeriodRepository periodRepository,
			IVatRegisterServiceAndExchangeRateRepository vatRegisterServiceAndExchangeRateRepository,
			IOneTimeContractorDataService oneTimedocumentContractorDataService,
			ITelemetryLimitedService telemetryService,
			ILoggerFacade loggerFacade)
		{
			_permissionsManager = permissionsManager;
			_documentRepository = documentRepository;
			_documentDefinitionRepository = documentDefinitionRepository;
			_documentFeatureRepository = documentFeatureRepository;
			_accountingRecordsRepository = accountingRecordsRepository;
			_vatRegisterRepository = vatRegisterRepository;
			_transactionFactory = transactionFactory;
			_copyDocumentToAnotherYearValidationService = copyDocumentToAnotherYearValidationService;
			_periodRepository = periodRepository;
			_vatRegisterServiceAndExchangeRateRepository = vatRegisterServiceAndExchangeRateRepository;
			_oneTimedocumentContractorDataService = oneTimedocumentContractorDataService;
			_telemetryService = telemetryService;
			_loggerFacade = loggerFacade;
		}

		/// <summary>
		/// On success the list holds a confirmation first, then any validation messages. On
		/// validation failure it holds an error first. Without the permission it holds a single
		/// error. The yearIterator argument is cast to YearIterator without a range check.
		/// </summary>
		public List<DataFieldMessage> CopyDocumentToAnotherYear(int documentId, short yearId, short yearIterator)
		{
			List<DataFieldMessage> messages = new List<DataFieldMessage>();
			string source = string.Empty;
			string year = string.Empty;
			bool success = false;

			if (_permissionsManager.SafeVerifyAccess(new string[] { "{'LorvomexERP':'DOK_WPR'}" }))
			{
				// Reads, validation and every insert share this scope; Commit is called only on
				// the success path.
				using (ITransactionScope transaction = _transactionFactory.BeginTransaction())
				{
					DocumentDTO documentToCopy = _documentRepository.ReadDocumentByIdAndYearId(yearId, documentId);

					YearIterator yearIter = (YearIterator)yearIterator;
					year = yearIter == YearIterator.MoveToNextYear ? "następnego" : (yearIter == YearIterator.MoveToPreviousYear ? "poprzedniego" : "bieżącego");
                    // Describes the original source, taken before SetNewDocumentParameters changes
                    // Source; SaveTelemetry later compares this text.
                    source = GetSourceDescription((DocumentSource)documentToCopy.Source);

                    // The validation service supplies the message list through the out parameter,
                    // replacing the empty list created above.
                    if (_copyDocumentToAnotherYearValidationService.DocumentValidation(documentToCopy, yearIter, out messages))
					{
						// Child rows must be read before the document DTO is changed, because
						// these reads take the same object, which still holds the source year and
						// id here.
						IList<AccountingRecordDTO> documentAccountingRecordsDTO = _accountingRecordsRepository.ReadDocumentAccountingRecords(documentToCopy);
						IList<VatRegisterDTO> documentVatRegisterDTO = _vatRegisterRepository.ReadVatRegisters(documentToCopy);
						IList<VatRegisterServiceAndExchangeRateDTO> vatRegisterServicesAndExchangeRatesDTO = _vatRegisterServiceAndExchangeRateRepository.ReadVatRegisterServicesAndExchangeRates(documentToCopy);

						// From here on documentToCopy describes the new document: target YearId,
						// possibly new Source, and reset fields.
						SetNewDocumentParameters(documentToCopy, yearIter);
						// Uses the already shifted YearId and Source, so the number comes from the
						// target year, or is 0 for definitions.
						int maxRegistrationNumber = GetMaxRegistrationNumber(documentToCopy.Source, documentToCopy.YearId, documentToCopy.Shortcut, documentToCopy.Period);
						SetMaxRegistrationNumber(documentToCopy, maxRegistrationNumber);
						// The returned id must be set on the DTO before any child row is prepared,
						// because each Set...Parameters method copies documentToCopy.Id.
						int copiedDocumentId = _documentRepository.CreateDocument(documentToCopy);

						SetNewDocumentId(documentToCopy, copiedDocumentId);
						SetNewDocumentAccountingRecordsParameters(documentToCopy, documentAccountingRecordsDTO);
						SaveDocumentAccountingRecords(documentAccountingRecordsDTO);
						// VAT rows take ContractorId and ContractorDataId from the document, which
						// may have been replaced by the one-time contractor handling.
						SetNewDocumentVatRegisterParameters(documentToCopy, documentVatRegisterDTO);
						SaveDocumentVatRegister(documentVatRegisterDTO);
						SetVatRegisterServicesAndExchangeRatesParameters(documentToCopy, vatRegisterServicesAndExchangeRatesDTO);
						SaveVatRegisterServicesAndExchangeRates(vatRegisterServicesAndExchangeRatesDTO);
						// Read inside the transaction so the number belongs to the row just
						// created.
						string newDocumentFullEvidenceNumber = _documentRepository.ReadFullEvidenceNumber(documentToCopy.YearId, documentToCopy.Id);
						FinancialYear financialYear = _periodRepository.ReadFinancialYear(documentToCopy.YearId);

						// The flag lets telemetry run after the transaction scope is closed.
						success = true;
						transaction.Commit();

						// Uses the changed Source, so a document copied from the journal reports
						// the buffer as its destination.
						string sourceDestination = (documentToCopy.Source == (byte)DocumentSource.Definitions ? "wzorców" : "bufora");
						messages.Insert(0, new DataFieldMessage($"1. Dokument został zapisany do {sourceDestination} roku {financialYear.Name} z numerem ewidencyjnym {newDocumentFullEvidenceNumber}. Zweryfikuj jego poprawność.", "", MessageSeverity.Message));
					}
					else
					{
						messages.Insert(0, new DataFieldMessage($"1. Nie udało się skopiować dokumentu do {year} roku.", "", MessageSeverity.Error));
					}									
				}
			}
			else
			{
				messages.Add(new DataFieldMessage($"Nie masz nadanych praw zezwalających na wprowadzanie do bufora. W celu zmiany praw zwróć się do administratora systemu.", "", MessageSeverity.Error));
			}

			if (success)
			{
				// Runs outside the transaction, so a telemetry failure cannot affect the copied
				// data.
				SaveTelemetry(source, year);
			}

			return messages;
		}

		/// <summary>
		/// Sends one usage event; any exception is logged at low priority and swallowed, so
		/// telemetry does not change the result returned to the caller.
		/// </summary>
		private void SaveTelemetry(string source, string year)
		{
			try
			{
				// Copies from the buffer are tracked as type 10; journal, definitions and unknown
				// sources are tracked as type 1.
				var type = source == "bufora" ? 10 : 1;
				IDictionary<string, string> addictories = new Dictionary<string, string>
				{
					{ "Source", "Do " + source}
				};
				_telemetryService.TrackLimitedQuantityPageView($"Kopiowanie dokumentu z {source} do {year} roku", type, addictories, (IDictionary<string, double>)null);
			}
			catch (Exception ex)
			{
				_loggerFacade.Log(ex.ToString(), Category.Exception, Priority.Low);
			}
		}

		/// <summary>
		/// Maps the source to the Polish word used in messages and telemetry; unmapped values give
		/// an empty string.
		/// </summary>
		private string GetSourceDescription(DocumentSource source)
		{
			switch (source)
			{
				case DocumentSource.Journal:
					return "ksiąg";
				case DocumentSource.Buffer:
					return "bufora";
				case DocumentSource.Definitions:
					return "wzorców";
				default:
					return "";
			}
		}

		/// <summary>
		/// YearId must change first, because SetPeriodDate, the contractor handling and
		/// SetFlagField all read the target YearId.
		/// </summary>
		private void SetNewDocumentParameters(DocumentDTO documentToCopy, YearIterator yearIterator)
		{
			// The enum's underlying value is added as an offset to YearId, so this relies on the
			// YearIterator members being numbered as year steps.
			documentToCopy.YearId = (short)(documentToCopy.YearId + (int)yearIterator); //kopiujemy dokument do innego roku finansowego
			documentToCopy.Source = documentToCopy.Source == (byte)DocumentSource.Journal ? (byte)DocumentSource.Buffer : documentToCopy.Source; //ustawienie źródła dokumentu na bufor, przy kopiowaniu ksiąg. W przypadku gdy źródłem były wzorce źródło pozostaje bez zmian.
			// The copy gets a new unique id instead of sharing the source document's.
			documentToCopy.UniqueDocumentId = Guid.NewGuid();
			documentToCopy.PeriodDate = SetPeriodDate(documentToCopy.PeriodDate, documentToCopy.YearId, yearIterator);
			documentToCopy.Automatical = 0;
			documentToCopy.KsefNumber = null;
			documentToCopy.KsefDate = null;
			documentToCopy.KsefStatus = 0;
			documentToCopy.KsefCorrectionNumber = null;
			documentToCopy.PaymentTerm = null;
			documentToCopy.PayDate = null;
			// Definitions keep their error value; every other copy gets the constant
			// _cardinalError.
			documentToCopy.Errors = documentToCopy.Source == (byte)DocumentSource.Definitions ? documentToCopy.Errors : _cardinalError;
			documentToCopy.DocumentRepositoryStatus = 0;
			// Must run before SetNewDocumentVatRegisterParameters, which copies the contractor ids
			// onto the VAT rows.
			SetOneTimeContracorIdAndContractorDataId(documentToCopy);
			SetFlagField(documentToCopy);
		}

		private void SetOneTimeContracorIdAndContractorDataId(DocumentDTO documentToCopy)
		{
			//jeśli chodzi o kontrahenta jednorazowego to trzeba go wyszukać w bazie i przypisać mu nowe ID
			if (documentToCopy.ContractorId >= _minOneTimeContractorId)
			{
				int Id, dataId;
				// If matching data exists, the two out values are stored; otherwise new data is
				// created and its ids are stored the same way.
				if (_oneTimedocumentContractorDataService.CheckOneTimeContractorDataExists(documentToCopy, out Id, out dataId))
				{
					documentToCopy.ContractorDataId = Id;
					documentToCopy.ContractorId = dataId;
				}
				else
				{
					var dataIdResut = _oneTimedocumentContractorDataService.CreateOneTimeContractorData(documentToCopy, out dataId);
					documentToCopy.ContractorDataId = dataIdResut;
					documentToCopy.ContractorId = dataId;
				}
			}
		}

		/// <summary>
		/// financialYear is read for the target year, because the caller passes the already shifted
		/// YearId.
		/// </summary>
		private DateTime SetPeriodDate(DateTime? periodDate, short yearId, YearIterator yearIterator)
		{
			FinancialYear financialYear = _periodRepository.ReadFinancialYear(yearId);
			switch (yearIterator)
			{
				case YearIterator.MoveToPreviousYear:
					// Moving back puts the document on the last day of the target year.
					return financialYear.EndDate;
				case YearIterator.StayInCurrentYear:
					// Reading Value throws InvalidOperationException when the period date is null.
					return periodDate.Value;
				case YearIterator.MoveToNextYear:
					// For example, with ClosedPeriod 3 the date becomes the year's begin date plus
					// three months.
					return financialYear.BeginDate.AddMonths(financialYear.ClosedPeriod);
				default:
					return periodDate.Value;
			}
		}

		private void SetMaxRegistrationNumber(DocumentDTO documentToCopy, int maxNumber)
		{
			documentToCopy.Number = maxNumber;
		}

		private void SetNewDocumentId(DocumentDTO documentToCopy, int id)
		{
			documentToCopy.Id = id;
		}

		/// <summary>
		/// Clears the register-blocked bit unless the target year's document definition has the
		/// register-with-posting bit set.
		/// </summary>
		private void SetFlagField(DocumentDTO documentToCopy)
		{
			const int blockedFlag = 128;    // blokada rejestru

			if ((documentToCopy.Flag & blockedFlag) > 0)
			{
				DocumentDefinitionDTO dd = _documentDefinitionRepository.ReadDocumentDefinition(documentToCopy.YearId, documentToCopy.Shortcut, documentToCopy.Pattern);

				// When no definition is found in the target year, the blocked bit is kept.
				if (dd != null)
				{
					const int verificationFlag = 4;     // rejestrowanie z księgowaniem

					bool isVerificationFlag = (dd.Flags & verificationFlag) > 0;

					if (!isVerificationFlag)
					{
						// Subtraction clears only this bit because the check above proved it is
						// set; for example, Flag 132 becomes 4.
						documentToCopy.Flag -= blockedFlag;
					}
				}
			}
		}

		private void SetNewDocumentFeaturesParameters(DocumentDTO documentToCopy, IList<DocumentFeaturesDTO> documentFeaturesDTO)
		{
			foreach (var documentFeature in documentFeaturesDTO)
			{
				documentFeature.YearId = documentToCopy.YearId;
				documentFeature.Parent = documentToCopy.Id;
			}
		}

		private void SaveDocumentFeatures(IList<DocumentFeaturesDTO> documentFeaturesDTO)
		{
			foreach(var documentFeature in documentFeaturesDTO)
			{
				_documentFeatureRepository.CreateDocumentFeature(documentFeature);
			}
		}

		/// <summary>
		/// Each accounting record gets a new Guid, so copied records do not reuse the source
		/// records' unique ids.
		/// </summary>
		private void SetNewDocumentAccountingRecordsParameters(DocumentDTO documentToCopy, IList<AccountingRecordDTO> accountingRecordDTO)
		{
			foreach(var accountingRecord in accountingRecordDTO)
			{
				accountingRecord.YearId = documentToCopy.YearId;
				accountingRecord.DocumentId = documentToCopy.Id;
				accountingRecord.UniqueDocumentId = Guid.NewGuid();
			}
		}

		private void SaveDocumentAccountingRecords(IList<AccountingRecordDTO> accountingRecordDTO)
		{
			foreach (var accountingRecord in accountingRecordDTO)
			{
				_accountingRecordsRepository.CreateAccountingRecord(accountingRecord);
			}
		}

		private void SetNewDocumentVatRegisterParameters(DocumentDTO documentsCopiedToAnothersDTO, IList<VatRegisterDTO> documentVatRegisterDTO)
		{
			foreach(var vatRegister in documentVatRegisterDTO)
			{
				vatRegister.DocumentYearId = documentsCopiedToAnothersDTO.YearId;
				vatRegister.DocumentId = documentsCopiedToAnothersDTO.Id;
				vatRegister.ContractorId = documentsCopiedToAnothersDTO.ContractorId;
				vatRegister.ContractorDataId = documentsCopiedToAnothersDTO.ContractorDataId;
			}
		}

		private void SaveDocumentVatRegister(IList<VatRegisterDTO> vatRegisterDTO)
		{
			foreach(var vatRegister in vatRegisterDTO)
			{
				// The insert returns the new row id, which is then passed on to any rows that
				// point at the source row as their breakdown parent.
				var destinationVatRegisterId = _vatRegisterRepository.CreateVatRegister(vatRegister);
				UpdateVatRegisterBreakdownParentIdProperty(vatRegister.Id, destinationVatRegisterId, vatRegisterDTO);
			}
		}

		/// <summary>
		/// For example, with sourceId 17 and destinationId 230, every row whose parent is 17 now
		/// points to 230. Only rows not yet inserted benefit, so the list order decides which
		/// children are saved with the new parent id.
		/// </summary>
		private void UpdateVatRegisterBreakdownParentIdProperty(int sourceId, int destinationId, IList<VatRegisterDTO> vatRegisterDTO)
		{
			foreach(var vatRegister in vatRegisterDTO)
			{
				if (vatRegister.VatRegisterBreakdownParentId == sourceId)
				{
					vatRegister.VatRegisterBreakdownParentId = destinationId;
				}
			}
		}

		/// <summary>
		/// Definitions need no registration number and get 0. Other sources get one more than the
		/// highest number for the year, shortcut and period.
		/// </summary>
		private int GetMaxRegistrationNumber(byte source, short yearId, string shortcut, short? period)
		{
			//Numer rejestracyjny we wzorcach jest nieistotny dlatego też nie jest wyszukiwany
			if (source == (byte)DocumentSource.Definitions)
			{
				return 0;
			}
			else
			{
				// Casting the nullable period to short throws InvalidOperationException when the
				// period is null.
				int maxRegistrationNumber = _documentRepository.GetMaxRegistrationNumber(yearId, shortcut, (short)period, _registrationNumberKind);
				//Zwiększamy numer rejestracyjny o 1, dzięki temu mamy "wolne miejsce"
				maxRegistrationNumber += 1;
				return maxRegistrationNumber;
			}
		}

		private void SaveVatRegisterServicesAndExchangeRates(IList<VatRegisterServiceAndExchangeRateDTO> vatRegisterServicesAndExchangeRates)
		{
			foreach (var vatRegisterServicesAndExchangeRate in vatRegisterServicesAndExchangeRates)
			{
				_vatRegisterServiceAndExchangeRateRepository.CreateVatRegisterServiceAndExchangeRate(vatRegisterServicesAndExchangeRate);
			}
		}

		/// <summary>
		/// These rows keep their other values and are only re-pointed at the new document id and
		/// target year.
		/// </summary>
		private void SetVatRegisterServicesAndExchangeRatesParameters(DocumentDTO documentToCopy, IList<VatRegisterServiceAndExchangeRateDTO> vatRegisterServicesAndExchangeRates)
		{
			foreach (var vatRegisterServicesAndExchangeRate in vatRegisterServicesAndExchangeRates)
			{
				vatRegisterServicesAndExchangeRate.DocumentId = documentToCopy.Id;
				vatRegisterServicesAndExchangeRate.YearId = documentToCopy.YearId;
			}
		}

	}
}
