using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.Contractors;

namespace PrilaDex.Handel.Dal.Services
{
    /// <summary>
    /// Implementation of the Contractor GLN/EORI service
    /// </summary>
    public class ContractorGlnEoriService : IContractorGlnEoriService
    {
        private readonly PrilaDex.Handel.Interfaces.Repositories.IKsefAdditionalSettingsRepository _ksefAdditionalSettingsRepository;
        private readonly PrilaDex.Handel.Interfaces.Repositories.IAdditionalFieldsRepository _additionalFieldsRepository;

        // Maximum field lengths as per KSeF requirements
        private readonly int _maxGlnLength = 13;      // Max 13 characters for GLN
        /// <summary>
        /// Over-long values are truncated, not rejected. For example, a 15-character GLN
        /// "123456789012345" becomes "1234567890123".
        /// </summary>
        private readonly int _maxEoriLength = 256;    // Max 256 characters for EORI

        public ContractorGlnEoriService(
            PrilaDex.Handel.Interfaces.Repositories.IAdditionalFieldsRepository additionalFieldsRepository,
            PrilaDex.Handel.Interfaces.Repositories.IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository)
        {
            _additionalFieldsRepository = additionalFieldsRepository;
            _ksefAdditionalSettingsRepository = ksefAdditionalSettingsRepository;
        }

        /// <summary>
        /// Gets GLN and EORI numbers for multiple contractors
        /// </summary>
        public Dictionary<int, (string eori, string gln)> GetContractorsCustomNumbers(
            IEnumerable<int> contractorIds)
        {
            //Pobieranie id pola dodatkowego EORI oraz GLN dla danych ustawien

            var eoriSetting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.EoriFromAdditionalFieldId);
            // Each setting's SettingUserValue holds the DimensionId of the contractor additional
            // field that stores the number. A missing setting or null value disables that number
            // for every contractor.
            var glnSetting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.GlnFromAdditionalFieldId);

            //Pobieranie pol dodatkowych
            var contractorsClasId = Handel.Interfaces.Consts.Clasifications.ContractorsAdditonalFieldsClasificationGuid;
            // Field definitions are read once for the whole batch, so resolving symbols does not
            // repeat per contractor.
            var fields = _additionalFieldsRepository.GetFields(contractorsClasId);

            //Pobieranie symbolu definicji pola
            var eoriSymbol = eoriSetting?.SettingUserValue.HasValue == true
                            ? fields.FirstOrDefault(c => c.DimensionId == eoriSetting.SettingUserValue.Value)?.DimensionSymbol
                            : null;

            // If the configured DimensionId matches no field, the symbol is null and no contractor
            // gets a GLN.
            var glnSymbol = glnSetting?.SettingUserValue.HasValue == true
                            ? fields.FirstOrDefault(c => c.DimensionId == glnSetting.SettingUserValue.Value)?.DimensionSymbol
                            : null;

            //Pobieranie wartosci pol
            var result = new Dictionary<int, (string eori, string gln)>();

            // Every requested id gets an entry, even when both numbers are null. A duplicate id
            // overwrites its own entry with the same values.
            foreach (var contractorId in contractorIds)
            {
                // This makes one repository call per contractor.
                var contractorValues = _additionalFieldsRepository.GetDocumentFieldsValues(contractorsClasId, contractorId);

                string eori = null;
                string gln = null;

                // Values are stored as objects, hence ToString. A whitespace-only value ends up as
                // an empty string, not null.
                if (!string.IsNullOrEmpty(eoriSymbol) &&
                    contractorValues.TryGetValue(eoriSymbol, out object eoriValue) &&
                    eoriValue != null)
                {
                    eori = eoriValue.ToString().Trim();
                }

                if (!string.IsNullOrEmpty(glnSymbol) &&
                    contractorValues.TryGetValue(glnSymbol, out object glnValue) &&
                    glnValue != null)
                {
                    gln = glnValue.ToString().Trim();
                }

                // Enforce length limits
                if (gln != null && gln.Length > _maxGlnLength)
                {
                    gln = gln.Substring(0, _maxGlnLength);
                }

                if (eori != null && eori.Length > _maxEoriLength)
                {
                    eori = eori.Substring(0, _maxEoriLength);
                }

                // Tuple order here is (eori, gln), the reverse of the (gln, eori) returned by the
                // other two methods. Read it by name, not position, or the numbers get swapped.
                result[contractorId] = (eori, gln);
            }

            return result;
        }

        /// <summary>
        /// Pobiera numery GLN i EORI z ustawien KSeF dla firmy
        /// </summary>
        /// <returns>Krotka z numerami GLN i EORI. Elementy krotki sa null, gdy podmiot nie ma nadanego numeru GLN lub EORI.</returns>
        public (string Gln, string Eori) GetGlnEoriForCompany()
        {
            // Company numbers come from free-text settings, not from additional fields.
            var eoriSetting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.EoriForCompanyValue);
            var glnSetting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.GlnForCompanyValue);

            string gln = glnSetting?.CustomStringUserValue?.Trim();
            string eori = eoriSetting?.CustomStringUserValue?.Trim();

            // Enforce length limits
            if (gln != null && gln.Length > _maxGlnLength)
            {
                gln = gln.Substring(0, _maxGlnLength);
            }

            if (eori != null && eori.Length > _maxEoriLength)
            {
                eori = eori.Substring(0, _maxEoriLength);
            }

            return (gln, eori);
        }

        /// <summary>
        /// Pobiera numery GLN i EORI dla kontrahenta lub dla firmy z ustawien KSeF z opcjonalnym uzyciem tej informacji z pol dodatkowych kontrahenta.
        /// </summary>
        /// <param name="contractorId">Kontrahent. Jesli null, funkcja zwraca krotke z wartosciami null.</param>
        /// <param name="isGlnEoriFromCustomFields">Czy uzywa numerow GLN i EORI z pol dodatkowych (zgodnie z konfiguracja).</param>
        /// <returns>Krotka z numerami GLN i EORI. Elementy krotki sa null, gdy podmiot nie ma nadanego numeru GLN lub EORI.</returns>
        public (string Gln, string Eori) GetGlnEoriForContractor(
            int? contractorId,
            bool isGlnEoriFromCustomFields)
        {
            // If no contractor ID provided, return empty values
            if (!contractorId.HasValue)
            {
                return (null, null);
            }

            // When custom fields are enabled, a contractor without values gets nulls. It does not
            // fall back to the company numbers.
            if (isGlnEoriFromCustomFields)
            {
                // Get values from additional fields for this contractor
                var contractorValues = GetContractorsCustomNumbers(new List<int> { contractorId.Value });
                // The requested id is always present in the batch result, so this branch is taken
                // whenever the repository calls succeed.
                if (contractorValues != null && contractorValues.TryGetValue(contractorId.Value, out var values))
                {
                    string gln = values.gln?.Trim();
                    string eori = values.eori?.Trim();

                    // Enforce length limits
                    if (gln != null && gln.Length > _maxGlnLength)
                    {
                        gln = gln.Substring(0, _maxGlnLength);
                    }

                    if (eori != null && eori.Length > _maxEoriLength)
                    {
                        eori = eori.Substring(0, _maxEoriLength);
                    }

                    return (gln, eori);
                }
                
                // No values found in additional fields
                return (null, null);
            }

            // Fallback to KSeF settings for the company
            return GetGlnEoriForCompany();
        }
    }
}
