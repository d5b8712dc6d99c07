using System;
using System.Collections.Generic;

using Symfonia.Common.Defs;
using PrilaDex.Documents;
using PrilaDex.Automation;
using PrilaDex.Automation.Service;
using PrilaDex.DocumentsSystem.Services.Resources;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Wykonanie zadania podpisuje dokument i wysyła do jego kontrahenta.
    /// </summary>
    public class SignAndSendDocumentExecutor : Executor<SignAndSendDocumentData>
    {
        /// <summary>
        /// Guid typu zadania
        /// </summary>
        public static readonly Guid globalID = new Guid("6c2babc4-0041-4a97-bfb6-6a85f6888124");

        /// <summary>
        /// Tworzy kroki zadania: podpis dokumentu, a po jego wykonaniu wysłanie
        /// </summary>
        /// <param name="task">Zadanie</param>
        protected override void _CreateSteps(PrilaDex.Automation.Task<SignAndSendDocumentData> task)
        {

            // wykonuje podpis
            Step stepSign = new Step(SignDocumentType.globalID, SignDocumentExecutor.globalID);

            // The send step is attached with OnDone, so it runs only after signing succeeds. A
            // failed signature never sends the document.
            Step stepSend = new Step(Automation.SendDocumentType.globalID, Automation.SendDocumentExecutor.globalID);
            stepSign.AddStep(stepSend, StepKind.OnDone);
            task.AddStep(stepSign);
        }
        public SignAndSendDocumentExecutor() : base()
        { }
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
            get { return AutomationDocumentResource.StartSendSignDocExe; }
        }

        /// <summary>
        /// Informacja pod koniec zadania
        /// </summary>
        protected override string _EndInfo
        {
            get { return AutomationDocumentResource.EndDocExe; }
        }

        /// <summary>
        /// Rejestrucja tego, co następuje dalej z dokumentem
        /// </summary>
        /// <param name="id">Identyfikator</param>
        /// <param name="sender">Deklaracja nadawcy</param>
        /// <param name="sign">Deklaracja podpisu</param>
        /// <param name="selection">Wybór podpisu</param>
        ///<param name="additionalAttachmentsToSend">Dodatkowe załączniki do wysłania</param>
        /// <returns>Rezultat rejestracji</returns>
        public static IResult RegisterTask(Symfonia.Common.Defs.IIdentifier id, ISender sender, ISign sign, SigningSelection selection, IEnumerable<IAttachment> additionalAttachmentsToSend)
        {
            CResult result = new CResult("SignAndSendDocumentExecutor.RegisterTask");
            try
            {
                SignAndSendDocumentData data = new SignAndSendDocumentData(id, sender, sign, selection, additionalAttachmentsToSend);
                // Registration errors are returned in the result and not thrown. Exceptions are
                // caught and added as well.
                if (result.Check(AutomationService.RegisterTask(SignAndSendDocumentType.globalID, globalID, data)).Error) return result;

            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;

        }

    }
}
