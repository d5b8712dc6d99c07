// Part of the trade contracts (PrilaDex.Handel.*) that no part of the first commit holds; written from its
// callers, 001's KsefAdditionalInfoDataOperationsServiceWithGui (the accounts the KSeF window fills in) and
// EArchiveInvoiceV3Service (the accounts of an FA(3) invoice), after EArchiveInvoiceV2Service's own FA(2) versions.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Consts;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Models;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Contractors;
using Symfonia.PL.Common.eArchive.API.Tools;
using Symfonia.PL.Common.eArchive.DTO.FA3.PlatnoscV3;

namespace PrilaDex.Handel.Interfaces.Services.Contractors
{
    /// <summary>
    /// The bank accounts of a KSeF invoice by the company's bank account setting (KsefAdditionalSettingsEnum.BankAccount):
    /// from the document's own fields, the contractor's own fields, the contractor's account marked for KSeF, or
    /// the accounts of the document's payment registry.
    /// </summary>
    public class ContractorBankAccountService : IContractorBankAccountService
    {
        private readonly IKsefAdditionalSettingsRepository _ksefAdditionalSettingsRepository;
        private readonly IKsefAdditionalInfoBankAccountRepository _ksefAdditionalInfoBankAccountRepository;
        private readonly IContractorBankAccountRepository _contractorBankAccountRepository;
        private readonly IAdditionalFieldsRepository _additionalFieldsRepository;

        public ContractorBankAccountService(IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
            IKsefAdditionalInfoBankAccountRepository ksefAdditionalInfoBankAccountRepository,
            IContractorBankAccountRepository contractorBankAccountRepository, IAdditionalFieldsRepository additionalFieldsRepository)
        {
            _ksefAdditionalSettingsRepository = ksefAdditionalSettingsRepository;
            _ksefAdditionalInfoBankAccountRepository = ksefAdditionalInfoBankAccountRepository;
            _contractorBankAccountRepository = contractorBankAccountRepository;
            _additionalFieldsRepository = additionalFieldsRepository;
        }

        /// <summary>The two own fields of the contractor (by their definition ids); a field not found or empty gives null.</summary>
        public (string bankAccountNumber, string bankAccountName) GetBankAccountNumberAndNameFromContractorOwnFields(int contractorId, int bankNumberOwnFieldId, int bankNameOwnFieldId)
        {
            var clasificationGuid = Clasifications.ContractorsAdditonalFieldsClasificationGuid;
            var fields = _additionalFieldsRepository.GetFields(clasificationGuid, true);
            var values = _additionalFieldsRepository.GetDocumentFieldsValues(clasificationGuid, contractorId);
            return (OwnFieldValue(fields, values, bankNumberOwnFieldId), OwnFieldValue(fields, values, bankNameOwnFieldId));
        }

        public ContractorBankAccountDefaultToKsef GetBankAccountNumberAndNameFromContractorMarkedBankAccount(int contractorId)
        {
            return _contractorBankAccountRepository.GetBankAccountDefaultToKsef(contractorId);
        }

        /// <summary>Equal accounts have the same domestic and foreign numbers, whitespace and case aside.</summary>
        public bool IsListContainsBankAccount(List<TRachunekBankowyV3> bankAccounts, TRachunekBankowyV3 bankAccountDetails)
        {
            return bankAccounts != null && bankAccounts.Any(a => SameNumber(a.NrRBPL, bankAccountDetails.NrRBPL) && SameNumber(a.NrRBZagr, bankAccountDetails.NrRBZagr));
        }

        public bool IsListContainsSourceTypeBankAccount(ICollection<KsefBankAccount> bankAccounts, bool factorBankAccount, int source)
        {
            return bankAccounts != null && bankAccounts.Any(a => a.Source.Value == source && a.FactorBankAccount.Value == factorBankAccount);
        }

        /// <summary>The bank's own account types 1 to 3 are KSeF's 0 to 2 (as the FA(2) invoice maps them).</summary>
        public int? GetToKSefBankOwnAccountTypeNumber(int bankOwnAccount) =>
            bankOwnAccount switch
            {
                1 => 0,
                2 => 1,
                3 => 2,
                _ => null,
            };

        /// <summary>
        /// With readFromDb the account stored with the document for the setting's source (the KSeF window stores it),
        /// else the current value of that source. A correction (isCorrected) takes the accounts of the document it
        /// corrects. Null when the source gives no account.
        /// </summary>
        public List<TRachunekBankowyV3> GetBankAccountsByKsefSettings(TradeBaseDocument tradeBaseDocument, bool readFromDb, bool isCorrected)
        {
            var setting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.BankAccount);
            if (setting == null)
            {
                return null;
            }

