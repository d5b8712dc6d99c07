/*
 * Sends a JPK report without a signature, using authorization data supplied by the caller.
 * RegisterTask queues the report and the authorization data as a task; when it runs, the base
 * class attaches the credential prompt and calls __DoJob, which forwards to DoJob. DoJob builds a
 * record from the report, logs the attempt, marks the report as sending and saves it, calls the
 * send service, and stores the returned state. On any exception during sending it marks the report
 * as failed, saves it and logs the failure. DoJob is public and static, so it can be called
 * directly, but then this class attaches no credential prompt.
 */
using System;
using System.Threading;
using PrilaDex.Automation.Service;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.JPK.ApplicationLayer.Domain;
using PrilaDex.JPK.ApplicationLayer.Upload;
using PrilaDex.Tools;
using Symfonia.Common.Defs;
// ReSharper disable PossibleInvalidOperationException

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Wykonanie zadania zlecenia wysłania raportu JPK z danymi autoryzującymi (bez podpisu)
    /// </summary>
    public class SendWithAuthorizationDataJpkReportExecutor : SendJpkReportExecutor<SendWithAuthorizationDataJpkReportData>
    {
        /// <summary>
        /// Guid typu zadania
        /// </summary>
        public static readonly Guid globalID = new Guid("C94897A5-2E49-4844-8E6B-6220903FEAEE");

        /// <summary>
        /// Guid typu zadania
        /// </summary>
        public override Guid ID
        {
            get { return globalID; }
        }

        /// <summary>
        /// Rejestrucja zadania
        /// </summary>
        /// <param name="jpkReport">Raport JPK</param>
        /// <param name="daneAutoryzujace">Dane autoryzujące wysłania do usług web</param>
        /// <returns>IResult, jakby co :-)</returns>
        public static IResult RegisterTask(IJpkReport jpkReport, DaneAutoryzujace daneAutoryzujace)
        {
            // Errors, including exceptions thrown while building the data, are collected in this
            // result and returned, never thrown to the caller.
            var result = new CResult("SendWithAuthorizationDataJpkReportExecutor.RegisterTask");
            try
            {
                var data = new SendWithAuthorizationDataJpkReportData(jpkReport, daneAutoryzujace);
                // The first id names the task type and the second this executor; data is the
                // payload later handed to __DoJob.
                if (result.Check(AutomationService.RegisterTask(SendWithAuthorizationDataJpkReportType.globalID, globalID, data)).Error)
                    return result;
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            return result;
        }

        /// <summary>
        /// Wykonuje operację na danych
        /// </summary>
        /// <param name="data">Dane</param>
        protected override void __DoJob(SendWithAuthorizationDataJpkReportData data)
        {
            DoJob(data.Document, data.DaneAutoryzujace);
        }

        /// <summary>
        /// Wykonuje wysłanie z zadania bez podpisu
        /// </summary>
        /// <param name="jpkReport">Dokument</param>
        /// <param name="daneAutoryzujace">Dane autoryzujące wysłania do usług web</param>
        public static void DoJob(IJpkReport jpkReport, DaneAutoryzujace daneAutoryzujace)
        {
            var result = new CResult("SendWithAuthorizationDataJpkReportExecutor.DoJob");
            // Validation runs outside the try, so a report rejected here (null, already sent,
            // sending within the last hour, or generating metadata) propagates the exception
            // without being marked as failed.
            var jpkReportRecord = CreateJpkReportRecord(jpkReport);
            jpkReportRecord.Authorization = AuthorizationType.Contextless;
            // Authorization data is used instead of signed metadata, so the metadata file names
            // are cleared, matching the true passed to JpkReportPrepare below.
            jpkReportRecord.MetadataFilename = string.Empty;
            jpkReportRecord.SignedMetadataFilename = string.Empty;

            // CheckAndVerify throws if logging fails, and because this is before the try the
            // report has not yet been marked as sending.
            result.CheckAndVerify(FDocumentsHistory.LogOnDocumentOperation(jpkReport.Id,
                                                                                DocumentHistoryLabels.EffortToSendDocument,
                                                                                DocumentsHierarchy.OperationTypes.EffortToSendDocument.Id));

            try
            {
                // Marks the report as sending with the authorization name "Contextless" and saves
                // it before the network call; if the process stops mid-send, IsSending stays set
                // until VeryfyJpkReport treats it as interrupted after an hour.
                JpkReportPrepare(jpkReport, Enum.GetName(typeof (AuthorizationType), jpkReportRecord.Authorization), true);

                var sendService = SendService.GetInstance();
                // CancellationToken.None means the send cannot be cancelled from here.
                var state = sendService.SendWithAuthorizationData(jpkReportRecord, jpkReportRecord.Control,
                                                                JpkSettings.GateType, CancellationToken.None, daneAutoryzujace);
                JpkReportSetState(jpkReport, state);
            }
            catch (Exception ex)
            {
                // When the exception message reports a duplicate, the signed metadata files are
                // removed and the report's metadata links are cleared.
                if (ex?.Message?.Contains("Przesłano duplikat") == true)
                {
                    jpkReportRecord.Clean(CommonDataService.JpkSignedMetadataPath);
                    jpkReport.MetadataHyperLink = string.Empty;
                    jpkReport.SignedMetadataHyperLink = string.Empty;
                }

                result.Add(ex);
                // Set before SetJpkReport, which updates the error code and sent flags but leaves
                // this description as written.
                jpkReport.ErrorDescription = String.Format("Błąd wysyłania raportu JPK. {0}", ex.Message);
                SetJpkReport(jpkReport, jpkReportRecord);
                // Check rather than CheckAndVerify, so a failing save does not prevent the failure
                // from being logged in the history.
                result.Check(FDocuments.SaveDocument(jpkReport));
                result.Check(FDocumentsHistory.LogOnDocumentOperation(jpkReport.Id,
                                                                                   DocumentHistoryLabels.DocumentSendingFail,
                                                                                   DocumentsHierarchy.OperationTypes.DocumentSendingFail.Id));
            }
            // Reached on both paths; errors gathered in the catch, including the original
            // exception, are reported here.
            result.Verify();
        }
    }
}
