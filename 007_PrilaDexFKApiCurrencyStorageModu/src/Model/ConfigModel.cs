/*
 * Groups the valuation settings: storage accounts, transfer-opposite accounts, the two
 * rate-difference accounts, two document definitions, a start date and the reference rate type.
 */
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.CurrencyStorageModule.Enums;
using System;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.CurrencyStorageModule.Model
{
    /// <summary>
    /// Na podstawie tego obiektu tworzony jest obiekt XML z konfiguracjami dla procesu wyceny
    /// </summary>
    public class ConfigModel
    {
        public List<StorageAccountModel> StorageAccounts { get; set; }
        public List<AccountModel> TransferOppositeAccounts { get; set; }
        public AccountModel RateDifferenceDebitAccount { get; set; }
        public AccountModel RateDifferenceCreditAccount { get; set; }
        public DocumentDefinitionDTO TransferSettleDocumentType { get; set; }

        public DocumentDefinitionDTO CorrectionDocumentType { get; set; }

        public DateTime StorageStartDate { get; set; }
        public ReferenceRateType ReferenceRateType { get; set; }

        /// <summary>
        /// The lists and both rate-difference accounts start as empty objects rather than null, and
        /// the rate type starts as BankAverageRate. The two document definitions stay null and
        /// StorageStartDate stays DateTime.MinValue until they are set.
        /// </summary>
        public ConfigModel()
        {
            StorageAccounts = new List<StorageAccountModel>();
            TransferOppositeAccounts = new List<AccountModel>();
            RateDifferenceDebitAccount = new AccountModel();
            RateDifferenceCreditAccount = new AccountModel();
            ReferenceRateType = ReferenceRateType.BankAverageRate;
        }
    }


}
