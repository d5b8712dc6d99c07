/*
 * Finds the additional bank account rows stored for a document. It filters the
 * KsefAdditionalInfoBankAccounts set by document id, the FactorBankAccount value, the numeric
 * Source value and the IsFromBankRegistry flag. Three single-row lookups each pick one Source
 * value, and GetAdditionalInfoBankAccountBySetting chooses among them from a settings enum value.
 * The list methods return other rows, split by Source, registry flag and factor value. Every
 * method creates and disposes its own context and materialises its result inside it.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.Dal;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class KsefAdditionalInfoBankAccountRepository : IKsefAdditionalInfoBankAccountRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;

        public KsefAdditionalInfoBankAccountRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }

        /// <summary>
        /// Returns the first row for the document with FactorBankAccount 0 and Source 2 that is not
        /// from the bank registry, or null when none matches. The query has no ordering, so when
        /// several rows match it does not define which one comes first.
        /// </summary>
        public KsefAdditionalInfoBankAccountEntity GetAdditionalInfoBankAccountForDocumentCustomField(int documentId)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                return context.KsefAdditionalInfoBankAccounts.FirstOrDefault(x => x.DocumentId != null 
                                                                           && x.DocumentId == documentId
                                                                           && x.FactorBankAccount == 0
                                                                           && x.Source == 2
                                                                           && !x.IsFromBankRegistry);
            }
        }

        /// <summary>
        /// Same filter as the lookup above, but with Source 3.
        /// </summary>
        public KsefAdditionalInfoBankAccountEntity GetAdditionalInfoBankAccountForContractorCustomField(int documentId)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                return context.KsefAdditionalInfoBankAccounts.FirstOrDefault(x => x.DocumentId != null
                                                                           && x.DocumentId == documentId
                                                                           && x.FactorBankAccount == 0
                                                                           && x.Source == 3
                                                                           && !x.IsFromBankRegistry);
            }
        }

        /// <summary>
        /// Same filter again, with Source 4.
        /// </summary>
        public KsefAdditionalInfoBankAccountEntity GetAdditionalInfoBankAccountForContractorMarkedBankAccount(int documentId)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                return context.KsefAdditionalInfoBankAccounts.FirstOrDefault(x => x.DocumentId != null
                                                                           && x.DocumentId == documentId
                                                                           && x.FactorBankAccount == 0
                                                                           && x.Source == 4
                                                                           && !x.IsFromBankRegistry);
            }
        }

        /// <summary>
        /// Maps each of three settings values to one lookup above: StoredInDocument to Source 2,
        /// StoredWithContractor to Source 3 and StoredInBankAccountsWithContractor to Source 4.
        /// </summary>
        public KsefAdditionalInfoBankAccountEntity GetAdditionalInfoBankAccountBySetting(int documentId, KsefAdditionalSettingsBankAccountsEnum setting)
        {
            if (setting == KsefAdditionalSettingsBankAccountsEnum.StoredInDocument)
            {
                return GetAdditionalInfoBankAccountForDocumentCustomField(documentId);
            }
            else if (setting == KsefAdditionalSettingsBankAccountsEnum.StoredWithContractor)
            {
                return GetAdditionalInfoBankAccountForContractorCustomField(documentId);
            }
            else if (setting == KsefAdditionalSettingsBankAccountsEnum.StoredInBankAccountsWithContractor)
            {
                return GetAdditionalInfoBankAccountForContractorMarkedBankAccount(documentId);
            }

            // Any other setting value returns null without creating a context.
            return null;
        }

        /// <summary>
        /// When readFromDb is true, returns every row of the document with FactorBankAccount 0,
        /// whatever its source or registry flag; otherwise it applies the narrower filter below.
        /// </summary>
        public List<KsefAdditionalInfoBankAccountEntity> GetAdditionalInfoBankAccountsByDocumentId(int documentId, bool readFromDb = false)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                if (readFromDb)
                {
                    return context.KsefAdditionalInfoBankAccounts
                        .Where(x => x.DocumentId != null
                                 && x.DocumentId == documentId
                                 && x.FactorBankAccount == 0)
                        .ToList();
                }
                // The local array is used inside the LINQ expression, which the query provider
                // turns into a NOT IN condition on Source.
                int[] excludedSources = { 2, 3, 4 };

                // Keeps rows with the InvoiceFactor.Standard value whose Source is not 2, 3 or 4
                // and that are not from the bank registry. This leaves out the rows returned by
                // the three single-row lookups and all registry rows.
                return context.KsefAdditionalInfoBankAccounts
                .Where(x => x.DocumentId != null && x.DocumentId == documentId
                            && x.FactorBankAccount == (int)InvoiceFactor.Standard
                            && !excludedSources.Contains(x.Source)
                            && !x.IsFromBankRegistry)
                .ToList();
            }
        }

        /// <summary>
        /// Returns the document's rows that are marked as from the bank registry, have the
        /// InvoiceFactor.Standard value and have Source 0.
        /// </summary>
        public List<KsefAdditionalInfoBankAccountEntity> GetAdditionalInfoBankAccountsFromPayRegistry(int documentId)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                int[] excludedSources = { 2, 3, 4 };
                return context.KsefAdditionalInfoBankAccounts
                .Where(x => x.DocumentId != null && x.DocumentId == documentId
                            && x.FactorBankAccount == (int)InvoiceFactor.Standard
                            && x.Source == 0
                            && !excludedSources.Contains(x.Source)
                            && x.IsFromBankRegistry)
                .ToList();
            }
        }

        /// <summary>
        /// Returns the document's rows with the InvoiceFactor.Factor value and a Source other than
        /// 2, 3 or 4, whatever their registry flag.
        /// </summary>
        public List<KsefAdditionalInfoBankAccountEntity> GetAdditionalInfoFactorBankAccountsByDocumentId(int documentId)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                int[] excludedSources = { 2, 3, 4 };
                return context.KsefAdditionalInfoBankAccounts
                              .Where(x => x.DocumentId != null && x.DocumentId == documentId
                                       && x.FactorBankAccount == (int)InvoiceFactor.Factor
                                       && !excludedSources.Contains(x.Source))
                              .ToList();
            }
        }

    }
}
