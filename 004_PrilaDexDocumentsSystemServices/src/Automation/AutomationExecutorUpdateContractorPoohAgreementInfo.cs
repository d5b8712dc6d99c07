/*
 * Runs contractor agreement updates from the exchange service as queued automation tasks.
 * RegisterTask queues a ContractorResponse under the task type and this executor, and the
 * automation framework later passes it to _DoJob. _DoJob either processes one contractor response
 * or, for a sentinel NIP, ends all agreements and refreshes checking data for every contractor
 * inside one transaction. Errors are collected in a CResult and raised as a single exception whose
 * text is built by _FindUserMessage.
 */
using System;
using System.Collections.Generic;

using Symfonia.Common.Defs;
using PrilaDex.Puchatek.AppClient;
using PrilaDex.Puchatek.Core;
using PrilaDex.Automation;
using PrilaDex.Automation.Service;
using PrilaDex.DocumentsSystem.Services.Facades;

namespace PrilaDex.DocumentsSystem.Services.Automation
{
    /// <summary>
    /// Wykonawca umożliwiający asynchroniczne aktualizowanie informacji o Odbiorcach dla 
    /// Umów Poohg.
    /// </summary>
    class UpdateContractorPoohAgreementInfoExecutor : Executor<ContractorResponse>
    {
        public static readonly Guid globalID = new Guid("{C77248EB-7C2A-43ad-B5A8-5CA4C067A87A}");

        public UpdateContractorPoohAgreementInfoExecutor()
            : base()
        {
        }

        public override Guid ID
        {
            get { return globalID; }
        }

        protected override string _StartInfo
        {
            get { return "Rozpoczęto uaktualnianie umowy kontrahenta z serwisem www.platforma-wymiany.example"; }
        }

        protected override string _EndInfo
        {
            get { return "Zakończono uaktualnianie umowy kontrhaneta z serwisem www.platforma-wymiany.example"; }
        }

        protected override ContractorResponse _DoJob(ContractorResponse response)
        {
            CResult result = new CResult("UpdateContractorPoohAgreementInfoExecutor.DoJob");
            try
            {
                // A response whose NIP is the literal "FINISH_ALL" is a command, not a contractor,
                // and it selects the bulk path.
                if (response.NIP == "FINISH_ALL")
                {
                    // Complete is called only after both steps, so they commit together. An
                    // exception thrown before it skips the call.
                    using (TransScope ts = new TransScope())
                    {
                        // DateTime.Today.AddSeconds(-1) is 23:59:59 of the previous day, so the
                        // agreements end before today begins.
                        result.CheckAndVerify(AgreementService.FinishAllPoohAgreements(DateTime.Today.AddSeconds(-1)));
                        result.CheckAndVerify(ContractorService.ActualizeAllPoohContractorCheckingData(DateTime.Now));
                        ts.Complete();
                    }
                }
                else
                {
                    result.CheckAndVerify(FortePoohService.ProcesContractorResponse(response));
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            // Any error, whether a service reported it or an exception was caught, reaches the
            // caller of _DoJob as an exception instead of the response.
            if (result.Error)
            {
                throw new Exception(_FindUserMessage(result));
            }
            return response;
        }

        /// <summary>
        /// Walks the result tree depth-first. It joins this level's user messages and then each
        /// subresult's text with CRLF, and falls back to result.ToString() when everything is
        /// blank. For example, info "A" plus one subresult holding "B" gives "A\r\nB".
        /// </summary>
        private string _FindUserMessage(IResult result)
        {
            string res = "";
            foreach (string msg in result.UsersInfos)
            {
                if (res != "") res += "\r\n";
                res += msg;
            }
            foreach (IResult r in result.Subresults)
            {
                if (res != "") res += "\r\n";
                res += _FindUserMessage(r);
            }
            if (res.Trim() == string.Empty)
            {
                res = result.ToString();
            }
            return res;
        }


        static private object lock4lock = new object();
        static private Dictionary<Guid, int> LockedGuids = new Dictionary<Guid, int>();

        /// <summary>
        /// Errors from registration, including exceptions, are returned in the result rather than
        /// thrown.
        /// </summary>
        public static IResult RegisterTask(ContractorResponse response)
        {
            CResult result = new CResult("UpdateContractorPoohAgreementInfoExecutor.RegisterTask");
            try
            {
                result.Add(AutomationService.RegisterTask<ContractorResponse>(UpdateContractorPoohAgreementInfoType.globalID, UpdateContractorPoohAgreementInfoExecutor.globalID, response));
            }
            catch (Exception e) { result.Add(e); }
            return result;
        }

    }

    /// <summary>
    /// Task type paired with the executor in RegisterTask; its globalID is the first argument
    /// there.
    /// </summary>
    public class UpdateContractorPoohAgreementInfoType : IType
    {
        public static readonly Guid globalID = new Guid("{029F6D2D-D316-478a-BBB7-E5364F7108C6}");

        public UpdateContractorPoohAgreementInfoType()
        {
            Name = "Synchronizacja umów z serwisem www.platforma-wymiany.example";
        }



        #region Implementacja interfejsu PrilaDex.Automation.IType

        public Guid ID
        {
            get { return globalID; }
        }

        public string Name
        {
            get;
            set;
        }

        public PrilaDex.ApplicationFuncionality? Functionality
        {
            get { return ApplicationFuncionality.None; }
        }
        #endregion
    }
}
