/*
 * Static facade between the document module and a remote document-exchange service. It keeps one
 * shared client (poohClient), logs it in and out when users log on and off, and offers blocking
 * wrappers for uploading, downloading, accepting, rejecting, cancelling and archiving exchanged
 * documents. Most public operations first call CheckParameters, which re-reads the per-user usage
 * flag from refreshed configuration and logs in or out when it differs from CurrentUserCache, so
 * the client follows configuration changes. Contractor agreement periods returned by the service
 * are turned into non-overlapping consent and objection ranges and reconciled with locally
 * registered agreements inside a transaction. Background work runs on client events, an hourly
 * timer and a delayed thread, all of which re-enter the session captured at login, while settings
 * live in user-scope configuration entries and a nested _Limit class counts quota-bound uploads
 * per yearly period.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using Symfonia.Common.Application;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Defs.Tracing;
using Symfonia.Common.Licencing;
using Symfonia.Common.Subjects.Contractors;
using Symfonia.Common.Subjects.Company;
using Symfonia.Common.Users;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services.Automation;
using PrilaDex.DocumentsSystem.Services.DataSet;
using PrilaDex.DocumentsSystem.Services.Pooh;
using PrilaDex.Functionality;
using PrilaDex.Puchatek.AppClient;
using PrilaDex.Puchatek.Core;
using PrilaDex.SMFTools;
using PrilaDex.Tools;

namespace PrilaDex.DocumentsSystem.Services.Facades
{
	/// <summary>
	/// Udostępnia zestaw metod umożliwiających dostęp do bieżących usług serwisu wymiany dokumentów.
	/// </summary>
	public class FortePoohService
	{
		/// <summary>
		/// Base addresses for the three connection types; GetWebservice maps the stored
		/// PoohServiceConnectionType to exactly one of them and throws when none matches.
		/// </summary>
		private static readonly string ApiProduction = "https://apiforte.docexchange.example/api";
		private static readonly string ApiStaging = "https://apiforte8.docexchange.example/api";
		private static readonly string ApiTest = "https://apiforte7.docexchange.example/api";
        /// <summary>
        /// The fixed GUIDs below serve as user-scope configuration keys, formatted with
        /// ToString("N") (32 hex digits, no hyphens). The password and user keys also get the
        /// current user's GUID appended unless one account is shared by all users.
        /// </summary>
        private static readonly Guid PasswordCode = new Guid("{E1D7A8A2-9E49-497d-9680-F81B4B558750}");
        private static readonly Guid UserCode = new Guid("{24F17EE8-BB7A-4c20-8751-9A4E0B08587A}");
        private static readonly Guid ToAllCode = new Guid("{5F7FEF36-6B5A-4f27-915E-717AE76D5E8D}");
        private static readonly Guid IsUsingPoohCode = new Guid("{4F9DC191-21A2-40b6-B4AB-195C89AE7CD5}");
        private static readonly Guid HasPoohAccountCode = new Guid("{AD4400D3-B8E7-46f1-AB9F-1D58AE47DDD9}");
        /// <summary>
        /// Key of the stored connection type, read by GetWebserviceType and written by
        /// SaveWebserviceType.
        /// </summary>
        private static readonly Guid WebServiceTypeCode = new Guid("325b81ca-07f6-406e-aa31-a6df0e2801d7");
        /// <summary>
        /// Keys of the three sending options, read by GetSendingParameters and written by
        /// SaveSendingParameters; each is created as false when missing.
        /// </summary>
        private static readonly Guid SendAllCode = new Guid("6693470e-04ac-4c8b-8566-8955e2550d86");
        private static readonly Guid SkipCode = new Guid("ace37687-f2f5-4c1f-aaad-e395dfc0122d");
        private static readonly Guid OtherCode = new Guid("b6263475-ac73-4fc9-8ed9-a2b455b6a276");

        /// <summary>
        /// Key of the parameter in which _Limit stores its usage counter and the end of the current
        /// quota period.
        /// </summary>
        private static readonly Guid LimitCode = new Guid("6D85A5E8-8FE7-480A-82AE-01BB0484601A");

		/// <summary>
		/// Set when the user cancels the credentials form in CheckConnection; while it is true
		/// CheckConnection returns false without contacting the service. SavePoohCredentials,
		/// SavePoohCredentialsAfterCreateCompany, SaveSendingParameters and OnUserLoggedOff clear
		/// it again.
		/// </summary>
		private static bool cancelLogin = false;

		/// <summary>
		/// Keys of the last contractor-check start time and response time; unlike the other keys
		/// these are formatted with ToString() and so contain hyphens.
		/// </summary>
		private static readonly Guid lastSyncStartDateIdentifier = new Guid("eb1ddf6c-3027-414a-81cd-6421bff984e2");
		private static readonly Guid lastSyncResponseDateIdentifier = new Guid("3f75aba0-4466-4ebc-afb4-76e74fcac699");

		/// <summary> Indykator wskazuje, czy obiekt został poprawnie zainicjalizowany. </summary>
		private static BoolLock initialized = new BoolLock(false);
        /// <summary>
        /// Re-entry guard: Initialize and Deinitialize set it inside the lock on initialized and
        /// clear it in finally, and the AllowPoohUsing setter refuses changes while it is set.
        /// </summary>
        private static bool initializing = false;

        /// <summary>
        /// The one client used by all operations. LogIn and GetRegistrationURLAndCreatePoohClient
        /// replace it, LogOut sets it to null; operations call CheckParameters first and then use
        /// it.
        /// </summary>
        private static IPuchatekService poohClient = null;
        private static ITypeMapper mapper = new TypeMapper();

        /// <summary>
        /// Master switch read by LogIn; without it LogIn creates the client but never logs in. It
        /// can be changed through AllowPoohUsing only while the class is not initialised.
        /// </summary>
        private static bool allowPoohUsing = false;

        /// <summary>
        /// Cache from ten-digit NIP to contractor identifier, filled by GetContractorsCheckRequest;
        /// the first identifier seen for a NIP is kept and later ones are ignored.
        /// </summary>
        private static Dictionary<string, IIdentifier> NipToIdDictionary = new Dictionary<string, IIdentifier>();
        private static Dictionary<string, Guid> NipToPoohGuidDictionary = new Dictionary<string, Guid>();

        /// <summary>
        /// Cache from NIP to contractor name filled by LoadNipToName and handed out as a copy by
        /// NipToNameMapping.
        /// </summary>
        private static Dictionary<string, string> _NipToName = new Dictionary<string, string>();
        private static Dictionary<string, bool> _NipToConfirmed = new Dictionary<string, bool>();

        /// <summary>
        /// Session captured by LogIn. The delayed check thread, the hourly timer callback and the
        /// check-completed handler open a SessionScope on it because they run outside the caller's
        /// thread; when it is null the thread and timer callbacks do nothing.
        /// </summary>
        private static SessionState asyncState;
		/// <summary>
		/// Hourly timer created by LogIn that drives MidnightAsyncTimerCallBack.
		/// </summary>
		private static System.Threading.Timer midnightAsyncTimer;

        /// <summary>
        /// Validates a NIP by stripping every non-digit and requiring exactly ten digits to remain,
        /// so "123-456-78-90" passes and "12345" or an empty string fails. The cleaned value is
        /// only used for the test and is not passed back. On failure reason holds a format string
        /// with a {0} placeholder; on success it is null.
        /// </summary>
        internal static bool CheckContractorNip(string nip, out string reason)
        {
            if (string.IsNullOrEmpty(nip))
            {
                reason = "brak numeru NIP kontrahenta {0}";
                return false;
            }
            else
            {
                nip = Regex.Replace(nip, "[^0-9]", "");
                if (!Regex.IsMatch(nip, "^[0-9]{10}$"))
                {
                    reason = "numer NIP kontrahenta {0} jest niepoprawny";
                    return false;
                }
                else
                {
                    reason = null;
                    return true;
                }
            }
        }

        /// <summary>
        /// Applies one contractor response from the service to every local contractor with the same
        /// NIP. For each contractor the service periods (from PrepareContracts) are reconciled with
        /// the registered agreements, the checking data is updated with today's date and the
        /// response ID, and the registered agreements are then checked against conflicting
        /// agreements and documents. Any step returning an error ends the method before
        /// scope.Complete, and exceptions are caught into the result.
        /// </summary>
        internal static IResult ProcesContractorResponse(ContractorResponse response)
        {
            CResult result = new CResult("FortePoohService.ProcesContractorResponse");
            try
            {
                // Grants the exchange-usage and agreements-management permissions for the whole
                // block, so the agreement and document operations below run with them.
                using (SecurityManager.CreatePermissionScope(PermissionData.RDF_Permission_PoohUsing, PermissionData.EDF_Permission_AgreementsManagement))
                {
                    using (TransScope scope = new TransScope())
                    {
                        
                        List<IIdentifier> contractorsIds;
                        // All local contractors carrying this NIP; a null list means nothing is
                        // updated and the transaction is still completed.
                        if (result.Check(ContractorService.GetContractorsIds(response.NIP, out contractorsIds)).Error) return result;

                        if (contractorsIds != null)
                        {
                            foreach (IIdentifier contractorId in contractorsIds)
                            {
                                List <IPoohAgreementInfo> registeredContracts;                                

                                // Registered agreements are read per contractor and
                                // PrepareContracts is called again for each one, so every
                                // contractor gets its own _ContractData objects, which the
                                // reconciliation below changes in place.
                                if (result.Check(AgreementService.GetContractorPoohAgreementInfos(contractorId.GuidId, out registeredContracts)).Error) return result;

                                List<_ContractData> serviceContracts = PrepareContracts(response);

                                // Case choice: nothing on either side changes nothing; service
                                // periods with no registered agreements are all registered; every
                                // other case, including registered agreements with no service
                                // periods, goes to the pairing in the else branch.
                                if (serviceContracts.Count == 0 && registeredContracts.Count == 0)
                                {
                                    
                                }
                                else if (serviceContracts.Count > 0 && registeredContracts.Count == 0)
                                {
                                    foreach (_ContractData contractData in serviceContracts)
                                    {
                                        if (result.Check(AgreementService.RegisterPoohAgreementData(contractorId, contractData.ValidFrom, contractData.ValidTo, contractData.IsObjection, contractData.IsContractorVerified)).Error) return result;
                                    }
                                }
                                else
                                {
                                    // Registered agreements ordered by start date;
                                    // SortedDictionary.Add throws ArgumentException when two
                                    // registered agreements start at the same moment, which the
                                    // outer catch records as an error.
                                    var orderedRegisteredData = new SortedDictionary<DateTime, _ContractData>();
                                    foreach (var contractData in registeredContracts)
                                    {
                                        orderedRegisteredData.Add(contractData.ValidFrom, new _ContractData(contractData));
                                    }
                                    var registerQueue = new Queue<_ContractData>();
                                    foreach (var contractData in orderedRegisteredData)
                                    {
                                        registerQueue.Enqueue(contractData.Value);
                                    }
                                    var serviceQueue = new Queue<_ContractData>();
                                    foreach (var contractData in serviceContracts)
                                    {
                                        serviceQueue.Enqueue(contractData);
                                    }

                                    // Pairs the i-th registered agreement with the i-th service
                                    // period. An equal pair (same start and objection flag, see
                                    // IsEqual) keeps the registered agreement and updates only its
                                    // end and verification flag; an unequal pair deletes the
                                    // registered agreement's document and registers the service
                                    // period. Example: registered [consent from day 1] and service
                                    // [consent day 1–30, objection from day 31]: the first pair
                                    // matches and gets end day 30, and the objection is registered
                                    // by the loop after this one.
                                    while (registerQueue.Count > 0)
                                    {
                                        _ContractData registeredContract = registerQueue.Dequeue();
                                        if (serviceQueue.Count > 0)
                                        {
                                            _ContractData serviceContract = serviceQueue.Dequeue();
                                            if (registeredContract.IsEqual(serviceContract))
                                            {
                                                // The ValidTo and IsContractorVerified setters also
                                                // write into the wrapped IPoohAgreementInfo, which
                                                // is the object UpdatePoohAgreementValidToDate then
                                                // saves.
                                                registeredContract.ValidTo = serviceContract.ValidTo;
                                                registeredContract.IsContractorVerified = serviceContract.IsContractorVerified;
                                                if (result.Check(AgreementService.UpdatePoohAgreementValidToDate(registeredContract.Agreement)).Error) return result;
                                            }
                                            else
                                            {
                                                // Pairing is by position, so a period added or
                                                // removed on the service side shifts every later
                                                // pair and those registered agreements are replaced
                                                // too.
                                                if (result.Check(FDocuments.RemoveDocument(registeredContract.Agreement.DocumentId)).Error) return result;
                                                if (result.Check(AgreementService.RegisterPoohAgreementData(contractorId, serviceContract.ValidFrom, serviceContract.ValidTo, serviceContract.IsObjection, serviceContract.IsContractorVerified)).Error) return result;
                                            }
                                        }
                                        else
                                        {
                                            // A registered agreement with no service counterpart
                                            // is closed: when the contractor's last check date is
                                            // on or after the agreement start it becomes the end
                                            // date, otherwise the end stays as it was before
                                            // saving.
                                            IRepositoryContractor contractor = null;
                                            if (result.Check(ContractorService.GetContractor(out contractor, contractorId.GuidId)).Error) return result;
                                            if (contractor != null && contractor.LastCheckDate != null && contractor.LastCheckDate >= registeredContract.ValidFrom) registeredContract.ValidTo = contractor.LastCheckDate;
                                            if (result.Check(AgreementService.UpdatePoohAgreementValidToDate(registeredContract.Agreement)).Error) return result;
                                        }
                                        
                                    }
                                    // Service periods left over once every registered agreement
                                    // has been consumed are new and get registered.
                                    while (serviceQueue.Count > 0)
                                    {
                                        _ContractData serviceContract = serviceQueue.Dequeue();
                                        if (result.Check(AgreementService.RegisterPoohAgreementData(contractorId, serviceContract.ValidFrom, serviceContract.ValidTo, serviceContract.IsObjection, serviceContract.IsContractorVerified)).Error) return result;
                                    }
                                }



                                // Records today's date and the response ID as the contractor's
                                // checking data.
                                result.CheckAndVerify(ContractorService.ActualizePoohContractorCheckingData(contractorId, DateTime.Today, response.ID));

                                // Agreements are read again because the steps above may have
                                // added, deleted or changed them.
                                List<IPoohAgreementInfo> registeredContracts2;
                                if (result.Check(AgreementService.GetContractorPoohAgreementInfos(contractorId.GuidId, out registeredContracts2)).Error) return result;

                                foreach (IPoohAgreementInfo registeredContract in registeredContracts2)
                                {
                                    List<IAgreementInfo> incorrectAgreements = null;
                                    List<IAgreementInfo> incorrectSendableDocuments = null;
                                    // Looks for agreements and sendable documents that conflict
                                    // with this agreement's range; an open end is passed as
                                    // SCTDateTime.MaxValue so the range runs to the latest date.
                                    SCTUtility.Verify(AgreementService.CheckConflictedAgreementsWithSMF(registeredContract.ContractorId, registeredContract.ValidFrom, registeredContract.ValidTo != null ? registeredContract.ValidTo.Value : SCTDateTime.MaxValue, registeredContract.DocumentId, out incorrectAgreements, out incorrectSendableDocuments));
                                    // Conflicting sendable documents are deleted; their results
                                    // are collected into the result but do not stop the loop.
                                    if (incorrectSendableDocuments != null && incorrectSendableDocuments.Count > 0)
                                    {
                                        foreach (var incorrectSendableDocument in incorrectSendableDocuments)
                                        {
                                            result.Check(FDocuments.RemoveDocument(incorrectSendableDocument.DocumentId));
                                        }
                                    }
                                    // Each conflicting agreement is ended on the day before this
                                    // agreement starts; a start on day 10 makes the conflicting
                                    // one end on day 9.
                                    if (incorrectAgreements != null && incorrectAgreements.Count > 0)
                                    {
                                        foreach (var incorrectAgreement in incorrectAgreements)
                                        {
                                            IDocument incorrectDocument;
                                            FDocuments.GetDocument(incorrectAgreement.DocumentId, out incorrectDocument);
                                            ISendingInvoicesAgreement incorrectDocumentAgreement = new SendingInvoicesAgreement(incorrectDocument);
                                            incorrectDocumentAgreement.ValidToDate = registeredContract.ValidFrom.Date.AddDays(-1);
                                            result.Check(FDocuments.SaveDocument(incorrectDocumentAgreement));
                                        }
                                    }
                                }
                            }
                        }
                        // Reached only when no step returned early.
                        scope.Complete();
                    }
                    
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Builds the service-side period list for one response. Contract periods are consent
        /// entries (IsObjection false) keyed by start date; the merged blacklist periods from
        /// _MergeBlackLists are objections folded in afterwards. A blacklist period starting on the
        /// same day as a contract adjusts that contract's end, one starting on another day is added
        /// as a separate objection, and _MakeContractsOrdered finally cuts overlaps into a
        /// start-ordered list.
        /// </summary>
        private static List<_ContractData> PrepareContracts(ContractorResponse response)
        {
            var orderedContracts = new SortedDictionary<DateTime, _ContractData>();
            foreach (Contract contract in response.ContractPeriods)
            {
                orderedContracts.Add(contract.ValidFrom, new _ContractData(contract.ValidFrom, contract.ValidTo, false, response.IsConfirmedAccount));
            }
            foreach (_ContractData blackContract in _MergeBlackLists(response))
            {
                // Same start day as a contract: the contract is taken out, its end adjusted, and
                // then both entries are added back under their start dates. Both bounded: the
                // later end wins. Contract bounded, blacklist open: the contract becomes
                // open-ended. Contract open, blacklist bounded: the contract is rebuilt to start
                // the day after the blacklist ends.
                if (orderedContracts.ContainsKey(blackContract.ValidFrom))
                {
                    _ContractData contract = orderedContracts[blackContract.ValidFrom];
                    orderedContracts.Remove(blackContract.ValidFrom);
                    if (contract.ValidTo != null && blackContract.ValidTo != null)
                    {
                        if (contract.ValidTo.Value < blackContract.ValidTo.Value)
                        {
                            contract.ValidTo = new DateTime?(blackContract.ValidTo.Value);
                        }
                    }
                    else if (contract.ValidTo != null)
                    {
                        contract.ValidTo = blackContract.ValidTo;
                    }
                    else if (blackContract.ValidTo != null)
                    {
                        // Example: an open contract from day 1 and a blacklist for days 1–10 give
                        // an open contract from day 11 with the original objection flag.
                        DateTime nextDay = blackContract.ValidTo.Value.AddDays(1);
                        contract = new _ContractData(nextDay.Date, contract.ValidTo, contract.IsObjection, response.IsConfirmedAccount);
                    }
                    orderedContracts.Add(contract.ValidFrom, contract);
                    orderedContracts.Add(blackContract.ValidFrom, blackContract);
                }
                else
                {
                    // Blacklist periods with no matching contract start become objection periods
                    // on their own.
                    orderedContracts.Add(blackContract.ValidFrom, new _ContractData(blackContract.ValidFrom, blackContract.ValidTo, true, response.IsConfirmedAccount));
                }
            }

            return _MakeContractsOrdered(orderedContracts);
        }

        /// <summary>
        /// Combines the periods blacklisted by this side and by the contractor into one objection
        /// list. Periods are keyed by start date; when both sides start on the same day the longer
        /// one wins and an open end on either side gives an open end. Null lists are skipped, and
        /// _MakeContractsOrdered then cuts overlaps between periods that start on different days.
        /// </summary>
        private static List<_ContractData> _MergeBlackLists(ContractorResponse response)
        {
            var orderedBlackLists = new SortedDictionary<DateTime, _ContractData>();
            if (response.BlackListedByMePeriods != null)
            {
                foreach (BlackListPeriod list in response.BlackListedByMePeriods)
                {
                    // By-me periods are taken as they are, keyed by start date.
                    orderedBlackLists.Add(list.FromDate, new _ContractData(list.FromDate, list.ToDate, true, response.IsConfirmedAccount));
                }
            }
            if (response.BlackListedByHimPeriods != null)
            {
                foreach (var item in response.BlackListedByHimPeriods)
                {
                    if (orderedBlackLists.ContainsKey(item.FromDate))
                    {
                        var sameItem = orderedBlackLists[item.FromDate];
                        orderedBlackLists.Remove(item.FromDate);
                        // Existing bounded and new bounded: keep the later end. Existing bounded
                        // and new open: become open. Existing open: stays open.
                        if (sameItem.ValidTo != null && item.ToDate != null)
                        {
                            if (sameItem.ValidTo.Value < item.ToDate.Value)
                            {
                                sameItem.ValidTo = new DateTime?(item.ToDate.Value);
                            }
                        }
                        else if (sameItem.ValidTo != null)
                        {
                            sameItem.ValidTo = null;
                        }
                        orderedBlackLists.Add(sameItem.ValidFrom, sameItem);
                    }
                    else
                    {
                        orderedBlackLists.Add(item.FromDate, new _ContractData(item.FromDate, item.ToDate, true, response.IsConfirmedAccount));

                    }
                } 
            }

            return _MakeContractsOrdered(orderedBlackLists);
        }

        /// <summary>
        /// Turns a start-ordered set of periods into non-overlapping ones by walking them with a
        /// queue and looking one item ahead. A period overlapping the next one is cut to end the
        /// day before the next starts; if it also reaches past the next period's end, the part
        /// after it is split off as an extra period with the same flags. After any split,
        /// everything processed so far plus the extra and the remaining items are re-sorted and the
        /// method starts again. Example: A day 1–90 and B day 30–60 give A day 1–29, B day 30–60
        /// and an extra day 61–90 copied from A.
        /// </summary>
        private static List<_ContractData> _MakeContractsOrdered(SortedDictionary<DateTime, _ContractData> sorted)
        {
            List<_ContractData> result = new List<_ContractData>();
            Queue<_ContractData> queue = new Queue<_ContractData>();
            foreach (var item in sorted)
            {
                queue.Enqueue(item.Value);
            }
            while (queue.Count > 0)
            {
                _ContractData item1 = queue.Dequeue();
                if (queue.Count > 0)
                {
                    // additionalItem is the remainder of item1 that lies after next, if there is
                    // one.
                    _ContractData additionalItem = null;
                    _ContractData next = queue.Peek();
                    if (next.ValidTo != null)
                    {
                        if (item1.ValidTo != null)
                        {
                            // Both bounded and overlapping. When item1 ends on or before next
                            // ends, only the cut happens: A day 1–40 and B day 30–60 give A day
                            // 1–29.
                            if (item1.ValidTo.Value >= next.ValidFrom)
                            {
                                if (item1.ValidTo.Value > next.ValidTo.Value)
                                {
                                    DateTime anotherDay = next.ValidTo.Value.AddDays(1);
                                    additionalItem = new _ContractData(anotherDay.Date, new DateTime?(item1.ValidTo.Value), item1.IsObjection, item1.IsContractorVerified);
                                }
                                DateTime previousDay = next.ValidFrom.AddDays(-1);
                                item1.ValidTo = new DateTime?(previousDay.Date);
                            }
                        }
                        else
                        {
                            // item1 open and next bounded: item1 ends the day before next starts
                            // and continues as an open extra period from the day after next ends.
                            DateTime nextDay = next.ValidTo.Value.AddDays(1);
                            additionalItem = new _ContractData(nextDay.Date, null, item1.IsObjection, item1.IsContractorVerified);
                            DateTime previousDay = next.ValidFrom.AddDays(-1);
                            item1.ValidTo = new DateTime?(previousDay.Date);
                        }
                    }
                    else if (!item1.ValidTo.HasValue || item1.ValidTo.Value >= next.ValidFrom)
                    {
                        DateTime previousDay = next.ValidFrom.AddDays(-1);
                        item1.ValidTo = new DateTime?(previousDay.Date);
                    }
                    // The extra period may start after later queued items, so the whole list is
                    // re-sorted and processed again; SortedDictionary.Add throws ArgumentException
                    // if the extra start equals another item's start.
                    if (additionalItem != null)
                    {
                        result.Add(item1);
                        result.Add(additionalItem);
                        while (queue.Count > 0)
                        {
                            result.Add(queue.Dequeue());
                        }
                        SortedDictionary<DateTime, _ContractData> newSorted = new SortedDictionary<DateTime, _ContractData>();
                        foreach (var item2 in result)
                        {
                            newSorted.Add(item2.ValidFrom, item2);
                        }
                        return _MakeContractsOrdered(newSorted);
                    }
                }
                // item1 needs no further change once it is cut or found not to overlap.
                result.Add(item1);
            }
            return result;
        }
        
		/// <summary>
		/// Builds the batch of requests for the daily asynchronous contractor check. Contractors
		/// are read left-joined with their repository data, restricted to those never checked or
		/// last checked before today and having a NIP. In memory the NIP is reduced to digits, must
		/// have ten of them and is sent only once even when several contractors share it; each
		/// accepted NIP is also cached in NipToIdDictionary.
		/// </summary>
		private static IResult GetContractorsCheckRequest(out List<ContractorRequest> contractorsRequests)
        {
            CResult result = new CResult("FortePoohService.GetContractorsCheckRequest");
            contractorsRequests = new List<ContractorRequest>();
            List<string> nipsList = new List<string>();
            try
            {
                RepositoryContractorsDataSet set = new RepositoryContractorsDataSet();

                IResultColumn[] columns = new IResultColumn[] { 
                    new CResultColumn(set.Contractors.IdColumn, set.Contractors.IdColumn.ColumnName), 
                    new CResultColumn(set.Contractors.GuidColumn, set.Contractors.GuidColumn.ColumnName), 
                    new CResultColumn(set.RepositoryContractors.ContractorIdColumn, set.RepositoryContractors.ContractorIdColumn.ColumnName), 
                    new CResultColumn(set.Contractors.NameColumn, set.Contractors.NameColumn.ColumnName),
                    new CResultColumn(set.Contractors.NIPColumn, set.Contractors.NIPColumn.ColumnName),
                    new CResultColumn(set.RepositoryContractors.LastCheckDateColumn, set.RepositoryContractors.LastCheckDateColumn.ColumnName) };

                IJoinCriteria[] criteria = new IJoinCriteria[] { 
                    new CJoinCriteria(set.Contractors, set.RepositoryContractors, new DataColumn[] { set.Contractors.IdColumn }, new DataColumn[] { set.RepositoryContractors.ContractorIdColumn }, SSJoinType.Left) };

                ICollection<ICondition> conditions = new List<ICondition>();

                // LastCheckDate < today OR LastCheckDate IS NULL; the null test also covers
                // contractors without a repository row, which the left join returns with nulls.
                ICondition allowedToCheck = new CCondition(
                    new CCondition(set.RepositoryContractors.LastCheckDateColumn, SSOperationType.LessThan, DateTime.Today),
                    new CCondition(SSLogic.Or, set.RepositoryContractors.LastCheckDateColumn, SSOperationType.IsNull, DBNull.Value));

                conditions.Add(allowedToCheck);

                conditions.Add(new CCondition(set.Contractors.NIPColumn, SSOperationType.IsNotNull, DBNull.Value));
                
                DataTable table = new DataTable();
                IDALResult dalResult = DALFExec.ExecuteCmd(DALMaker.MakeJoinReadRequest(set.RepositoryContractors, columns, criteria, conditions.ToArray(), null, null));
                result.Add(dalResult);
                if (result.Success)
                {
                    // Table name under which the join-read request returns its rows.
                    table = dalResult.ResultDataSet.Tables["LastJoinRead"];
                    if (table.Rows.Count > 0)
                    {
                        foreach (DataRow row in table.Rows)
                        {
                            ContractorRequest request = new ContractorRequest();
                            request.FriendlyName = (string)row[set.Contractors.NameColumn.ColumnName];
                            request.NIP = (string)row[set.Contractors.NIPColumn.ColumnName];
                            // Example: "PL 123-456-78-90" becomes "1234567890" and passes;
                            // anything not leaving exactly ten digits is skipped.
                            request.NIP = Regex.Replace(request.NIP, "[^0-9]", "");
                            if (!Regex.IsMatch(request.NIP, "^[0-9]{10}$"))
                            {
                                continue;
                            }
                            // Contractors sharing a NIP produce one request;
                            // ProcesContractorResponse later applies the answer to all of them.
                            if (nipsList.Contains(request.NIP))
                            {
                                continue;
                            }
                            var guid = (Guid) row[set.Contractors.GuidColumn.ColumnName];
                            var id = (int)row[set.Contractors.IdColumn.ColumnName];
                            if (!NipToIdDictionary.ContainsKey(request.NIP)) NipToIdDictionary.Add(request.NIP, new CIdentifier(id, guid));
                            contractorsRequests.Add(request);
                            nipsList.Add(request.NIP);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Resolves the endpoint of the stored connection type after refreshing the database
        /// configuration; a type matching no case leaves the address empty and throws.
        /// </summary>
        private static string GetWebservice()
        {
            PoohServiceConnectionType type;
            CResult.Verify(GetWebserviceType(out type, true));

            string url = "";

                switch (type)
                {
                    case PoohServiceConnectionType.Test:
                        url = ApiTest;
                        break;
                    case PoohServiceConnectionType.Staging:
                        url = ApiStaging;
                        break;
                    case PoohServiceConnectionType.Production:
                        url = ApiProduction;
                        break;
                }
            if (url == "") throw new Exception("Nieprawidłowa konfiguracja ustawień połączenia do serwisu docexchange.example");
            return url;
        }

        /// <summary>
        /// Same mapping as the parameterless overload, with the caller deciding whether
        /// configuration is refreshed first; registration and credential checks pass false.
        /// </summary>
        private static string GetWebservice(bool loadDatabaseConfig)
        {
            PoohServiceConnectionType type;
            CResult.Verify(GetWebserviceType(out type, loadDatabaseConfig));

            string url = "";

            switch (type)
            {
                case PoohServiceConnectionType.Test:
                    url = ApiTest;
                    break;
                case PoohServiceConnectionType.Staging:
                    url = ApiStaging;
                    break;
                case PoohServiceConnectionType.Production:
                    url = ApiProduction;
                    break;
            }
            if (url == "") throw new Exception("Nieprawidłowa konfiguracja ustawień połączenia do serwisu docexchange.example");
            return url;
        }

        /// <summary>
        /// Fills the NIP-to-name cache from every contractor. Only hyphens are removed from the NIP
        /// here, so keys can differ from the digits-only form used elsewhere. Existing keys are
        /// kept, so the first name for a NIP wins and entries from earlier runs stay in the cache.
        /// </summary>
        private static void LoadNipToName()
        {
            var set = new RepositoryContractorsDataSet();

            if(DALFExec.ExecuteCmd(new CDALRequest(set.Contractors, new List<ICondition>(), null, null, null)).Success)
            {
                if (set.Contractors.Rows != null)
                {
                    foreach (RepositoryContractorsDataSet.ContractorsRow row in set.Contractors.Rows)
                    {
                        if (!_NipToName.ContainsKey(row.NIP.Replace("-", ""))) _NipToName.Add(row.NIP.Replace("-", ""), row.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Attaches every client event handler and starts the client's background worker if it is
        /// not running. Each handler is removed before it is added, so calling this repeatedly on
        /// the same client leaves exactly one subscription per event.
        /// </summary>
        private static IResult SetOnHandlers()
        {
            CResult result = new CResult("FortePoohServic.SetOnHandlers");
            try
            {
                if (poohClient != null)
                {
                    poohClient.ProxyAuthenticationRequired -= poohClient_ProxyAuthenticationRequired;
                    poohClient.ProxyAuthenticationRequired += poohClient_ProxyAuthenticationRequired;
                    poohClient.CheckContractorsAsyncCompleted -= poohClient_CheckContractorsAsyncCompleted;
                    poohClient.CheckContractorsAsyncCompleted += poohClient_CheckContractorsAsyncCompleted;
                    poohClient.DownloadDocumentProgressChanged -= poohClient_DownloadDocumentProgressChanged;
                    poohClient.DownloadDocumentProgressChanged += poohClient_DownloadDocumentProgressChanged;
                    poohClient.DownloadDocumentAsyncCompleted -= poohClient_DownloadDocumentAsyncCompleted;
                    poohClient.DownloadDocumentAsyncCompleted += poohClient_DownloadDocumentAsyncCompleted;
                    poohClient.UploadDocumentProgressChanged -= poohClient_UploadDocumentProgressChanged;
                    poohClient.UploadDocumentProgressChanged += poohClient_UploadDocumentProgressChanged;
                    poohClient.UploadDocumentAsyncCompleted -= poohClient_UploadDocumentAsyncCompleted;
                    poohClient.UploadDocumentAsyncCompleted += poohClient_UploadDocumentAsyncCompleted;
                    poohClient.BackgroundError -= poohClient_BackgroundError;
                    poohClient.BackgroundError += poohClient_BackgroundError;
                    poohClient.DocumentHistoryChanged -= poohClient_DocumentHistoryChanged;
                    poohClient.DocumentHistoryChanged += poohClient_DocumentHistoryChanged;
                    if (!poohClient.IsBackgroundWorkerActive)
                    {
                        poohClient.StartBackgroundWorker();
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Reverse of SetOnHandlers for the current client; LogIn and LogOut call it before
        /// replacing or dropping the client so no handler stays attached to the old instance and
        /// its worker is stopped.
        /// </summary>
        private static IResult SetOffHandlers()
        {
            CResult result = new CResult("FortePoohServic.SetOffHandlers");
            try
            {
                if (poohClient != null)
                {
                    poohClient.ProxyAuthenticationRequired -= poohClient_ProxyAuthenticationRequired;
                    poohClient.CheckContractorsAsyncCompleted -= poohClient_CheckContractorsAsyncCompleted;
                    poohClient.DownloadDocumentProgressChanged -= poohClient_DownloadDocumentProgressChanged;
                    poohClient.DownloadDocumentAsyncCompleted -= poohClient_DownloadDocumentAsyncCompleted;
                    poohClient.UploadDocumentProgressChanged -= poohClient_UploadDocumentProgressChanged;
                    poohClient.UploadDocumentAsyncCompleted -= poohClient_UploadDocumentAsyncCompleted;
                    poohClient.BackgroundError -= poohClient_BackgroundError;
                    poohClient.DocumentHistoryChanged -= poohClient_DocumentHistoryChanged;
                    if (poohClient.IsBackgroundWorkerActive)
                    {
                        poohClient.StopBackgroundWorker();
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Gate at the start of most public operations. It requires a logged-in user, otherwise it
        /// returns an error. It then re-reads the usage flag from freshly loaded configuration and,
        /// when it differs from CurrentUserCache.IsUsingPooh, logs in (flag switched on) or out
        /// (flag switched off); when they match nothing happens and the existing client is reused.
        /// </summary>
        private static IResult CheckParameters()
        {
            CResult result = new CResult("FortePoohService.CheckParameters");
            bool isUsingPooh = false;
            try
            {
                if (FLoginService.IsAnyUserLoggedIn())
                {
                    if (result.Check(GetIsUsingPoohValue(out isUsingPooh, true)).Error) return result;
                    if(isUsingPooh != CurrentUserCache.IsUsingPooh)
                    {
                        if (isUsingPooh)
                        {
                            if (result.Check(LogIn()).Error) return result;
                        }
                        else
                        {
                            if (result.Check(LogOut()).Error) return result;
                        }
                    } 
                    
                }
                else
                {
                    return result.Add(new Exception("Brak połączenia z firmą!"));
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Creates a new client for the configured endpoint with the plugin's API key. Only when
        /// AllowPoohUsing is set and the user has the exchange-usage right does it load the usage
        /// and account flags into CurrentUserCache, apply the stored credentials and verify the
        /// connection, prompting for proxy or login data when needed. After a good connection it
        /// attaches handlers, captures the session, starts the hourly timer and the delayed
        /// contractor-check thread. The new client is stored even when a condition stops the method
        /// early, and those early exits report success.
        /// </summary>
        private static IResult LogIn()
        {
            CResult result = new CResult("FortePoohService.LogIn");
            try
            {
                if (result.Check(SetOffHandlers()).Error) return result;
                poohClient = PuchatekService.Create(GetWebservice(), new CallbackHandler());
                poohClient.SetApiKey(DocumentsSystemManager.DocumentsSystemPlugin.BetweenCompaniesClientIdentifier);
                if (allowPoohUsing)
                {
                    if (SecurityManager.GetCurrentUserOperationRight(PermissionData.RDF_Permission_PoohUsing))
                    {
                        // Writing straight into the cache fields means the next CheckParameters
                        // compares against the value just read.
                        if (result.Check(GetIsUsingPoohValue(out CurrentUserCache.IsUsingPooh, true)).Error) return result;
                        // Returning here leaves the new client without credentials and without
                        // handlers.
                        if (!CurrentUserCache.IsUsingPooh) return result;
                        if (result.Check(GetHasPoohAccountValue(out CurrentUserCache.HasPoohAccount, false)).Error) return result;
                        if (!CurrentUserCache.HasPoohAccount) return result;

                        string user = "";
                        string pass = "";
                        bool oneAccountToAll = false;


                        if (result.Check(GetPoohCredentials(out user, out pass, out oneAccountToAll, false)).Error) return result;
                        poohClient.SetAuthenticationCredentials(user, pass);

                        // Checks with credentials and prompts on proxy or login failure; see
                        // CheckConnection.
                        if (CheckConnection(true, true))
                        {
                            if (result.Check(SetOnHandlers()).Error) return result;
                            asyncState = FCommonServer.CurrentSession;
                            // 3,600,000 ms is one hour; the first tick also comes one hour after
                            // login.
                            var period = 3600000;
                            midnightAsyncTimer = new System.Threading.Timer(new TimerCallback(MidnightAsyncTimerCallBack), null, period, period);
                            // Runs StartContractorsCheck on its own thread so login does not wait
                            // for the 20-second delay and the check.
                            new Thread(new ThreadStart(StartContractorsCheck)).Start();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Detaches the handlers and stops the worker of the current client, reloads the cached
        /// flags from configuration and drops the client, session and timer references.
        /// </summary>
        private static IResult LogOut()
        {
            CResult result = new CResult("FortePoohService.LogOut");
            try
            {
                if (result.Check(SetOffHandlers()).Error) return result;
                if (result.Check(GetIsUsingPoohValue(out CurrentUserCache.IsUsingPooh, true)).Error) return result;
                if (result.Check(GetHasPoohAccountValue(out CurrentUserCache.HasPoohAccount, false)).Error) return result;
                
                poohClient = null;
                asyncState = null;
                midnightAsyncTimer = null;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Starts one asynchronous batch check of contractors whose results arrive in
        /// poohClient_CheckContractorsAsyncCompleted. Unless forced it runs only when the last
        /// recorded response is from before today and the last start was more than 30 minutes ago.
        /// Example: a start at 09:00 with no response yet blocks further calls until 09:30, after
        /// which a new batch may start.
        /// </summary>
        private static IResult CheckContractorsAsync(bool forced)
        {
            CResult result = new CResult("FortePoohService.CheckContractorAsync");
            try
            {
                //Czy można wysłać zapytanie?
                if (result.Check(CheckParameters()).Error) return result;
                if (forced || (LastSynchronizeResponseDate.Date < DateTime.Today && LastSynchronizeStartDate.AddMinutes(30) < DateTime.Now))
                {
                    List<ContractorRequest> requests;
                    if (result.Check(GetContractorsCheckRequest(out requests)).Error) return result;
                    if (!poohClient.IsBackgroundWorkerActive)
                    {
                        poohClient.StartBackgroundWorker();
                    }
                    poohClient.CheckContractorsAsync(requests);
                    // Persisted at once; the 30-minute rule and the hourly timer read it back from
                    // configuration.
                    LastSynchronizeStartDate = DateTime.Now;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Thread body started by LogIn: waits 20 seconds (20000 ms), then, if a session is still
        /// captured, runs the daily check and loads the NIP-to-name cache inside that session.
        /// </summary>
        private static void StartContractorsCheck()
        {
            int fewSeconds = 20000;
            Thread.Sleep(fewSeconds);
            if (asyncState != null)
            {
                using (new SessionScope(asyncState.SessionId))
                {
                    CheckContractorsAsync(false);
                    LoadNipToName();
                }
            }
        }

        /// <summary>
        /// Brings the local history of one uploaded copy up to date. It fetches the remote metadata
        /// and passes on only history entries strictly newer than info.LastEventDate, or all of
        /// them when that is null; an entry with exactly the stored time counts as already handled.
        /// The whole step runs in its own TransScope.
        /// </summary>
        private static IResult SynchronizePoohSendingInfo(PoohSendingInfo info)
        {
            CResult result = new CResult("FortePoohLibrary.SynchronizePoohSendingInfo");
            try
            {
                List<DocumentHistoryEntry> entries = new List<DocumentHistoryEntry>();
                using(TransScope scope = new TransScope())
                {
                    DocumentMetadata metadata;

                    if (result.Check(GetDocument(info.DocumentPoohId, out metadata)).Error) return result;
                    if (metadata != null && metadata.History != null && metadata.History.Count > 0)
                    {
                        if (info.LastEventDate == null)
                        {
                            entries = metadata.History;
                        }
                        else
                        {
                            foreach (var entry in metadata.History)
                            {
                                if (entry.CreatedOn > info.LastEventDate)
                                {
                                    entries.Add(entry);
                                }
                            }
                        }
                        if (result.Check(SaveUploadedDocumentHistoryEntriesToHistory(info, entries, metadata)).Error) return result;
                    }

                    scope.Complete();
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Logs remote history entries of a received document into the local history and, for
        /// confirmation entries, copies the remote outcome onto the local document. It tracks the
        /// newest entry time, starting from the year 1900, and stores it as the document's check
        /// date, which SynchroinzePoohDownloadedDocumentHistory uses to skip already logged entries
        /// next time. Null or empty input does nothing.
        /// </summary>
        private static IResult SaveDownloadedDocumentHistoryEntriesToHistory(IIdentifier documentId, List<DocumentHistoryEntry> newEntries, DocumentMetadata documentMetadata)
        {
            CResult result = new CResult("FortePoohService.SaveUplodedDocumentHistoryEntriesToHistory");
            try
            {
                if (newEntries != null && newEntries.Count > 0)
                {
                    using (TransScope scope = new TransScope())
                    {
                        DateTime lastCheckDate = new DateTime(1900, 1, 1);
                        foreach (var entry in newEntries)
                        {
                            if (entry.CreatedOn > lastCheckDate)
                            {
                                lastCheckDate = entry.CreatedOn;
                            }
                            var historyText = GetDocumentHistoryText(entry, documentMetadata, false);
                            var historyOperation = GetDocumentOperationType(entry, documentMetadata, false);
                            // Entries with no text or with operation type 0 are not logged but
                            // still count for the check date and the confirmation handling below.
                            if (historyText != null && historyOperation != 0)
                            {
                                if (result.Check(FDocumentsHistory.LogOnDocumentOperation(entry.CreatedOn, documentId.IntId, historyText, historyOperation, DocumentsHierarchy.LoginPresentationTypes.Automat.Id)).Error) return result;
                            }
                            if(entry.EntryType == DocumentHistoryEntryType.Confirmation)
                            {
                                var document = GetSpecializedDocument(documentId);
                                var acceptable = document as IAcceptable;
                                var rejectable = document as IRejectable;
                                // A Closed remote status marks the document accepted and a
                                // Cancelled one marks it rejected, but only while neither flag is
                                // set, so a repeated confirmation entry saves nothing.
                                if(documentMetadata.Status == DocumentStatus.Closed && acceptable != null && !acceptable.IsAccepted && (rejectable == null || !rejectable.IsRejected))
                                {
                                    acceptable.IsAccepted = true;
                                    result.CheckAndVerify(FDocuments.SaveDocument(document));
                                }
                                else if(documentMetadata.Status == DocumentStatus.Cancelled && rejectable != null && !rejectable.IsRejected && (acceptable == null || !acceptable.IsAccepted))
                                {
                                    rejectable.IsRejected = true;
                                    result.CheckAndVerify(FDocuments.SaveDocument(document));
                                }
                            }
                        }
                        if (result.Check(PoohDocumentsService.ActualizePoohDownloadedDocuemntCheckDate(documentId, lastCheckDate)).Error) return result;
                        scope.Complete();
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Loads a document and, when its type has a DocumentProvider, returns the type-specific
        /// object built from it, so casts to interfaces such as IAcceptable or ISendableDocument
        /// can succeed. A missing document or type throws an exception with its identifier.
        /// </summary>
        private static IDocument GetSpecializedDocument(IIdentifier documentId)
        {
            IDocument document;
            CResult.Verify(FDocuments.GetDocument(documentId, out document));
            if (document == null) throw new Exception(String.Format("Brak dokumentu o podanym identyfikatorze: {0}", documentId.GuidId.ToString()));

            IDocumentsType documentType;
            CResult.Verify(FDocumentsTypes.GetDocumentsType(document.TypeId, out documentType));
            if (documentType == null) throw new Exception(String.Format("Brak typu dokumentu o podanym identyfikatorze: {0}", document.TypeId));

            if (documentType.DocumentProvider != null)
            {
                return documentType.DocumentProvider.CreateDocument(document);
            }
            return document;
        }

        /// <summary>
        /// Applies new remote history entries of a document sent from here: each is logged, and
        /// Sending, Opening and Confirmation entries update the sent, delivered and confirmation
        /// state of the local document. The document and the sending info, whose LastEventDate
        /// becomes the newest entry time, are saved once after the loop in one transaction. The
        /// local document is looked up by its integer id with an empty GUID.
        /// </summary>
        private static IResult SaveUploadedDocumentHistoryEntriesToHistory(PoohSendingInfo info, List<DocumentHistoryEntry> newEntries, DocumentMetadata documentMetadata)
        {
            CResult result = new CResult("FortePoohService.SaveUplodedDocumentHistoryEntriesToHistory");
            try
            {
                if (newEntries != null && newEntries.Count > 0)
                {
                    IDocument document = GetSpecializedDocument(new CIdentifier(info.DocumentId, Guid.Empty));
                    // Seeded with the first entry and raised in the loop to the maximum, so entry
                    // order does not matter; entries at 10:00, 12:00 and 11:00 leave 12:00.
                    info.LastEventDate = newEntries[0].CreatedOn;
                    using (TransScope scope = new TransScope())
                    {
                        foreach (var entry in newEntries)
                        {
                            if (entry.CreatedOn > info.LastEventDate)
                            {
                                info.LastEventDate = entry.CreatedOn;
                            }
                            var historyText = GetDocumentHistoryText(entry, documentMetadata, true);
                            var historyOperation = GetDocumentOperationType(entry, documentMetadata, true);
                            if (historyText != null && historyOperation != 0)
                            {
                                if (result.Check(FDocumentsHistory.LogOnDocumentOperation(entry.CreatedOn, info.DocumentId, historyText, historyOperation, DocumentsHierarchy.LoginPresentationTypes.Automat.Id)).Error) return result;
                            }
                            if (entry.EntryType == DocumentHistoryEntryType.Sending)
                            {
                                var sendableDocument = document as ISendableDocument;
                                // The sent flag and date are set only once; a later Sending entry
                                // does not move SentDate.
                                if (sendableDocument != null && !sendableDocument.IsSent)
                                {
                                    sendableDocument.IsSent = true;
                                    sendableDocument.SentDate = entry.CreatedOn;
                                }
                            }
                            else if (entry.EntryType == DocumentHistoryEntryType.Opening)
                            {
                                var deliverableDocument = document as ISendableDocumentWithDeliverConfirmation;
                                if (deliverableDocument != null && !deliverableDocument.IsDelivered)
                                {
                                    deliverableDocument.IsDelivered = true;
                                }
                            }
                            else if (entry.EntryType == DocumentHistoryEntryType.Confirmation)
                            {
                                var confirmableDocument = document as IExternalConfirmable;
                                if (confirmableDocument != null)
                                {
                                    // Both flags are recomputed from the current remote status on
                                    // every confirmation entry; the reject reason is cleared on
                                    // acceptance and copied from the metadata on rejection.
                                    confirmableDocument.IsConfirmed = (documentMetadata.Status == DocumentStatus.Closed);
                                    confirmableDocument.IsRejected = (documentMetadata.Status == DocumentStatus.Cancelled);
                                    confirmableDocument.ConfirmationDate = entry.CreatedOn;
                                    if (confirmableDocument.IsConfirmed)
                                    {
                                        confirmableDocument.RejectReason = null;
                                    }
                                    else if (confirmableDocument.IsRejected)
                                    {
                                        confirmableDocument.RejectReason = documentMetadata.RejectionReason;
                                    }
                                }
                            }
                        }
                        if (result.Check(FDocuments.SaveDocument(document)).Error) return result;
                        if (result.Check(PoohDocumentsService.SaveSendingInfo(info)).Error) return result;
                        scope.Complete();
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Builds the history text for one entry. isSendedByMe picks the wording for documents
        /// uploaded from here (true) or received (false). For outgoing documents the date in the
        /// text is the time of the last Sending entry in the full metadata history, or the default
        /// DateTime if there is none. A null entry or an unlisted entry type gives null, which
        /// callers treat as "do not log".
        /// </summary>
        private static string GetDocumentHistoryText(DocumentHistoryEntry entry, DocumentMetadata metadata, bool isSendedByMe)
        {
            if (entry == null)
            {
                return null;
            }
            var platform = GetCurrentWebserviceTypeDescription();
            if (isSendedByMe)
            {
                DateTime info = new DateTime();
                // No break, so with several Sending entries the last one in the list wins.
                foreach (var item in metadata.History)
                {
                    if (item.EntryType == DocumentHistoryEntryType.Sending)
                    {
                        info = item.CreatedOn;
                    }
                }
                switch (entry.EntryType)
                {
                    case DocumentHistoryEntryType.Sending:
                        return string.Format("Dokument został wysłany za pomocą serwisu {1} przez użytkownika {0}.", entry.CreatedByLogin, platform);
                    case DocumentHistoryEntryType.Opening:
                        return string.Format("Dokument wysłany dnia {0:yyyy-MM-dd} o godzinie {0:H:mm} został odebrany przez kontrahenta o numerze NIP {1}.", info, metadata.RecipientNIP);
                    case DocumentHistoryEntryType.Confirmation:
                        if(DocumentStatus.Cancelled == metadata.Status)
                        {
                            if(String.IsNullOrEmpty(metadata.RejectionReason))
                            {
                                return string.Format("Dokument wysłany dnia {0:yyyy-MM-dd} o godzinie {0:H:mm} został odrzucony przez kontrahenta o numerze NIP {1}.", info, metadata.RecipientNIP);
                            }
                            return string.Format("Dokument wysłany dnia {0:yyyy-MM-dd} o godzinie {0:H:mm} został odrzucony przez kontrahenta o numerze NIP {1} z powodu: '{2}'.", info, metadata.RecipientNIP, metadata.RejectionReason);

                        }
                        return string.Format("Dokument wystawiony dnia {0:yyyy-MM-dd} o godzinie {0:H:mm} został zaakceptowany przez kontrahenta o numerze NIP {1}.", info, metadata.RecipientNIP);
                    case DocumentHistoryEntryType.Cancelling:
                        return string.Format("Dokument wysłany dnia {0:yyyy-MM-dd} o godzinie {0:H:mm} został anulowany przez użytkownika {1}.", info, entry.CreatedByLogin);
                    case DocumentHistoryEntryType.ContentDeletion:
                        return string.Format("Zawartość dokumentu została usunięta przez użytkownika {0}.", entry.CreatedByLogin);
                    case DocumentHistoryEntryType.Notification:
                        return string.Format("Wysłano powiadomienie");
                }
            }
            else
            {
                switch (entry.EntryType)
                {
                    case DocumentHistoryEntryType.Sending:
                        return string.Format("Kontrahent o numerze NIP {0} wysłał dokument za pomocą serwisu {1}.", metadata.SenderNIP, platform);
                    case DocumentHistoryEntryType.Opening:
                        return string.Format("Dokument został odebrany przez użytkownika {0}.", entry.CreatedByLogin);
                    case DocumentHistoryEntryType.Confirmation:
                        if (DocumentStatus.Cancelled == metadata.Status)
                        {
                            if(String.IsNullOrEmpty(metadata.RejectionReason))
                            {
                                return string.Format("Dokument został odrzucony przez użytkownika {0}.", entry.CreatedByLogin);
                            }
                            return string.Format("Dokument został odrzucony przez użytkownika {0} z powodu: '{1}'.", entry.CreatedByLogin, metadata.RejectionReason);

                        }
                        return string.Format("Dokument został zaakceptowany przez użytkownika {0}.", entry.CreatedByLogin);
                    case DocumentHistoryEntryType.Cancelling:
                        return string.Format("Dokument został anulowany przez użytkownika {0}.", entry.CreatedByLogin);
                    case DocumentHistoryEntryType.ContentDeletion:
                        return string.Format("Zawartość dokumentu została usunięta przez użytkownika {0}.", entry.CreatedByLogin);
                    case DocumentHistoryEntryType.Notification:
                        return string.Format("Wysłano powiadomienie");
                }
            }
            return null;
        }

        /// <summary>
        /// Maps an entry to the operation id logged with the text, with the same direction split as
        /// GetDocumentHistoryText. Confirmation becomes a rejection or an acceptance depending on
        /// whether the remote status is Cancelled; 0 means no operation and makes callers skip
        /// logging.
        /// </summary>
        private static int GetDocumentOperationType(DocumentHistoryEntry entry, DocumentMetadata metadata, bool isSendedByMe)
        {
            if (entry == null)
            {
                return 0;
            }
            if (isSendedByMe)
            {
                switch (entry.EntryType)
                {
                    case DocumentHistoryEntryType.Sending:
                        return DocumentsHierarchy.OperationTypes.DocumentSendingSuccess.Id;
                    case DocumentHistoryEntryType.Opening:
                        return DocumentsHierarchy.OperationTypes.DocumentReceivedByKontrahent.Id;
                    case DocumentHistoryEntryType.Confirmation:
                        if (DocumentStatus.Cancelled == metadata.Status)
                        {
                            return DocumentsHierarchy.OperationTypes.DocumentRejectedByKontrahent.Id;
                        }
                        return DocumentsHierarchy.OperationTypes.DocumentAcceptedByKontrahent.Id;
                    case DocumentHistoryEntryType.Cancelling:
                        return DocumentsHierarchy.OperationTypes.DocumentCancelled.Id;
                    case DocumentHistoryEntryType.ContentDeletion:
                        return DocumentsHierarchy.OperationTypes.DocumentContentDeleted.Id;
                    case DocumentHistoryEntryType.Notification:
                        return DocumentsHierarchy.OperationTypes.NotificationSent.Id;
                }
            }
            else
            {
                switch (entry.EntryType)
                {
                    case DocumentHistoryEntryType.Sending:
                        return DocumentsHierarchy.OperationTypes.DocumentSentByKontrahent.Id;
                    case DocumentHistoryEntryType.Opening:
                        return DocumentsHierarchy.OperationTypes.DocumentReceived.Id;
                    case DocumentHistoryEntryType.Confirmation:
                        if (DocumentStatus.Cancelled == metadata.Status)
                        {
                            return DocumentsHierarchy.OperationTypes.DocumentRejectionSuccess.Id;
                        }
                        return DocumentsHierarchy.OperationTypes.DocumentAcceptationSuccess.Id;
                    case DocumentHistoryEntryType.Cancelling:
                        return DocumentsHierarchy.OperationTypes.DocumentCancelled.Id;
                    case DocumentHistoryEntryType.ContentDeletion:
                        return DocumentsHierarchy.OperationTypes.DocumentContentDeleted.Id;
                    case DocumentHistoryEntryType.Notification:
                        return DocumentsHierarchy.OperationTypes.NotificationSent.Id;
                }
            }
            return 0;
        }

        /// <summary>
        /// Asks the current client for a registration URL after a connection check without
        /// credentials and without prompts; a failed check throws. Reading url.Length makes a null
        /// URL throw, which the catch turns into an error result.
        /// </summary>
        private static IResult GetRegistrationURL(IContractorData contractor, out string url)
        {
            CResult result = new CResult("PoohService.GetRegistrationURL");
            url = null;
            try
            {
                if (!CheckConnection(false, false))
                {
                    throw new Exception("Nie można uzyskać połączenia z serwisem docexchange.example");
                }
                url = poohClient.GetRegistrationURL(contractor);
                int length = url.Length;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Replaces the shared client with a new one for the stored endpoint, without refreshing
        /// configuration, and asks it for a registration URL. Unlike LogIn, no API key, credentials
        /// or handlers are set on it and no connection check is made. A null URL becomes an error
        /// as in GetRegistrationURL.
        /// </summary>
        private static IResult GetRegistrationURLAndCreatePoohClient(IContractorData contractor, out string url)
        {
            CResult result = new CResult("PoohService.GetRegistrationURLAndCreatePoohClient");
            url = null;
            try
            {
                poohClient = PuchatekService.Create(GetWebservice(false), new CallbackHandler());
                url = poohClient.GetRegistrationURL(contractor);
                int length = url.Length;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Returns the code sent with an upload as SECURITY_CODE and reports whether the upload
        /// counts against the _Limit quota. With allowCodeUse false the quota decides: _limit is
        /// created on first use, refreshed from storage at most every 30 seconds, and increase
        /// becomes true. When use is allowed, a licence-based code is regenerated at most every 10
        /// seconds and otherwise the cached one is returned. A used-up quota returns Guid.Empty
        /// with increase still true; a failed generation returns Guid.Empty, clears the cache and
        /// sets increase to false.
        /// </summary>
        private static Guid _GetScopeCode(bool allowCodeUse, out bool increase)
		{
			Guid result = Guid.Empty;
			increase = false;
			if (!allowCodeUse)
			{
                lock (_lastSubscriptionLock)
                {
                    if (_limit == null) _limit = new _Limit();
                    if (DateTime.Now > _lastSubscriptionTime.AddSeconds(30))
                    {
                        _limit.Refresh(); //sprawdzenie z bazy danych czy czas na reset
                        _lastSubscriptionTime = DateTime.Now;
                    }
                    allowCodeUse = _limit.IsUseable;
                    increase = true;
                }
			}
            if (allowCodeUse)
            {
                // Read before the lock is taken, so calls inside the 10-second window return the
                // cached code without generating a new one.
                result = _lastScopeCode;
                lock (_lastScopeCodeLock)
                {
                    if (DateTime.Now > _lastScopeCodeTime.AddSeconds(10))
                    {
                        ILicensingInfo licenseInfo = ApplicationLineResourcesManager.GetLicenceableModuleByFunctionality(ApplicationFuncionality.ASInvoice).LicensingInfo;
                        result = Guid.Empty;
                        // With online licensing the generator is asked and any exception leaves
                        // Guid.Empty; otherwise FLicencing.GenerateAppCode produces the code from
                        // the licence.
                        if (FTemporaryOnlineLicencing.Settings.Online)
                        {
                            try
                            {
                                result = SMFGuidGenerator.GetOneGuid(licenseInfo.Licence);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            IResult locRes = FLicencing.GenerateAppCode(licenseInfo.Licence, out result);
                        }
                        // The time is updated even when generation fails, so another attempt is
                        // made only after 10 more seconds.
                        _lastScopeCodeTime = DateTime.Now;
                        if (result != Guid.Empty)
                        {
                            _lastScopeCode = result;
                        }
                        else
                        {
                            result = _lastScopeCode = Guid.Empty;
                            increase = false;
                        }
                    }
                }
            }
			return result;
		}

		#region Public Methods

		/// <summary>
		/// Inicjalizacja obsługi serwisu wymiany dokumentów
		/// </summary>
		/// <returns></returns>
		public static IResult Initialize()
		{
			CResult result = new CResult("FortePoohService.Initialize");
			try
			{
				// Locks on the BoolLock instance, which is also tested as a bool. Returns at once
				// when initialisation is done or already running. The login events are removed
				// before being added, so only one subscription exists. initialized takes
				// result.Success, so a failure in AutomationDocumentsService.Initialize leaves it
				// false and the next call tries again.
				lock (initialized)
				{
                    if (initializing || initialized) return result;
					try
					{
						initializing = true;
						result.Check(AutomationDocumentsService.Initialize());
						// uzupełnia akcje na timer wywoływane danego dnia ( akcje z automatyzacji)
						FLoginService.UserLoggedOn -= OnUserLoggedOn;
						FLoginService.UserLoggedOn += OnUserLoggedOn;
						FLoginService.UserLoggedOff -= OnUserLoggedOff;
						FLoginService.UserLoggedOff += OnUserLoggedOff;
						initialized.State = result.Success;
					}
					finally { initializing = false; }
				}
			}
			catch (Exception exc)
			{
				result.Add(exc);
			}

			return result;
		}

        /// <summary>
        /// Deinicjalizacja obsługi serwisu wymiany dokumentów
        /// </summary>
        /// <returns></returns>
        public static IResult Deinitialize()
        {
            // Only removes the login event handlers and clears the flag; the current client stays
            // logged in, and nothing happens when the class was never initialised or is in the
            // middle of initialising.
            CResult result = new CResult("FortePoohService.Deinitialize");
            //próbujemy zgłosić deinicjalizację dopiero gdy została ona zainicjowana
            lock (initialized)
            {
                if (!initialized) return result;
                if (initializing) return result;
                try
                {
                    initializing = true;
                    FLoginService.UserLoggedOn -= OnUserLoggedOn;
                    FLoginService.UserLoggedOff -= OnUserLoggedOff;
                    initialized.State = false;
                }
                catch (Exception exc)
                {
                    result.Add(exc);
                }
                finally { initializing = false; }             
            }
            
            return result;
        }

        /// <summary>
        /// Reloads LastCheckDate for the given contractor from the repository table and writes it
        /// into the passed object; a database null gives null, and when no row matches the object
        /// is left unchanged.
        /// </summary>
        public static IResult ActualizeLastCheckDate(ref IRepositoryContractor contractor)
        {
            CResult result = new CResult("FortePoohService.ActualizeLastCheckDate");
            try
            {
                var set = new RepositoryContractorsDataSet();

                IResultColumn[] columns = new IResultColumn[] { 
                    new CResultColumn(set.Contractors.IdColumn, set.Contractors.IdColumn.ColumnName), 
                    new CResultColumn(set.Contractors.GuidColumn, set.Contractors.GuidColumn.ColumnName), 
                    new CResultColumn(set.RepositoryContractors.ContractorIdColumn, set.RepositoryContractors.ContractorIdColumn.ColumnName), 
                    new CResultColumn(set.Contractors.NIPColumn, set.Contractors.NIPColumn.ColumnName),
                    new CResultColumn(set.RepositoryContractors.LastCheckDateColumn, set.RepositoryContractors.LastCheckDateColumn.ColumnName) };

                IJoinCriteria[] criteria = new IJoinCriteria[] { 
                    new CJoinCriteria(set.Contractors, set.RepositoryContractors, new DataColumn[] { set.Contractors.IdColumn }, new DataColumn[] { set.RepositoryContractors.ContractorIdColumn }, SSJoinType.Left) };

                ICollection<ICondition> conditions = new List<ICondition>();

                conditions.Add(DALMaker.MakeIdentifierCondition(contractor.Id, set.Contractors.IdColumn, set.Contractors.GuidColumn));

                DataTable table = new DataTable();
                IDALResult dalResult = DALFExec.ExecuteCmd(DALMaker.MakeJoinReadRequest(set.RepositoryContractors, columns, criteria, conditions.ToArray(), null, null));
                result.Add(dalResult);
                if (result.Success)
                {
                    table = dalResult.ResultDataSet.Tables["LastJoinRead"];
                    if (table.Rows.Count > 0)
                    {
                        if (table.Rows[0][set.RepositoryContractors.LastCheckDateColumn.ColumnName] == DBNull.Value)
                        {
                            contractor.LastCheckDate = null;
                        }
                        else
                        {
                            contractor.LastCheckDate = (DateTime)table.Rows[0][set.RepositoryContractors.LastCheckDateColumn.ColumnName];
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

		/// <summary>
		/// Sprawdza czy kontrahent istnieje w serwisie wymiany dokumentów
		/// </summary>
		/// <param name="contractor">Kontrahent</param>
		/// <returns></returns>
		public static IResult CheckContractor(IRepositoryContractor contractor)
        {
            // Checks one contractor synchronously and applies the answer through
            // ProcesContractorResponse.
            CResult result = new CResult("FortePoohService.CheckContractor");
            try
            {

				//Czy można wysłać zapytanie?
                if (result.Check(CheckParameters()).Error) return result;
                // Returns success without doing anything when agreement synchronisation is not
                // allowed: no right, exchange not used, no account, or a failed connection check.
                if (!CanSynchronizeContractorsAgreements()) return result;

                ContractorRequest request = mapper.EdsContractorToContratorRequest(contractor);
                
                // A request needs a non-blank name and a NIP of exactly ten digits; contractors
                // failing this are skipped with a successful result.
                if (request.FriendlyName == null || request.FriendlyName.Trim() == "" || !Regex.IsMatch(request.NIP, "^[0-9]{10}$"))
                {
                    return result;
                }

                // A failed service result is not reported; only a successful response is applied.
                IOperationResult<ContractorResponse> opResult = poohClient.CheckContractor(request);
                if (opResult.Success)
                {
					if (result.Check(ProcesContractorResponse(opResult.Result)).Error) return result;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

		/// <summary>
		/// Sprawdza czy kontrahent osoby fizycznej istnieje w serwisie wymiany dokumentów
		/// </summary>
		/// <param name="contractor">Kontrahent osby fizycznej</param>
		/// <returns></returns>
		public static IResult CheckIndividualContractor(IRepositoryContractor contractor)
		{
			// Same gates as CheckContractor, but only a non-blank name is required, no NIP; used
			// for natural persons without a NIP.
			CResult result = new CResult("FortePoohService.CheckIndividualContractor");

			try
			{
				//Czy można wysłać zapytanie?
				if (result.Check(CheckParameters()).Error) return result;
				if (!CanSynchronizeContractorsAgreements()) return result;

				ContractorRequest request = mapper.EdsContractorToContratorRequest(contractor);

				if (request.FriendlyName == null || request.FriendlyName.Trim() == "")
				{
					return result;
				}

                IOperationResult<ContractorResponse> opResult = poohClient.CheckIndividualContractor(request);
			}
			catch (Exception exc)
			{
				result.Add(exc);
			}
			return result;
		}

        /// <summary>
        /// Unlike CheckContractor there is no agreement-synchronisation gate; the NIP is sent as
        /// given, and contractExists stays false when the call fails.
        /// </summary>
        public static IResult CheckIncidentalContractorForContract(string NIP, out bool contractExists)
        {
            CResult result = new CResult("FortePoohService.CheckIncidentalContractorForContract");
            contractExists = false;
            try
            {
                if (result.Check(CheckParameters()).Error) return result;

                IOperationResult<ContractorResponse> opResult = poohClient.CheckContractor(NIP);

                if (opResult.Success)
                {
                    contractExists = opResult.Result.HasValidContract;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Stops at the first document that can be sent; an empty list gives false.
        /// </summary>
        public static IResult CheckIfCanSendAnyDocument(List<IDocument> documents, out bool canSend)
        {
            CResult result = new CResult("FortePoohService.CheckIfCanSendAnyDocument");
            canSend = false;
            foreach (IDocument document in documents)
            {
                if (result.Add(CheckIfCanSendDocument(document, out canSend)).Error) return result;
                if (canSend)
                {
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Decides whether a document may be sent through the exchange, based on today's agreements
        /// of its recipient contractors.
        /// </summary>
        public static IResult CheckIfCanSendDocument(IDocument document, out bool canSend)
        {
            CResult result = new CResult("FortePoohService.CheckIfCanSendDocument");
            canSend = false;
            try
            {
                // Without the upload privilege the answer is false with a successful result.
                if (!CanUploadDocuments())
                {
                    return result;
                }
                // Only recipient subjects that are contractors count. Their check data is
                // refreshed if not checked today, then today's agreement decides: an objection
                // forces false and returns at once, a consent sets true but the loop goes on so a
                // later recipient's objection still overrides it. A recipient with no agreement
                // leaves canSend unchanged. Example: recipients with consent then objection give
                // false.
                foreach (IDocumentSubject subject in document.Subjects)
                {
                    if (subject.Role.Id.GuidId == DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Recipient.Guid && subject.Kind == SubjectKind.Contractor)
                    {
                        IRepositoryContractor contractor = null;

                        if (result.Check(ContractorService.GetContractor(out contractor, subject.Id.GuidId)).Error) return result;

                        if (contractor != null)
                        {
                            if (!contractor.LastCheckDate.HasValue || contractor.LastCheckDate.Value.Date < DateTime.Now.Date)
                            {
                                // Natural persons without a NIP go through the individual check.
                                if (string.IsNullOrEmpty(contractor.NIP) && contractor.NaturalPerson)
                                {
                                    if (result.Check(CheckIndividualContractor(contractor)).Error) return result;
                                }
                                else
                                {
                                    if (result.Check(CheckContractor(contractor)).Error) return result;
                                }
                            }

                            IPoohAgreementInfo agreementInfo;
                            if (result.Check(AgreementService.GetContractorPoohAgreementInfoOnDay(subject.Id.GuidId, DateTime.Today, out agreementInfo)).Error) return result;
                            if (agreementInfo != null && agreementInfo.IsObjection)
                            {
                                canSend = false;
                                return result;
                            }
                            if (agreementInfo != null && !agreementInfo.IsObjection)
                            {
                                canSend = true;
                            }                            
                        }
                    }                    
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// True when the exchange is in use, the client has credentials and the service allows
        /// sending to users outside it; the email and NIP upload overloads require this.
        /// </summary>
        public static bool IsInPresumedAgreementMode()
        {
            return CurrentUserCache.IsUsingPooh && poohClient.Credentials != null && poohClient.CanSendDocumentToExternalUser();
        }

        public static IResult GetAvailableDocuments(bool includeDownloaded, out List<DocumentMetadata> documents)
        {
            CResult result = new CResult("FortePoohService.GetAvailableDocuments");
            documents = null;
            try
            {
                if (result.Check(CheckParameters()).Error) return result;
                IOperationResult<List<DocumentMetadata>> operationResult = poohClient.GetAvailableDocuments(includeDownloaded);

                // On a failed call the error is added but documents still receives the operation's
                // Result.
                if (!operationResult.Success)
                {
                    result.Add(new Exception(operationResult.ErrorMessage));
                }
                documents = operationResult.Result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult GetArchiveDocuments(DateTime dateFrom, DateTime dateTo, Guid? senderUUID, Guid recipientUUID, out List<DocumentMetadata> documents)
        {
            CResult result = new CResult("FortePoohService.UploadDocumentAsync");
            documents = null;
            try
            {
                if (result.Check(CheckParameters()).Error) return result;
                // Same pattern as GetAvailableDocuments; senderUUID may be null.
                IOperationResult<List<DocumentMetadata>> operationResult = poohClient.GetArchivedDocuments(dateFrom, dateTo, senderUUID, recipientUUID);

                if (!operationResult.Success)
                {
                    result.Add(new Exception(operationResult.ErrorMessage));
                }
                documents = operationResult.Result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult DownloadDocumentAsync(Guid documentUUID, Stream outputStream, DownloadState state)
        {
            CResult result = new CResult("FortePoohService.DownloadDocumentAsync");
            try
            {
                if (result.Check(CheckParameters()).Error) return result;
                // Starts the download; progress and completion come back through the client events
                // to the callbacks held by state.
                poohClient.DownloadDocumentAsync(documentUUID, outputStream, state);
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult UploadDocument(Guid recipientUUID, string documentName, string additionalNote, Stream contentInputStream, int documentSize, UploadState state)
        {
            CResult result = new CResult("FortePoohService.UploadDocumentAsync");
            try
            {
                // Upload to a known recipient UUID: no before-send or NIP check, only the common
                // steps of _UploadDocument. The lambda receives the state and the shortened note.
                if (result.Check(_UploadDocument(documentName, additionalNote, state, null, null, (sendState, note) =>
                {
                    return poohClient.UploadDocumentAsync(recipientUUID, documentName, note, contentInputStream, documentSize, sendState);
                })).Error) return result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult UploadDocument(string recipientNIP, string recipientEmail, string recipientName, string documentName, string additionalNote, Stream contentInputStream, int documentSize, UploadState state)
        {
            CResult result = new CResult("FortePoohService.UploadDocument");
            try
            {
                string nip = null;
                // An empty NIP sends to an email address and name only; otherwise the NIP is
                // normalised and validated first. Both paths need presumed-agreement mode, else
                // the before-send handler throws and the upload ends with that error.
                if (string.IsNullOrEmpty(recipientNIP))
                {
                    if (result.Check(_UploadDocument(documentName, additionalNote, state, () =>
                    {
                        if (IsInPresumedAgreementMode()) return true;
                        else throw new Exception("Brak możliwości wysyłki dokumentu na adres e-mail");
                    }, null, (sendState, note) =>
                    {
                        return poohClient.UploadDocumentAsync(recipientEmail, recipientName, documentName, note, contentInputStream, documentSize, sendState);
                    })).Error) return result;
                }
                else
                {
                    if (result.Check(_UploadDocument(documentName, additionalNote, state, () =>
                    {
                        if (IsInPresumedAgreementMode()) return true;
                        else throw new Exception("Brak możliwości wysyłki dokumentu na adres e-mail");
                    }, () =>
                    {
                        // Runs as _UploadDocument's checkHandler, which is called before
                        // sendHandler, so nip is set by the time the send lambda reads it.
                        nip = Regex.Replace(recipientNIP, "[^0-9]", "");
                        if (!Regex.IsMatch(nip, "^[0-9]{10}$")) throw new Exception("Nieprawidłowy format NIP");
                    }, (sendState, note) =>
                    {
                        return poohClient.UploadDocumentAsync(recipientEmail, nip, recipientName, documentName, note, contentInputStream, documentSize, sendState);
                    })).Error) return result;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        private static IResult _UploadDocument(string documentName, string additionalNote, UploadState state, Func<bool> beforeSendHandler, Action checkHandler, Func<UploadState, string, WaitHandle> sendHandler)
        {
            CResult result = new CResult("_UploadDocument");
            
            try
            {
                // Shared upload sequence: connection gate, optional before-send test (null means
                // proceed, false ends with success and nothing sent), exchange-usage right,
                // optional check handler, note warning, quota code, the send, then waiting for
                // completion.
                if (result.Check(CheckParameters()).Error) return result;
                if (beforeSendHandler == null || beforeSendHandler())
                {
                    if (result.Check(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_PoohUsing)).Error) return result;
                    if (checkHandler != null) checkHandler();

                    // Only a warning; _PrepareAdditionalNote does the shortening.
                    if (additionalNote != null && additionalNote.Length > 255)
                    {
                        Messenger.ShowMessage(String.Format("Notatka do dokumentu: '{0}' przekracza limit 255 znaków. Przed wysłaniem zostanie skrócona do obowiązującego limitu.", documentName));
                    }

                    bool increase = false;
                    // _GetScopeCode gets state.IsLimited as allowCodeUse: a limited state always
                    // gets a code without touching the quota, an unlimited one goes through
                    // _Limit. OUT_OF_PACKAGE is true for limited states and for quota-counted
                    // uploads.
                    using (var closingScope = new ParameterScope(poohClient, "SECURITY_CODE", _GetScopeCode(state.IsLimited, out increase)))
                    { 
                        using(var containerScope = new ParameterScope(poohClient, "OUT_OF_PACKAGE", state.IsLimited | increase))
                        {
                            // WaitOne blocks until the client's wait handle is signalled;
                            // afterwards the loop polls state.IsFinished, set by
                            // poohClient_UploadDocumentAsyncCompleted, once a second for at most
                            // 30 seconds.
                            WaitHandle handler = sendHandler(state, _PrepareAdditionalNote(additionalNote));
                            handler.WaitOne();
                            int count = 0;//Nie chcemy czekać w nieskończoność. Pracujemy z 30 s czasem
                            while (!state.IsFinished && count < 30)
                            {
                                Thread.Sleep(1000);
                                count++;
                            }
                            // Only successful quota-counted uploads raise the counter, under the
                            // same lock that guards _limit in _GetScopeCode.
                            if (state.Result.Success & increase)
                            {
                                lock (_lastSubscriptionLock)
                                {
                                    _limit.Increase();
                                }
                            }
                        }
                    }
                    // state.Result, set by the completion handler, becomes this method's outcome.
                    if (result.Check(state.Result).Error)
                    {
                        return result;
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Notes up to 255 characters are kept; longer ones become the first 251 characters plus "
        /// ..." (4 characters), exactly 255. Null or empty gives null.
        /// </summary>
        private static string _PrepareAdditionalNote(string additionalNote)
        {
            if (string.IsNullOrEmpty(additionalNote)) return null;
            else if (additionalNote.Length < 256) return additionalNote;
            else return additionalNote.Substring(0, 251) + " ...";
        }
        
        /// <summary>
        /// Overload that wraps a document GUID into an identifier.
        /// </summary>
        public static Documents.IDocument _GetSpecializedDocument(Guid documentGuid)
        {
            return _GetSpecializedDocument(new CIdentifier(documentGuid));
        }

        /// <summary>
        /// Variant of GetSpecializedDocument that takes the type from the Document object's
        /// DocumentsType instead of looking it up by TypeId, so the loaded document must be a
        /// Document instance.
        /// </summary>
        public static Documents.IDocument _GetSpecializedDocument(IIdentifier documentId)
        {
            IDocument document;
            CResult.Verify(FDocuments.GetDocument(documentId, out document));
            if (document == null) throw new Exception(String.Format("Brak dokumentu o podanym identyfikatorze: {0}", documentId.ToString()));

            IDocumentsType documentType;
            Document doc = document as Document;
            documentType = doc.DocumentsType;
            if (documentType == null) throw new Exception(String.Format("Brak typu dokumentu o podanym identyfikatorze: {0}", document.TypeId));

            if (documentType.DocumentProvider != null)
            {
                return documentType.DocumentProvider.CreateDocument(document);
            }
            return document;
        }

        public static IResult PerformPoohCancelSent(Guid documentGuid, string reason, bool ignoreCancellingErrors)
        {
            CResult result = new CResult("PerformPoohCancelSent");
            try
            {
                List<PoohSendingInfo> poohInfos;

                result.CheckAndVerify(PoohDocumentsService.GetDocumentPoohSendingInfos(documentGuid, out poohInfos));
                // Only documents sent through the exchange have sending infos; for others nothing
                // is cancelled.
                if (poohInfos.Count > 0)
                {
                    // Without the right, the failed check is recorded in the result.
                    if (!ignoreCancellingErrors && !SecurityManager.GetCurrentUserOperationRight(PermissionData.RDF_Permission_PoohUsing))
                    {
                        result.Check(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_PoohUsing));
                    }
                    var document = _GetSpecializedDocument(documentGuid);
                    IExternalConfirmable xd = document as IExternalConfirmable;
                    // A document already rejected by the recipient is not cancelled remotely.
                    if (!xd.IsRejected)
                    {
                        foreach (PoohSendingInfo info in poohInfos)
                        {
                            // With ignoreCancellingErrors every copy is cancelled and failures are
                            // dropped; otherwise the first failure stops the loop.
                            if (ignoreCancellingErrors)
                            {
                                CancelDocument(info.DocumentPoohId, reason);
                            }
                            else
                            {
                                if (result.Check(CancelDocument(info.DocumentPoohId, reason)).Error) return result;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult GetDocument(Guid poohDocumentUUID, out DocumentMetadata documentMetadata)
        {
            CResult result = new CResult("FortePoohService.GetDocument");
            documentMetadata = null;
            try
            {
                if (result.Check(CheckParameters()).Error) return result;
                // Returns the remote metadata, including status and full history, for one remote
                // document UUID; the sync and cancel paths rely on it.
                IOperationResult<DocumentMetadata> operationResult = poohClient.GetDocument(poohDocumentUUID);

                if (!operationResult.Success)
                {
                    return result.Add(new Exception(operationResult.ErrorMessage));
                }
                documentMetadata = operationResult.Result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult AcceptDocument(Guid documentUUID)
        {
            CResult result = new CResult("FortePoohService.AcceptDocument");
            try
            {
                if (result.Check(CheckParameters()).Error) return result;
                // The exchange-usage right is checked before the remote acceptance.
                result.CheckAndVerify(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_PoohUsing));

                IOperationResult operationResult = poohClient.AcceptDocument(documentUUID);

                if (!operationResult.Success)
                {
                    return result.Add(new Exception(operationResult.ErrorMessage));
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult RejectDocument(Guid documentUUID, string reason)
        {
            CResult result = new CResult("FortePoohService.RejectDocument");
            try
            {
                if (result.Check(CheckParameters()).Error) return result;
                bool canAccept;

                // Rejecting needs the ConfirmInvoices privilege reported by the service; without
                // it an exception with a message is thrown and caught into the result.
                result.CheckAndVerify(CanAcceptRejectDocuments(out canAccept));
                if (!canAccept)
                {
                    throw new Exception("Brak uprawnień do odrzucania dokumentów przesłanych serwisem docexchange.example.");
                }
                IOperationResult operationResult = poohClient.RejectDocument(documentUUID, reason);

                if (!operationResult.Success)
                {
                    return result.Add(new Exception(operationResult.ErrorMessage));
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult CancelDocument(Guid documentUUID, string reason)
        {
            CResult result = new CResult("FortePoohService.CancelDocument");
            try
            {
                if (result.Check(CheckParameters()).Error) return result;
                DocumentMetadata documentMetadata;
                CResult.Verify(GetDocument(documentUUID, out documentMetadata));
                // A document already annulled returns success without calling the service again.
                if (documentMetadata != null && documentMetadata.Status == DocumentStatus.Annulled) return result;
                IOperationResult operationResult = poohClient.CancelDocument(documentUUID);

                if (!operationResult.Success)
                {
                    // The error code is compared ignoring case; this code is reported as "already
                    // received by the contractor", other failures pass on the service message.
                    if(0 == String.Compare("INVALID_DOCUMENT_OPERATION", operationResult.ErrorCode, true)) return result.Add( new Exception("Anulowanie dokumentu nie powiodło się.\nDokument został już odebrany przez kontrahenta w serwisie 'docexchange.example'." ));
                        return result.Add(new Exception(operationResult.ErrorMessage));
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }        

        public static IResult ArchiveDocument(Guid documentUUID)
        {
            CResult result = new CResult("FortePoohService.ArchiveDocument");
            try
            {
                if (result.Check(CheckParameters()).Error) return result;

                // Archiving is a plain remote call after the connection gate.
                IOperationResult operationResult = poohClient.ArchiveDocument(documentUUID);

                if (!operationResult.Success)
                {
                    return result.Add(new Exception(operationResult.ErrorMessage));
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// True when the remote status is Closed (accepted) or Cancelled (rejected); missing
        /// metadata gives false.
        /// </summary>
        public static bool IsDocumentAcceptedRejected(Guid documentUUID)
        {
            bool isAccepted = false;
            DocumentMetadata metadata;
            CResult.Verify(GetDocument(documentUUID, out metadata));
            if(metadata != null)
            {
                isAccepted = metadata.Status == DocumentStatus.Closed || metadata.Status == DocumentStatus.Cancelled;
            }
            return isAccepted;
        }

        /// <summary>
        /// Cancellation is offered only for New or already Annulled remote documents.
        /// </summary>
        public static bool CanCancelDocument(Guid documentUUID)
        {
            DocumentMetadata metadata;
            CResult.Verify(GetDocument(documentUUID, out metadata));
            if (metadata != null && (metadata.Status == DocumentStatus.New || metadata.Status == DocumentStatus.Annulled))
            {
                return true;
            }
            return false;
        }
        
        public static IResult MarkDocumentAsDownloaded(Guid documentUUID)
        {
            CResult result = new CResult("FortePoohService.MarkDocumentAsDownloaded");
            try
            {
                if (result.Check(CheckParameters()).Error) return result;

                // Confirms to the service that the download finished.
                IOperationResult operationResult = poohClient.ConfirmSuccessfulDocumentDownload(documentUUID);

                if (!operationResult.Success)
                {
                    return result.Add(new Exception(operationResult.ErrorMessage));
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

		/// <summary>
		/// Pobiera historie wysłania dokumentów związanych z danym dokumentem.
		/// </summary>
		/// <param name="documentId">Identyfikator dokumentu dla którego mają być pobrane zmiany w statusie jego wysyłania.</param>
		/// <returns></returns>
		public static IResult SynchronizePoohDocumentHistory(IIdentifier documentId)
		{
			CResult result = new CResult("FortePoohService.SynchronizeDocumentSendHistory");

			// Initialize returns at once when already done, so calling it here only makes sure the
			// login events are wired before syncing.
			if (result.Check(Initialize()).Error) return result;
			else
			{
				try
				{
					// Both directions run under a permission scope for editing documents and sent
					// electronic invoices: sent copies first, then the received document.
					using (SecurityManager.CreatePermissionScope(PermissionData.RDF_Permission_DocumentsEdit, PermissionData.EDF_Permission_SentElectronicInvoiceEdit))
					{
						result.CheckAndVerify(SynchroinzePoohSendedDocumentHistory(documentId));
						result.CheckAndVerify(SynchroinzePoohDownloadedDocumentHistory(documentId));
					}
				}
				catch (Exception exc)
				{
					result.Add(exc);
				}
				return result;
			}
		}

        public static IResult SynchroinzePoohDownloadedDocumentHistory(IIdentifier documentId)
        {
            CResult result = new CResult("FortePoohService.SynchroinzePoohDownloadedDocumentHistory");
            if (result.Check(Initialize()).Error) return result;
            else
            {
                try
                {
                    List<DocumentHistoryEntry> entries = new List<DocumentHistoryEntry>();
                    IDocument document;
                    FDocuments.GetDocument(documentId, out document);
                    using (TransScope scope = new TransScope())
                    {
                        Guid? poohDocumentId;
                        DateTime? lastCheckDate;
                        // Gets the remote UUID of a received document and the time of the newest
                        // entry already logged; a document not received through the exchange has
                        // no UUID and nothing happens.
                        if (result.Check(PoohDocumentsService.GetDocumentPoohUUIDAndLastCheckDate(documentId, out poohDocumentId, out lastCheckDate)).Error) return result;
                        if (poohDocumentId != null)
                        {
                            DocumentMetadata metadata;
                            if (result.Check(GetDocument(poohDocumentId.Value, out metadata)).Error) return result;
                            if (metadata != null && metadata.History != null && metadata.History.Count > 0)
                            {
                                if (lastCheckDate == null)
                                {
                                    entries = metadata.History;
                                }
                                else
                                {
                                    foreach (var entry in metadata.History)
                                    {
                                        // Strictly newer only, matching the check date stored by
                                        // SaveDownloadedDocumentHistoryEntriesToHistory.
                                        if (entry.CreatedOn > lastCheckDate.Value)
                                        {
                                            entries.Add(entry);
                                        }
                                    }
                                }
                                if (result.Check(SaveDownloadedDocumentHistoryEntriesToHistory(documentId, entries, metadata)).Error) return result;
                            }
                        }
                        scope.Complete();
                    }
                }
                catch (Exception exc)
                {
                    result.Add(exc);
                }
                return result;
            }
        }

        public static IResult SynchroinzePoohSendedDocumentHistory(IIdentifier documentId)
        {
            CResult result = new CResult("FortePoohService.SynchroinzePoohSendedDocumentHistory");
            try
            {
                List<PoohSendingInfo> poohInfos;
                // A document can have several sending infos, one per uploaded copy; each is
                // synchronised and the first failure stops the loop.
                if (result.Check(PoohDocumentsService.GetDocumentPoohSendingInfos(documentId.GuidId, out poohInfos)).Error) return result;
                if (poohInfos != null)
                {
                    foreach (var info in poohInfos)
                    {
                        if (result.Check(SynchronizePoohSendingInfo(info)).Error) return result;
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }
		#endregion Public Methods

		#region Pobranie informacji o zasobach dolicencjonowanych dla serwisu wymiany dokumentów

		/// <summary>
		/// Pobranie informacji o zasobach dolicencjonowanych dla serwisu wymiany dokumentów
		/// </summary>
		/// <param name="packages"></param>
		/// <returns></returns>
		public static IResult GetPaymentPackages(out ICollection<PaymentPackage> packages)
		{
			CResult result = new CResult("FortePoohService.GetPaymentPackages");
			packages = null;
			try
			{
				if (result.Check(CheckParameters()).Error) return result;
				IOperationResult<List<PaymentPackage>> operationResult = poohClient.GetPaymentPackages();

				if (operationResult.Success)
				{
					// A copy of the returned list is handed out.
					packages = new List<PaymentPackage>(operationResult.Result);
				}
				else
				{
					result.Add(new Exception(operationResult.ErrorMessage));
				}
			}
			catch (Exception exc)
			{
				result.Add(exc);
			}
			return result;
		}


		#endregion Pobranie informacji o zasobach dolicencjonowanych dla serwisu wymiany dokumentów

		#region Pobranie uprawnień użytkownika w module INTERFORT

		/// <summary>
		/// Pobiera uprawnienia użytkownika w module INTERFORT
		/// </summary>
		/// <param name="privlilege"></param>
		/// <returns></returns>
		public static IResult GetUserPrivilegesForForte(out UserPrivilege privlilege)
		{
			CResult result = new CResult("FortePoohService.GetUserPrivilegesForForte");
			privlilege = UserPrivilege.None;
			try
			{
				if (result.Check(CheckParameters()).Error) return result;
				IOperationResult<UserPrivilege> operationResult = poohClient.GetUserPrivilegesForForte();

				// On failure the error is added and privilege still receives the operation's
				// Result.
				if (!operationResult.Success)
				{
					result.Add(new Exception(operationResult.ErrorMessage));
				}
				privlilege = operationResult.Result;
			}
			catch (Exception exc)
			{
				result.Add(exc);
			}
			return result;
		}

		#endregion Pobranie uprawnień użytkownika w module INTERFORT

		#region Operacje wykonywane na dokumentach

		/// <summary>
		/// Czy można pobierać dokumenty.
		/// </summary>
		/// <param name="canDownload"></param>
		/// <returns></returns>
		public static IResult CanDownloadDocuments(out bool canDownload)
        {
            CResult result = new CResult("CanDownloadDocuments");
			canDownload = false;

            try
            {
                // A missing right ends with success and false rather than an error; only a failed
                // connection check is reported as an error.
                if(SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_PoohUsing).Error) return result;
                if (!CurrentUserCache.IsUsingPooh || !CurrentUserCache.HasPoohAccount) return result;
                // May prompt for proxy or login data; see CheckConnection.
                if (!CheckConnection(true, true))  return result.Add(new Exception("Brak połączenia z docexchange.example"));

                UserPrivilege privilege;
                if (result.Check(GetUserPrivilegesForForte(out privilege)).Error) return result;
                
                // UserPrivilege is tested as a bit flag, so other bits do not matter. Example:
                // DownloadInvoices | UploadInvoices passes here but fails the ConfirmInvoices test
                // in CanAcceptRejectDocuments.
                if ((privilege & UserPrivilege.DownloadInvoices) == UserPrivilege.DownloadInvoices)
                {
                    canDownload = true;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        } 

        /// <summary>
        /// Czy można wysyłać dokumenty.
        /// </summary>
        /// <returns></returns>
        public static IResult CanUploadDocuments(out bool canUpload)
        {
            CResult result = new CResult("CanUploadDocuments");
			canUpload = false;

            try
            {
                if (SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_PoohUsing).Error) return result;
                if (!CurrentUserCache.IsUsingPooh || !CurrentUserCache.HasPoohAccount) return result;
                if (!CheckConnection(true, true)) return result.Add(new Exception("Brak połączenia z docexchange.example"));

                UserPrivilege privilege;
                if (result.Check(GetUserPrivilegesForForte(out privilege)).Error) return result;

                // Same flag test for the upload bit; CheckIfCanSendDocument relies on this answer.
                if ((privilege & UserPrivilege.UploadInvoices) == UserPrivilege.UploadInvoices)
                {
                    canUpload = true;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        /// <summary>
        /// Czy można akceptować/odrzucać dokumenty.
        /// </summary>
        /// <param name="canAccept"></param>
        /// <returns></returns>
        public static IResult CanAcceptRejectDocuments(out bool canAccept)
        {
            CResult result = new CResult("CanDownloadDocuments");
			canAccept = false;

            try
            {
                if (SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_PoohUsing).Error) return result;
                if (!CurrentUserCache.IsUsingPooh || !CurrentUserCache.HasPoohAccount) return result;
                if (!CheckConnection(true, true)) return result.Add(new Exception("Brak połączenia z docexchange.example"));

                UserPrivilege privilege;
                if (result.Check(GetUserPrivilegesForForte(out privilege)).Error) return result;

                // Same flag test for the confirmation bit; RejectDocument relies on this answer.
                if ((privilege & UserPrivilege.ConfirmInvoices) == UserPrivilege.ConfirmInvoices)
                {
                    canAccept = true;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        /// <summary>
        /// Czy można archiwizować dokumenty.
        /// </summary>
        /// <param name="canArchive"></param>
        /// <returns></returns>
        public static IResult CanArchiveDocuments(out bool canArchive)
        {
            CResult result = new CResult("CanDownloadDocuments");
			canArchive = false;

            try
            {
                if (SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_PoohUsing).Error) return result;
                if (!CurrentUserCache.IsUsingPooh || !CurrentUserCache.HasPoohAccount) return result;
                if (!CheckConnection(true, true)) return result.Add(new Exception("Brak połączenia z docexchange.example"));

                UserPrivilege privilege;
                if (result.Check(GetUserPrivilegesForForte(out privilege)).Error) return result;

                // Same flag test for the archive bit.
                if ((privilege & UserPrivilege.ArchiveInvoices) == UserPrivilege.ArchiveInvoices)
                {
                    canArchive = true;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

		/// <summary>
		/// Czy można synchronizować umowy kontrahentów.
		/// </summary>
		/// <param name="canSynchronize"></param>
		/// <returns></returns>
		public static IResult CanSynchronizeContractorsAgreements(out bool canSynchronize)
		{
			CResult result = new CResult("CanDownloadDocuments");
			canSynchronize = false;

			try
			{
                if (SecurityManager.CheckCurrentUserOperationRight(PermissionData.RDF_Permission_PoohUsing).Error) return result;
				if (!CurrentUserCache.IsUsingPooh || !CurrentUserCache.HasPoohAccount) return result;
                if (!CheckConnection(true, true)) return result.Add(new Exception("Brak połączenia z docexchange.example"));
				// Unlike the other Can* checks no privilege is asked from the service; the right,
				// the cached flags and a working connection are enough.
				canSynchronize = true;
			}
			catch (Exception exc)
			{
				result.Add(exc);
			}

			return result;
		}

		/// <summary>
		/// Czy można pobierać dokumenty na podstawie licencji.
		/// </summary>
		/// <returns></returns>
		public static bool CanDownloadDocuments()
        {
            bool result;
			// Boolean shortcut: any error, including a failed connection, reads as false; the same
			// holds for the wrappers below.
			if (CanDownloadDocuments(out result).Error) return false;
			else return result;
        }

        /// <summary>
        /// Czy można wysyłać dokumenty na podstawie licencji.
        /// </summary>
        /// <returns></returns>
        public static bool CanUploadDocuments()
        {
            bool result;
            if (CanUploadDocuments(out result).Error) return false;
            else return result;
        }

        /// <summary>
        /// Czy można akceptować/odrzucać dokumenty na podstawie licencji.
        /// </summary>
        /// <returns></returns>
        public static bool CanAcceptRejectDocuments()
        {
            bool result;
            if (CanAcceptRejectDocuments(out result).Error) return false;
            else return result;
        }

        /// <summary>
        /// Czy można archiwizować dokumenty na podstawie licencji.
        /// </summary>
        /// <returns></returns>
        public static bool CanArchiveDocuments()
        {
            bool result;
            if (CanArchiveDocuments(out result).Error) return false;
            else return result;
        }

		/// <summary>
		/// Czy można synchronizować umowy kontrahentów na podstawie licencji.
		/// </summary>
		/// <returns></returns>
		public static bool CanSynchronizeContractorsAgreements()
		{
			bool result;
			if (CanSynchronizeContractorsAgreements(out result).Error) return false;
			else return result;
		}

		#endregion Operacje wykonywane na dokumentach

        public static bool CanChangeConnectionService(PoohServiceConnectionType type)
        {
            var result = new CResult("FortePoohService.CanChangeConnectionService");
            //zmiana środowiska do dostępna tylko dla SAGE-wskiego ID użytkownika
            try
            {
                // In one specific Windows domain every change is allowed.
                if (Environment.UserDomainName.ToLower() == "smf") return true;
                // Elsewhere switching to Production is never allowed, and any other switch is
                // refused while sending infos exist for the current date; an error while reading
                // them is shown and also refuses.
                if (type == PoohServiceConnectionType.Production) return false;
                List<PoohSendingInfo> infos = null;
                if (Messenger.ShowResult(PoohDocumentsService.GetDocumentPoohSendingInfosBySendingDate(DateTime.Now, out infos)).Error) return false;
                if (infos != null && infos.Count > 0)
                {
                    return false;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result.Success;
        }

        #region Czarna lista

        public static IResult GetBlacklist(out List<BlackListItem> items)
        {
            CResult result = new CResult("PoohService.GetBlacklist");
            // Starts as an empty list, so callers get a non-null list when the gate or the service
            // call fails.
            items = new List<BlackListItem>();
            try
            {
                if (result.Check(CheckParameters()).Error) return result;
                IOperationResult<List<BlackListItem>> operationResult = poohClient.GetBlacklist();
                if (!operationResult.Success)
                {
                    return result.Add(new Exception(operationResult.ErrorMessage));
                }
                items = operationResult.Result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult AddToBlackList(Guid contractorUUID)
        {
            CResult result = new CResult("PoohService.AddToBlackList");
            try
            {
                if (result.Check(CheckParameters()).Error) return result;
                IOperationResult operationResult = poohClient.AddToBlacklist(contractorUUID);
                if (!operationResult.Success)
                {
                    return result.Add(new Exception(operationResult.ErrorMessage));
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult RemoveFromBlacklist(Guid contractorUUID)
        {
            CResult result = new CResult("PoohService.RemoveFromBlacklist");
            try
            {
                if (result.Check(CheckParameters()).Error) return result;
                IOperationResult operationResult = poohClient.RemoveFromBlacklist(contractorUUID);
                if (!operationResult.Success)
                {
                    return result.Add(new Exception(operationResult.ErrorMessage));
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        #endregion

        #region Zapraszanie

        public static IResult GetRegistrationURL(IContractor contractor, out string url)
        {
            CResult result = new CResult("PoohService.GetRegistrationURL");
            url = null;
            try
            {
                // Maps the contractor into registration data and asks the current client after a
                // connection check.
                IContractorData data = mapper.ContractorToContractorData(contractor);
                
                if (result.Check(GetRegistrationURL(data, out url)).Error) return result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult GetRegistrationURL(out string url)
        {
            CResult result = new CResult("PoohService.GetRegistrationURL");
            url = null;
            try
            {
            // Registration data for the own company, with a licence number added when one can be
            // found.
            IContractorData data = mapper.CompanyToContractorData(CommonDataService.Company);

            ILicenceableModule moduleLicenceable = ApplicationLineResourcesManager.GetLicenceableModuleByFunctionality(ApplicationFuncionality.ASInvoice);
            // With online licensing on that product line the number comes from the online module
            // licence; otherwise from the registered licence matching the module prefix, falling
            // back to the first licence returned by GetLicences.
            if (FTemporaryOnlineLicencing.Settings.Online && ApplicationLineResourcesManager.Line == EConfigurationProductLine.ERPXL) {
                if (moduleLicenceable != null && moduleLicenceable.LicensingInfo != null && !string.IsNullOrEmpty((moduleLicenceable.LicensingInfo.ID))) {
                    PrilaDex.OnlineLicencing.Interfaces.Entities.Licence l = FOnlineLicencing.GetModuleLicence(moduleLicenceable.LicensingInfo.ID);
                    if (l != null) {
                        data.SageSerialNumber = l.LicenceNumber;
                    }
                }
            } else {
                if (moduleLicenceable != null && moduleLicenceable.LicensingInfo != null && !String.IsNullOrEmpty(moduleLicenceable.LicensingInfo.Licence))
                {
                    ILicence licence = null;
                    FLicencing.GetRegisteredLicenceByPrefix((moduleLicenceable.LicensingInfo).ID, out licence);
                    if (licence != null)
                    {
                        data.SageSerialNumber = licence.LicenceNumber;
                    }
                }
                if (String.IsNullOrEmpty(data.SageSerialNumber))
                {
                    List<ILicence> licences;
                    FLicencing.GetLicences(true, (ICondition[])null, out licences);
                    if (licences != null && licences.Count > 0)
                    {
                        data.SageSerialNumber = licences[0].LicenceNumber;
                    }
                }
            }

            if (result.Check(GetRegistrationURL(data, out url)).Error) return result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult GetRegistrationURL(ICompany company, ILicence licence, out string url)
        {
            CResult result = new CResult("PoohService.GetRegistrationURL");
            url = null;
            try
            {
                // Variant for a company being set up: the given licence is used when the module
                // has licensing info, else the first licence; the URL is fetched through a newly
                // created client, so no login is needed.
                IContractorData data = mapper.CompanyToContractorData(company);

                ILicenceableModule moduleLicenceable = ApplicationLineResourcesManager.GetLicenceableModuleByFunctionality(ApplicationFuncionality.ASInvoice);
                if (moduleLicenceable != null && moduleLicenceable.LicensingInfo != null && !String.IsNullOrEmpty(moduleLicenceable.LicensingInfo.Licence))
                {
                    if (licence != null)
                    {
                        data.SageSerialNumber = licence.LicenceNumber;
                    }
                }
                if (String.IsNullOrEmpty(data.SageSerialNumber))
                {
                    List<ILicence> licences;
                    FLicencing.GetLicences(true, (FilterItems)null, out licences);
                    if (licences != null && licences.Count > 0)
                    {
                        data.SageSerialNumber = licences[0].LicenceNumber;
                    }
                }
                
                if (result.Check(GetRegistrationURLAndCreatePoohClient(data, out url)).Error) return result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult SendInvitations(List<string> emailList)
        {
            CResult result = new CResult("PoohService.SendInvitations");
            try
            {
                if (result.Check(CheckParameters()).Error) return result;
                IOperationResult operationResult = poohClient.SendInvitations(emailList);
                if (!operationResult.Success)
                {
                    return result.Add(new Exception(operationResult.ErrorMessage));
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult SendPasswordRecoveryLink(string email)
        {
            CResult result = new CResult("PoohService.SendInvitations");
            try
            {
                if (result.Check(CheckParameters()).Error) return result;
                IOperationResult operationResult = poohClient.SendPasswordRecoveryLink(email);
                if (!operationResult.Success)
                {
                    return result.Add(new Exception(operationResult.ErrorMessage));
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult DeclineContract(DateTime date)
        {
            CResult result = new CResult("PoohService.DeclineContract");
            try
            {

                if (result.Check(CheckParameters()).Error) return result;
                IOperationResult operationResult = poohClient.DeclineContract(date);
                if (!operationResult.Success)
                {
                    return result.Add(new Exception(operationResult.ErrorMessage));
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }
        #endregion Zapraszanie

        public static IEnumerable<PoohServiceConnectionType> GetAvailableConnectionTypes()
        {
            // Production and Staging are always listed; Test only in a specific Windows domain,
            // matching the restriction in GetWebserviceType.
            List<PoohServiceConnectionType> result = new List<PoohServiceConnectionType>();
            result.Add(PoohServiceConnectionType.Production);
            result.Add(PoohServiceConnectionType.Staging);
            if (Environment.UserDomainName.ToLower() == "priladex")
            {
                result.Add(PoohServiceConnectionType.Test);
            }
            
            return result;
        }

        public static string GetWebserviceTypeDescription(PoohServiceConnectionType type)
        {
            string description = "";

            // Unlisted types give an empty string.
            switch (type)
            {
                case PoohServiceConnectionType.Test:
                    description += "docexchange.example - środowisko testowe";
                    break;
                case PoohServiceConnectionType.Staging:
                    description += "docexchange.example - środowisko demonstracyjne";
                    break;
                case PoohServiceConnectionType.Production:
                    description += "docexchange.example";
                    break;
            }

            return description;
        }

        public static string GetCurrentWebserviceTypeDescription()
        {
            PoohServiceConnectionType type;
            // Refreshes configuration on each call, so history texts name the current connection
            // type.
            CResult.Verify(GetWebserviceType(out type, true));
            return GetWebserviceTypeDescription(type);
        }

        #region Metody właściwe

        public static bool CheckConnection(bool withCredentials, bool askCredentialsIfWrong)
        {
            // After the user cancelled the login form every call returns false without contacting
            // the service until cancelLogin is cleared.
            if (cancelLogin) return false;

            // The prompting path runs only when both flags are true; any other combination does
            // one check with proxy handling and no login prompt.
            if (withCredentials & askCredentialsIfWrong)
            {
                // Proxy authentication is tried in two steps: first the system default credentials
                // on the default proxy, then credentials asked from the user and set on the
                // client.
                IOperationResult opResult = poohClient.CheckConnection(withCredentials);
                if (opResult != null && opResult.ErrorCode == "PROXY_AUTHENTICATION_REQUIRED")
                {
                    WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
                    opResult = poohClient.CheckConnection(withCredentials);
                }
                if (opResult != null && opResult.ErrorCode == "PROXY_AUTHENTICATION_REQUIRED")
                {
                    NetworkCredential proxyCredential;
                    Messenger.AskForCredentials(new Uri(ApplicationLineResourcesManager.GetTextResource(ApplicationFuncionality.Undefined, ApplicationLineResourcesManager.APP_HomePageExtraImageLink)), out proxyCredential);
                    poohClient.SetProxyCredentials(proxyCredential);
                    opResult = poohClient.CheckConnection(withCredentials);
                }
                // Repeats while the authenticated check fails but an anonymous check succeeds,
                // which tells bad credentials from a missing connection. Each round re-reads
                // stored credentials, refuses a shared account if the user may not manage
                // parameters, asks for user name and password, saves them with database
                // persistence and retries.
                while (!opResult.Success && poohClient.CheckConnection(false).Success)
                {
                    string user;
                    string password;
                    bool toAll;
                    if (Messenger.ShowResult(GetPoohCredentials(out user, out password, out toAll, true)).Error) return false;
                    // The refusal applies only when the account is shared by all users and the
                    // user lacks the parameters-management right.
                    if (!SecurityManager.GetCurrentUserOperationRight(CorePermissions.ParametersManagement) & toAll)
                    {
                        Messenger.ShowError(string.Format("Dostarczona nazwa użytkownika i hasło do serwisu {0} jest nieprawidłowe.\r\nNie masz uprawnień do zmiany ustawień parametrów",GetCurrentWebserviceTypeDescription()));
                        return false;
                    }
                    Dictionary<string, string> formResult = null;
                    List<IInteligentTextValue> formValue = new List<IInteligentTextValue>();
                    formValue.Add(new InteligentTextValue("1", "nazwa użytkownika", user));
                    formValue.Add(new InteligentTextValue("2", "hasło", true, null));
                    // Field "1" is the user name prefilled with the stored value, field "2" the
                    // password with no preset value.
                    if (Messenger.GetFormValues(String.Format("Podaj dane logowania do serwisu {0}", GetCurrentWebserviceTypeDescription()), "150612", formValue, out formResult) == MessengerResult.OK)
                    {
                        if (Messenger.ShowResult(SavePoohCredentials(formResult["1"], formResult["2"], toAll, true)).Error) return false;
                        poohClient.SetAuthenticationCredentials(formResult["1"], formResult["2"]);
                        opResult = poohClient.CheckConnection(true);
                    }
                    else
                    {
                        // wybrano anulowanie formularza zapisu danych logowania - proces nie wróci już do pytania użytkownika
                        cancelLogin = true;
                        return false;
                    }
                }
                return opResult.Success;
            }
            else
            {
                IOperationResult opResult = poohClient.CheckConnection(withCredentials);
                if (opResult != null && opResult.ErrorCode == "PROXY_AUTHENTICATION_REQUIRED")
                {
                    WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
                    opResult = poohClient.CheckConnection(withCredentials);
                }
                if (opResult != null && opResult.ErrorCode == "PROXY_AUTHENTICATION_REQUIRED")
                {
                    NetworkCredential proxyCredential;
                    Messenger.AskForCredentials(new Uri(ApplicationLineResourcesManager.GetTextResource(ApplicationFuncionality.Undefined, ApplicationLineResourcesManager.APP_HomePageExtraImageLink)), out proxyCredential);
                    poohClient.SetProxyCredentials(proxyCredential);
                    opResult = poohClient.CheckConnection(withCredentials);
                }
                return opResult.Success;        
            }
        }
        #endregion Metody właściwe
        
        #region Prywatne

        private static IResult GetWebserviceType(out PoohServiceConnectionType type, bool loadDatabaseConfig)
        {
            CResult result = new CResult("FortePoohService.GetWebserviceType");
            // Production is the default, kept on errors, on a negative value and on unlisted
            // values outside a specific domain.
            type = PoohServiceConnectionType.Production;
            try
            {
                if(loadDatabaseConfig)
                {
                    if (result.Check(ParametersService.RefreshDatabaseConfig(false)).Error) return result;
                }
                string code = WebServiceTypeCode.ToString("N");
                bool exists;
                if (result.Check(FConfig.EntityExists(code, ConfigEntryScope.User, out exists)).Error) return result;
                if (!exists)
                {
                    // A missing entry is created with 0 so later reads and writes find it.
                    if (result.Check(FConfig.DefineEntity(code, 0, ConfigEntryScope.User)).Error) return result;
                }
                int configValue = -1;
                if (result.Check(FConfig.GetEntityValue<int>(code, ConfigEntryScope.User, out configValue)).Error) return result;
                if(configValue >= 0)
                {
                    type = (PoohServiceConnectionType)configValue;
                    // Test and any other value are honoured only in a specific Windows domain;
                    // elsewhere they fall back to Production.
                    if (type != PoohServiceConnectionType.Production
                    && type != PoohServiceConnectionType.Staging)
                    {
                        if (Environment.UserDomainName.ToLower() != "priladex") type = PoohServiceConnectionType.Production;
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        private static IResult GetIsUsingPoohValue(out bool isUsingPooh, bool loadDatabaseConfig)
        {
            CResult result = new CResult("FortePoohService.GetIsUsingPoohValue");
            // A missing entry is created as false, so the default is not using the exchange.
            isUsingPooh = false;
            try
            {
                if (loadDatabaseConfig)
                {
                    if (result.Check(ParametersService.RefreshDatabaseConfig(false)).Error) return result;
                }
                string code = IsUsingPoohCode.ToString("N");
                bool exists;
                if (result.Check(FConfig.EntityExists(code, ConfigEntryScope.User, out exists)).Error) return result;
                if (!exists)
                {
                    if (result.Check(FConfig.DefineEntity(code, false, ConfigEntryScope.User)).Error) return result;
                }
                if (result.Check(FConfig.GetEntityValue<bool>(code, ConfigEntryScope.User, out isUsingPooh)).Error) return result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        private static IResult GetHasPoohAccountValue(out bool isUsingPooh, bool loadDatabaseConfig)
        {
            CResult result = new CResult("FortePoohService.GetHasPoohAccountValue");
            // Same pattern as GetIsUsingPoohValue for the account flag; the default is false.
            isUsingPooh = false;
            try
            {
                if (loadDatabaseConfig)
                {
                    if (result.Check(ParametersService.RefreshDatabaseConfig(false)).Error) return result;
                }
                string code = HasPoohAccountCode.ToString("N");
                bool exists;
                if (result.Check(FConfig.EntityExists(code, ConfigEntryScope.User, out exists)).Error) return result;
                if (!exists)
                {
                    if (result.Check(FConfig.DefineEntity(code, false, ConfigEntryScope.User)).Error) return result;
                }
                if (result.Check(FConfig.GetEntityValue<bool>(code, ConfigEntryScope.User, out isUsingPooh)).Error) return result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        private static IResult GetPoohCredentials(out string user, out string password, out bool toAll, bool loadDatabaseConfig)
        {
            CResult result = new CResult("FortePoohService.GetPoohCredentials");
            user = "";
            password = "";
            toAll = false;
            try
            {
                if (loadDatabaseConfig)
                {
                    if (result.Check(ParametersService.RefreshDatabaseConfig(false)).Error) return result;
                }
                // The shared-account flag decides the key suffix: when false the current user's
                // GUID in N format is appended to the user and password keys, so each user has
                // separate credentials; when true all users read the same keys. Missing entries
                // are created empty.
                string toAllCode = ToAllCode.ToString("N");
                bool exists;
                if (result.Check(FConfig.EntityExists(toAllCode, ConfigEntryScope.User, out exists)).Error) return result;
                if (!exists)
                {
                    if (result.Check(FConfig.DefineEntity(toAllCode, false, ConfigEntryScope.User)).Error) return result;
                }
                if (result.Check(FConfig.GetEntityValue<bool>(toAllCode, ConfigEntryScope.User, out toAll)).Error) return result;
                string userPart = "";
                if (!toAll)
                {
                    IIdentifier userId;
                    if (result.Check(FLoginService.GetCurrentUserId(out userId)).Error) return result;
                    userPart = userId.GuidId.ToString("N");
                }
                string passwordCode = PasswordCode.ToString("N") + userPart;
                string userCode = UserCode.ToString("N") + userPart;
                bool userExists;
                bool passwordExists;
                if (result.Check(FConfig.EntityExists(userCode, ConfigEntryScope.User, out userExists)).Error) return result;
                if (result.Check(FConfig.EntityExists(passwordCode, ConfigEntryScope.User, out passwordExists)).Error) return result;
                if (!userExists)
                {
                    if (result.Check(FConfig.DefineEntity(userCode, "", ConfigEntryScope.User)).Error) return result;
                }
                if (!passwordExists)
                {
                    if (result.Check(FConfig.DefineEntity(passwordCode, "", ConfigEntryScope.User)).Error) return result;
                }
                if (result.Check(FConfig.GetEntityValue<string>(userCode, ConfigEntryScope.User, out user)).Error) return result;
                if (result.Check(FConfig.GetEntityValue<string>(passwordCode, ConfigEntryScope.User, out password)).Error) return result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        private static IResult SaveIsUsingPoohValue(bool isUsingPooh, bool saveDatabseConfig)
        {
            CResult result = new CResult("FortePoohService.SaveIsUsingPoohValue");
            try
            {
                // Defines the entry with the new value if missing, sets it, and writes the
                // database configuration only when asked; callers saving several values pass false
                // for all but the last.
                string code = IsUsingPoohCode.ToString("N");
                bool exists;
                if (result.Check(FConfig.EntityExists(code, ConfigEntryScope.User, out exists)).Error) return result;
                if (!exists)
                {
                    if (result.Check(FConfig.DefineEntity(code, isUsingPooh, ConfigEntryScope.User)).Error) return result;
                }
                if (result.Check(FConfig.SetEntityValue(code, isUsingPooh, ConfigEntryScope.User)).Error) return result;
                if (saveDatabseConfig)
                {
                    if (result.Check(DALFInitialization.SaveDatabaseConfig()).Error) return result;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        private static IResult SaveHasPoohAccountParameter(bool hasPoohAccount, bool saveDatabseConfig)
        {
            CResult result = new CResult("FortePoohService.SaveHasPoohAccountParameter");
            try
            {
                // Same pattern as SaveIsUsingPoohValue for the account flag.
                string code = HasPoohAccountCode.ToString("N");
                bool exists;
                if (result.Check(FConfig.EntityExists(code, ConfigEntryScope.User, out exists)).Error) return result;
                if (!exists)
                {
                    if (result.Check(FConfig.DefineEntity(code, hasPoohAccount, ConfigEntryScope.User)).Error) return result;
                }
                if (result.Check(FConfig.SetEntityValue(code, hasPoohAccount, ConfigEntryScope.User)).Error) return result;
                if (saveDatabseConfig)
                {
                    if (result.Check(DALFInitialization.SaveDatabaseConfig()).Error) return result;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        private static IResult SaveWebserviceType(PoohServiceConnectionType type, bool saveDatabseConfig)
        {
            CResult result = new CResult("FortePoohService.SaveWebserviceType");
            try
            {
                PoohServiceConnectionType oldType;
                string code = WebServiceTypeCode.ToString("N");
                bool exists;
                if (result.Check(FConfig.EntityExists(code, ConfigEntryScope.User, out exists)).Error) return result;
                if (!exists)
                {
                    if (result.Check(FConfig.DefineEntity(code, 0, ConfigEntryScope.User)).Error) return result;
                }
                if (result.Check(FConfig.SetEntityValue(code, (int)type, ConfigEntryScope.User)).Error) return result;
                if (saveDatabseConfig)
                {
                    if (result.Check(DALFInitialization.SaveDatabaseConfig()).Error) return result;
                }
                // After saving, the type is read back without refreshing; when it differs from the
                // requested one, all agreements end at one second before today's midnight
                // (23:59:59 yesterday), checking data is set to now and a forced contractor check
                // starts.
                if (result.Check(GetWebserviceType(out oldType, false)).Error) return result;
                if (type != oldType)
                {
                    if (result.Check(AgreementService.FinishAllPoohAgreements(DateTime.Today.AddSeconds(-1))).Error) return result;
                    if (result.Check(ContractorService.ActualizeAllPoohContractorCheckingData(DateTime.Now)).Error) return result;
                    if (result.Check(CheckContractorsAsync(true)).Error) return result;
				}
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        private static IResult SavePoohCredentials(string user, string password, bool toAll, bool saveDatabaseConfig)
        {
            CResult result = new CResult("FortePoohService.SavePoohCredentials");
            try
            {
                // Saving credentials clears cancelLogin so CheckConnection may prompt again.
                cancelLogin = false;
                string userPart = "";
                // Uses the same key suffix rule as GetPoohCredentials, so the values are read back
                // from the keys written here.
                if (!toAll)
                {
                    IIdentifier userId;
                    if (result.Check(FLoginService.GetCurrentUserId(out userId)).Error) return result;
                    userPart = userId.GuidId.ToString("N");
                }
                string passwordCode = PasswordCode.ToString("N") + userPart;
                string userCode = UserCode.ToString("N") + userPart;
                string toAllCode = ToAllCode.ToString("N");
                bool toAllExists; 
                bool userExists; 
                bool passwordExists; 
                if (result.Check(FConfig.EntityExists(toAllCode, ConfigEntryScope.User, out toAllExists)).Error) return result;
                if (result.Check(FConfig.EntityExists(userCode, ConfigEntryScope.User, out userExists)).Error) return result;
                if (result.Check(FConfig.EntityExists(passwordCode, ConfigEntryScope.User, out passwordExists)).Error) return result;
                if (!toAllExists)
                {
                    if (result.Check(FConfig.DefineEntity(toAllCode, toAll, ConfigEntryScope.User)).Error) return result;
                }
                if (!userExists)
                {
                    if (result.Check(FConfig.DefineEntity(userCode, user, ConfigEntryScope.User)).Error) return result;
                }
                if (!passwordExists)
                {
                    if (result.Check(FConfig.DefineEntity(passwordCode, password, ConfigEntryScope.User)).Error) return result;
                }
                if (result.Check(FConfig.SetEntityValue(toAllCode, toAll, ConfigEntryScope.User)).Error) return result;
                if (result.Check(FConfig.SetEntityValue(userCode, user, ConfigEntryScope.User)).Error) return result;
                if (result.Check(FConfig.SetEntityValue(passwordCode, password, ConfigEntryScope.User)).Error) return result;

                if (saveDatabaseConfig)
                {
                    if (result.Check(DALFInitialization.SaveDatabaseConfig()).Error) return result;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        private static IResult SavePoohCredentialsAfterCreateCompany(string user, string password, bool toAll, bool saveDatabaseConfig, IIdentifier userId)
        {
            CResult result = new CResult("FortePoohService.SavePoohCredentials");
            try
            {
                cancelLogin = false;
                string userPart = "";
                // Same as SavePoohCredentials, but the key suffix comes from the user identifier
                // passed in instead of the logged-in user.
                if (!toAll) userPart = userId.GuidId.ToString("N");
                string passwordCode = PasswordCode.ToString("N") + userPart;
                string userCode = UserCode.ToString("N") + userPart;
                string toAllCode = ToAllCode.ToString("N");
                bool toAllExists;
                if (result.Check(FConfig.EntityExists(toAllCode, ConfigEntryScope.User, out toAllExists)).Error) return result;
                bool userExists;
                if (result.Check(FConfig.EntityExists(userCode, ConfigEntryScope.User, out userExists)).Error) return result;
                bool passwordExists;
                if (result.Check(FConfig.EntityExists(passwordCode, ConfigEntryScope.User, out passwordExists)).Error) return result;
                if (!toAllExists)
                {
                    if (result.Check(FConfig.DefineEntity(toAllCode, toAll, ConfigEntryScope.User)).Error) return result;
                }
                if (!userExists)
                {
                    if (result.Check(FConfig.DefineEntity(userCode, user, ConfigEntryScope.User)).Error) return result;
                }
                if (!passwordExists)
                {
                    if (result.Check(FConfig.DefineEntity(passwordCode, password, ConfigEntryScope.User)).Error) return result;
                }
                if (result.Check(FConfig.SetEntityValue(toAllCode, toAll, ConfigEntryScope.User)).Error) return result;
                if (result.Check(FConfig.SetEntityValue(userCode, user, ConfigEntryScope.User)).Error) return result;
                if (result.Check(FConfig.SetEntityValue(passwordCode, password, ConfigEntryScope.User)).Error) return result;

                if (saveDatabaseConfig)
                {
                    if (result.Check(DALFInitialization.SaveDatabaseConfig()).Error) return result;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        internal static IResult GetSendingParameters(out bool sendElectronicInvoices, out bool skipIndividualAgreements, out bool sendOtherDocuments)
        {
            // Reads the three sending options after refreshing the database configuration.
            return GetSendingParameters(out sendElectronicInvoices, out skipIndividualAgreements, out sendOtherDocuments, true);
        }

        private static IResult GetSendingParameters(out bool sendElectronicInvoices, out bool skipIndividualAgreements, out bool sendOtherDocuments, bool loadDatabaseConfig)
        {
            CResult result = new CResult("FortePoohService.GetSendingParameters");
            sendElectronicInvoices = false;
            skipIndividualAgreements = false;
            sendOtherDocuments = false;
            try
            {
                if (loadDatabaseConfig)
                {
                    if (result.Check(ParametersService.RefreshDatabaseConfig(false)).Error) return result;
                }
                // Each missing option is created as false before all three are read.
                string sendAllCode = SendAllCode.ToString("N");
                string skipCode = SkipCode.ToString("N");
                string otherCode = OtherCode.ToString("N");
                bool exists1;
                if (result.Check(FConfig.EntityExists(sendAllCode, ConfigEntryScope.User, out exists1)).Error) return result;
                bool exists2;
                if (result.Check(FConfig.EntityExists(skipCode, ConfigEntryScope.User, out exists2)).Error) return result;
                bool exists3;
                if (result.Check(FConfig.EntityExists(otherCode, ConfigEntryScope.User, out exists3)).Error) return result;
                if (!exists1)
                {
                    if (result.Check(FConfig.DefineEntity(sendAllCode, false, ConfigEntryScope.User)).Error) return result;
                }
                if (!exists2)
                {
                    if (result.Check(FConfig.DefineEntity(skipCode, false, ConfigEntryScope.User)).Error) return result;
                }
                if (!exists3)
                {
                    if (result.Check(FConfig.DefineEntity(otherCode, false, ConfigEntryScope.User)).Error) return result;
                }
                if (result.Check(FConfig.GetEntityValue<bool>(sendAllCode, ConfigEntryScope.User, out sendElectronicInvoices)).Error) return result;
                if (result.Check(FConfig.GetEntityValue<bool>(skipCode, ConfigEntryScope.User, out skipIndividualAgreements)).Error) return result;
                if (result.Check(FConfig.GetEntityValue<bool>(otherCode, ConfigEntryScope.User, out sendOtherDocuments)).Error) return result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        private static IResult SaveSendingParameters(bool sendElectronicInvoices, bool skipIndividualAgreements, bool sendOtherDocuments, bool saveDatabaseConfig)
        {
            CResult result = new CResult("FortePoohService.SaveSendingParameters");
            try
            {
                // Also clears cancelLogin, which lets the next CheckConnection prompt again.
                cancelLogin = false;
                string sendAllCode = SendAllCode.ToString("N");
                string skipCode = SkipCode.ToString("N");
                string otherCode = OtherCode.ToString("N");
                bool exists1;
                if (result.Check(FConfig.EntityExists(sendAllCode, ConfigEntryScope.User, out exists1)).Error) return result;
                bool exists2;
                if (result.Check(FConfig.EntityExists(skipCode, ConfigEntryScope.User, out exists2)).Error) return result;
                bool exists3;
                if (result.Check(FConfig.EntityExists(otherCode, ConfigEntryScope.User, out exists3)).Error) return result;
                if (!exists1)
                {
                    if (result.Check(FConfig.DefineEntity(sendAllCode, false, ConfigEntryScope.User)).Error) return result;
                }
                if (!exists2)
                {
                    if (result.Check(FConfig.DefineEntity(skipCode, false, ConfigEntryScope.User)).Error) return result;
                }
                if (!exists3)
                {
                    if (result.Check(FConfig.DefineEntity(otherCode, false, ConfigEntryScope.User)).Error) return result;
                }
                if (result.Check(FConfig.SetEntityValue(sendAllCode, sendElectronicInvoices, ConfigEntryScope.User)).Error) return result;
                if (result.Check(FConfig.SetEntityValue(skipCode, skipIndividualAgreements, ConfigEntryScope.User)).Error) return result;
                if (result.Check(FConfig.SetEntityValue(otherCode, sendOtherDocuments, ConfigEntryScope.User)).Error) return result;

                if (saveDatabaseConfig)
                {
                    if (result.Check(DALFInitialization.SaveDatabaseConfig()).Error) return result;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult CheckPoohCredentials(string poohLogin, string poohPassword )
        {
            CResult result = new CResult("FortePoohService.CheckPoohCredentials");
            try
            {
                // Tests the given login and password on a temporary client for the stored
                // endpoint; the shared client and stored settings stay untouched.
                IPuchatekService tmpPoohClient = PuchatekService.Create(GetWebservice(false), new CallbackHandler());
                tmpPoohClient.SetAuthenticationCredentials(poohLogin, poohPassword);
                if (result.Check(CheckPoohConnection(tmpPoohClient, poohLogin, poohPassword, true, true)).Error) return result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult CheckPoohConnection(IPuchatekService puchatekService, string poohLogin, string poohPassword, bool withCredentials, bool askCredentialsIfWrong)
        {
            CResult result = new CResult("FortePoohService.CheckPoohConnection");
            // Connection test for any client with the same proxy handling as CheckConnection. On
            // the credential path the given login and password are applied while an anonymous
            // check succeeds, and a failed authenticated retry returns the service's error
            // message. The path without credentials returns a successful result.
            if (withCredentials & askCredentialsIfWrong)
            {
                IOperationResult opResult = puchatekService.CheckConnection(withCredentials);
                if (opResult != null && opResult.ErrorCode == "PROXY_AUTHENTICATION_REQUIRED")
                {
                    WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
                    opResult = puchatekService.CheckConnection(withCredentials);
                }
                if (opResult != null && opResult.ErrorCode == "PROXY_AUTHENTICATION_REQUIRED")
                {
                    NetworkCredential proxyCredential;
                    Messenger.AskForCredentials(new Uri(ApplicationLineResourcesManager.GetTextResource(ApplicationFuncionality.Undefined, ApplicationLineResourcesManager.APP_HomePageExtraImageLink)), out proxyCredential);
                    puchatekService.SetProxyCredentials(proxyCredential);
                    opResult = puchatekService.CheckConnection(withCredentials);
                }
                
                while (!opResult.Success && puchatekService.CheckConnection(false).Success)
                {
                    puchatekService.SetAuthenticationCredentials(poohLogin, poohPassword);
                    opResult = puchatekService.CheckConnection(true);
                    if (!opResult.Success)
                    {
                        return result.Add(new Exception(opResult.ErrorMessage));
                    }
                }
                return result;
            }
            else
            {
                IOperationResult opResult = puchatekService.CheckConnection(withCredentials);
                if (opResult != null && opResult.ErrorCode == "PROXY_AUTHENTICATION_REQUIRED")
                {
                    WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
                    opResult = puchatekService.CheckConnection(withCredentials);
                }
                if (opResult != null && opResult.ErrorCode == "PROXY_AUTHENTICATION_REQUIRED")
                {
                    NetworkCredential proxyCredential;
                    Messenger.AskForCredentials(new Uri(ApplicationLineResourcesManager.GetTextResource(ApplicationFuncionality.Undefined, ApplicationLineResourcesManager.APP_HomePageExtraImageLink)), out proxyCredential);
                    puchatekService.SetProxyCredentials(proxyCredential);
                    opResult = puchatekService.CheckConnection(withCredentials);
                }
                return result;
            }
        }

        public static IResult SetParametersAfterCreateCompany(IIdentifier userId, PoohServiceConnectionType type, bool usePooh, bool hasAccount, bool oneAccountToAll, string login, string password, bool sendElectronicInvoices, bool skipIndividualAgreements, bool sendOtherDocuments)
        {
            CResult result = new CResult("FortePoohService.SetParameters");
            try
            {
                bool connectionChanged = false;
                PoohServiceConnectionType oldType = PoohServiceConnectionType.Production;

                // Same flow as SetParameters without the confirmation question, storing
                // credentials for the given user; only the last save persists configuration.
                if (result.Check(GetWebserviceType(out oldType, true)).Error) return result;
                if (oldType != type)
                {
                    connectionChanged = true;
                }
                // && binds tighter than ||, so credentials are compared only when the client has
                // any.
                if (CurrentUserCache.IsUsingPooh != usePooh || CurrentUserCache.HasPoohAccount != hasAccount || poohClient.Credentials != null && (poohClient.Credentials.UserName != login || poohClient.Credentials.Password != password))
                {
                    connectionChanged = true;
                }
                if (result.Check(SaveIsUsingPoohValue(usePooh, false)).Error) return result;
                if (result.Check(SaveHasPoohAccountParameter(hasAccount, false)).Error) return result;
                if (result.Check(SavePoohCredentialsAfterCreateCompany(login, password, oneAccountToAll, false, userId)).Error) return result;
                if (result.Check(SaveWebserviceType(type, false)).Error) return result;
                if (result.Check(SaveSendingParameters(sendElectronicInvoices, skipIndividualAgreements, sendOtherDocuments, true)).Error) return result;

                if (connectionChanged)
                {
                    if (result.Check(LogIn()).Error) return result;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult SetParametersForOnlineBackup(PoohServiceConnectionType type, string login, string password)
        {
            CResult result = new CResult("FortePoohService.SetParametersForOnlineBackup");
            try
            {
                // Stores a shared account and the connection type; the second save persists
                // configuration.
                if (result.Check(SavePoohCredentials(login, password, true, false)).Error) return result;
                if (result.Check(SaveWebserviceType(type, true)).Error) return result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult SetParameters(PoohServiceConnectionType type, bool usePooh, bool hasAccount, bool oneAccountToAll, string login, string password, bool sendElectronicInvoices, bool skipIndividualAgreements, bool sendOtherDocuments)
        {
            CResult result = new CResult("FortePoohService.SetParameters");
            try
            {
                bool connectionChanged = false;
                PoohServiceConnectionType oldType = PoohServiceConnectionType.Production;

                if (result.Check(GetWebserviceType(out oldType, true)).Error) return result;
                // A change of connection type must be confirmed because it closes all agreements;
                // on refusal the old type is kept and returned in ResultData under
                // "ConnectionType".
                if (oldType != type && Messenger.AskYesNo("Czy na pewno chcesz zmienić wersję serwisu \"Między firmami\" na: " + GetWebserviceTypeDescription(type) + "?\nWszystkie zarejestrowane umowy kontrahentów zostaną zamknięte z dniem " + DateTime.Now.AddDays(-1).ToShortDateString() + ".") != MessengerResult.Yes)
                {
                    type = oldType;
                    result.ResultData.Add("ConnectionType", type);
                }
                if (oldType != type)
                {
                    connectionChanged = true;
                }
                // Same precedence as in SetParametersAfterCreateCompany: credentials are compared
                // only when the client has any.
                if (CurrentUserCache.IsUsingPooh != usePooh || CurrentUserCache.HasPoohAccount != hasAccount || poohClient.Credentials != null && (poohClient.Credentials.UserName != login || poohClient.Credentials.Password != password))
                {
                    connectionChanged = true;
                }
                // Only the last save passes true, so one database write persists all five
                // settings.
                if (result.Check(SaveIsUsingPoohValue(usePooh, false)).Error) return result;
                if (result.Check(SaveHasPoohAccountParameter(hasAccount, false)).Error) return result;
                if (result.Check(SavePoohCredentials(login, password, oneAccountToAll, false)).Error) return result;
                if (result.Check(SaveWebserviceType(type, false)).Error) return result;
                if (result.Check(SaveSendingParameters(sendElectronicInvoices, skipIndividualAgreements, sendOtherDocuments, true)).Error) return result;

                // LogIn rebuilds the client with the new settings.
                if (connectionChanged)
                {
                    if (result.Check(LogIn()).Error) return result;
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        public static IResult GetParameters(out bool usePooh, out bool hasAccount, out bool oneAccountToAll, out string login, out string password, out PoohServiceConnectionType connectionType, out bool sendElectronicInvoices, out bool skipIndividualAgreements, out bool sendOtherDocuments)
        {
            CResult result = new CResult("FortePoohService.GetParameters");
            usePooh = false;
            hasAccount = false;
            oneAccountToAll = false;
            login = "";
            password = "";
            connectionType = PoohServiceConnectionType.Production;
            sendElectronicInvoices = false;
            skipIndividualAgreements = false;
            sendOtherDocuments = false;
            try
            {
                // Configuration is refreshed once on the first read; the following reads use the
                // values already loaded.
                if (result.Check(GetIsUsingPoohValue(out usePooh, true)).Error) return result;
                if (result.Check(GetHasPoohAccountValue(out hasAccount, false)).Error) return result;
                if (result.Check(GetPoohCredentials(out login, out password, out oneAccountToAll, false)).Error) return result;
                if (result.Check(GetWebserviceType(out connectionType, false)).Error) return result;
                if (result.Check(GetSendingParameters(out sendElectronicInvoices, out skipIndividualAgreements, out sendOtherDocuments, false)).Error) return result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        #endregion Prywatne

        #region Zdarzenia

        private static IResult OnUserLoggedOn(object sender, EventArgs args)
        {
            CResult result = new CResult("FortePoohService.OnUserLoggedOn");
            try
            {
                int limit = _Limit.GetLicenceDocumentsLimit_TEST();
                // Each logon builds a new client through LogIn.
                if (result.Check(LogIn()).Error) return result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
           
        }

        private static IResult OnUserLoggedOff(object sender, EventArgs args)
        {
            CResult result = new CResult("FortePoohService.OnUserLoggedOn");
            try
            {
                // Cleanup runs only when the cached flag says the exchange was in use.
                if (CurrentUserCache.IsUsingPooh)
                {
                    LogOut();
                    asyncState = null;
                    if (midnightAsyncTimer != null)
                    {
                        midnightAsyncTimer.Change(-1, -1);
                        midnightAsyncTimer.Dispose();
                        midnightAsyncTimer = null;
                    }
                }
                // Cleared on every logoff so the next user can be asked for credentials.
                cancelLogin = false;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        #endregion Zdarzenia

        #region Obsługa zdarzeń klienta

        /// <summary>
        /// Raised by the client's background worker when a remote document changes. In one
        /// transaction it syncs every local sending info for that UUID and, when the UUID belongs
        /// to a received document, that document's history; the transaction completes only if every
        /// step succeeds.
        /// </summary>
        private static void poohClient_DocumentHistoryChanged(object sender, DocumentHistoryChangedEventArgs e)
        {
            using (TransScope scope = new TransScope())
            {
                List<PoohSendingInfo> infos;
                PoohDocumentsService.GetDocumentPoohSendingInfosByPoohUUID(e.DocumentMetadata.UUID, out infos);
                IIdentifier documentId;
                if (infos != null)
                {
                    foreach (var info in infos)
                    {
                        if (SynchronizePoohSendingInfo(info).Error) return;
                    }
                }   
                PoohDocumentsService.GetPoohSendedDocumentId(e.DocumentMetadata.UUID, out documentId);
                if(documentId != null)
                {
                    if (SynchroinzePoohDownloadedDocumentHistory(documentId).Error) return;
                }

                scope.Complete();
            }
        }

        private static void poohClient_BackgroundError(object sender, BackgroundErrorEventArgs e)
        {
            // Background errors are only traced with the service's error code and message.
            FTrace.TraceError("Błąd klienta SMF: kod {0}, komunikat: '{1}'", "PoohService.BackgroundError", e.OperationResult.ErrorCode, e.OperationResult.ErrorMessage);
        }

        private static void poohClient_ProxyAuthenticationRequired(object sender, EventArgs e)
        {
            NetworkCredential proxyCredential;
            // Proxy credentials are applied only when the dialog returns OK.
            if (Messenger.AskForCredentials(new Uri(ApplicationLineResourcesManager.GetTextResource(ApplicationFuncionality.Undefined, ApplicationLineResourcesManager.APP_HomePageExtraImageLink)), out proxyCredential) == MessengerResult.OK)
            {
                poohClient.SetProxyCredentials(proxyCredential);
            }
        }

        private static void poohClient_CheckContractorsAsyncCompleted(object sender, AsyncCompletedEventArgs<List<ContractorResponse>> e)
        {
			// Each response is handed to UpdateContractorPoohAgreementInfoExecutor as a task
			// rather than processed on this callback. The response time is recorded only while a
			// session is captured. When the service reports NO_VALID_AGREEMENT, a response with
			// the NIP marker "FINISH_ALL" is queued instead.
			if (!e.Cancelled && e.Error == null && e.Result != null && e.Result.Success && e.Result.Result != null)
            {
                foreach (ContractorResponse response in e.Result.Result)
                {
                    CResult.Verify(UpdateContractorPoohAgreementInfoExecutor.RegisterTask(response));
                }
                if (asyncState != null)
                {
                    using (new SessionScope(asyncState.SessionId))
                    {
                        // Goes through the setter, which may store the start time instead; see
                        // LastSynchronizeResponseDate.
                        LastSynchronizeResponseDate = DateTime.Now;
                    }
                }
            }
            else if (e.Result != null && e.Result.ErrorCode == "NO_VALID_AGREEMENT")
            {
                ContractorResponse response = new ContractorResponse();
                response.NIP = "FINISH_ALL";
                UpdateContractorPoohAgreementInfoExecutor.RegisterTask(response);
            }
            else if (e.Result != null && !e.Result.Success)
            {
                Console.WriteLine("E R R O R");
                Console.WriteLine(e.Result.ErrorMessage);
                Console.WriteLine(e.Result.ErrorCode);
            }
        }

        private static void poohClient_DownloadDocumentProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Forwards the percentage only when the user state is a DownloadState with a progress
            // callback.
            DownloadState dlState = e.UserState as DownloadState;
            if (dlState != null && dlState.DownloadProgresChangedAction != null)
            {
                dlState.DownloadProgresChangedAction(e.ProgressPercentage);
            }
        }

        private static void poohClient_DownloadDocumentAsyncCompleted(object sender, Puchatek.AppClient.AsyncCompletedEventArgs e)
        {
            DownloadState dlState = e.UserState as DownloadState;
            if (dlState != null && dlState.DownloadFinishAction != null)
            {
                // The finish callback gets a result carrying the service error, if any.
                var result = new CResult("DownloadDocumentAsyncCompleted");
                if (!e.Result.Success)
                {
                    result.Add(new Exception(e.Result.ErrorMessage));
                }
                dlState.DownloadFinishAction(result);
            }
        }

        private static void poohClient_UploadDocumentProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Forwards the percentage only when the user state is an UploadState with a progress
            // callback.
            UploadState uploadState = e.UserState as UploadState;
            if (uploadState != null && uploadState.UploadProgresChangedAction != null)
            {
                uploadState.UploadProgresChangedAction(e.ProgressPercentage);
            }
        }

        private static void poohClient_UploadDocumentAsyncCompleted(object sender, AsyncCompletedEventArgs<DocumentMetadata> e)
        {
            // Completes an upload started by _UploadDocument: it records cancellation, errors, the
            // remote UUID and the time of the first Sending entry in the UploadState, sets Result
            // before calling UploadFinishAction, and sets IsFinished last, which releases the
            // polling loop in _UploadDocument.
            UploadState uploadState = e.UserState as UploadState;
            if (uploadState != null)
            {
                uploadState.IsCanceled = e.Cancelled;
                
                var result = new CResult("FortePoohService.poohClient_UploadDocumentAsyncCompleted");

                if (e.Error != null)
                {
                    result.Add(e.Error);
                }

                if (e.Cancelled)
                {
                    result.Add(new Exception("Zadanie zostało anulowane"));
                }
                else if (e.Result != null && !e.Result.Success)
                {
                    // The literal message "Unauthorized" becomes an UnauthorizedAccessException;
                    // other failures keep the service message.
                    if (e.Result.ErrorMessage == "Unauthorized") result.Add(new UnauthorizedAccessException("Nieprawidłowa autoryzacja metody wysyłki"));
                    else result.Add(new Exception(e.Result.ErrorMessage));
                }
                else if(e.Result != null)
                {
                    uploadState.PoohDocumentUUID = e.Result.Result.UUID;
                    foreach(var entry in e.Result.Result.History)
                    {
                        if(entry.EntryType == DocumentHistoryEntryType.Sending)
                        {
                            uploadState.UploadTime = entry.CreatedOn;
                            break;
                        }
                    }
                }

                uploadState.Result = result;

                if (uploadState.UploadFinishAction != null)
                {
                    uploadState.UploadFinishAction(uploadState.Result);
                }
            }
            uploadState.IsFinished = true;
        }

        #endregion Obsługa zdarzeń klienta

        #region Asynchroniczna synchronizacja z serwisem wymiany dokumentów

        /// <summary>
        /// Asynchroniczna synchronizacja o północy
        /// </summary>
        /// <param name="parameter"></param>
        private static void MidnightAsyncTimerCallBack(Object parameter)
        {
            // Called every hour; it starts a check only when the last start was on an earlier day,
            // so the first tick after midnight does it. Example: last start yesterday 14:00, tick
            // at 00:20, check starts; later ticks that day skip. CheckContractorsAsync still
            // applies its own daily and 30-minute rules.
            if (asyncState != null)
            {
                using (new SessionScope(asyncState.SessionId))
                {
                    if (LastSynchronizeStartDate < DateTime.Today)
                    {
                        CheckContractorsAsync(false);
                    }
                }
            }
        }

        #endregion Asynchroniczna synchronizacja z serwisem wymiany dokumentów

        #region Właściwości

        public static bool AllowPoohUsing
        {
            get
            {
                return allowPoohUsing;
            }
            set
            {
                // Changes are accepted only while the class is neither initialised nor
                // initialising and are silently ignored otherwise, so the value must be set before
                // Initialize.
                lock (initialized)
                {
                    if (!initializing && !initialized)
                    {
                        allowPoohUsing = value;
                    }
                }
            }
        }

        public static Dictionary<string, string> NipToNameMapping
        {
            get
            {
                // Returns a copy, so callers cannot change the cache and see it as of this moment
                // only.
                return new Dictionary<string, string>(_NipToName);
            }
        }

		/// <summary>
		/// Data ostatniej synchronizacji kontrahentów dla fortepooha
		/// </summary>
		internal static DateTime LastSynchronizeStartDate
		{
			get
			{
                // Every read refreshes database configuration first; a missing entry is created as
                // DateTime.MinValue, which makes the first check due at once.
                SCTUtility.Verify(PrilaDex.Tools.ParametersService.RefreshDatabaseConfig(true));

				bool exists;
                SCTUtility.Verify(Symfonia.Common.Defs.FConfig.EntityExists(lastSyncStartDateIdentifier.ToString(), Symfonia.Common.Defs.ConfigEntryScope.User, out exists));
				if (!exists) SCTUtility.Verify(Symfonia.Common.Defs.FConfig.DefineEntity(lastSyncStartDateIdentifier.ToString(), DateTime.MinValue, Symfonia.Common.Defs.ConfigEntryScope.User));

				DateTime date;
                SCTUtility.Verify(Symfonia.Common.Defs.FConfig.GetEntityValue(lastSyncStartDateIdentifier.ToString(), Symfonia.Common.Defs.ConfigEntryScope.User, out date));

				return date;
			}
			set
			{
				bool exists;
                SCTUtility.Verify(Symfonia.Common.Defs.FConfig.EntityExists(lastSyncStartDateIdentifier.ToString(), Symfonia.Common.Defs.ConfigEntryScope.User, out exists));
				if (!exists) SCTUtility.Verify(Symfonia.Common.Defs.FConfig.DefineEntity(lastSyncStartDateIdentifier.ToString(), DateTime.MinValue, Symfonia.Common.Defs.ConfigEntryScope.User));

				// Each write saves the database configuration at once.
				SCTUtility.Verify(Symfonia.Common.Defs.FConfig.SetEntityValue(lastSyncStartDateIdentifier.ToString(), value, Symfonia.Common.Defs.ConfigEntryScope.User));
				SCTUtility.Verify(DALFInitialization.SaveDatabaseConfig());
			}
		}

		/// <summary>
		/// Data ostatniej synchronizacji kontrahentów dla fortepooha
		/// </summary>
		internal static DateTime LastSynchronizeResponseDate
		{
			get
			{
                // Same read pattern as LastSynchronizeStartDate.
                SCTUtility.Verify(PrilaDex.Tools.ParametersService.RefreshDatabaseConfig(true));

				bool exists;
                SCTUtility.Verify(Symfonia.Common.Defs.FConfig.EntityExists(lastSyncResponseDateIdentifier.ToString(), Symfonia.Common.Defs.ConfigEntryScope.User, out exists));
                if (!exists) SCTUtility.Verify(Symfonia.Common.Defs.FConfig.DefineEntity(lastSyncResponseDateIdentifier.ToString(), DateTime.MinValue, Symfonia.Common.Defs.ConfigEntryScope.User));
				
				DateTime date;
                SCTUtility.Verify(Symfonia.Common.Defs.FConfig.GetEntityValue(lastSyncResponseDateIdentifier.ToString(), Symfonia.Common.Defs.ConfigEntryScope.User, out date));

				return date;
			}
			set
			{
				DateTime dt = value;
				// Stores the start time instead of the given value whenever the start's day lies
				// before that value. Example: start today 09:00, response today 09:05; the start's
				// day is today 00:00, earlier than 09:05, so 09:00 is stored.
				// CheckContractorsAsync only compares the day part, so either value marks today as
				// answered.
				if(LastSynchronizeStartDate.Date < value) dt = LastSynchronizeStartDate;
                bool exists;
                SCTUtility.Verify(Symfonia.Common.Defs.FConfig.EntityExists(lastSyncResponseDateIdentifier.ToString(), Symfonia.Common.Defs.ConfigEntryScope.User, out exists));
                if (!exists) SCTUtility.Verify(Symfonia.Common.Defs.FConfig.DefineEntity(lastSyncResponseDateIdentifier.ToString(), DateTime.MinValue, Symfonia.Common.Defs.ConfigEntryScope.User));
                SCTUtility.Verify(Symfonia.Common.Defs.FConfig.SetEntityValue(lastSyncResponseDateIdentifier.ToString(), dt, Symfonia.Common.Defs.ConfigEntryScope.User));
                SCTUtility.Verify(DALFInitialization.SaveDatabaseConfig());
			}
		}

		#endregion Właściwości

		#region Portal dokumentowy - ograniczenie tylko do 2000 zastosowanych unikalnych kodów na podstawie licencji

        /// <summary>
        /// Time of the last _Limit.Refresh; _GetScopeCode refreshes at most every 30 seconds.
        /// </summary>
        private static DateTime _lastSubscriptionTime = DateTime.MinValue;
        /// <summary>
        /// Created on first use by _GetScopeCode; _lastSubscriptionLock guards it together with
        /// _lastSubscriptionTime.
        /// </summary>
        private static _Limit _limit = null;

        private static object _lastSubscriptionLock = new object();

        //W przypadku ERPXL_Premium i wielu serwerów wysłanie za każdym razem kodu licencyjnego ma zbyt duży narzut czasowy i zasomaca serwer sieciowy. Musi być to wcześniej obliczone
        private static DateTime _lastScopeCodeTime = DateTime.MinValue;
        /// <summary>
        /// Cached code and its generation time, guarded by _lastScopeCodeLock; regenerated at most
        /// every 10 seconds.
        /// </summary>
        private static Guid _lastScopeCode = Guid.Empty;

        private static object _lastScopeCodeLock = new object();

        /// <summary>
        /// Yearly quota for uploads that go through the counted path. Limit comes from licence
        /// checks, Usage is the in-memory counter, Read the count last read from storage and
        /// FinalDate the end of the current period. The stored text has four parts separated by
        /// '~', of which the second is the count and the fourth the period end in ticks.
        /// </summary>
        private class _Limit
        {
            private const string funSMFDocPack = "SMFDocPack";
            /// <summary>
            /// Quota values: 2000 and 10000 for the two cases on the Classic line, 2000000 on the
            /// other product line tested; a period lasts 365 days.
            /// </summary>
            private static int LimitStart = 2000;
            private static int LimitLorvomex = 10000;
            private static int LimitERP = 2000000;
            private static TimeSpan LimitRenovation = TimeSpan.FromDays(365);

            private DateTime FinalDate;

            private int Limit;
            private int Read;
            
            /// <summary>
            /// Lets code outside the class read the calculated limit.
            /// </summary>
            public static int GetLicenceDocumentsLimit_TEST()
                {
                    return GetLicenceDocumentsLimit();
                }

            #region kalkulacja limitu

            /// <summary>
            /// With online licensing on that product line, the module functionality named by
            /// funSMFDocPack must be available and its numeric value is used, or 2000000 when none
            /// is set. Otherwise the offline functionality flags decide: 2000000 on that line, 2000
            /// or 10000 on the Classic line. Every other case returns 0, which makes the quota
            /// unusable.
            /// </summary>
            private static int GetLicenceDocumentsLimit()
            {
                if (FTemporaryOnlineLicencing.Settings.Online && ApplicationLineResourcesManager.Line == EConfigurationProductLine.ERPXL)
                {
                    ILicenceableModule module = ApplicationLineResourcesManager.GetLicenceableModuleByFunctionality(ApplicationFuncionality.ASInvoice);
                    if (module != null && module.LicensingInfo != null && !String.IsNullOrEmpty((module.LicensingInfo).ID))
                    {
                        if (FOnlineLicencing.IsModuleFunctionalityAvailable(module.LicensingInfo.ID, funSMFDocPack))
                        {
                            if (ApplicationLineResourcesManager.Line == EConfigurationProductLine.ERPXL)
                            {
                                int? limit = FOnlineLicencing.GetModuleFunctionalityIntValueInt(module.LicensingInfo.ID, funSMFDocPack, "LiczbaDokument");
                                if (limit != null) return limit.Value;
                                return LimitERP;
                            }
                        }
                    }
                }
                else
                {
                    if (PrilaDex.Functionality.FFunctionality.IsFunctionalityAvailable(PrilaDex.Functionality.Functionality.SMFDocPack))
                    {
                        if (ApplicationLineResourcesManager.Line == EConfigurationProductLine.ERPXL)
                        {
                            return LimitERP;
                        }
                        if (ApplicationLineResourcesManager.Line == EConfigurationProductLine.Classic)
                        {
                            if (PrilaDex.Functionality.FFunctionality.IsFunctionalityAvailable(PrilaDex.Functionality.Functionality.PoohKsrDocPack))
                                return LimitLorvomex;
                            else
                                return LimitStart;
                        }

                    }
                }
                        return 0;
            }

            #endregion

            /// <summary>
            /// Starts with zero usage and no period, then loads the stored state.
            /// </summary>
            internal _Limit()
            {
                Reset();
                Refresh();
            }

            /// <summary>
            /// Recalculates the limit and, when it is positive, reads the stored parameter: a valid
            /// count becomes Read and is rewritten when the in-memory Usage is higher, and a valid
            /// tick value becomes FinalDate. When the period has ended, Usage is reset and a new
            /// 365-day period starts and is saved. A limit of 0 resets the state.
            /// </summary>
            internal void Refresh()
            {
                Limit = GetLicenceDocumentsLimit();
                if(Limit > 0)
                {
                    string currentParam = null;
                    IResult result = ParametersService.GetParameterValue(true, LimitCode, out currentParam);
                    if(result.Success && currentParam != null)
                    {
                        string[] parts = currentParam.Split('~');
                        if(parts.Length == 4)
                        {
                            int readed = 0;
                            if(int.TryParse(parts[1], out readed))
                            {
                                Read = readed;
                                if(Usage > Read)
                                {
                                    To(true);
                                }
                            }
                            long ticks = 0;
                            if (long.TryParse(parts[3], out ticks))
                            {
                                FinalDate = new DateTime(ticks);
                            }
                        }
                        // With a malformed stored text FinalDate keeps its previous value, which
                        // after construction is DateTime.MinValue, so a new period starts.
                        if(DateTime.Now > FinalDate)
                        {
                            Usage = 0;
                            FinalDate = DateTime.Now.Add(LimitRenovation);
                            To(true);
                        }
                    }
                }
                else
                {
                    Reset();
                }
            }
            
            internal int Usage { get; private set; }

            internal bool IsUseable
            {
                get
                {
                    // With a limit of 0 nothing is usable.
                    return Usage < Limit;
                }
            }

            /// <summary>
            /// Counts one upload; the first sets the period end if none exists. Storage is forced
            /// only when Usage exceeds Read by more than 10, so with Read 100 the force comes at
            /// 111; smaller steps pass false as the force flag.
            /// </summary>
            internal void Increase()
            {
                if(IsUseable && Limit > 0)
                {
                    Usage++;
                    if(FinalDate.Ticks == DateTime.MinValue.Ticks) FinalDate = DateTime.Now.Add(LimitRenovation);
                    To(Usage > Read + 10);
                }
            }


            /// <summary>
            /// Writes the four-part text with fresh random GUIDs in the first and third parts, the
            /// count in the second and the period end ticks in the fourth.
            /// </summary>
            private void To(bool forceSave)
            {
                string result = String.Format("{0}~{1}~{2}~{3}", Guid.NewGuid().ToString("N"), Usage.ToString(), Guid.NewGuid().ToString("N"), FinalDate.Ticks.ToString());
                IResult res = ParametersService.SetParameterValue(forceSave, LimitCode, result);
            }

            private void Reset()
            {
                Usage = 0;
                FinalDate = DateTime.MinValue;
            }
        }

        #endregion Portal dokumentowy - ograniczenie tylko do 2000 zastosowanych unikalnych kodów na podstawie licencji

        /// <summary>
        /// Reprezentuje podstawowe informacje o umowie kontrahenta.
        /// </summary>
        private class _ContractData : FiveElementContainer<DateTime, DateTime?, bool, IPoohAgreementInfo, bool>
        {
            #region Konstruktor

            /// <summary>
            /// Tworzy nowy obiekt typu _ContractData na podstawie danych przekazanych w parametrach.
            /// </summary>
            /// <param name="from">Data od której umowa obowiązuje.</param>
            /// <param name="to">Data do której umowa obowiązuje.</param>
            /// <param name="isObjection">Wartość równa true, oznacza że umowa jest sprzeciwem.</param>
            internal _ContractData(DateTime from, DateTime? to, bool isObjection, bool isContractorVerified)
                : base(from, to, isObjection, null, isContractorVerified) { }

            /// <summary>
            /// Tworzy nowy obiekt typu _ContractData na podstawie danych przekazanych w parametrach.
            /// </summary>
            /// <param name="info">Informacje o umowie.</param>
            internal _ContractData(IPoohAgreementInfo info)
                : base(info.ValidFrom, info.ValidTo, info.IsObjection, info, info.IsContractorVerified) { }
            #endregion Konstruktor

            #region Wlasciwosci

            /// <summary>
            /// Pobiera datę od której umowa obowiązuje.
            /// </summary>
            internal DateTime ValidFrom
            {
                get
                {
                    // Param1 to Param5 hold start, end, objection flag, the registered agreement
                    // (null for service periods) and the verification flag.
                    return base.Param1;
                }
            }

            /// <summary>
            /// Pobiera lub ustawia datę do której umowa obowiązuje.
            /// </summary>
            internal DateTime? ValidTo
            {
                get
                {
                    return base.Param2;
                }
                set
                {
                    // Writing through to the wrapped agreement lets ProcesContractorResponse
                    // change a registered agreement just by changing its _ContractData.
                    base.Param2 = value;
                    if (this.Agreement != null)
                    {
                        this.Agreement.ValidTo = value;
                    }
                }
            }

            /// <summary>
            /// Pobiera wartość wskazującą, że umowa jest sprzeciwem.
            /// </summary>
            internal bool IsObjection
            {
                get
                {
                    return base.Param3;
                }
            }

            /// <summary>
            /// Pobiera informacje o umowie.
            /// </summary>
            internal IPoohAgreementInfo Agreement
            {
                get
                {
                    return base.Param4;
                }
            }

            internal bool IsContractorVerified
            {
                get
                {
                    return base.Param5;
                }
                set
                {
                    // Written through to the wrapped agreement in the same way as ValidTo.
                    base.Param5 = value;
                    if (this.Agreement != null)
                    {
                        this.Agreement.IsContractorVerified = value;
                    }
                }
            }
            #endregion Wlasciwosci
            #region Metody

            /// <summary>
            /// Ignores the end date, so a registered agreement whose only change is its end is
            /// updated in place instead of being replaced.
            /// </summary>
            internal bool IsEqual(_ContractData dataToCheck)
            {
                return this.IsObjection.Equals(dataToCheck.IsObjection) && this.ValidFrom.Equals(dataToCheck.ValidFrom);
            }

            #endregion Metody

            #region Nadpisane metody
            /// <summary>
            /// Zwraca textowa reprezentacje obiektu
            /// </summary>
            /// <returns>Tekst</returns>
            public override string ToString()
            {
                // Text with the start in dd-MM-yyyy form and either the end date or "bezterminowo"
                // for an open end.
                return string.Format("{0} od dnia {1} {2}", IsObjection ? "Sprzeciw" : "Zgoda", ValidFrom.ToString("dd-MM-yyyy"), ValidTo.HasValue ? string.Format("do dnia {0}", ValidTo.Value.ToString("dd-MM-yyyy")) : "bezterminowo");
            }
            #endregion
        }

        /// <summary>
        /// Process-wide flags mirrored from configuration by LogIn and LogOut; CheckParameters
        /// compares against IsUsingPooh, and the Can* checks and IsInPresumedAgreementMode require
        /// them to be true.
        /// </summary>
        private static class CurrentUserCache
        {
            public static bool IsUsingPooh = false;
            public static bool HasPoohAccount = false;
        }
    }
}
