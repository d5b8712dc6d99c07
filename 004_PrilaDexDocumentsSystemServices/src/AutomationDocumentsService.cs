/*
 * Registers automation task types and executors with AutomationService, and defines two executors
 * that fetch a document's status from 'eDeklaracje w Chmurze' for JPK reports and for tax
 * declarations. Initialize registers the types, then the executors, then links each executor to
 * its type by their globalID values; the Finanse product line adds eight more such triples. Each
 * executor's static RegisterTask wraps a document and a SendElectronicDeclarations service in a
 * data object and queues a task under the type and executor IDs. When the task runs, _DoJob blocks
 * on the async fetch, records any error on the document, saves the document in a transaction
 * whether or not the fetch failed, raises a completion event and only then rethrows the error
 * message.
 */
using Microsoft.Practices.Prism.Logging;
using PrilaDex.Automation;
using PrilaDex.Automation.Service;
using PrilaDex.Documents.Services;
using PrilaDex.DocumentsSystem.EDeclarations;
using PrilaDex.DocumentsSystem.Services.Automation;
using PrilaDex.DocumentsSystem.Services.Facades;
using Symfonia.Common.Defs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Holds the one-time registration state for the whole process in static fields, so every
    /// caller shares it.
    /// </summary>
    public static class AutomationDocumentsService
    {
        /// <summary>
        /// Serves both as the monitor for the lock and as the "done" flag. Its State is set only
        /// from the final result, so an unsuccessful run leaves it false.
        /// </summary>
        private static BoolLock _initialized = new BoolLock(false);
        /// <summary>
        /// A C# lock is re-entrant on the same thread, so this flag makes a nested Initialize call
        /// made while registration is running return early instead of registering everything twice.
        /// </summary>
        private static bool _initializing = false;

        public static IResult Initialize()
        {
            CResult result = new CResult($"{nameof(AutomationDocumentsService)}.{nameof(Initialize)}");
            try
            {
                lock (_initialized)
                {
                    // Returns an empty result when registration is already done or in progress, so
                    // repeated calls are cheap and register nothing.
                    if (_initializing || _initialized)
                        return result;
                    try
                    {
                        _initializing = true;
                        // 1. rejestracja TYPów
                        result.Add(AutomationService.RegisterType(new SendDocumentType()));
                        result.Add(AutomationService.RegisterType(new SignDocumentType()));
                        result.Add(AutomationService.RegisterType(new SignAndSendDocumentType()));
                        result.Add(AutomationService.RegisterType(new UpdateContractorPoohAgreementInfoType()));

                        // 2. rejestracja Executorów
                        result.Add(AutomationService.RegisterExecutor(new SendDocumentExecutor()));
                        result.Add(AutomationService.RegisterExecutor(new SignDocumentExecutor()));
                        result.Add(AutomationService.RegisterExecutor(new SignAndSendDocumentExecutor()));
                        result.Add(AutomationService.RegisterExecutor(new UpdateContractorPoohAgreementInfoExecutor()));

                        // 3. Powiązywanie Typów z Executorami

                        result.Add(AutomationService.AddExeToType(SendDocumentExecutor.globalID, SendDocumentType.globalID));
                        result.Add(AutomationService.AddExeToType(SignDocumentExecutor.globalID, SignDocumentType.globalID));
                        result.Add(AutomationService.AddExeToType(SignAndSendDocumentExecutor.globalID, SignAndSendDocumentType.globalID));
                        result.Add(AutomationService.AddExeToType(UpdateContractorPoohAgreementInfoExecutor.globalID, UpdateContractorPoohAgreementInfoType.globalID));

                        // Finance-only registrations follow the same order: types, then executors,
                        // then links.
                        if (FConfig.ConfigurationProductLine == EConfigurationProductLine.Finanse)
                        {
                            result.Add(AutomationService.RegisterType(new SendWithQualifiedSignatureJpkReportType()));
                            result.Add(AutomationService.RegisterType(new GenerateMetadataForJpkReportType()));
                            result.Add(AutomationService.RegisterType(new SendWithEpuapJpkReportType()));
                            result.Add(AutomationService.RegisterType(new SendWithAuthorizationDataJpkReportType()));
                            result.Add(AutomationService.RegisterType(new EDeclarationsSendForJpkReportType()));
                            result.Add(AutomationService.RegisterType(new EDeclarationsGetStatusesForJpkReportType()));
                            result.Add(AutomationService.RegisterType(new EDeclarationsSendForTaxDeclarationsType()));
                            result.Add(AutomationService.RegisterType(new EDeclarationsGetStatusesForTaxDeclarationsType()));



                            result.Add(AutomationService.RegisterExecutor(new SendWithQualifiedSignatureJpkReportExecutor()));
                            result.Add(AutomationService.RegisterExecutor(new GenerateMetadataForJpkReportExecutor()));
                            result.Add(AutomationService.RegisterExecutor(new SendWithEpuapJpkReportExecutor()));
                            result.Add(AutomationService.RegisterExecutor(new SendWithAuthorizationDataJpkReportExecutor()));
                            result.Add(AutomationService.RegisterExecutor(new EDeclarationsSendForJpkReportExecutor()));
                            result.Add(AutomationService.RegisterExecutor(new EDeclarationsGetStatusesForJpkReportExecutor()));
                            result.Add(AutomationService.RegisterExecutor(new EDeclarationsSendForTaxDeclarationsExecutor()));
                            result.Add(AutomationService.RegisterExecutor(new EDeclarationsGetStatusesForTaxDeclarationsExecutor()));

                            result.Add(AutomationService.AddExeToType(SendWithQualifiedSignatureJpkReportExecutor.globalID, SendWithQualifiedSignatureJpkReportType.globalID));
                            result.Add(AutomationService.AddExeToType(GenerateMetadataForJpkReportExecutor.globalID, GenerateMetadataForJpkReportType.globalID));
                            result.Add(AutomationService.AddExeToType(SendWithEpuapJpkReportExecutor.globalID, SendWithEpuapJpkReportType.globalID));
                            result.Add(AutomationService.AddExeToType(SendWithAuthorizationDataJpkReportExecutor.globalID, SendWithAuthorizationDataJpkReportType.globalID));
                            result.Add(AutomationService.AddExeToType(EDeclarationsSendForJpkReportExecutor.globalID, EDeclarationsSendForJpkReportType.globalID));
                            result.Add(AutomationService.AddExeToType(EDeclarationsGetStatusesForJpkReportExecutor.globalID, EDeclarationsGetStatusesForJpkReportType.globalID));
                            result.Add(AutomationService.AddExeToType(EDeclarationsSendForTaxDeclarationsExecutor.globalID, EDeclarationsSendForTaxDeclarationsType.globalID));
                            result.Add(AutomationService.AddExeToType(EDeclarationsGetStatusesForTaxDeclarationsExecutor.globalID, EDeclarationsGetStatusesForTaxDeclarationsType.globalID));
                        }

                        // Only a fully successful result marks initialization done. If any
                        // registration reports an error, a later call runs the whole sequence
                        // again, including registrations that already succeeded.
                        _initialized.State = result.Success;
                    }
                    finally
                    {
                        // Cleared in finally so that an exception thrown mid-registration, which
                        // is caught below, does not leave later calls returning early forever.
                        _initializing = false;
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are collected into the result rather than thrown, so callers must
                // inspect the returned IResult.
                result.Add(e);
            }
            return result;
        }
    }

    /// <summary>
    /// Runs a status query for one JPK report against the electronic-declarations service and
    /// persists the outcome on the report.
    /// </summary>
    public class EDeclarationsGetStatusesForJpkReportExecutor: Executor<EDeclarationsGetStatusesForJpkReportData>
    {
        /// <summary>
        /// Used both as this executor's ID and in the executor-to-type link made in Initialize, so
        /// it must stay the same.
        /// </summary>
        public static readonly Guid globalID = new Guid("2D0CC104-4A22-43E8-9D73-1D28ED10DEA1");
        private static ILoggerFacade logger = FServiceLocator.GetInstance<ILoggerFacade>();
        /// <summary>
        /// Builds the task data from the report and service and queues it. Failures are caught into
        /// the result, and the finally block logs success or the first exception message either
        /// way.
        /// </summary>
        public static IResult RegisterTask(IJpkReport jpkReport, SendElectronicDeclarations sendElectronicDeclarationsService)
        {
            CResult result = new CResult($"{nameof(EDeclarationsGetStatusesForJpkReportExecutor)}.{nameof(RegisterTask)}");
            try
            {
                var data = new EDeclarationsGetStatusesForJpkReportData(jpkReport, sendElectronicDeclarationsService);
                result.Check(AutomationService.RegisterTask(EDeclarationsGetStatusesForJpkReportType.globalID, globalID, data));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            finally
            {
                if (result.Error)
                    logger.Log($"Error when registering task for {ExecutorName}. Jpk number: {jpkReport.Number}, message: {result.Exceptions.First().Message}", Category.Exception, Priority.High);
                else
                    logger.Log($"Registered task for {ExecutorName}. Jpk number: {jpkReport.Number}", Category.Info, Priority.Low);
            }
            return result;
        }
        /// <summary>
        /// Mutable so that a successful fetch can replace it with the fetched status description,
        /// which _EndInfo then reports. It keeps this default text if the fetch fails.
        /// </summary>
        protected string _endInfo = "Zakończono pobieranie statusów dla JPK z 'eDeklaracje w Chmurze' ";
        public EDeclarationsGetStatusesForJpkReportExecutor()
        {
            // Sets the base-class flag to false for this executor.
            ParalelTaskExecuting = false;
        }

        public override Guid ID { get { return globalID; } }

        protected override string _StartInfo { get { return "Pobieranie statusów dla JPK z 'eDeklaracje w Chmurze' "; } }
        protected override string _EndInfo => _endInfo;

        /// <summary>
        /// Checks the input, runs the fetch synchronously, and saves the report even when the fetch
        /// failed. The failure is rethrown only after saving, so the stored ErrorDescription and
        /// the completion event are not lost.
        /// </summary>
        protected override EDeclarationsGetStatusesForJpkReportData _DoJob(EDeclarationsGetStatusesForJpkReportData data)
        {
            // A missing data object or report is rejected before anything is saved or any event is
            // raised.
            if (data?.JpkReport == null)
            {
                logger.Log($"Executor: ${ExecutorName} has encountered exception during {nameof(_DoJob)}: Niepoprawne " +
                    $"dane. (data.JpkReport.Number null)", Category.Exception, Priority.High);
                throw new Exception($"Niepoprawne dane. ");
            }

            logger.Log($"Executor: ${ExecutorName} has started {nameof(_DoJob)} for doc number: {data.JpkReport.Number}", Category.Info, Priority.Low);
            // Holds the fetch error message while the save below runs. A non-empty value means the
            // task ends in an exception.
            String exData = null;
            try
            {
                // Blocks on the async work. GetAwaiter().GetResult() rethrows the original
                // exception rather than an AggregateException, so ex.Message below is the readable
                // message.
                DoJobAsync(data).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                logger.Log($"Executor: ${ExecutorName} has encountered exception during {nameof(_DoJob)} for doc number: {data.JpkReport.Number}: {ex.GetType().Name}. Message: {ex.Message}", Category.Exception, Priority.High);
                exData = ex.Message;
                // Stored on the report so that the save below persists the error for the user.
                data.JpkReport.ErrorDescription = ex.Message;
            }

            // Complete is reached only if Verify returns normally. A failed save therefore leaves
            // the transaction uncommitted and raises no completion event.
            using (TransScope scope = new TransScope())
            {
                CResult.Verify(FDocuments.SaveDocument(data.JpkReport));
                scope.Complete();
                logger.Log($"Executor: ${ExecutorName} has completed {nameof(TransScope)} for doc number: {data.JpkReport.Number}.", Category.Info, Priority.Low);
                // Reports completion with the fixed JpkVat7 and Jpk type GUIDs from
                // DocumentsHierarchy, not with a type read from the report.
                AutomationEvents.JobCompletedOnObject(data.JpkReport.Id.GuidId, DocumentsHierarchy.Types.Jpk.JpkVat7.Guid, DocumentsHierarchy.Types.Jpk.Guid);
            }

            // Rethrows only the message as a new Exception, so the original exception type and
            // stack trace do not reach the caller.
            if (!string.IsNullOrEmpty(exData))
            {
                throw new Exception(exData);
            }

            logger.Log($"Executor: ${ExecutorName} has completed {nameof(_DoJob)} for doc number: {data.JpkReport.Number}.", Category.Info, Priority.Low);
            return data;
        }



        /// <summary>
        /// Validates the service and the report state, then fetches and applies the status. Each
        /// validation failure throws with a user-facing message that _DoJob saves on the report.
        /// </summary>
        private async System.Threading.Tasks.Task DoJobAsync(EDeclarationsGetStatusesForJpkReportData data)
        {
            if (data?.SendElectronicDeclarationsServices == null)
                throw new Exception("Brak serwisu autoryzacji. ");

            // Ensures a token exists before TokenDto.AccessToken is read inside the Task.Run
            // lambda.
            await data.SendElectronicDeclarationsServices.SetTokenIfNotSetAlreadyAsync();

            IJpkReport jpkReport = data.JpkReport;
            // Without the service-side identifier there is nothing to query, so the status sync
            // stops here.
            if (jpkReport.EDeclarationGuid == null)
            {
                throw new Exception("Brak identyfikatora dokumentu w serwisie 'eDeklaracje w Chmurze'. Nie można synchronizować statusu. ");
            }

            // A report still being sent is not synchronized. The tax-declaration executor has no
            // equivalent check.
            if (jpkReport.IsSending)
            {
                throw new Exception("JPK jest w trakcie wysyłania na bramkę. Nie można synchronizować statusu z 'eDeklaracje w Chmurze' ");
            }

            // Compares the gate type by its string form. Only for the "MF" gate do the sent,
            // rejected and confirmed states stop the sync; any other gate type skips these checks.
            if (jpkReport.GateType.ToString() == "MF")
            {
                if (jpkReport.IsSent) throw new Exception("JPK zostało wysłane na bramkę Ministerstwa Finansów. Nie można synchronizować statusu z 'eDeklaracje w Chmurze' ");
                if (jpkReport.IsRejected) throw new Exception("JPK zostało odrzucone przez bramkę Ministerstwa Finansów. Nie można synchronizować statusu z 'eDeklaracje w Chmurze' ");
                if (jpkReport.IsConfirmed) throw new Exception("JPK zostało potwierdzone. Nie można synchronizować statusu z 'eDeklaracje w Chmurze' ");
            }

            // Task.Run unwraps the async lambda, so awaiting it waits for the whole fetch and
            // surfaces the exception thrown inside.
            await System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {
                    
                    DocumentInfoDto result = await GetStatus(jpkReport, data.SendElectronicDeclarationsServices, data.SendElectronicDeclarationsServices.TokenDto.AccessToken);
                    

                    // The result is null when the service returns a null or empty list, which is
                    // treated as a failure.
                    if (result != null)
                    {
                        // Stores the translated state and clears ErrorDescription and ErrorCode,
                        // so an error left by an earlier attempt is not saved again.
                        jpkReport.EDeclarationState = DocumentInfoDto.TranslatePlDocumentType(result.DocumentType);
                        jpkReport.Description = $"Pobrano status '{jpkReport.EDeclarationState}' z 'eDeklaracje w Chmurze'.";
                        jpkReport.ErrorDescription = "";
                        jpkReport.ErrorCode = 0;
                        _endInfo = jpkReport.Description;
                    }
                    else
                    {
                        throw new Exception($"Błąd pobierania statusów z 'eDeklaracje w Chmurze'. Spróbuj ponownie lub sprawdź czy deklaracja znajduje się w 'eDeklaracje w Chmurze'. ");
                    }
                }
                catch (Exception ex)
                {
                    // The null-result exception from the else branch is also caught here. Its
                    // message is wrapped once more, so that case shows the "Błąd pobierania
                    // statusów" prefix twice. Up to two levels of inner messages are appended.
                    throw new Exception($"Błąd pobierania statusów z 'eDeklaracje w Chmurze'. {ex.Message} {ex.InnerException?.Message} {ex.InnerException?.InnerException?.Message} ");
                }
                finally
                {
                    // Cleared whether the fetch succeeded or failed. The earlier validation throws
                    // happen before this block, so they leave this field unchanged.
                    jpkReport.EDeclarationIsGettingStatusesDateLastTry = null;
                }
            }
                );
        }

        /// <summary>
        /// Queries a one-element list holding the report's identifier, passes empty strings for the
        /// other two arguments, and returns the first entry, or null when the service returned null
        /// or no entries.
        /// </summary>
        private static async System.Threading.Tasks.Task<DocumentInfoDto> GetStatus(IJpkReport jpkReport, ISendElectronicDeclarations sendElectronicDeclarations, string accessToken)
        {
            
            List<string> documnetIds = new List<string>() { jpkReport.EDeclarationGuid.ToString() };
            IEnumerable<DocumentInfoDto> documentInformations = await sendElectronicDeclarations.GetDocumentListInfoAsync(documnetIds, string.Empty, string.Empty, accessToken);
            DocumentInfoDto status = documentInformations?.FirstOrDefault();
            return status;
        }
    }


    /// <summary>
    /// Same status-fetch flow as the JPK executor, applied to a tax declaration.
    /// </summary>
    public class EDeclarationsGetStatusesForTaxDeclarationsExecutor: Executor<EDeclarationsGetStatusesForTaxDeclarationData>
    {
        /// <summary>
        /// Used both as this executor's ID and in the link to its type in Initialize.
        /// </summary>
        public static readonly Guid globalID = new Guid("CBAF389E-6A28-446F-B30F-D176377F9EEB");
        private static ILoggerFacade logger = FServiceLocator.GetInstance<ILoggerFacade>();
        /// <summary>
        /// Builds the data object and queues the task. Any exception becomes part of the result,
        /// and the outcome is logged in finally.
        /// </summary>
        public static IResult RegisterTask(ITaxDeclaration2 taxDeclaration, SendElectronicDeclarations sendElectronicDeclarationsService)
        {
            CResult result = new CResult($"{nameof(EDeclarationsGetStatusesForTaxDeclarationsExecutor)}.{nameof(RegisterTask)}");
            try
            {
                var data = new EDeclarationsGetStatusesForTaxDeclarationData(taxDeclaration, sendElectronicDeclarationsService);
                result.Check(AutomationService.RegisterTask(EDeclarationsGetStatusesForTaxDeclarationsType.globalID, globalID, data));
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            finally
            {
                if (result.Error)
                    logger.Log($"Error when registering task for {ExecutorName}. taxDeclaration number: {taxDeclaration.Number}, message: {result.Exceptions.First().Message}", Category.Exception, Priority.High);
                else
                    logger.Log($"Registered task for {ExecutorName}. taxDeclaration number: {taxDeclaration.Number}", Category.Info, Priority.Low);
            }
            return result;
        }
        /// <summary>
        /// Replaced by the fetched status description on success, and reported through _EndInfo.
        /// </summary>
        protected string _endInfo = "Zakończono pobierania statusów dla deklaracji z 'eDeklaracje w Chmurze' ";
        public EDeclarationsGetStatusesForTaxDeclarationsExecutor()
        {
            // Sets the base-class flag to false, as the JPK executor does.
            ParalelTaskExecuting = false;
        }

        public override Guid ID { get { return globalID; } }

        protected override string _StartInfo { get { return "Pobieranie statusów dla deklaracji z 'eDeklaracje w Chmurze' "; } }
        protected override string _EndInfo => _endInfo;

        /// <summary>
        /// Same order as the JPK executor: validate, fetch, save whether or not the fetch failed,
        /// raise the event, then rethrow any saved error message.
        /// </summary>
        protected override EDeclarationsGetStatusesForTaxDeclarationData _DoJob(EDeclarationsGetStatusesForTaxDeclarationData data)
        {
            // A null data object or declaration is rejected before any save or event.
            if (data?.TaxDeclaration == null)
            {
                logger.Log($"Executor: ${ExecutorName} has encountered exception during {nameof(_DoJob)}: Niepoprawne " +
                    $"dane. (data.TaxDeclaration is null)", Category.Exception, Priority.High);
                throw new Exception($"Niepoprawne dane. ");
            }

            logger.Log($"Executor: ${ExecutorName} has started {nameof(_DoJob)} for doc number: {data.TaxDeclaration.Number}", Category.Info, Priority.Low);
            // Non-empty after a failed fetch, which makes the task end in an exception once the
            // save has completed.
            String exData = null;
            try
            {
                // Blocks until the async fetch finishes and receives its original exception.
                DoJobAsync(data).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                logger.Log($"Executor: ${ExecutorName} has encountered exception during {nameof(_DoJob)} for doc number: {data.TaxDeclaration.Number}: {ex.GetType().Name}. Message: {ex.Message}", Category.Exception, Priority.High);
                exData = ex.Message;
                // Persisted by the save below so the failure reason is visible on the declaration.
                data.TaxDeclaration.ErrorDescription = ex.Message;
            }

            // Runs after both success and failure, so either the new status or the error text is
            // saved.
            using (TransScope scope = new TransScope())
            {
                CResult.Verify(FDocuments.SaveDocument(data.TaxDeclaration));
                scope.Complete();
                logger.Log($"Executor: ${ExecutorName} has completed {nameof(TransScope)} for doc number: {data.TaxDeclaration.Number}.", Category.Info, Priority.Low);
                // Unlike the JPK executor, the event uses the declaration's own document type ID.
                AutomationEvents.JobCompletedOnObject(data.TaxDeclaration.Id.GuidId, data.TaxDeclaration.DocumentsType.Id.GuidId);
            }

            // Surfaces the failure to the automation framework only after the document is saved.
            if (!string.IsNullOrEmpty(exData))
            {
                throw new Exception(exData);
            }

            logger.Log($"Executor: ${ExecutorName} has completed {nameof(_DoJob)} for doc number: {data.TaxDeclaration.Number}.", Category.Info, Priority.Low);
            return data;
        }



        /// <summary>
        /// Validates the service, identifier and MF-gate state, then fetches and applies the status
        /// on a thread-pool task.
        /// </summary>
        private async System.Threading.Tasks.Task DoJobAsync(EDeclarationsGetStatusesForTaxDeclarationData data)
        {
            if (data?.SendElectronicDeclarationsServices == null)
                throw new Exception("Brak serwisu autoryzacji. ");

            // Must complete before TokenDto.AccessToken is read below.
            await data.SendElectronicDeclarationsServices.SetTokenIfNotSetAlreadyAsync();

            ITaxDeclaration2 taxDeclaration = data.TaxDeclaration;
            // A declaration never registered in the service has no identifier to query.
            if (taxDeclaration.EDeclarationGuid == null)
            {
                throw new Exception("Brak identyfikatora dokumentu w serwisie 'eDeklaracje w Chmurze'. Nie można synchronizować statusu. ");
            }


            // For the "MF" gate, a sent, rejected or confirmed declaration is not synchronized.
            // Other gate types go straight to the fetch.
            if (taxDeclaration.GateType.ToString() == "MF")
            {
                if (taxDeclaration.IsSent) throw new Exception("Deklaracja została wysłana na bramkę Ministerstwa Finansów. Nie można synchronizować statusu z 'eDeklaracje w Chmurze' ");
                if (taxDeclaration.IsRejected) throw new Exception("Deklaracja została odrzucona przez bramkę Ministerstwa Finansów. Nie można synchronizować statusu z 'eDeklaracje w Chmurze' ");
                if (taxDeclaration.IsConfirmed) throw new Exception("Deklaracja została potwierdzona. Nie można synchronizować statusu z 'eDeklaracje w Chmurze' ");

            }

            // Awaiting the unwrapped task propagates the lambda's exception back to _DoJob.
            await System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {

                    DocumentInfoDto result = await GetStatus(taxDeclaration, data.SendElectronicDeclarationsServices, data.SendElectronicDeclarationsServices.TokenDto.AccessToken);
                    

                    // A null entry means the service did not return this declaration.
                    if (result != null)
                    {
                        // Applies the state and clears earlier error fields so the save below
                        // stores a clean success.
                        taxDeclaration.EDeclarationState = DocumentInfoDto.TranslatePlDocumentType(result.DocumentType);
                        taxDeclaration.Description = $"Pobrano status '{taxDeclaration.EDeclarationState}' z 'eDeklaracje w Chmurze'.";
                        taxDeclaration.ErrorDescription = "";
                        taxDeclaration.ErrorCode = 0;
                        _endInfo = taxDeclaration.Description;
                    }
                    else
                    {
                        throw new Exception($"Błąd pobierania statusów z 'eDeklaracje w Chmurze'. Spróbuj ponownie lub sprawdź czy deklaracja znajduje się w 'eDeklaracje w Chmurze'. ");
                    }
                }
                catch (Exception ex)
                {
                    // Combines the message with up to two inner-exception messages into one
                    // string, because _DoJob keeps only Message.
                    throw new Exception($"Błąd pobierania statusów z 'eDeklaracje w Chmurze'. {ex.Message} {ex.InnerException?.Message} {ex.InnerException?.InnerException?.Message} ");
                }
                finally
                {
                    // Reset after every fetch attempt. The validation throws above skip this
                    // block.
                    taxDeclaration.EDeclarationIsGettingStatusesDateLastTry = null;
                }
            }
                );
        }

        /// <summary>
        /// Sends the declaration's identifier as the only entry of the list and returns the first
        /// result, or null when nothing came back.
        /// </summary>
        private static async System.Threading.Tasks.Task<DocumentInfoDto> GetStatus(ITaxDeclaration2 taxDeclaration, ISendElectronicDeclarations sendElectronicDeclarations, string accessToken)
        {
            
            List<string> documnetIds = new List<string>() { taxDeclaration.EDeclarationGuid.ToString() };
            IEnumerable<DocumentInfoDto> documentInformations = await sendElectronicDeclarations.GetDocumentListInfoAsync(documnetIds, string.Empty, string.Empty, accessToken);
            DocumentInfoDto status = documentInformations?.FirstOrDefault();
            return status;
        }
    }
}
