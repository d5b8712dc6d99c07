/*
 * Sends a JPK report file to the 'eDeklaracje w Chmurze' service as a queued automation task.
 * RegisterTask wraps the report and the sending service in EDeclarationsSendForJpkReportData and
 * registers it with AutomationService. When the task runs, _DoJob runs DoJobAsync synchronously
 * and saves the report afterwards whether the send succeeded or failed. DoJobAsync first makes
 * sure a token is set, then rejects reports that are already in the cloud service, being sent, or
 * already handled by the MF gate. Only after that does it read the file from disk through
 * SendFileAsync, and on success the returned id becomes the report's EDeclarationGuid.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.Logging;
using PrilaDex.Automation;
using PrilaDex.Automation.Service;
using PrilaDex.DocumentsSystem.Services.Facades;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.Functionality;
using PrilaDex.JPK.ApplicationLayer.Domain;
using PrilaDex.Security.Signatures;
using PrilaDex.Tools;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Klasa reprezentująca wysyłkę pliku JPK do serwisu 'eDeklaracje w Chmurze'.
    /// </summary>
    public class EDeclarationsSendForJpkReportExecutor : Executor<EDeclarationsSendForJpkReportData>
    {
        /// <summary>
        /// Executor id returned by ID and passed to AutomationService.RegisterTask together with
        /// the task type's id, so registered tasks are tied to this executor.
        /// </summary>
        public static readonly Guid globalID = new Guid("A888CE11-423C-4ECC-A33A-9CE9C5DBD418");
        /// <summary>
        /// Resolved once from the service locator and shared by every instance and by the static
        /// RegisterTask.
        /// </summary>
        static ILoggerFacade logger = FServiceLocator.GetInstance<ILoggerFacade>();

        /// <summary>
        /// Rejestruje zadanie w serwisie automatyzacji.
        /// </summary>
        /// <param name="jpkReport">Dokument wysyłany w serwisie automatyzacji.</param>
        /// <returns>Wynik operacji. </returns>
        public static IResult RegisterTask(IJpkReport jpkReport, SendElectronicDeclarations sendElectronicDeclarationsService)
        {
            // Collects any failure so the caller gets a result instead of an exception, including
            // exceptions thrown while building the task data.
            CResult Result = new CResult("EDeclarationsSendForJpkReportExecutor.RegisterTask");

            try
            {
                var data = new EDeclarationsSendForJpkReportData(jpkReport, sendElectronicDeclarationsService);
                Result.Check(AutomationService.RegisterTask<EDeclarationsSendForJpkReportData>(EDeclarationsSendForJpkReportType.globalID, globalID, data));
            }
            catch (Exception ex)
            {
                Result.Add(ex);
            }
            finally
            {
                // Logging sits in finally so each call writes exactly one entry, error or info;
                // the error entry uses the message of the first recorded exception.
                if (Result.Error)
                    logger.Log("Error when registering task for " + ExecutorName + ". Jpk number: " + jpkReport.Number + ", message: " + Result.Exceptions.First().Message, Category.Exception, Priority.High);
                else
                    logger.Log("Registered task for " + ExecutorName + ". Jpk number: " + jpkReport.Number, Category.Info, Priority.Low);
            }

            return Result;
        }

        public EDeclarationsSendForJpkReportExecutor()
        {
            ParalelTaskExecuting = false;
        }

        public override Guid ID { get { return globalID; } }

        /// <summary>
        /// Starts as a generic completion text; DoJobAsync overwrites it with the report's new
        /// description after a successful send, and _EndInfo returns that text from then on for
        /// this instance.
        /// </summary>
        protected string _endInfo = "Zakończono wysyłanie JPK do 'eDeklaracje w Chmurze' ";

        protected override string _StartInfo { get { return "Wysyłanie JPK do 'eDeklaracje w Chmurze' "; } }
        protected override string _EndInfo { get { return _endInfo; } }

        /// <summary>
        /// Metoda wykonująca wysyłkę JPK do 'eDeklaracje w Chmurze'.
        /// </summary>
        /// <param name="data">Dane do transmisji.</param>
        /// <returns>Dane z wynikiem transmisji.</returns>
        protected override EDeclarationsSendForJpkReportData _DoJob(EDeclarationsSendForJpkReportData data)
        {
            // A missing data object or report is logged and rejected before anything is saved,
            // because there is no document on which to record the error.
            if (data?.JpkReport == null)
            {
                logger.Log("Executor: $" + ExecutorName + " has encountered exception during _DoJob: " + "Niepoprawne dane. (data.JpkReport.Number null)", Category.Exception, Priority.High);
                throw new Exception("Niepoprawne dane. ");
            }

            logger.Log("Executor: $" + ExecutorName + " has started _DoJob for doc number: " + data.JpkReport.Number, Category.Info, Priority.Low);
            string error = null;
            // Any failure from validation or from the service is captured here rather than
            // propagated, so the report can still be saved with ErrorDescription set to the
            // message.
            try
            {
                DoJobAsync(data).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                logger.Log("Executor: $" + ExecutorName + " has encountered exception during _DoJob for doc number: " + data.JpkReport.Number + ": " + ex.GetType().Name + ". Message: " + ex.Message, Category.Exception, Priority.High);
                error = ex.Message;
                data.JpkReport.ErrorDescription = ex.Message;
            }

            // The report is saved in every case: after a success it holds the new EDeclarationGuid
            // and cleared error fields, after a failure the error message; JobCompletedOnObject is
            // then raised with the fixed JpkVat7 and Jpk type ids.
            using (var transScope = new TransScope())
            {
                CResult.Verify(Documents.Services.FDocuments.SaveDocument(data.JpkReport));
                transScope.Complete();

                logger.Log("Executor: $" + ExecutorName + " has completed TransScope for doc number: " + data.JpkReport.Number + ".", Category.Info, Priority.Low);
                AutomationEvents.JobCompletedOnObject(data.JpkReport.Id.GuidId, DocumentsHierarchy.Types.Jpk.JpkVat7.Guid, DocumentsHierarchy.Types.Jpk.Guid);
            }
            // The failure is rethrown only after the document state has been stored, as a new
            // exception carrying just the message, so the task still ends as failed.
            if (!string.IsNullOrEmpty(error))
            {
                throw new Exception(error);
            }
            logger.Log("Executor: $" + ExecutorName + " has completed _DoJob for doc number: " + data.JpkReport.Number + ".", Category.Info, Priority.Low);
            return data;
        }

        private async Task DoJobAsync(EDeclarationsSendForJpkReportData data)
        {
            // Without the sending service there is no way to authorize; this message reaches
            // ErrorDescription through the catch in _DoJob.
            if (data?.SendElectronicDeclarationsServices == null) throw new Exception($"Brak serwisu autoryzacji. ");

            // Ensures TokenDto holds an access token, which is read further down when
            // SendFileAsync is called.
            await data.SendElectronicDeclarationsServices.SetTokenIfNotSetAlreadyAsync();

            var jpkReport = data.JpkReport;

            // A stored EDeclarationGuid marks a report already accepted by the cloud service, so a
            // second send is refused.
            if (jpkReport.EDeclarationGuid != null)
            {
                throw new Exception("JPK jest już w serwisie 'eDeklaracje w Chmurze'. Nie można go wysłać ponownie. ");
            }

            if (jpkReport.IsSending)
            {
                // The message is chosen from the global JpkSettings.GateType, not from the
                // report's own GateType.
                if (JpkSettings.GateType == ElectronicTaxDeclarations.GateType.MF)
                {
                    throw new Exception("JPK w trakcie wysyłania na bramkę 'Ministerstwa Finansów'. Nie można go wysłać do 'eDeklaracje w Chmurze' ");
                }
                else
                {
                    throw new Exception("JPK w trakcie wysyłania na bramkę 'Testową'. Nie można go wysłać do 'eDeklaracje w Chmurze' ");
                }
            }

            // These checks apply only when the report's GateType text is "MF"; for any other gate
            // a sent, rejected, confirmed or invalid report passes on to the send.
            if (jpkReport.GateType.ToString() == "MF")
            {
                if (jpkReport.IsSent)
                    throw new Exception("JPK zostało wysłane na bramkę Ministerstwa Finansów. Nie można go wysłać do 'eDeklaracje w Chmurze' ");

                if (jpkReport.IsRejected)
                    throw new Exception("JPK zostało odrzucone przez bramkę Ministerstwa Finansów. Nie można go wysłać do 'eDeklaracje w Chmurze' ");

                if (jpkReport.IsConfirmed)
                    throw new Exception("JPK zostało potwierdzone. Nie można go wysłać do 'eDeklaracje w Chmurze' ");

                if (jpkReport.InternalStateId.GuidId == DocumentsHierarchy.Dictionaries.Statuses.Elements.Invalid.Guid)
                    throw new Exception("JPK jest niepoprawny. Nie można go wysłać do 'eDeklaracje w Chmurze' ");
            }
			
            // Only errors from here on get the 'Błąd wysyłania' prefix; the validation exceptions
            // above keep their own text.
            try
            {
                var result = await SendFileAsync(data.SendElectronicDeclarationsServices, jpkReport, data.SendElectronicDeclarationsServices.TokenDto.AccessToken);
                if (result != null)
                {
                    // Guid.Parse throws FormatException if the returned id is not a GUID; the
                    // catch below then reports it as a send error and EDeclarationGuid stays
                    // unset.
                    jpkReport.EDeclarationGuid = Guid.Parse(result.Id);
                    jpkReport.Description = "Wysłany do 'eDeklaracje w Chmurze'.";
                    jpkReport.ErrorDescription = "";
                    jpkReport.ErrorCode = 0;
                    jpkReport.EDeclarationSentDate = DateTime.Now;

                    _endInfo = jpkReport.Description;
                }
                else
                {
                    throw new Exception("Błąd wysyłania do 'eDeklaracje w Chmurze'. Zwrócono pusty obiekt. ");
                }
            }
            catch (Exception ex)
            {
                // Joins up to three levels of exception messages; absent inner exceptions add
                // empty strings, so a lone 'Timeout' still ends with the separating spaces.
                throw new Exception("Błąd wysyłania do 'eDeklaracje w Chmurze'. " + ex.Message + " " + ex.InnerException?.Message + " " + ex.InnerException?.InnerException?.Message + " ");
            }
            finally
            {
                // Cleared after every attempt that reached the send, successful or not; the
                // validation exits above leave it unchanged.
                jpkReport.EDeclarationIsSendingDateLastTry = null;
            }
        }

        private static async System.Threading.Tasks.Task<SendElectronicDeclarations.DocumentCreated> SendFileAsync(
            ISendElectronicDeclarations sendElectronicDeclarations, IJpkReport jpkReport, string accessToken)
        {
            try
            {
                // File.Exists returns false for a missing file, a null or invalid path, or a file
                // the process may not read, so all these cases end in the exception below.
                if (File.Exists(jpkReport.HyperLink))
                {
                    using (StreamReader reader = new StreamReader(jpkReport.HyperLink))
                    {
                        // The whole file is read as text and sent with the report's Guid, as a
                        // string, for the document identifier.
                        var fileContent = reader.ReadToEnd();
                        var sendDocumentContract = await sendElectronicDeclarations.SendDocumentAsync<SendElectronicDeclarations.DocumentCreated>(jpkReport.Id.GuidId.ToString(), fileContent, accessToken);
                        return sendDocumentContract;
                    }
                }
                else
                {
                    throw new ArgumentNullException($"JPK '{jpkReport.HyperLink}' z id: {jpkReport.Id.GuidId} nie zostal odnaleziony na dysku lub nie masz uprawnień do jego odczytu. ");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
