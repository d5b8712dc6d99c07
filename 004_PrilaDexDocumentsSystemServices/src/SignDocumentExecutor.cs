using System;
using System.Collections.Generic;
using System.Threading;
using PrilaDex.Automation;
using PrilaDex.Automation.Service;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.DocumentsSystem.Services.Resources;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Wykonanie zadania podpisu dokumentu
    /// </summary>
    public class SignDocumentExecutor : Executor<ISignable>
    {
        /// <summary>
        /// Guid typu zadania
        /// </summary>
        public static readonly Guid globalID = new Guid("777e297d-843b-4552-b1b2-d7ed5df760a7");

        /// <summary>
        /// Guards LockedGuids, a process-wide set of document ids being signed. The int values are
        /// unused placeholders.
        /// </summary>
        static object lock4lock = new object();
        static Dictionary<Guid, int> LockedGuids = new Dictionary<Guid, int>();

        /// <summary>
        /// Guid typu zadania
        /// </summary>
        public override Guid ID
        {
            get { return globalID; }
        }

        /// <summary>
        /// Informacja przy starcie zadania
        /// </summary>
        protected override string _StartInfo
        {
            get { return AutomationDocumentResource.StartSignDocExe; }
        }

        /// <summary>
        /// Informacja pod koniec zadania
        /// </summary>
        protected override string _EndInfo
        {
            get { return AutomationDocumentResource.EndDocExe; }
        }

        /// <summary>
        /// Wykonuje zadanie podpisu
        /// </summary>
        /// <param name="data">Dane</param>
        /// <returns>Przekazane dane</returns>
        protected override ISignable _DoJob(ISignable data)
        {


            CResult result = new CResult("SignDocumentExecutor.DoJob");
            // data.Sign is read before the null test on data, so a null data throws here, not in
            // the check below.
            ISign sign = data.Sign;

            bool _t = true;

            if (data == null || sign == null)
            {
                // With no sign declaration, signing goes through the integrated broker without the
                // per-document lock.
                result.Add(FDocumentsSymfonia.SignDocument(data.Id, SigningSelection.SignUseIntegratedBroker));
            }
            else
            {
                // stawiamy blokadę, dla tego samego id

                while (_t)
                {
                    lock (lock4lock)
                    {
                        _t = LockedGuids.ContainsKey(data.Id.GuidId);
                        if (_t == false)
                        {
                            LockedGuids.Add(data.Id.GuidId, 0);
                            break;
                        }
                    }
                    Thread.Sleep(10);
                }



                try
                {
                    IDocument doc = null;
                    CResult.Verify(FDocuments.GetDocument(data.Id, out doc));
                    if (doc == null)
                        throw new Exception("Nie istnieje dokument o podanym identyfikatorze!");

                    result.Add(FDocumentsSymfonia.SignDocument(data.Id, sign, data.Selection));
                }
                catch (Exception ex)
                {
                    result.Add(ex);

                }
                finally
                {
                    // The id is always released, even when signing throws, so waiting threads can
                    // proceed.
                    lock (lock4lock)
                    {
                        _t = LockedGuids.Remove(data.Id.GuidId);
                    }
                }
            }

            if (result.Error)
            {
                // The whole result tree is flattened into one message for the user, because the
                // task reports failure only through an exception.
                string msg = _FindUserMessage(result);
                throw new Exception(msg);
            }

            return data;

        }

        /// <summary>
        /// Szuka komunikatu dla użytkownika w wyniku złożonym
        /// </summary>
        /// <param name="result">Rezultat</param>
        /// <returns>Komunikat</returns>
        private string _FindUserMessage(IResult result)
        {
            string ret = "";

            // Joins user messages depth-first with CRLF, then recurses into subresults. If nothing
            // is found, it falls back to result.ToString().
            foreach (string usrInfo in result.UsersInfos)
            {
                if (ret != "") ret += "\r\n";
                ret += usrInfo;
            }

            foreach (IResult r in result.Subresults)
            {
                if (ret != "") ret += "\r\n";
                ret += _FindUserMessage(r);
            }

            if (ret.Trim() == string.Empty)
            {
                ret = result.ToString();
            }

            return ret;
        }

        /// <summary>
        /// Rejestrucja podpisu uwzględniając pracę systemu podpisu zewnętrznego
        /// </summary>
        /// <param name="id">Idnetyfikator</param>
        /// <returns>Rezultat zamiast podpisu ;-)</returns>
        public static IResult RegisterTask(Symfonia.Common.Defs.IIdentifier id)
        {
            return RegisterTask(id, null, SigningSelection.SignUseIntegratedBroker);
        }

        /// <summary>
        /// Rejestrucja podpisu uwzględniając pracę systemu podpisu zewnętrznego
        /// </summary>
        /// <param name="id">Identyfikator</param>
        /// <param name="selection">Wybór systemu podpisu</param>
        /// <returns>Rezultat zamiast podpisu ;-)</returns>
        public static IResult RegisterTask(Symfonia.Common.Defs.IIdentifier id, PrilaDex.SigningSelection selection)
        {
            return RegisterTask(id, null, selection);
        }

        /// <summary>
        /// Rejestrucja podpisu uwzględniając pracę systemu podpisu zewnętrznego
        /// </summary>
        /// <param name="id">Identyfikator</param>
        /// <param name="sign">Deklaracja podpisu</param>
        /// <returns>Rezultat zamiast podpisu ;-)</returns>
        public static IResult RegisterTask(Symfonia.Common.Defs.IIdentifier id, ISign sign)
        {
            return RegisterTask(id, sign, SigningSelection.SignUseIntegratedBroker);
        }

        /// <summary>
        /// Rejestrucja podpisu uwzględniając pracę systemu podpisu zewnętrznego
        /// </summary>
        /// <param name="id">Identyfikator</param>
        /// <param name="sign">Deklaracja podpisu</param>
        /// <param name="selection">Rodzaj pracy systemu podpisu</param>
        /// <returns>Rezultat zamiast podpisu ;-)</returns>
        public static IResult RegisterTask(Symfonia.Common.Defs.IIdentifier id, ISign sign, SigningSelection selection)
        {
            CResult result = new CResult("SignDocumentExecutor.RegisterTask");
            try
            {
                var signData = new SignDocumentData();
                signData.Id = id;
                signData.Sign = sign;
                signData.Selection = selection;
                // A null sign means signing later goes through the integrated broker, with no
                // per-document lock.
                result.Add(AutomationService.RegisterTask<ISignable>(SignDocumentType.globalID, globalID, signData));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }
    }
}
