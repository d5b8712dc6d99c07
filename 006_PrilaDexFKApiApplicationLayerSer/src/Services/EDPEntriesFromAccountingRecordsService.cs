/*
 * Turns chosen accounting records into unsaved EDP entry DTOs and checks a list of such entries
 * against one declaration field before they are stored. PrepareEDPEntriesBasedOnAccountingRecords
 * reads each record, its document and its contractor, and resolves a declaration id only for the
 * CIT-on-profits category. ValidateEDPEntries then looks up the pattern field for each entry's
 * declaration, and CreateEDPEntries hands the list to the repository. Entries built for any other
 * category carry DeclarationId 0, which validation reports as EDPNoDeclaration. The year id and
 * posting date come from the date provider on every call.
 */
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.BusinessLayer.Extensions;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Enums;
using PrilaDex.FK.Api.Interfaces.Helpers;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Repositories.Contractors;
using PrilaDex.FK.Api.Interfaces.Services;
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    public class EDPEntriesFromAccountingRecordsService : IEDPEntriesFromAccountingRecordsService
    {
        /// <summary>
        /// Bit in a declaration pattern field's Attribute that turns a passing validation into a
        /// warning.
        /// </summary>
        private const int flagEDPWarning = 0x40;
        /// <summary>
        /// Bit in the same Attribute that marks the field as not accepting EDP entries; it is
        /// tested before the warning bit.
        /// </summary>
        private const int flagNoEDP = 0x8000;

        private readonly IDocumentRepository _documentRepository;
        private readonly IEDPEntriesRepository _eDPEntriesRepository;
        private readonly IEDPCategoriesRepository _eDPCategoriesRepository;
        private readonly IAccountingRecordsRepository _accountingRecordsRepository;
        private readonly ILoginService _loginService;
        private readonly IDateProvider _dateProvider;
        private readonly IDeclarationPatternsRepository _declarationPatternsRepository;
        private readonly IAccountToStringHelper _accountToStringHelper;
        private readonly IContractorRepository _contractorRepository;

        public EDPEntriesFromAccountingRecordsService(
            IDocumentRepository documentRepository,
            IEDPEntriesRepository eDPEntriesRepository,
            IEDPCategoriesRepository eDPCategoriesRepository,
            IAccountingRecordsRepository accountingRecordsRepository,
            ILoginService loginService,
            IDateProvider dateProvider,
            IDeclarationPatternsRepository declarationPatternsRepository,
            IAccountToStringHelper accountToStringHelper,
            IContractorRepository contractorRepository)
        {
            _documentRepository = documentRepository;
            _eDPEntriesRepository = eDPEntriesRepository;
            _eDPCategoriesRepository = eDPCategoriesRepository;
            _accountingRecordsRepository = accountingRecordsRepository;
            _loginService = loginService;
            _dateProvider = dateProvider;
            _declarationPatternsRepository = declarationPatternsRepository;
            _accountToStringHelper = accountToStringHelper;
            _contractorRepository = contractorRepository;
        }

        /// <summary>
        /// The category gives the declaration type and the operation date gives the period string,
        /// and together they select the pattern. operationDate must have a value, since
        /// Nullable.Value throws InvalidOperationException otherwise.
        /// </summary>
        private int GetDeclarationId(int categoryId, DateTime? operationDate)
        {
            var declarationType = _eDPCategoriesRepository.ReadDeclarationTypeCategory(categoryId);
            string period = $"{operationDate.Value.ToString("yyy-MM")}";
            return _declarationPatternsRepository.ReadDeclarationPatternIdForPeriod(declarationType, period);
        }

        /// <summary>
        /// Stores the list as given, with no validation of its own.
        /// </summary>
        public void CreateEDPEntries(List<EDPEntryDTO> exceptionDTOList)
        {
            _eDPEntriesRepository.Create(exceptionDTOList);
        }

        /// <summary>
        /// Builds one DTO per positive id, in input order; ids of zero or below are skipped without
        /// error, and nothing is saved. declarationField is only converted and copied into each
        /// entry.
        /// </summary>
        public List<EDPEntryDTO> PrepareEDPEntriesBasedOnAccountingRecords(List<int> accountingRecordsId, int categoryId, int declarationField)
        {
            var exceptionDTOList = new List<EDPEntryDTO>();

            var currentYearId = _dateProvider.GetCurrentYearId();

            foreach (var id in accountingRecordsId)
            {
                if (id > 0)
                {
                    var accountingRecord = _accountingRecordsRepository.ReadAccountingRecord(_dateProvider.GetCurrentYearId(), id);
                    var documentDTO = new DocumentDTO();

                    // A record with no document keeps an empty DocumentDTO, so DocumentId, Nip,
                    // OperationDate and the other document-derived fields take that DTO's
                    // defaults.
                    if (accountingRecord.DocumentId > 0)
                    {
                        // Fetch data on which we want base calculations
                        documentDTO = _documentRepository.ReadDocumentByIdAndYearId((short)currentYearId, accountingRecord.DocumentId);
                    }

                    var category = _eDPCategoriesRepository.ReadEDPCategoryFromValue(categoryId);

                    // Only the CIT-on-profits category gets a declaration; every other category
                    // leaves 0 here.
                    int declarationId = 0;
                    if (category == EDPCategory.Podatek_CIT_od_zysków_NFO)
                    {
                        declarationId = GetDeclarationId(categoryId, documentDTO.OperationDate);
                    }

                    // The document's ContractorId is used as a contractor position. When it is
                    // null, ContractorId and ContractorName stay null, while the NIP still comes
                    // from the document.
                    var contractor = documentDTO is null ? null : documentDTO.ContractorId is null ? null : _contractorRepository.ReadContractorByPosition((int) documentDTO.ContractorId);

                    // AutomaticallyCalculatedAmount and SettlementId start at 0. The record's own
                    // settlement link goes to IdForSettlement, and the status is the document's
                    // Source cast to EDPStatus.
                    var dto = new EDPEntryDTO
                    {
                        AutomaticallyCalculatedAmount = 0,
                        SettlementId = 0,
                        DocumentId = documentDTO.Id,
                        DocumentDate = documentDTO.DocumentDate,
                        ContractorId = contractor?.Id,
                        ContractorName = contractor?.Name,
                        ContractorNIP = documentDTO.Nip,
                        CreationDate = _dateProvider.GetCurrentPostingDate(),
                        YearId = _dateProvider.GetCurrentYearId(),
                        Description = accountingRecord.Description,
                        CategoryId = category,
                        DocumentNumber = documentDTO.Name,
                        PeriodDate = accountingRecord.PeriodDate.GetNullablePeriodDate(),
                        Amount = (double)accountingRecord.Amount,
                        OperationDate = documentDTO.OperationDate,
                        Account = _accountToStringHelper.AccountToString(accountingRecord.Synthetic, accountingRecord.Position1, accountingRecord.Position2, accountingRecord.Position3, accountingRecord.Position4, accountingRecord.Position5),
                        DeclarationId = declarationId,
                        DeclarationField = _declarationPatternsRepository.ConvertDeclarationField(declarationField, true),
                        StatusId = (EDPStatus)documentDTO.Source,
                        IdForSettlement = accountingRecord.SettlementId,
                        UserId = _loginService.CurrentUser.Id
                    };

                    exceptionDTOList.Add(dto);
                }
            }

            return exceptionDTOList;
        }

        /// <summary>
        /// Returns the first failure met, in input order, or EDPWarn if any entry's field carries
        /// the warning bit, else Success. An empty list returns Success even when declarationField
        /// is 0.
        /// </summary>
        public EDPDeclarationValidationResult ValidateEDPEntries(List<EDPEntryDTO> eDPEntryDTOs, int declarationField)
        {
            EDPDeclarationValidationResult result = EDPDeclarationValidationResult.Success;

            foreach (var eDPEntry in eDPEntryDTOs)
            {
                if (declarationField == 0)
                {
                    return EDPDeclarationValidationResult.EDPNoWinterFunctionality;
                }

                if (eDPEntry.DeclarationId == 0)
                {
                    return EDPDeclarationValidationResult.EDPNoDeclaration;
                }

                var declarationPatternField = _declarationPatternsRepository.ReadDeclarationField((int)eDPEntry.DeclarationId, declarationField);

                // The field must exist and be of the EDP-position type. A field whose
                // ExtendedProperties is non-blank after NUL characters become spaces is also
                // rejected.
                if (declarationPatternField is null || declarationPatternField.Type != (int)FieldType.EDPPosition)
                {
                    return EDPDeclarationValidationResult.EDPNotApplicable;
                }

                if (!string.IsNullOrEmpty(declarationPatternField.ExtendedProperties?.Replace('\0', ' ').Trim()))
                {
                    return EDPDeclarationValidationResult.EDPNotApplicable;
                }

                // The no-EDP bit wins over the warning bit. Attribute 0x8040 returns
                // EDPNotApplicable here and never reaches the warning test, while 0x0040 alone
                // sets EDPWarn and the loop goes on.
                if ((declarationPatternField.Attribute & flagNoEDP) == flagNoEDP)
                {
                    return EDPDeclarationValidationResult.EDPNotApplicable;
                }

                if ((declarationPatternField.Attribute & flagEDPWarning) == flagEDPWarning)
                {
                    result = EDPDeclarationValidationResult.EDPWarn;
                }
            }
            return result;
        }
    }
}