            var documentId = isCorrected && tradeBaseDocument.CorrectedDocumentId.Value.HasValue ? tradeBaseDocument.CorrectedDocumentId.Value.Value : tradeBaseDocument.Id.Value;
            var contractorId = tradeBaseDocument.IsNonPayerContractorDocument.Value ? tradeBaseDocument.NonPayerContractorId.Value : tradeBaseDocument.ContractorId.Value;
            KsefAdditionalInfoBankAccountEntity account;
            switch ((KsefAdditionalSettingsBankAccountsEnum)setting.SettingSelector)
            {
                case KsefAdditionalSettingsBankAccountsEnum.InvoiceOwnFields:
                case KsefAdditionalSettingsBankAccountsEnum.RozrachunkoweZDokumentu:
                    account = readFromDb
                        ? _ksefAdditionalInfoBankAccountRepository.GetAdditionalInfoBankAccountForDocumentCustomField(documentId)
                        : new KsefAdditionalInfoBankAccountEntity { BankAccountNumber = DocumentFieldValue(tradeBaseDocument, setting.SettingUserValue), BankName = DocumentFieldValue(tradeBaseDocument, setting.SettingUserValue2) };
                    break;
                case KsefAdditionalSettingsBankAccountsEnum.ContractorOwnFields:
                case KsefAdditionalSettingsBankAccountsEnum.OrniZWystawienia:
                    if (readFromDb)
                    {
                        account = _ksefAdditionalInfoBankAccountRepository.GetAdditionalInfoBankAccountForContractorCustomField(documentId);
                        break;
                    }
                    if (contractorId == null || setting.SettingUserValue == null || setting.SettingUserValue2 == null)
                    {
                        return null;
                    }
                    var (number, name) = GetBankAccountNumberAndNameFromContractorOwnFields(contractorId.Value, setting.SettingUserValue.Value, setting.SettingUserValue2.Value);
                    account = new KsefAdditionalInfoBankAccountEntity { BankAccountNumber = number, BankName = name };
                    break;
                case KsefAdditionalSettingsBankAccountsEnum.MarkowyZKarty:
                    if (readFromDb)
                    {
                        account = _ksefAdditionalInfoBankAccountRepository.GetAdditionalInfoBankAccountForContractorMarkedBankAccount(documentId);
                        break;
                    }
                    var marked = contractorId == null ? null : GetBankAccountNumberAndNameFromContractorMarkedBankAccount(contractorId.Value);
                    account = marked == null ? null : new KsefAdditionalInfoBankAccountEntity { BankAccountNumber = marked.AccountNo, BankName = marked.BankName, SWIFT_BIC = marked.Swift };
                    break;
                case KsefAdditionalSettingsBankAccountsEnum.BrakPobierania:
                    return _ksefAdditionalInfoBankAccountRepository.GetAdditionalInfoBankAccountsFromPayRegistry(documentId)?.Select(ToKsefBankAccount).ToList();
                default:
                    return null;
            }

            return string.IsNullOrEmpty(account?.BankAccountNumber) ? null : new List<TRachunekBankowyV3> { ToKsefBankAccount(account) };
        }

        /// <summary>Written as the FA(3) invoice writes the document's additional accounts, so that equal ones match.</summary>
        private TRachunekBankowyV3 ToKsefBankAccount(KsefAdditionalInfoBankAccountEntity account)
        {
            return new TRachunekBankowyV3
            {
                NrRBPL = Regex.Replace(KsefContractFormater.FormatAccountNumber(false, account.BankAccountNumber) ?? string.Empty, @"\s+", ""),
                SWIFT = account.SWIFT_BIC,
                RachunekWlasnyBanku = GetToKSefBankOwnAccountTypeNumber(account.BankOwnAccount),
                NazwaBanku = account.BankName,
                OpisRachunku = account.BankAccountDescription,
            };
        }

        private static string DocumentFieldValue(TradeBaseDocument document, int? fieldId)
        {
            var field = document.GetCustomFieldsDefinitions()?.FirstOrDefault(d => d.Id == fieldId && !d.IsReadOnly);
            var value = field == null ? null : document.GetCustomFieldValueBySymbol(field.Symbol)?.ToString();
            return string.IsNullOrEmpty(value) ? null : value;
        }

        /// <summary>A dictionary field's text is under its symbol followed by "_Val" (as the repository reads it).</summary>
        private static string OwnFieldValue(List<AdditionalField> fields, Dictionary<string, object> values, int fieldId)
        {
            var field = fields?.FirstOrDefault(f => f.DimensionId == fieldId);
            if (field == null || values == null)
            {
                return null;
            }

            var key = field is DictionaryField ? field.DimensionSymbol + "_Val" : field.DimensionSymbol;
            var value = values.TryGetValue(key, out var stored) ? stored?.ToString() : null;
            return string.IsNullOrEmpty(value) ? null : value;
        }

        private static bool SameNumber(string first, string second)
        {
            return string.Equals(Regex.Replace(first ?? string.Empty, @"\s+", ""), Regex.Replace(second ?? string.Empty, @"\s+", ""), System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
