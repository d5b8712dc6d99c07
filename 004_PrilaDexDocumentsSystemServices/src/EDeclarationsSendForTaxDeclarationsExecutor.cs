/*
 * Sends a tax declaration's XML to the 'eDeklaracje w Chmurze' service as a queued automation
 * task. RegisterTask queues the declaration with its sending service; _DoJob runs DoJobAsync
 * synchronously and saves the declaration whatever the outcome, rethrowing a failure only after
 * the save. DoJobAsync makes sure a token is set, refuses declarations already in the cloud
 * service or already handled by the MF gate, then sends through SendFileAsync. The content comes
 * from the declaration's stored original content parsed as XML, and there is no check for a send
 * in progress. A successful send stores the returned id in EDeclarationGuid and turns the new
 * description into the task's end message.
 */
using System;
using System.Linq;
using System.Xml;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.Logging;
using PrilaDex.Automation;
using PrilaDex.Automation.Service;
using PrilaDex.DocumentsSystem.Services.Facades;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.Functionality;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Klasa reprezentująca wysyłkę deklaracji podatkowej do serwisu 'eDeklaracje w Chmurze'.
    /// </summary>
    public class EDeclarationsSendForTaxDeclarationsExecutor : Executor<EDeclarationsSendForTaxDeclarationData>
    {
        /// <summary>
        /// Executor id returned by ID and registered alongside the task type id in RegisterTask.
        /// </summary>
        public static readonly Guid globalID = new Guid("F5414DC3-886D-432D-B722-E5BD402D4E10");
        static ILoggerFacade logger = FServiceLocator.GetInstance<ILoggerFacade>();

        /// <summary>
        /// Rejestruje zadanie w serwisie automatyzacji.
        /// </summary>
        /// <param name="taxDeclaration">Dokument wysyłany w serwisie automatyzacji.</param>
        /// <returns>Wynik operacji. </returns>
        public static IResult RegisterTask(ITaxDeclaration2 taxDeclaration, SendElectronicDeclarations sendElectronicDeclarationsService)
        {
            // Any exception while building the data or registering is added to this result instead
            // of escaping to the caller.
            CResult Result = new CResult("EDeclarationsSendForTaxDeclarationsExecutor.RegisterTask");

            try
            {
                var data = new EDeclarationsSendForTaxDeclarationData(taxDeclaration, sendElectronicDeclarationsService);
                Result.Check(AutomationService.RegisterTask<EDeclarationsSendForTaxDeclarationData>(EDeclarationsSendForTaxDeclarationsType.globalID, globalID, data));
            }
            catch (Exception ex)
            {
                Result.Add(ex);
            }
            finally
            {
                // Exactly one log entry per call: an error with the first recorded exception's
                // message, or an info entry with the declaration number.
                if (Result.Error)
                    logger.Log("Error when registering task for " + ExecutorName + ". taxDeclaration number: " + taxDeclaration.Number + ", message: " + Result.Exceptions.First().Message, Category.Exception, Priority.High);
                else
                    logger.Log("Registered task for " + ExecutorName + ". taxDeclaration number: " + taxDeclaration.Number, Category.Info, Priority.Low);
            }

            return Result;
        }

        public EDeclarationsSendForTaxDeclarationsExecutor()
        {
            ParalelTaskExecuting = false;
        }

        public override Guid ID { get { return globalID; } }

        /// <summary>
        /// Replaced by the declaration's description after a successful send, after which _EndInfo
        /// returns that text for this instance.
        /// </summary>
        protected string _endInfo = "Zakończono wysyłanie deklaracji do 'eDeklaracje w Chmurze' ";

        protected override string _StartInfo { get { return "Wysyłanie deklaracji do 'eDeklaracje w Chmurze' "; } }
        protected override string _EndInfo { get { return _endInfo; } }

        /// <summary>
        /// Metoda wykonująca wysyłkę deklaracji do 'eDeklaracje w Chmurze'.
        /// </summary>
        /// <param name="data">Dane do transmisji.</param>
        /// <returns>Dane z wynikiem transmisji.</returns>
        protected override EDeclarationsSendForTaxDeclarationData _DoJob(EDeclarationsSendForTaxDeclarationData data)
        {
            // Without a declaration there is nothing to save the error on, so the job fails
            // immediately after logging.
            if (data?.TaxDeclaration == null)
            {
                logger.Log("Executor: $" + ExecutorName + " has encountered exception during _DoJob: " + "Niepoprawne dane. (data.TaxDeclaration is null)", Category.Exception, Priority.High);
                throw new Exception("Niepoprawne dane. ");
            }

            string error = null;
            // Exceptions from DoJobAsync are held back so the declaration can be saved with
            // ErrorDescription holding the message first.
            try
            {
                DoJobAsync(data).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                logger.Log("Executor: $" + ExecutorName + " has encountered exception during _DoJob for doc number: " + data.TaxDeclaration.Number + ": " + ex.GetType().Name + ". Message: " + ex.Message, Category.Exception, Priority.High);
                error = ex.Message;
                data.TaxDeclaration.ErrorDescription = ex.Message;
            }

            // Saves the declaration in both outcomes and, after Complete, reports completion using
            // the declaration's own document type id.
            using (var transScope = new TransScope())
            {
                CResult.Verify(Documents.Services.FDocuments.SaveDocument(data.TaxDeclaration));
                transScope.Complete();

                logger.Log("Executor: $" + ExecutorName + " has completed TransScope for doc number: " + data.TaxDeclaration.Number + ".", Category.Info, Priority.Low);
                AutomationEvents.JobCompletedOnObject(data.TaxDeclaration.Id.GuidId, data.TaxDeclaration.DocumentsType.Id.GuidId);
            }
            // Rethrows as a new exception with only the stored message, so the task is marked
            // failed while the saved error state stays.
            if (!string.IsNullOrEmpty(error))
            {
                throw new Exception(error);
            }
            logger.Log("Executor: $" + ExecutorName + " has completed _DoJob for doc number: " + data.TaxDeclaration.Number + ".", Category.Info, Priority.Low);
            return data;
        }

        private async Task DoJobAsync(EDeclarationsSendForTaxDeclarationData data)
        {
            // This message ends up in the declaration's ErrorDescription via _DoJob.
            if (data?.SendElectronicDeclarationsServices == null) throw new Exception($"Brak serwisu autoryzacji. ");

            // Sets TokenDto if needed; its AccessToken is passed to SendFileAsync below.
            await data.SendElectronicDeclarationsServices.SetTokenIfNotSetAlreadyAsync();

            var taxDeclaration = data.TaxDeclaration;

            // A non-null EDeclarationGuid means the declaration already has an id from the cloud
            // service, so resending is refused.
            if (taxDeclaration.EDeclarationGuid != null)
            {
                throw new Exception("Deklaracja jest już w serwisie 'eDeklaracje w Chmurze'. Nie można jej wysłać ponownie. ");
            }

            // Sent, rejected, confirmed and invalid states block the send only when GateType text
            // is "MF"; other gates skip these checks.
            if (taxDeclaration.GateType.ToString() == "MF")
            {
                if (taxDeclaration.IsSent)
                    throw new Exception("Deklaracja została wysłana na bramkę Ministerstwa Finansów. Nie można jej wysłać do 'eDeklaracje w Chmurze' ");

                if (taxDeclaration.IsRejected)
                    throw new Exception("Deklaracja została odrzucona przez bramkę Ministerstwa Finansów. Nie można jej wysłać do 'eDeklaracje w Chmurze' ");

                if (taxDeclaration.IsConfirmed)
                    throw new Exception("Deklaracja została potwierdzona. Nie można jej wysłać do 'eDeklaracje w Chmurze' ");

                if (taxDeclaration.InternalStateId.GuidId == DocumentsHierarchy.Dictionaries.Statuses.Elements.Invalid.Guid)
                    throw new Exception("Deklaracja jest niepoprawna. Nie można jej wysłać do 'eDeklaracje w Chmurze' ");
            }

            // Errors from here, including a non-GUID id from the service, are reported with the
            // 'Błąd wysyłania' prefix and up to two inner messages.
            try
            {              
                var result = await SendFileAsync(data.SendElectronicDeclarationsServices, taxDeclaration, data.SendElectronicDeclarationsServices.TokenDto.AccessToken);
                if (result != null)
                {
                    taxDeclaration.EDeclarationGuid = Guid.Parse(result.Id);
                    taxDeclaration.Description = "Wysłana do 'eDeklaracje w Chmurze'.";
                    taxDeclaration.ErrorDescription = "";
                    taxDeclaration.ErrorCode = 0;
                    taxDeclaration.EDeclarationSentDate = DateTime.Now;

                    _endInfo = taxDeclaration.Description;
                }
                else
                {
                    throw new Exception("Błąd wysyłania do 'eDeklaracje w Chmurze'. Zwrócono pusty obiekt. ");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Błąd wysyłania do 'eDeklaracje w Chmurze'. " + ex.Message + " " + ex.InnerException?.Message + " " + ex.InnerException?.InnerException?.Message + " ");
            }
            finally
            {
                // Runs after every send attempt; validation failures above return before reaching
                // it.
                taxDeclaration.EDeclarationIsSendingDateLastTry = null;
            }
        }

        private static async System.Threading.Tasks.Task<SendElectronicDeclarations.DocumentCreated> SendFileAsync(
            ISendElectronicDeclarations sendElectronicDeclarations, ITaxDeclaration2 taxDeclaration, string accessToken)
        {
            try
            {
                // Parsing through XmlDocument makes malformed content fail here, and the text sent
                // is the re-serialized OuterXml, not the stored bytes.
                var docXml = new XmlDocument();
                docXml.Load(taxDeclaration.OriginalContent.Content);
                string taxDeclarationXmlString = docXml.OuterXml;

                // The declaration's Guid, as a string, is used as the document identifier for the
                // service.
                if (!string.IsNullOrEmpty(taxDeclarationXmlString))
                {
                    var sendDocumentContract = await sendElectronicDeclarations.SendDocumentAsync<SendElectronicDeclarations.DocumentCreated>(taxDeclaration.Id.GuidId.ToString(), taxDeclarationXmlString, accessToken);
                    return sendDocumentContract;
                }
                else
                {
                    throw new ArgumentNullException($"Deklaracja '{taxDeclaration.Number}' z id: {taxDeclaration.Id.GuidId} nie zostala znaleziona. ");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
