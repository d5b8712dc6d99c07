/*
 * Reads one fiscal year's currency-storage settings from the "Magazyn walut" dictionary. It then
 * uses them to match currency inflows (deliveries) with outflows (releases) on a storage account
 * and to compute the PLN differences between them. GetWarehouseStorageConfig builds the
 * ConfigModel that the balance and flow routines take as input, including per-account BO opening
 * splits parsed from "Currency:Value;" text, which GetBOConfigString writes back in the same form.
 * GetCurrencyBalance rebuilds each currency's open balance by walking entries newest-first until
 * the net amount is covered. GetCurrencyFlow pairs deliveries with releases oldest-first through
 * createFlowItem, swapping debit and credit roles when a release predates the next delivery, and
 * prices each pairing with CalculateBatchCorrections. These routines change the BatchModel objects
 * they get from DbHelper in place (amounts, division ids, transfer flags), so those objects differ
 * after a call.
 */
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;
using PrilaDex.FK.Api.DAL;
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.CurrencyStorageModule.Model;
using PrilaDex.FK.Api.Interfaces;
using System.Text;
using PrilaDex.FK.Api.Interfaces.Constants;
using PrilaDex.FK.Api.CurrencyStorageModule.Enums;

namespace PrilaDex.FK.Api.CurrencyStorageModule.Helpers
{
    /// <summary>
    /// Has no fields; every member is static and reads its data through FDicts, FElements and
    /// DbHelper, so results depend only on the arguments and the stored dictionary and ledger data.
    /// </summary>
    internal class ERPHelper
    {
        /// <summary>
        /// Builds the configuration for yearId in one pass over the dictionary's elements: each
        /// element's Shortcut prefix selects which setting it fills, and its "Id roku" attribute
        /// must equal yearId. Settings with no matching element keep ConfigModel's defaults, except
        /// StorageStartDate, which falls back to the year's start.
        /// </summary>
        internal static ConfigModel GetWarehouseStorageConfig(int yearId)
        {
            var outData = new ConfigModel();
            FDicts.GetDictByShortcut("Magazyn walut", out var dict);

            // Every element whose Shortcut matches one of the prefixes below must also carry "Id
            // roku" and "Wartość" attributes; First throws InvalidOperationException when one is
            // missing. The year test compares text, so "5" matches yearId 5 but "05" does not.
            FElements.GetElements(dict.Id, out var elements);

            // typ kursu referencyjnego
            outData.ReferenceRateType = (ReferenceRateType)Enum.Parse(typeof(ReferenceRateType),
                                        dict.ExtendedAttributes.First(x => x.Name == "Typ kursu referencyjnego").Value.ToString());

            // Declared outside the loop and overwritten for each storage-account element; each
            // iteration creates a new StorageAccountModel, so no account shares an object with
            // another.
            StorageAccountModel storageAccount;
            IExAttribute correctBalanceSide;

            // The prefixes are tested one after another rather than with else, and a later element
            // for the same year replaces an earlier one for the single-valued settings. Transfer
            // opposite accounts and storage accounts accumulate instead.
            foreach (var item in elements)
            {
                // daty rozliczeń magazynu
                if (item.Shortcut.StartsWith("Data rozpoczęcia") &&
                   item.ExtendedAttributes.First(x => x.Name == "Id roku").Value.ToString() == yearId.ToString())
                {
                    // The value must be in exact yyyy-MM-dd form under the invariant culture; any
                    // other layout makes ParseExact throw FormatException and aborts the whole
                    // configuration read.
                    outData.StorageStartDate = DateTime.ParseExact(item.ExtendedAttributes.First(x => x.Name == "Wartość").Value.ToString(), "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                }

                // typ korekty
                if (item.Shortcut.StartsWith("Typ korekty") &&
                    item.ExtendedAttributes.First(x => x.Name == "Id roku").Value.ToString() == yearId.ToString())
                {
                    // Only the document shortcut is known here; the other DocumentDefinitionDTO
                    // members stay at their defaults.
                    outData.CorrectionDocumentType = new BusinessLayer.DTO.DocumentDefinitionDTO
                    {
                        DocumentShortcut = item.ExtendedAttributes.First(x => x.Name == "Wartość").Value.ToString()
                    };
                }

                // typ rozliczania transferu
                if (item.Shortcut.StartsWith("Typ rozliczania transferu") &&
                    item.ExtendedAttributes.First(x => x.Name == "Id roku").Value.ToString() == yearId.ToString())
                {
                    outData.TransferSettleDocumentType = new BusinessLayer.DTO.DocumentDefinitionDTO
                    {
                        DocumentShortcut = item.ExtendedAttributes.First(x => x.Name == "Wartość").Value.ToString()
                    };
                }

                // konto różnic kursowych WN
                if (item.Shortcut.StartsWith("Konto różnic kursowych WN") &&
                    item.ExtendedAttributes.First(x => x.Name == "Id roku").Value.ToString() == yearId.ToString())
                {
                    // Keeps both the numeric and GUID identifiers of the dictionary element next
                    // to the account text, so the setting can be traced back to the element it
                    // came from.
                    outData.RateDifferenceDebitAccount = new AccountModel
                    {
                        ElementId = item.Id.IntId,
                        Guid = item.Id.GuidId.ToString(),
                        Account = item.ExtendedAttributes.First(x => x.Name == "Wartość").Value.ToString(),
                        YearId = yearId
                    };
                }

                // konto różnic kursowych MA
                if (item.Shortcut.StartsWith("Konto różnic kursowych MA") &&
                    item.ExtendedAttributes.First(x => x.Name == "Id roku").Value.ToString() == yearId.ToString())
                {
                    outData.RateDifferenceCreditAccount = new AccountModel
                    {
                        ElementId = item.Id.IntId,
                        Guid = item.Id.GuidId.ToString(),
                        Account = item.ExtendedAttributes.First(x => x.Name == "Wartość").Value.ToString(),
                        YearId = yearId
                    };
                }

                // konto środków pieniężnych w drodze
                if (item.Shortcut.StartsWith("Konto środków pieniężnych w drodze") &&
                    item.ExtendedAttributes.First(x => x.Name == "Id roku").Value.ToString() == yearId.ToString())
                {
                    // Several in-transit accounts may exist for one year; they are collected in
                    // discovery order and sorted by account text after the loop.
                    outData.TransferOppositeAccounts.Add(new AccountModel
                    {
                        ElementId = item.Id.IntId,
                        Guid = item.Id.GuidId.ToString(),
                        Account = item.ExtendedAttributes.First(x => x.Name == "Wartość").Value.ToString(),
                        YearId = yearId
                    });
                }

                // magazyny walut
                if (CurrencyStorageAccountByYear(yearId, item))
                {
                    // Debit is the default correct side, used when the element has no "Poprawna
                    // strona" attribute or that attribute is empty.
                    storageAccount = new StorageAccountModel
                    {
                        ElementId = item.Id.IntId,
                        Guid = item.Id.GuidId.ToString(),
                        Account = item.ExtendedAttributes.First(x => x.Name == "Wartość").Value.ToString(),
                        YearId = yearId,
                        CorrectBalanceSide = CorrectBalanceSide.Debit
                    };


                    // The attribute is optional, unlike "Wartość" and "BO". When present and
                    // non-empty, its text must name a CorrectBalanceSide member such as "Debit",
                    // "Credit" or "Both", or Enum.Parse throws.
                    correctBalanceSide = item.ExtendedAttributes.FirstOrDefault(x => x.Name == "Poprawna strona");
                    if(correctBalanceSide != null)
                    {
                        string correctBalanceSideValue = !string.IsNullOrEmpty(correctBalanceSide.Value.ToString()) ? correctBalanceSide.Value.ToString() : CorrectBalanceSide.Debit.ToString();
                        storageAccount.CorrectBalanceSide = (CorrectBalanceSide)Enum.Parse(typeof(CorrectBalanceSide), correctBalanceSideValue);
                    }
                   
                    // This call is the only place a storage account is added to the configuration,
                    // so the account is registered even when it has no BO split.
                    getBOConfigurationByAccount(outData, item, storageAccount);
                }
            }

            // Orders both lists by account text with the default string comparer, so callers see
            // the same order whatever order the dictionary returned.
            outData.StorageAccounts = outData.StorageAccounts.OrderBy(x => x.Account).ToList();
            outData.TransferOppositeAccounts = outData.TransferOppositeAccounts.OrderBy(x => x.Account).ToList();

            // MinValue means no "Data rozpoczęcia" element matched this year, so the storage is
            // treated as starting on the first day of the year. The balance and flow code compares
            // StorageStartDate with that year start to decide whether BO entries can be rewritten.
            if (outData.StorageStartDate == DateTime.MinValue)
            {
                var yearInfo = DbHelper.GetYearInfo(yearId);
                outData.StorageStartDate = yearInfo.Begin;
            }

            return outData;
        }

        /// <summary>
        /// An element is a currency storage account for the year when its Shortcut starts with
        /// "Konto magazynu" and its "Id roku" text equals yearId. GetWarehouseStorageConfig and
        /// GetCurrencyStorageAccountsByYear share this test.
        /// </summary>
        private static bool CurrencyStorageAccountByYear(int yearId, CElement item)
        {
            return item.Shortcut.StartsWith("Konto magazynu") &&
                   item.ExtendedAttributes.First(x => x.Name == "Id roku").Value.ToString() == yearId.ToString();
        }

        /// <summary>
        /// Parses the element's "BO" attribute into per-currency opening amounts on account, then
        /// registers account in data. The attribute itself must exist, because First throws
        /// otherwise; an empty value simply leaves account.BO empty.
        /// </summary>
        private static void getBOConfigurationByAccount(ConfigModel data, CElement item, StorageAccountModel account)
        {
            string boData = item.ExtendedAttributes.First(x => x.Name == "BO").Value.ToString();
            if (!string.IsNullOrEmpty(boData))
            {

                // For "EUR:1500;USD:-200" this yields EUR 1500 and USD -200. A negative value
                // later puts the opening batches on the release side. Convert.ToDecimal parses
                // with the current culture, and an item without a colon makes boInfo[1] throw
                // IndexOutOfRangeException.
                string[] boDataItems = boData.Split(';');
                foreach (var boItem in boDataItems)
                {
                    var boInfo = boItem.Split(':');
                    account.BO.Add(new BODataModel
                    {
                        Currency = boInfo[0],
                        BOValue = Convert.ToDecimal(boInfo[1])
                    });
                }
            }

            // Runs whether or not a split was parsed, so every storage account found for the year
            // ends up in StorageAccounts.
            data.StorageAccounts.Add(account);
        }

        /// <summary>
        /// Writes BO entries in the format getBOConfigurationByAccount reads: EUR 1500 and USD -200
        /// become "EUR:1500;USD:-200", and an empty sequence gives "". Values are formatted with
        /// the current culture, so reading them back assumes the same culture.
        /// </summary>
        internal static string GetBOConfigString(IEnumerable<BODataModel> boData)
        {
            string result = "";
            foreach(var item in boData)
            {
                result += string.Format("{0}:{1};", item.Currency, item.BOValue);
            }
            // Removes the separator that follows the last pair, so the text ends with a value
            // rather than a semicolon.
            return result.TrimEnd(';');
        }

        /// <summary>
        /// Pobieranie dostaw, które zostały rozliczone w danym dniu
        /// </summary>
        /// <returns></returns>
        public static List<BatchModel> GetBatchModels(ConfigModel config, IFkEvidenceNumbers fkEvidenceNumbers, int yearId,
            AccountModel account, DateTime dateTo, string currencyOnly = null)
        {
            // Returns the open batches of every currency as one flat list: each balance's
            // Deliveries followed by its Releases, balances in currency order. The arguments pass
            // straight through to GetCurrencyBalance.
            List<CurrencyBalanceModel> allRecords = GetCurrencyBalance(config, fkEvidenceNumbers, yearId, account, dateTo, currencyOnly);

            return allRecords.SelectMany(cb => cb.Deliveries.Concat(cb.Releases)).ToList();
        }

        /// <summary>
        /// Pobranie transzy i transe
        /// </summary>
        /// <returns></returns>
        public static List<CurrencyBalanceModel> GetCurrencyBalance(ConfigModel config, IFkEvidenceNumbers fkEvidenceNumbers, int yearId,
            AccountModel account, DateTime dateTo, string currencyOnly = null)
        {
            // Builds one CurrencyBalanceModel per currency whose net amount on the account is
            // non-zero. It fetches entries from the storage start up to dateTo, adds the
            // configured BO, and keeps only the most recent entries whose amounts add up to the
            // balance.
            List<CurrencyBalanceModel> result = new List<CurrencyBalanceModel>();
            var yearInfo = DbHelper.GetYearInfo(yearId);
            List<string> currencies = DbHelper.GetCurrenciesFromTable();

            // Removes repeated currency codes so each currency is processed, and can appear in the
            // result, only once.
            currencies = currencies.Distinct().ToList();

            foreach (var currencyItem in currencies)
            {
                // A null or empty currencyOnly processes every currency; otherwise all other
                // currencies are skipped.
                if (!string.IsNullOrEmpty(currencyOnly) && currencyOnly != currencyItem)
                    continue;

                // The window always starts at the configured storage start date, whatever the
                // caller's reporting period.
                DateTime dateFrom = config.StorageStartDate;

                List<BatchModel> allDeliveries = DbHelper.GetCurrencyDeliveries(fkEvidenceNumbers, yearId, account, dateTo, currencyItem, null, dateFrom, true);
                List<BatchModel> allReleases = DbHelper.GetCurrencyReleases(fkEvidenceNumbers, yearId, account, dateTo, currencyItem, null, dateFrom, true);

                CurrencyBalanceModel cb = new CurrencyBalanceModel { Currency = currencyItem };

                // Keeps non-BO entries and BO entries whose RecordYearId is 0. Sorts newest date
                // first, then non-BO before BO on the same day, then by year and record id
                // descending. The balance walk below therefore takes the latest movements first.
                List<BatchModel> deliveriesBO = allDeliveries.Where(x => x.Currency == currencyItem && (!x.IsBO || (x.IsBO && x.RecordYearId == 0)))
                    .OrderByDescending(x => x.Date).ThenBy(x => x.IsBO)
                    .ThenByDescending(x => x.RecordYear).ThenByDescending(x => x.RecordId).ToList();

                List<BatchModel> releasesBO = allReleases.Where(x => x.Currency == currencyItem && (!x.IsBO || (x.IsBO && x.RecordYearId == 0)))
                    .OrderByDescending(x => x.Date).ThenBy(x => x.IsBO)
                    .ThenByDescending(x => x.RecordYear).ThenByDescending(x => x.RecordId).ToList();

                // The account may be missing from the configuration; the null-conditional leaves
                // boData null, which is treated as no BO.
                StorageAccountModel storageAccount = config.StorageAccounts.FirstOrDefault(x => x.Account == account.Account);
                BODataModel boData = storageAccount?.BO.FirstOrDefault(x => x.Currency == currencyItem);
                decimal boValue = 0;
                if (boData != null)
                    boValue = boData.BOValue;

                if (boValue != 0)
                {
                    // Opening batches for the BO amount are appended after the date-sorted
                    // entries, so the newest-first walk reaches them last. A positive BO extends
                    // the deliveries; a negative one extends the releases.
                    List<BatchModel> boBatch = DbHelper.GetCurrencyBOBatches(boValue, fkEvidenceNumbers, yearId, dateFrom, account, currencyItem);

                    if (boValue > 0)
                    {
                        deliveriesBO.AddRange(boBatch);
                    }
                    else
                    {
                        releasesBO.AddRange(boBatch);
                    }


                    // Turns the BO entries already on the relevant side into a signed total
                    // comparable with boValue: positive for deliveries, negated for releases.
                    decimal deliveriesBOValue = boValue > 0 ? deliveriesBO.Where(x => x.IsBO).Sum(x => x.Amount) :
                                                              releasesBO.Where(x => x.IsBO).Sum(x => x.Amount) * -1;

                    // Applies only when DbHelper produced no opening batches, the storage starts
                    // on the first day of the year, and the stored BO entries disagree with the
                    // configuration. For example, boValue 1000 against existing BO entries
                    // totalling 800 sets the first BO delivery to 1000 and reprices it at its own
                    // rate, rounded to 2 places.
                    if (!boBatch.Any() && yearInfo.Begin == config.StorageStartDate && boValue != deliveriesBOValue)
                    {
                        var item = boValue > 0 ? deliveriesBO.Where(x => x.IsBO).FirstOrDefault() :
                                                 releasesBO.Where(x => x.IsBO).FirstOrDefault();

                        if (item != null)
                        {
                            item.Amount = Math.Abs(boValue);
                            item.AmountPLN = Math.Round(item.Amount * item.Rate, 2);
                        }
                    }
                }


                // Net open amount in currency, rounded to 2 places: deliveries 500 and releases
                // 320 give 180 (debit side), while deliveries 100 and releases 250 give -150
                // (credit side).
                decimal balanceLeft = Math.Round(deliveriesBO.Sum(x => x.Amount) - releasesBO.Sum(x => x.Amount), 2);
                // Currencies that net to exactly zero produce no CurrencyBalanceModel at all.
                if (balanceLeft != 0)
                {
                    cb.Balance = balanceLeft;
                    // Balance is stored as a magnitude; BalanceSide carries the sign.
                    if (balanceLeft < 0)
                        cb.Balance = -cb.Balance;
                    cb.BalancePLN = 0;

                    if (balanceLeft > 0)
                    {
                        cb.BalanceSide = AccountSide.Debit;

                        // Records returned here are passed over in the walk, so they never count
                        // toward the balance.
                        List<int> incomingTransferStornoRecordsToSkip = DbHelper.GetIncomingTransferStornoRecordsToSkip(yearId, currencyItem, account, true);
                        // With balance 150 and deliveries (newest first) of 100, 80 and 50: 100 is
                        // taken whole (50 left), 80 is cut to 50 and repriced at its rate (0
                        // left), and 50 is not taken. The capping changes the delivery objects
                        // themselves.
                        foreach (var item in deliveriesBO)
                        {
                            if (incomingTransferStornoRecordsToSkip.Contains(item.RecordId))
                                continue;

                            if (balanceLeft > 0)
                            {
                                if (item.Amount > balanceLeft)
                                {
                                    item.Amount = balanceLeft;
                                    item.AmountPLN = item.Amount * item.Rate;
                                }
                                // Inserting at the front reverses the newest-first walk, so
                                // cb.Deliveries ends up oldest-first.
                                cb.Deliveries.Insert(0, item);
                                cb.BalancePLN += item.AmountPLN;

                                balanceLeft -= item.Amount;
                            }
                        }
                    }
                    else
                    {
                        cb.BalanceSide = AccountSide.Credit;

                        List<int> outgoingTransferStornoRecordsToSkip = DbHelper.GetOutgoingTransferStornoRecordsToSkip(yearId, currencyItem, account);
                        List<BatchCorrectionModel> corrections = DbHelper.GetCreditBatchCorrections(fkEvidenceNumbers, yearId, currencyItem, account);

                        // From here balanceLeft is positive, so the same covering walk used on the
                        // debit side applies to the releases.
                        balanceLeft = -balanceLeft;
                        for (int r = 0; r < releasesBO.Count; r++)
                        {
                            BatchModel releaseItem = releasesBO[r];
                            if (outgoingTransferStornoRecordsToSkip.Contains(releaseItem.RecordId))
                                continue;

                            // Entries whose description starts with "tr__" are skipped as
                            // candidates unless they are BO entries; they appear only as
                            // replacements for the release they describe.
                            if (releaseItem.IsBO || !releaseItem.RecordDescription.StartsWith("tr__"))
                            {
                                if (balanceLeft > 0)
                                {
                                    BatchModel transferSettleRecord = null;
                                    BatchCorrectionModel corrArecord = null;
                                    // A release settled by an internal transfer is replaced by a
                                    // new BatchModel built from the
                                    // "tr__{currency}_{account}_{RecordId}" record and priced at
                                    // that record's rate. The match uses StartsWith, so suffixes
                                    // after the record id also match.
                                    if ((transferSettleRecord = releasesBO.Where(x => x.RecordDescription.StartsWith($"tr__{currencyItem}_{account.Account}_{releaseItem.RecordId}")).FirstOrDefault()) != null)
                                    {
                                        releaseItem = new BatchModel(transferSettleRecord);
                                        releaseItem.Rate = transferSettleRecord.Rate;
                                        releaseItem.AmountPLN = Math.Round(releaseItem.Amount * releaseItem.Rate, 2);
                                    }
                                    else if ((corrArecord = corrections.FirstOrDefault(x => x.RecordDescription.StartsWith($"bc__{currencyItem}_{account.Account}_{releaseItem.RecordId}"))) != null)
                                    {
                                        // A credit batch correction keyed
                                        // "bc__{currency}_{account}_{RecordId}" reprices the
                                        // release at the corrected rate. The release object itself
                                        // is changed, rounded to 2 places.
                                        releaseItem.Rate = corrArecord.Rate;
                                        releaseItem.AmountPLN = Math.Round(releaseItem.Amount * releaseItem.Rate, 2);
                                    }


                                    // The oldest release taken is cut to the remaining balance, as
                                    // on the debit side, and repriced without rounding.
                                    if (releaseItem.Amount > balanceLeft)
                                    {
                                        releaseItem.Amount = balanceLeft;
                                        releaseItem.AmountPLN = releaseItem.Amount * releaseItem.Rate;
                                    }

                                    // Credit-side open items also go into cb.Deliveries,
                                    // oldest-first; BalanceSide is what tells the two cases apart.
                                    cb.Deliveries.Insert(0, releaseItem);
                                    cb.BalancePLN += releaseItem.AmountPLN;

                                    balanceLeft -= releaseItem.Amount;
                                }
                            }
                        }
                    }

                    result.Add(cb);
                }
            }


            return result;
        }

        /// <summary>
        /// True only when the "Pracownicy" dictionary is found, the element lookup for position
        /// succeeds, and the returned element has a positive IntId. Any failed lookup gives false.
        /// </summary>
        internal static bool EmployeeExistsByPos(string position)
        {
            bool result = false;

            IResult xRes;
            xRes = FDicts.GetDictByShortcut("Pracownicy", out var dict);
            if (xRes.Success)
            {
                xRes = FElements.GetElementByKindAndAccount(dict.Id.GuidId, position, false, out var xElement);
                if (xRes.Success)
                {  // element istnieje w dicie
                   // jeżeli id elementu Pos jest większe od zera to pos jest przypisane do pracownika
                    if (xElement.Id.IntId > 0)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same lookup against the "Kontrahenci" dictionary; here a successful lookup that returns
        /// any element counts, whatever its id.
        /// </summary>
        internal static bool ContractorExistsByPos(string position)
        {
            bool result = false;

            IResult xRes;
            xRes = FDicts.GetDictByShortcut("Kontrahenci", out var dict);
            if (xRes.Success)
            {
                xRes = FElements.GetElementByKindAndAccount(dict.Id.GuidId, position, false, out var xElement);
                if (xRes.Success)
                {  // element istnieje w dicie
                    if (xElement != null)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same check as ContractorExistsByPos, against the "Rachunki bankowe firmy" dictionary.
        /// </summary>
        internal static bool BankAccountExistsByPos(string position)
        {
            bool result = false;

            IResult xRes;
            xRes = FDicts.GetDictByShortcut("Rachunki bankowe firmy", out var dict);
            if (xRes.Success)
            {
                xRes = FElements.GetElementByKindAndAccount(dict.Id.GuidId, position, false, out var xElement);
                if (xRes.Success)
                {  // element istnieje w dicie
                    if (xElement != null)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same check against any dictionary chosen by numeric id instead of shortcut.
        /// </summary>
        internal static bool DictElementExistsByPos(int dictId, string position)
        {
            bool result = false;

            IResult xRes;
            // The identifier pairs dictId with an empty GUID, so the lookup relies on the integer
            // part.
            xRes = FDicts.GetDict(new CIdentifier(dictId, default(Guid)), out var dict);
            if (xRes.Success)
            {
                xRes = FElements.GetElementByKindAndAccount(dict.Id.GuidId, position, false, out var xElement);
                if (xRes.Success)
                {  // element istnieje w dicie
                    if (xElement != null)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Pobranie kont magazynów walut z danego roku
        /// </summary>
        /// <returns></returns>
        public static List<string> GetCurrencyStorageAccountsByYear(int yearId)
        {
            // Returns the "Wartość" account text of every storage-account element for yearId, in
            // the order the dictionary returns them, without sorting. A null dictionary gives an
            // empty list.
            FDicts.GetDictByShortcut("Magazyn walut", out var dict);

            List<string> result = new List<string>();
            if (dict != null)
            {
                FElements.GetElements(dict.Id, out var elements);

                foreach (var item in elements)
                {
                    // magazyny walut
                    if (CurrencyStorageAccountByYear(yearId, item))
                    {
                        result.Add(item.ExtendedAttributes.First(x => x.Name == "Wartość").Value.ToString());
                    }
                }
                // Releases the element collection once the account texts have been copied out as
                // strings.
                elements.Dispose();
            }

            return result;
        }
        /// <summary>
        /// Pobiera transze i transe
        /// </summary>
        /// <param name="dateFrom"></param>
        /// <param name="dateTo"></param>
        /// <returns></returns>
        internal static List<CurrencyFlowModel> GetCurrencyFlowOld(ConfigModel config, IFkEvidenceNumbers fkEvidenceNumbers, int yearId,
            AccountModel account, string currency, DateTime dateFrom, DateTime dateTo, out bool isBalanceCredit)
        {
            // Pairs each delivery, in date order, with the oldest unmatched releases until its
            // amount is used up. It splits a release that only partly fits and gives each piece a
            // division id. Releases dated before their delivery are flagged with an error message
            // instead of changing sides, and only a positive BO is added.
            var result = new List<CurrencyFlowModel>();

            List<int> transferSettleRecords = DbHelper.GetIncomingTransferStornoRecordsToSkip(yearId, currency, account, false);
            List<int> outgoingTransferSettlements = DbHelper.GetOutgoingTransferStornoRecordsToSkip(yearId, currency, account);

            // Deliveries run oldest date first, with BO entries before other entries of the same
            // day, then by record id.
            List<BatchModel> allDeliveries = DbHelper.GetCurrencyDeliveries(fkEvidenceNumbers, yearId, account, dateTo, currency, transferSettleRecords, config.StorageStartDate, false)
                                                .OrderBy(x => x.Date).ThenByDescending(x => x.IsBO).ThenBy(x => x.RecordId).ToList();

            // Delivery entries whose description starts with "tr__" are not processed as
            // deliveries. They only stand in for the delivery their description names.
            var incomingTransfer = allDeliveries.Where(x => x.RecordDescription.StartsWith("tr__")).ToList();

            List<BatchModel> allReleases = DbHelper.GetCurrencyReleases(fkEvidenceNumbers, yearId, account, dateTo, currency, outgoingTransferSettlements, config.StorageStartDate, false);

            List<BatchModel> outgoingTransfer = allReleases.Where(x => x.RecordDescription.StartsWith("tr__")).ToList();

            List<BatchCorrectionModel> corrections = DbHelper.GetCurrencyCorrections(fkEvidenceNumbers, yearId, currency, account);

            // BO
            // pobranie wartosci rozbicia BO dla aktualnie wybranego konta magazynu
            BODataModel boData = config.StorageAccounts.First(x => x.Account == account.Account).BO.FirstOrDefault(x => x.Currency == currency);
            // First throws when the account is not among the configured storage accounts. A
            // missing currency in its BO split leaves boValue at 0.
            decimal boValue = 0;
            if (boData != null)
                boValue = boData.BOValue;

            // na koncie jest rozbicie BO z poprzedniego roku
            if (boValue > 0)
            {
                // Opening batches are put before all other deliveries, so they are matched against
                // releases first.
                var boDeliveries = DbHelper.GetCurrencyBOBatches(boValue, fkEvidenceNumbers, yearId, config.StorageStartDate, account, currency)
                    .OrderBy(x => x.Date).ThenBy(x => x.RecordId).ToList();


                allDeliveries.InsertRange(0, boDeliveries);
            }

            // Division counter for split releases. It grows each time a release is cut and returns
            // to 0 once a release is fully consumed, so consecutive pieces of one release get ids
            // 0, 1, 2 and so on.
            int divId = 0;
            for (int i = 0; i < allDeliveries.Count; i++)
            {
                BatchModel item = allDeliveries[i];

                // Skips the transfer entries themselves; they only enter the list as copies placed
                // where the delivery they settle used to be.
                if (incomingTransfer.Contains(item))
                    continue;

                // dostawa jest zrealizowanym transferem wewnetrznym się wyzerowujacym
                // trzeba dostawę zastąpić rozchodami - wszystkie rozchody z tego dnia
                // ...i przenieść na tę pozycję z dostaw
                if (incomingTransfer.Any(x => x.RecordDescription == $"tr__{currency}_{account.Account}_{item.RecordId}"))
                {
                    // The delivery is removed and a copy of each transfer naming it is inserted at
                    // its position. Each copy carries a snapshot of the original and a text with
                    // its document, rate and PLN amount at delivery rate. The loop then continues
                    // with the first copy.
                    BatchModel tmp = new BatchModel(item);
                    allDeliveries.RemoveAt(i);
                    int transferRowOffset = 0;
                    foreach (var transferItem in incomingTransfer.Where(x => x.RecordDescription == $"tr__{currency}_{account.Account}_{tmp.RecordId}"))
                    {
                        transferItem.TransferSettleBeforeData = new BatchModel(tmp);
                        transferItem.IsTransferSettled = true;

                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine($"Dane przed rozliczeniem transferu:");
                        sb.AppendLine($"Dokument: {transferItem.TransferSettleBeforeData.DocumentShortcut} {transferItem.TransferSettleBeforeData.DocumentNumber}");
                        sb.AppendLine($"Kurs: {transferItem.TransferSettleBeforeData.Rate}");
                        sb.AppendLine("Kwota PLN: " + transferItem.TransferSettleBeforeData.AmountPLNByDeliveryRate.ToString("N2"));
                        transferItem.TransferSettleBeforeData.Message = sb.ToString();

                        if (allDeliveries.Count > i + transferRowOffset)
                        {
                            allDeliveries.Insert(i + transferRowOffset, new BatchModel(transferItem));
                        }
                        else
                        {
                            allDeliveries.Add(new BatchModel(transferItem));
                        }
                        transferRowOffset++;
                    }
                    item = allDeliveries[i];
                }

                CurrencyFlowModel currencyFlowItem = new CurrencyFlowModel { Account = account, Currency = currency, Delivery = item };

                // Amount of this delivery still free to cover releases; each matched release
                // lowers it.
                decimal balanceLeft = item.Amount;

                // Walks the release list from its end and stops as soon as the delivery is used
                // up.
                for (int v = allReleases.Count - 1; v >= 0; v--)
                {

                    if (outgoingTransfer.Contains(allReleases[v]))
                        continue;

                    // A release dated before its delivery is still matched, but both entries get
                    // an error flag and message.
                    if (allReleases[v].Date < item.Date)
                    {
                        allReleases[v].Error = true;
                        allReleases[v].Message = "Rozchód następuje wcześniej niż przychód";
                        item.Error = true;
                        item.Message = "Przychód zawiera błędne rozchody";
                    }

                    // For example, a delivery of 100 at rate 4.00 against a release of 150 at 4.20
                    // takes a 100 piece with AmountPLN 420.00 and AmountPLNByDeliveryRate 400. The
                    // remaining 50 stays in allReleases repriced to 210, and divId becomes 1 for
                    // its next piece.
                    if (balanceLeft >= allReleases[v].Amount)
                    {
                        balanceLeft -= allReleases[v].Amount;
                        allReleases[v].BalanceLeft = balanceLeft;
                        BatchModel tmp = new BatchModel(allReleases[v]);
                        tmp.AmountPLNByDeliveryRate = item.Rate * tmp.Amount;
                        tmp.DivisionId = divId;
                        // FullId is the key that transfer and correction records use to refer to
                        // this release piece: "rc__{currency}_{account}_{RecordId}-{DivisionId}".
                        tmp.FullId = $"rc__{currency}_{account.Account}_{tmp.RecordId}-{tmp.DivisionId}";
                        currencyFlowItem.Releases.Add(tmp);
                        allReleases.RemoveAt(v);
                        divId = 0;
                    }
                    else
                    {
                        BatchModel tmp = new BatchModel(allReleases[v]);
                        tmp.Amount = balanceLeft;
                        tmp.AmountPLNByDeliveryRate = item.Rate * tmp.Amount;
                        tmp.AmountPLN = Math.Round(tmp.Amount * tmp.Rate, 2);
                        tmp.BalanceLeft = 0;
                        tmp.DivisionId = divId;
                        tmp.FullId = $"rc__{currency}_{account.Account}_{tmp.RecordId}-{tmp.DivisionId}";

                        allReleases[v].Amount -= balanceLeft;
                        allReleases[v].AmountPLN = allReleases[v].Amount * allReleases[v].Rate;
                        currencyFlowItem.Releases.Add(tmp);
                        balanceLeft = 0;

                        divId++;
                    }

                    // zakup obcego dewizowego jest transferem wewnętrznym
                    // dodaje rozliczenie transferu wewnątrz struktury rozchodow ktory rozliczyl dana dostawe
                    BatchModel lastRel = currencyFlowItem.Releases[currencyFlowItem.Releases.Count - 1];
                    // If an outgoing transfer names the piece just added by its
                    // "tr__…-{DivisionId}" key, the transfer record takes the piece's place,
                    // keeping a snapshot of it and its remaining balance.
                    BatchModel transferSettleRecord = null;
                    if ((transferSettleRecord = outgoingTransfer.FirstOrDefault(x => x.RecordDescription == $"tr__{currency}_{account.Account}_{lastRel.RecordId}-{lastRel.DivisionId}")) != null)
                    {
                        transferSettleRecord.TransferSettleBeforeData = new BatchModel(lastRel);

                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine($"Dane przed rozliczeniem transferu:");
                        sb.AppendLine($"Dokument: {transferSettleRecord.TransferSettleBeforeData.DocumentShortcut} {transferSettleRecord.TransferSettleBeforeData.DocumentNumber}");
                        sb.AppendLine($"Kurs: {transferSettleRecord.TransferSettleBeforeData.Rate}");
                        sb.AppendLine("Kwota PLN: " + transferSettleRecord.TransferSettleBeforeData.AmountPLN.ToString("N2"));
                        transferSettleRecord.TransferSettleBeforeData.Message = sb.ToString();

                        transferSettleRecord.BalanceLeft = transferSettleRecord.TransferSettleBeforeData.BalanceLeft;
                        transferSettleRecord.IsTransferSettled = true;

                        currencyFlowItem.Releases.Remove(lastRel);
                        currencyFlowItem.Releases.Add(transferSettleRecord);
                    }
                    else if ((corrections.FirstOrDefault(x => x.RecordDescription == $"rc__{currency}_{account.Account}_{lastRel.RecordId}-{lastRel.DivisionId}")) != null)
                    {
                        BatchCorrectionModel correction = corrections.FirstOrDefault(x => x.RecordDescription == $"rc__{currency}_{account.Account}_{lastRel.RecordId}-{lastRel.DivisionId}");
                        // The correction's PLN sign comes from (int)Side * 2 - 1, which maps an
                        // integer side of 0 to -1 and 1 to +1. The entry is added after the piece
                        // it corrects.
                        currencyFlowItem.Releases.Add(new BatchModel() { Type = BatchType.Correction, Date = correction.OperationDate, Period = correction.DocumentPeriod, RecordYear = correction.RecordYear, PeriodString = DbHelper.ConvertMonthToRoman(int.Parse(correction.DocumentPeriod.ToString("%M"))),
                            AmountPLN = ((int)correction.Side * 2 - 1) * correction.CorrectionValue, DocumentId = correction.DocumentId, DocumentName = correction.DocumentName, DocumentNumber = correction.DocumentNumber, DocumentShortcut = correction.DocumentType, DocumentSource = correction.DocumentSource, DocumentEvNumber = correction.DocumentEvNumber,
                                PositionId = correction.PositionId, OppositeAccount = correction.OppositeAccount, RecordDescription = correction.RecordDescription
                        });
                    }

                    if (balanceLeft == 0)
                        break;
                }

                currencyFlowItem.Delivery.BalanceLeft = balanceLeft;

                // suma wartosci ze zwykłych rozchodów
                decimal squarePlnValue = 0;
                // Same pricing as CalculateBatchCorrections, except that each correction here is
                // rounded once on the difference rather than per term.
                decimal amount = 0;
                foreach (var releaseItem in currencyFlowItem.Releases)
                {
                    amount += releaseItem.AmountPLN;

                    if (releaseItem.Type != BatchType.Correction)
                    {
                        if (currencyFlowItem.Delivery.Rate != releaseItem.Rate)
                        {
                            decimal correctionValue = Math.Round((releaseItem.Amount * currencyFlowItem.Delivery.Rate) - (releaseItem.Amount * releaseItem.Rate), 2);
                            releaseItem.Correction.CorrectionValue = correctionValue;
                        }
                        squarePlnValue += Math.Round(releaseItem.AmountPLN, 2) + Math.Round(releaseItem.Correction.CorrectionValue, 2);
                    }

                    //ostatnie rozchodowanie doliczeniem kurs
                    if (releaseItem.Equals(currencyFlowItem.Releases.Last()) && releaseItem.BalanceLeft == 0)
                    {
                        if (Math.Round(currencyFlowItem.Delivery.AmountPLN, 2) != squarePlnValue)
                        {
                            releaseItem.Correction.CorrectionValue += Math.Round(currencyFlowItem.Delivery.AmountPLN, 2) - squarePlnValue;
                        }
                    }
                }

                // A fully used delivery is marked settled in PLN when its value at delivery rate
                // and the summed release amounts differ by less than 0.01.
                if (currencyFlowItem.Delivery.BalanceLeft == 0)
                {
                    currencyFlowItem.Delivery.BalanceLeftPLN = currencyFlowItem.Delivery.AmountPLNByDeliveryRate - amount;
                    currencyFlowItem.Delivery.IsSettledPLN = false;

                    if (Math.Abs(currencyFlowItem.Delivery.BalanceLeftPLN) < 0.01m)
                    {
                        currencyFlowItem.Delivery.IsSettledPLN = true;
                    }
                }

                result.Add(currencyFlowItem);
            }

            // Deliveries after dateTo are dropped, along with all their matched releases.
            result = result.Where(x => x.Delivery.Date <= dateTo).ToList();

            // usuń z salda otwarcia rozliczenia jeżeli data rozliczenia jest wcześniejsza niż okres ręczny
            for (int j = result.Count - 1; j >= 0; j--)
            {
                // For deliveries before dateFrom, releases before dateFrom are removed together
                // with a correction entry directly after them, and the delivery amount is rebuilt
                // from what remains. For example, 1000 with releases of 300 before dateFrom and
                // 200 after, leaving 500, becomes 700. Deliveries with no releases left disappear.
                if (result[j].Delivery.Date < dateFrom)
                {
                    for (int r = result[j].Releases.Count - 1; r >= 0; r--)
                    {
                        if (result[j].Releases[r].Date < dateFrom && result[j].Releases[r].Type != BatchType.Correction)
                        {
                            if (r < result[j].Releases.Count - 1)
                            {
                                if (result[j].Releases[r + 1].Type == BatchType.Correction)
                                {
                                    result[j].Releases.RemoveAt(r + 1);
                                }
                            }

                            result[j].Releases.RemoveAt(r);
                        }
                    }

                    decimal amount = result[j].Releases.Sum(x => x.Amount);
                    result[j].Delivery.Amount = result[j].Delivery.BalanceLeft + amount;
                    result[j].Delivery.AmountPLN = Math.Round(result[j].Delivery.Amount * result[j].Delivery.Rate, 2);

                    if(result[j].Releases.Count == 0)
                        result.RemoveAt(j);
                }
            }

            // True when the last remaining delivery is fully used and some entry dated on or
            // before dateTo is still in allReleases.
            isBalanceCredit = false;
            if (result.Any() && result[result.Count - 1].Delivery.BalanceLeft == 0)
                if (allReleases.Count(x => x.Date <= dateTo) > 0)
                    isBalanceCredit = true;


            return result;
        }

        /// <summary>
        /// Current flow routine. The balance is handled as a chain of pairings that can move
        /// between sides: entries on the configured correct side act as deliveries first, and when
        /// a release predates the next delivery the two lists swap roles. Afterwards the result is
        /// trimmed to the reporting window, and deliveries on the wrong side get an error message.
        /// </summary>
        internal static List<CurrencyFlowModel> GetCurrencyFlow(ConfigModel config, IFkEvidenceNumbers fkEvidenceNumbers, int yearId,
            AccountModel account, string currency, DateTime dateFrom, DateTime dateTo, out bool isBalanceCredit)
        {
            var result = new List<CurrencyFlowModel>();
            var yearInfo = DbHelper.GetYearInfo(yearId);

            List<int> transferSettleRecords = DbHelper.GetIncomingTransferStornoRecordsToSkip(yearId, currency, account, false);
            List<int> outgoingTransferSettlements = DbHelper.GetOutgoingTransferStornoRecordsToSkip(yearId, currency, account);

            // Deliveries are ascending. Releases are descending, so reading them from the end, as
            // createFlowItem does, gives the same chronological order with BO entries before
            // others on the same day.
            List<BatchModel> allDeliveries = DbHelper.GetCurrencyDeliveries(fkEvidenceNumbers, yearId, account, dateTo, currency, transferSettleRecords, config.StorageStartDate, false)
                                                .OrderBy(x => x.Date).ThenByDescending(x => x.IsBO).ThenBy(x => x.RecordId).ToList();

            List<BatchModel> allReleases = DbHelper.GetCurrencyReleases(fkEvidenceNumbers, yearId, account, dateTo, currency, outgoingTransferSettlements, config.StorageStartDate, false)
                                                .OrderByDescending(x => x.Date).ThenBy(x => x.IsBO).ThenByDescending(x => x.RecordId).ToList();

            // Transfer entries are grouped by their own side rather than by the list they came
            // from: debit-side "tr__" entries are incoming and credit-side ones outgoing,
            // whichever list holds them.
            var incomingTransfer = allDeliveries.Where(x => x.RecordDescription.StartsWith("tr__") && x.BatchSide == AccountSide.Debit).ToList();
            incomingTransfer.AddRange(allReleases.Where(x => x.RecordDescription.StartsWith("tr__") && x.BatchSide == AccountSide.Debit).ToList());

            List<BatchModel> outgoingTransfer = allReleases.Where(x => x.RecordDescription.StartsWith("tr__") && x.BatchSide == AccountSide.Credit).ToList();
            outgoingTransfer.AddRange(allDeliveries.Where(x => x.RecordDescription.StartsWith("tr__") && x.BatchSide == AccountSide.Credit).ToList());

            List<BatchCorrectionModel> corrections = DbHelper.GetCurrencyCorrections(fkEvidenceNumbers, yearId, currency, account);

            List<BatchCorrectionModel> creditBatchCorrections = DbHelper.GetCreditBatchCorrections(fkEvidenceNumbers, yearId, currency, account);

            // BO
            // pobranie wartosci rozbicia BO dla aktualnie wybranego konta magazynu
            BODataModel boData = config.StorageAccounts.First(x => x.Account == account.Account).BO.FirstOrDefault(x => x.Currency == currency);
            decimal boValue = 0;
            if (boData != null)
                boValue = boData.BOValue;

            // Matching starts on the debit side; changeSide asks the loop below to swap roles
            // before the next pairing.
            AccountSide side = AccountSide.Debit;
            bool changeSide = false;
            if (boValue != 0)
            {
                var boBatch = DbHelper.GetCurrencyBOBatches(boValue, fkEvidenceNumbers, yearId, config.StorageStartDate, account, currency).OrderBy(x => x.Date).ThenBy(x => x.RecordId).ToList();
                
                // na koncie jest rozbicie BO z poprzedniego roku
                if (boValue > 0)
                {
                    // A positive BO adds opening deliveries ahead of everything else.
                    allDeliveries.InsertRange(0, boBatch);
                }
                else
                {
                    // Sorted descending and appended, so the opening releases sit at the end of
                    // the list, the first place createFlowItem reads from, and a side swap is
                    // requested.
                    boBatch = boBatch.OrderByDescending(x => x.Date).ThenByDescending(x => x.RecordId).ToList();
                    allReleases.AddRange(boBatch);
                    changeSide = true;
                }

                decimal deliveriesBOValue = boValue > 0 ? allDeliveries.Where(x => x.IsBO).Sum(x => x.Amount) :
                                                                    allReleases.Where(x => x.IsBO).Sum(x => x.Amount) * -1;

                // Same BO correction as in GetCurrencyBalance: with no generated opening batches
                // and the storage starting on the first day of the year, the first BO entry is set
                // to the configured amount.
                if (!boBatch.Any() && yearInfo.Begin == config.StorageStartDate && boValue != deliveriesBOValue)
                {
                    // zmiana BO
                    var itemBo = boValue > 0 ? allDeliveries.Where(x => x.IsBO).FirstOrDefault() :
                                                     allReleases.Where(x => x.IsBO).FirstOrDefault();

                    if (itemBo != null)
                    {
                        itemBo.Amount = Math.Abs(boValue);
                        itemBo.AmountPLN = Math.Round(itemBo.Amount * itemBo.Rate, 2);
                    }
                }
            }

            // jeżeli nie ma transz
            if (!allDeliveries.Any())
                changeSide = true;

            
            // Runs before matching, so deliveries settled by incoming transfers are already
            // replaced by the transfer copies when pairing starts.
            MergeIncomingTransfersToBatches(currency, account, allDeliveries, incomingTransfer);

            // Both names start as the same lists. createFlowItem removes entries from them, and a
            // side swap replaces them with newly sorted copies.
            List<BatchModel> filteredDeliveries = allDeliveries;
            List<BatchModel> filteredReleases = allReleases;

            CurrencyFlowModel flowItem = null;
            CorrectBalanceSide correctBalanceSide = config.StorageAccounts.First(x => x.Account == account.Account).CorrectBalanceSide;

            // side is Debit here, so only a Credit setting triggers the swap. Setting changeSide
            // again has no further effect when a negative BO already set it.
            if (correctBalanceSide == CorrectBalanceSide.Debit && side == AccountSide.Credit)
                changeSide = true;
            else if (correctBalanceSide == CorrectBalanceSide.Credit && side == AccountSide.Debit)
                changeSide = true;

            // Each pass takes one delivery. A null result with releases left, or a request from
            // createFlowItem, swaps sides. The loop ends when a pass produces nothing and no swap
            // is pending, which requires both lists to be empty of usable entries.
            do
            {
                if (changeSide)
                {
                    side = side == AccountSide.Debit ? AccountSide.Credit : AccountSide.Debit;
                    
                    //  snapshot to trzyma aktualny widok tranz
                    List<BatchModel> deliveriesSnapshot = filteredDeliveries.ToList();
                    
                    // The snapshot keeps the old deliveries before filteredDeliveries is
                    // overwritten; the old releases become deliveries ascending, and the old
                    // deliveries become releases descending.
                    filteredDeliveries = filteredReleases.OrderBy(x => x.Date).ThenByDescending(x => x.IsBO).ThenBy(x => x.RecordId).ToList();
                    filteredReleases = deliveriesSnapshot.OrderByDescending(x => x.Date).ThenBy(x => x.IsBO).ThenByDescending(x => x.RecordId).ToList();

                    changeSide = false;
                }


                flowItem = createFlowItem(config, currency, account, side, correctBalanceSide, filteredDeliveries, filteredReleases, incomingTransfer, outgoingTransfer, corrections, creditBatchCorrections, ref changeSide);
                // Credit-side flows whose delivery is only a transfer entry are consumed without
                // being listed.
                if (flowItem != null)
                {
                    // dostawa z transferu nie powinna sie znalezc na liscie, dodawana w createFlowItem
                    if (flowItem.DeliverySide != AccountSide.Credit || !flowItem.Delivery.IsTransfer)
                        result.Add(flowItem);
                }
                else
                {
                    // No delivery was produced. Either none remain, or a release predates the
                    // current delivery; in both cases leftover releases are retried as deliveries
                    // on the other side.
                    if (filteredReleases.Any())
                        changeSide = true;
                }

            } while (changeSide || flowItem != null);

            // sprawdzenie że wszystkie transze z rozliczonych transferów
            // powinny mieć flagę że to nie jest transfer
            foreach (var item in result)
            {
                // sprawdzenie czy transze z rozliczonych transferów mają flagę różną od transferu
                if (item.DeliverySide == AccountSide.Credit &&
                    item.Delivery.IsTransfer && item.Delivery.IsTransferSettled)
                {
                    // Credit-side deliveries that came from a settled transfer are shown as
                    // ordinary deliveries.
                    item.Delivery.IsTransfer = false;
                }
            }



            result = result.Where(x => x.Delivery.Date <= dateTo).ToList();

            // usuń z salda otwarcia rozliczenia jeżeli data rozliczenia jest wcześniejsza niż okres ręczny
            for (int j = result.Count - 1; j >= 0; j--)
            {
                // Same trimming as GetCurrencyFlowOld. An emptied delivery is always removed when
                // dateFrom is not the storage start. When dateFrom is the storage start, it is
                // removed only if the storage starts on the first day of the year and the delivery
                // is not BO.
                if (result[j].Delivery.Date < dateFrom)
                {
                    for (int r = result[j].Releases.Count - 1; r >= 0; r--)
                    {
                        if (result[j].Releases[r].Date < dateFrom && result[j].Releases[r].Type != BatchType.Correction)
                        {
                            if (r < result[j].Releases.Count - 1)
                            {
                                if (result[j].Releases[r + 1].Type == BatchType.Correction)
                                {
                                    result[j].Releases.RemoveAt(r + 1);
                                }
                            }

                            result[j].Releases.RemoveAt(r);
                        }
                    }

                    decimal amount = result[j].Releases.Sum(x => x.Amount);
                    result[j].Delivery.Amount = result[j].Delivery.BalanceLeft + amount;
                    result[j].Delivery.AmountPLN = Math.Round(result[j].Delivery.Amount * result[j].Delivery.Rate, 2);

                    if (result[j].Releases.Count == 0)
                        if(dateFrom != config.StorageStartDate || config.StorageStartDate == yearInfo.Begin)
                            if(dateFrom != config.StorageStartDate || !result[j].Delivery.IsBO)
                                result.RemoveAt(j);
                }
            }

            // True when the last flow's delivery is a credit-side batch with an unused amount,
            // meaning the account ends in credit.
            isBalanceCredit = false;
            if (result.Any())
                if (result.Last().Delivery.BatchSide == AccountSide.Credit && result.Last().Delivery.BalanceLeft > 0)
                    isBalanceCredit = true;

            // With a Debit or Credit setting, every flow matched on the other side is flagged;
            // Both accepts either side.
            if (correctBalanceSide != CorrectBalanceSide.Both)
            {
                AccountSide correctDeliverySide = correctBalanceSide == CorrectBalanceSide.Debit ? AccountSide.Debit : AccountSide.Credit;
                foreach (var incorrectItem in result.Where(x => x.DeliverySide != correctDeliverySide))
                {
                    incorrectItem.Delivery.Error = true;
                    incorrectItem.Delivery.Message = "Nieprawidłowa strona transzy na koncie";
                }
            }

            return result;
        }

        /// <summary>
        /// w tym miejscu transze po stronie TŻ i TRANZAKCJI musza być dalej od siebie, tak żeby transze rozliczające były umieszczone po stronie odpowiedniej ognwi łańcucha
        /// </summary>
        /// <param name="currency"></param>
        /// <param name="account"></param>
        /// <param name="allDeliveries"></param>
        /// <param name="incomingTransferSettlements"></param>
        private static void MergeIncomingTransfersToBatches(string currency, AccountModel account, List<BatchModel> allDeliveries, List<BatchModel> incomingTransferSettlements)
        {
            // Replaces each delivery named by an incoming transfer with copies of those transfers,
            // in place, and removes the transfer entries themselves. The index is adjusted after
            // every removal or insertion so no entry is skipped or visited twice.
            for (int i = 0; i < allDeliveries.Count; i++)
            {
                BatchModel item = allDeliveries[i];

                if (incomingTransferSettlements.Contains(item))
                {
                    allDeliveries.RemoveAt(i);
                    // Steps back so the entry moved into position i is examined next.
                    i--;
                    continue;
                }

                // dostawa jest zrealizowanym transferem wewnetrznym się wyzerowujacym
                // trzeba dostawę zastąpić rozchodami - wszystkie rozchody z tego dnia
                // ...i przenieść na tę pozycję z dostaw
                if (incomingTransferSettlements.Any(x => x.RecordDescription == $"tr__{currency}_{account.Account}_{item.RecordId}"))
                {
                    // The key "tr__{currency}_{account}_{RecordId}" has no division part, so it
                    // refers to the whole delivery.
                    BatchModel tmp = new BatchModel(item);
                    allDeliveries.RemoveAt(i);
                    int transferRowOffset = 0;
                    foreach (var transferItem in incomingTransferSettlements.Where(x => x.RecordDescription == $"tr__{currency}_{account.Account}_{tmp.RecordId}"))
                    {
                        transferItem.TransferSettleBeforeData = new BatchModel(tmp);
                        transferItem.IsTransferSettled = true;

                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine($"Dane przed rozliczeniem transferu:");
                        sb.AppendLine($"Dokument: {transferItem.TransferSettleBeforeData.DocumentShortcut} {transferItem.TransferSettleBeforeData.DocumentNumber}");
                        sb.AppendLine($"Kurs: {transferItem.TransferSettleBeforeData.Rate}");
                        sb.AppendLine("Kwota PLN: " + transferItem.TransferSettleBeforeData.AmountPLNByDeliveryRate.ToString("N2"));
                        transferItem.TransferSettleBeforeData.Message = sb.ToString();

                        if (allDeliveries.Count > i + transferRowOffset)
                        {
                            allDeliveries.Insert(i + transferRowOffset, new BatchModel(transferItem));
                        }
                        else
                        {
                            allDeliveries.Add(new BatchModel(transferItem));
                        }
                        transferRowOffset++;
                    }
                    // Advances past the inserted copies; together with the loop's increment, i
                    // lands on the first entry after them.
                    i = i + transferRowOffset - 1;
                }
            }
        }

        /// <summary>
        /// Takes the first delivery of the current side and consumes releases from the end of
        /// allReleasesBySide until the delivery is used up. It removes the delivery only when it
        /// returns a flow. A null result means no delivery was available or a release predates it,
        /// and in the second case changeSide is set.
        /// </summary>
        private static CurrencyFlowModel createFlowItem(ConfigModel config, string currency, AccountModel account, AccountSide currentSide,
            CorrectBalanceSide correctBalanceSide,
            List<BatchModel> allDeliveriesBySide, List<BatchModel> allReleasesBySide, List<BatchModel> incomingTransferSettlements,
            List<BatchModel> outgoingTransferSettlements, List<BatchCorrectionModel> corrections, List<BatchCorrectionModel> creditBatchCorrections,
            ref bool changeSide)
        {
            CurrencyFlowModel flowItem = null;

            if (!allDeliveriesBySide.Any())
                return flowItem;

            BatchModel item = allDeliveriesBySide[0];

            flowItem = new CurrencyFlowModel { Account = account, Currency = currency, Delivery = item, DeliverySide = currentSide };

            // aktualna pozycja łaczy dwa transfery - rozliczeniowy i ogólny
            if (outgoingTransferSettlements.Contains(flowItem.Delivery))
            {
                // A delivery that is itself an outgoing transfer entry is consumed with no
                // releases and marked as a transfer; GetCurrencyFlow drops it when it is on the
                // credit side.
                allDeliveriesBySide.RemoveAt(0);
                flowItem.Delivery.IsTransfer = true;
                return flowItem;
            }

            // dodaje rozliczenie transferu wewnątrz struktury rozchodow ktory rozliczyl dana dostawe
            BatchModel transferSettleRecord = null;
            // When an outgoing transfer names this delivery by "tr__…-{DivisionId}", that transfer
            // record becomes the shown delivery. The balance and rate used for matching below
            // still come from the original item.
            if ((transferSettleRecord = outgoingTransferSettlements.FirstOrDefault(x => x.RecordDescription == $"tr__{currency}_{account.Account}_{item.RecordId}-{item.DivisionId}")) != null)
            {
                transferSettleRecord.TransferSettleBeforeData = new BatchModel(item);

                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Dane przed rozliczeniem transferu:");
                sb.AppendLine($"Dokument: {transferSettleRecord.TransferSettleBeforeData.DocumentShortcut} {transferSettleRecord.TransferSettleBeforeData.DocumentNumber}");
                sb.AppendLine($"Kurs: {transferSettleRecord.TransferSettleBeforeData.Rate}");
                sb.AppendLine("Kwota PLN: " + transferSettleRecord.TransferSettleBeforeData.AmountPLN.ToString("N2"));
                transferSettleRecord.TransferSettleBeforeData.Message = sb.ToString();

                transferSettleRecord.BalanceLeft = transferSettleRecord.TransferSettleBeforeData.BalanceLeft;
                transferSettleRecord.IsTransferSettled = true;
                transferSettleRecord.IsTransfer = false;
                transferSettleRecord.Type = BatchType.Delivery;

                flowItem.Delivery = transferSettleRecord;

            }
            else if (flowItem.DeliverySide == AccountSide.Credit && !flowItem.Delivery.IsTransferSettled &&
                    (creditBatchCorrections.FirstOrDefault(x => x.RecordDescription == $"bc__{currency}_{account.Account}_{item.RecordId}-{item.DivisionId}")) != null)
            {
                // zmiana kursu transzy
                BatchCorrectionModel deliveryCorrection = creditBatchCorrections
                    .FirstOrDefault(x => x.RecordDescription == $"bc__{currency}_{account.Account}_{item.RecordId}-{item.DivisionId}");

                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Dane przed korektą wyceny transzy:");
                sb.AppendLine($"Kurs: {flowItem.Delivery.Rate}");
                sb.AppendLine("Kwota PLN: " + flowItem.Delivery.AmountPLNByDeliveryRate.ToString("N2"));
                flowItem.Delivery.Message = sb.ToString();

                // With a credit batch correction, for example 200 at rate 4.10 (820.00) corrected
                // to 4.25, both PLN values become 850.00. Because Delivery is item in this branch,
                // releases are also priced at the corrected rate.
                decimal rate = deliveryCorrection.Rate;
                flowItem.Delivery.Correction = deliveryCorrection;
                flowItem.Delivery.Type = BatchType.Delivery ;
                flowItem.Delivery.Rate = rate;
                flowItem.Delivery.AmountPLNByDeliveryRate = flowItem.Delivery.AmountPLN = Math.Round(flowItem.Delivery.Amount * rate, 2);
                flowItem.Delivery.IsCorrected = true;
            }
            else
            {
                // brak transferu
                // brak zmiany kursu
                item.Type = BatchType.Delivery ;
                // Plain delivery: both PLN values are the unrounded amount times the rate.
                item.AmountPLN = item.AmountPLNByDeliveryRate = item.Rate * item.Amount;
            }

            decimal balanceLeft = item.Amount;

            for (int v = allReleasesBySide.Count - 1; v >= 0; v--)
            {
                if (outgoingTransferSettlements.Contains(allReleasesBySide[v]))
                    continue;

                // Returns null without removing the delivery; after the caller swaps sides, the
                // earliest release comes first among the new deliveries.
                if (allReleasesBySide[v].Date < item.Date)
                {
                    changeSide = true;
                    return null;
                }

                // A release that fits whole is copied into the flow and removed; the original's
                // BalanceLeft records what the delivery still has free after it.
                if (balanceLeft >= allReleasesBySide[v].Amount)
                {
                    balanceLeft -= allReleasesBySide[v].Amount;
                    allReleasesBySide[v].BalanceLeft = balanceLeft;

                    BatchModel releaseItem = new BatchModel(allReleasesBySide[v]);
                    releaseItem.AmountPLNByDeliveryRate = item.Rate * releaseItem.Amount;
                    
                    releaseItem.FullId = $"rc__{currency}_{account.Account}_{releaseItem.RecordId}-{releaseItem.DivisionId}";

                    releaseItem.Type = BatchType.Release ;

                    flowItem.Releases.Add(releaseItem);
                    allReleasesBySide.RemoveAt(v);
                }
                else
                {
                    // A release that does not fit is split: the copy takes the remaining balance,
                    // and the original keeps the rest, rounded to 2 places. With release 150
                    // (division 0) against balance 100, the flow gets piece "…-0" of 100 and the
                    // list keeps 50 as division 1.
                    BatchModel tmp = new BatchModel(allReleasesBySide[v]);
                    tmp.Amount = balanceLeft;
                    tmp.AmountPLNByDeliveryRate = item.Rate * tmp.Amount;  // balance deficit * rate of item that settle the deficit
                    tmp.AmountPLN = Math.Round(tmp.Amount * tmp.Rate, 2);
                    tmp.BalanceLeft = 0;

                    tmp.FullId = $"rc__{currency}_{account.Account}_{tmp.RecordId}-{tmp.DivisionId}";

                    tmp.Type = BatchType.Release;

                    allReleasesBySide[v].Amount -= balanceLeft;
                    allReleasesBySide[v].Amount = Math.Round(allReleasesBySide[v].Amount, 2);
                    allReleasesBySide[v].AmountPLN = allReleasesBySide[v].Amount * allReleasesBySide[v].Rate;
                    // Giving the remainder the next division id keeps the FullId of every piece of
                    // one release distinct.
                    allReleasesBySide[v].DivisionId = tmp.DivisionId + 1;

                    flowItem.Releases.Add(tmp);
                    balanceLeft = 0;
                }

                // zakup obcego dewizowego jest transferem wewnętrznym
                // dodaje rozliczenie transferu wewnątrz struktury rozchodow ktory rozliczyl dana dostawe
                BatchModel lastRel = flowItem.Releases.Last();

                transferSettleRecord = null;
                // Matching by the piece's "tr__…-{DivisionId}" key lets an outgoing transfer
                // replace exactly the piece it settled, keeping a snapshot and the piece's
                // remaining balance.
                if ((transferSettleRecord = outgoingTransferSettlements.FirstOrDefault(x => x.RecordDescription == $"tr__{currency}_{account.Account}_{lastRel.RecordId}-{lastRel.DivisionId}")) != null)
                {

                    transferSettleRecord.TransferSettleBeforeData = new BatchModel(lastRel);

                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine($"Dane przed rozliczeniem transferu:");
                    sb.AppendLine($"Dokument: {transferSettleRecord.TransferSettleBeforeData.DocumentShortcut} {transferSettleRecord.TransferSettleBeforeData.DocumentNumber}");
                    sb.AppendLine($"Kurs: {transferSettleRecord.TransferSettleBeforeData.Rate}");
                    sb.AppendLine("Kwota PLN: " + transferSettleRecord.TransferSettleBeforeData.AmountPLN.ToString("N2"));
                    transferSettleRecord.TransferSettleBeforeData.Message = sb.ToString();

                    transferSettleRecord.BalanceLeft = transferSettleRecord.TransferSettleBeforeData.BalanceLeft;
                    transferSettleRecord.IsTransferSettled = true;
                    transferSettleRecord.Type = BatchType.Release;
                    flowItem.Releases.Remove(lastRel);
                    flowItem.Releases.Add(transferSettleRecord);
                }
                else if ((corrections.FirstOrDefault(x => x.RecordDescription == $"rc__{currency}_{account.Account}_{lastRel.RecordId}-{lastRel.DivisionId}")) != null)
                {
                    BatchCorrectionModel correction = corrections.FirstOrDefault(x => x.RecordDescription == $"rc__{currency}_{account.Account}_{lastRel.RecordId}-{lastRel.DivisionId}");
                    // The correction's PLN sign combines the release side (+1 credit, -1 debit)
                    // with (int)Side * 2 - 1. For example, side value 1, CorrectionValue 12.50 and
                    // a debit release give -12.50.
                    flowItem.Releases.Add(new BatchModel()
                    {
                        Type = BatchType.Correction,
                        Date = correction.OperationDate,
                        Period = correction.DocumentPeriod,
                        RecordYear = correction.RecordYear,
                        PeriodString = DbHelper.ConvertMonthToRoman(int.Parse(correction.DocumentPeriod.ToString("%M"))),

                        AmountPLN = (lastRel.BatchSide == AccountSide.Credit ? 1 : -1) * ((int)correction.Side * 2 - 1) * correction.CorrectionValue,
                        DocumentId = correction.DocumentId,
                        DocumentName = correction.DocumentName,
                        DocumentNumber = correction.DocumentNumber,
                        DocumentShortcut = correction.DocumentType,
                        DocumentSource = correction.DocumentSource,
                        DocumentEvNumber = correction.DocumentEvNumber,
                        PositionId = correction.PositionId,
                        OppositeAccount = correction.OppositeAccount,
                        RecordDescription = correction.RecordDescription
                    });
                }

                if (balanceLeft == 0)
                    break;
            }

            flowItem.Delivery.BalanceLeft = balanceLeft;

            // The delivery is removed only here, after matching succeeded, so an early null return
            // leaves it for the swapped pass.
            allDeliveriesBySide.RemoveAt(0);

            CalculateBatchCorrections(flowItem);

            // Once the last delivery of this side is used, any leftover releases must continue on
            // the other side.
            if (!allDeliveriesBySide.Any() && allReleasesBySide.Any())
            {
                changeSide = true;
            }

            return flowItem;
        }

        /// <summary>
        /// Sets each release's rate-difference correction against the delivery rate and pushes any
        /// rounding leftover into the last release. It also sets the delivery's PLN remainder and
        /// settled flag once the delivery is fully used.
        /// </summary>
        public static void CalculateBatchCorrections(CurrencyFlowModel flowItem)
        {
            // suma wartosci ze zwykłych rozchodów
            decimal squarePlnValue = 0;
            decimal amount = 0;
            foreach (var releaseItem in flowItem.Releases)
            {
                amount += releaseItem.AmountPLN;

                if (releaseItem.Type != BatchType.Correction)
                {
                    if (flowItem.Delivery.Rate != releaseItem.Rate)
                    {
                        // Each product is rounded before subtracting: 100 at delivery rate 4.00
                        // against release rate 4.2137 gives 400.00 - 421.37 = -21.37.
                        decimal correctionValue = Math.Round(releaseItem.Amount * flowItem.Delivery.Rate, 2) - Math.Round(releaseItem.Amount * releaseItem.Rate, 2);
                        releaseItem.Correction.CorrectionValue = correctionValue;
                    }
                    // squarePlnValue sums each release's rounded PLN plus its correction, which
                    // should add up to the delivery's PLN value.
                    squarePlnValue += Math.Round(releaseItem.AmountPLN, 2) + Math.Round(releaseItem.Correction.CorrectionValue, 2);
                    
                }

                //ostatnie rozchodowanie doliczeniem kurs
                if (releaseItem.Equals(flowItem.Releases.Last()) && releaseItem.BalanceLeft == 0)
                {
                    // For example, a delivery of 3 at 4.335 rounds to 13.00 (to-even), but the
                    // pieces 1 and 2 round to 4.34 and 8.67 (13.01). The last fully covered
                    // release therefore gets an extra -0.01 correction.
                    if (Math.Round(flowItem.Delivery.AmountPLN, 2) != squarePlnValue)
                    {
                        releaseItem.Correction.CorrectionValue += Math.Round(flowItem.Delivery.AmountPLN, 2) - squarePlnValue;
                    }
                }
            }

            // amount includes correction entries' AmountPLN, so the remainder compares delivery
            // value with all PLN booked against it; under 0.01 counts as settled.
            if (flowItem.Delivery.BalanceLeft == 0)
            {
                flowItem.Delivery.BalanceLeftPLN = flowItem.Delivery.AmountPLNByDeliveryRate - amount;
                flowItem.Delivery.IsSettledPLN = false;

                if (Math.Abs(flowItem.Delivery.BalanceLeftPLN) < 0.01m)
                {
                    flowItem.Delivery.IsSettledPLN = true;
                }
            }
        }

        public static bool IsTransfer(BatchModel batch)
        {
           // Reads the flag that createFlowItem and GetCurrencyFlow set on transfer entries.
           return batch.IsTransfer;
        }

        public static bool IsIncomingTransfer(BatchModel batch)
        {
            // Incoming transfers are transfer entries on the debit side, matching how
            // GetCurrencyFlow groups them.
            return batch.IsTransfer && batch.BatchSide == AccountSide.Debit;
        }

        public static bool IsOutgoingTransfer(BatchModel batch)
        {
            // Outgoing transfers are transfer entries on the credit side.
            return batch.IsTransfer && batch.BatchSide == AccountSide.Credit;
        }

    }
}
