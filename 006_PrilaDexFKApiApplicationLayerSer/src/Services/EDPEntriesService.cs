/*
 * Reads, validates and saves single EDP entries, and decides whether an entry's contractor may be
 * edited. Update creates an entry when its Id is 0 and updates it otherwise. It then publishes a
 * change notification under "TABEXC" and, for Estonian CIT category entries, sends telemetry. The
 * validator is wrapped in Lazy, so it is built on the first Validate call. The document repository
 * is used only for the pattern check in IsContractorReadOnly.
 */
using FluentValidation;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Application.Extensions;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Validation;
using PrilaDex.FK.Api.ApplicationLayer.Server.Helpers;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Services;
using System;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Services
{
    public class EDPEntriesService : IEDPEntriesService
    {
        private readonly IDocumentRepository _documentRepository;
        private readonly IEDPEntriesRepository _edpEntriesRepository;
        private readonly IEDPCategoriesRepository _edpCategoriesRepository;
        private readonly IDeclarationPatternsRepository _declarationPatternsRepository;
        private readonly IBasUpdateSubscription _basUpdateSubscription;
        private readonly ITelemetryService _telemetryService;
        private readonly Lazy<IValidator<EDPEntryDTO>> validator;


        public EDPEntriesService(
            IEDPEntriesRepository edpEntriesRepository,
            IEDPCategoriesRepository edpCategoriesRepository,
            IDeclarationPatternsRepository declarationPatternsRepository,
            IBasUpdateSubscription basUpdateSubscription,
            ITelemetryService telemetryService,
            IDocumentRepository documentRepository,
            Lazy<IValidator<EDPEntryDTO>> validator)
        {
            _documentRepository = documentRepository;
            _edpEntriesRepository = edpEntriesRepository;
            _edpCategoriesRepository = edpCategoriesRepository;
            _declarationPatternsRepository = declarationPatternsRepository;
            _basUpdateSubscription = basUpdateSubscription;
            _telemetryService = telemetryService;
            this.validator = validator;
        }

        public EDPEntryDTO Read(int edpEntryId)
        {
            return _edpEntriesRepository.Get(edpEntryId);
        }

        /// <summary>
        /// Null input throws ArgumentNullException; otherwise the validator's outcome is converted
        /// through ValidateWithConvert.
        /// </summary>
        public ValidationResult Validate(EDPEntryDTO dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }
            return ValidateWithConvert.Validate(validator.Value, dto);
        }

        public void Update(EDPEntryDTO dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }
            bool isNewEDPEntry = dto.Id == 0;
            if (isNewEDPEntry)
            {
                _edpEntriesRepository.Create(dto);
            }
            else
            {
                _edpEntriesRepository.Update(dto);
            }
            // Insert or Update follows isNewEDPEntry, which is taken before the save. The id sent
            // is dto.Id as it stands after the repository call.
            _basUpdateSubscription.Publish("TABEXC", dto.Id, (isNewEDPEntry ? OperationType.Insert : OperationType.Update));

            SaveEstonianCitTelemetry(dto);
        }

        /// <summary>
        /// The contractor is read-only in four cases, checked in order: the entry is Accepted; its
        /// document has the VATRC pattern; it has no document but a positive SettlementId; or it is
        /// in the exchange-differences category and not Eliminated. For example, DocumentId null
        /// with SettlementId 7 returns true.
        /// </summary>
        public bool IsContractorReadOnly(EDPEntryDTO dto)
        {
            if (dto.StatusId.Equals(Interfaces.Enums.EDPStatus.Accepted))
            {
                return true;
            }

            // The document is looked up with YearId cast to short, and a document that is not
            // found counts as not VATRC.
            if ((dto.DocumentId != null && dto.DocumentId > 0) && (dto.YearId != null && dto.YearId >= 0))
            {
                var document = _documentRepository.ReadDocumentByIdAndYearId((short)dto.YearId, (int)dto.DocumentId);
                if (document != null && document.Pattern == PrilaDex.FK.Api.BusinessLayer.Enums.DocumentPattern.VATRC)
                {
                    return true;
                }
            }

            if (dto.DocumentId == null || dto.DocumentId == 0)
            {
                if (dto.SettlementId != null && dto.SettlementId > 0)
                {
                    return true;
                }
            }

            if (dto.IsEDPExchangeDifferencesCategory && dto.StatusId != Interfaces.Enums.EDPStatus.Eliminated)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends a page view under name with the entry's origin and category description. Any
        /// exception is swallowed, including the one from a null CategoryId.
        /// </summary>
        public void SaveTelemetry(EDPEntryDTO dto, string name)
        {
            try
            {
                string source;
                // The origin is chosen by priority: document, then declaration, then settlement,
                // else plain EDP. An entry with DocumentId 0, DeclarationId 5 and SettlementId 3
                // reports Deklaracja.
                if (dto.DocumentId > 0)
                {
                    source = "Dokument";
                }
                else if (dto.DeclarationId > 0)
                {
                    source = "Deklaracja";
                }
                else if (dto.SettlementId > 0)
                {
                    source = "Rozrachunek";
                }
                else
                {
                    source = "EDP";
                }

                var properties = new Dictionary<string, string>
                {
                    { "Source", source },
                    { "Category", EnumHelper.GetDescriptionFromEnumValue(dto.CategoryId.Value) }
                };

                _telemetryService.TrackPageView(name, properties, null);
            }
            catch (Exception)
            {
                // don't interrupt due to problems with telemetry
            }
        }

        private void SaveEstonianCitTelemetry(EDPEntryDTO dto)
        {
            if (dto.IsEDPEstonianCITCategory)
            {
                SaveTelemetry(dto, "Dodawanie wpisu EDP");
            }
        }

        /// <summary>
        /// Accepts a field only when it exists, is of the EDP-position type, has ExtendedProperties
        /// that are blank once NULs become spaces, and is not marked IsNoEDP.
        /// </summary>
        private bool IsEDPEntryApplicableForDeclarationField(DeclarationPatternFieldDTO field)
        {
            if (field == null)
            {
                return false;
            }

            if (field.Type != (int)FieldType.EDPPosition)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(field.ExtendedProperties?.Replace('\0', ' ').Trim()))
            {
                return false;
            }

            if (field.IsNoEDP)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True only for a non-null field whose ShouldWarn is set.
        /// </summary>
        private bool WarnBeforeApplyEDPEntryToDeclarationField(DeclarationPatternFieldDTO field)
        {
            if (field == null)
            {
                return false;
            }

            if (field.ShouldWarn)
            {
                return true;
            }

            return false;
        }
    }
}
