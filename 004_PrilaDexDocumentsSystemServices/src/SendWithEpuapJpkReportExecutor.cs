/*
 * Sends a JPK report through ePUAP, using metadata already linked on the report. The task payload
 * is the report itself, so RegisterTask passes it unchanged and __DoJob forwards it to DoJob.
 * DoJob keeps the metadata file names copied from the report and passes false to JpkReportPrepare
 * so the links stay, and it logs no send attempt beforehand. On an exception the report is marked
 * as failed inside a transaction scope and under a lock on the report, then saved and logged.
 */
using System;
using System.Threading;
using PrilaDex.Automation.Service;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.JPK.ApplicationLayer.Domain;
using PrilaDex.Tools;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Wykonanie zadania zlecenia wysłania raportu JPK z <see cref="JpkReportRecord.Authorization"/> na <see cref="AuthorizationType.epuap"/>.
    /// </summary>
    public class SendWithEpuapJpkReportExecutor : SendJpkReportExecutor<IJpkReport>
    {
        /// <summary>
        /// Guid typu zadania
        /// </summary>
        public static readonly Guid globalID = new Guid("F01051B0-3BAD-4197-9A1C-48A1E317665E");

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
        /// <param name="doc">Dokument</param>
        /// <returns>IResult, jakby co :-)</returns>
        public static IResult RegisterTask(IJpkReport doc)
        {
            var result = new CResult("SendWithEpuapJpkReportExecutor.RegisterTask");
            try
            {
                // Registration errors and exceptions are collected in the result and returned,
                // never thrown.
                if (result.Check(AutomationService.RegisterTask(SendWithEpuapJpkReportType.globalID, globalID, doc)).Error)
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
        protected override void __DoJob(IJpkReport data)
        {
            DoJob(data);
        }

        /// <summary>
        /// Wyknaie wysłania z zadania
        /// </summary>
        /// <param name="jpkReport">Dokument</param>
        public static void DoJob(IJpkReport jpkReport)
        {
            CResult result = new CResult("SendWithEpuapJpkReportExecutor");
            var jpkReportRecord = CreateJpkReportRecord(jpkReport);
            // Both the authorization and the ePUAP action are set; the record's metadata file
            // names stay as CreateJpkReportRecord copied them from the report.
            jpkReportRecord.Authorization = AuthorizationType.epuap;
            jpkReportRecord.JpkEpuapAction = JpkEpuapAction.epuap;
            try
            {
                // false keeps the metadata links on the report, consistent with the record still
                // pointing at those files.
                JpkReportPrepare(jpkReport, Enum.GetName(typeof (AuthorizationType), jpkReportRecord.Authorization), false);
                var sendService = SendService.GetInstance();
                // The signed metadata directory is passed to the service here; the other senders
                // do not pass it.
                var state = sendService.SendWithEpuap(jpkReportRecord, jpkReportRecord.Control, JpkSettings.GateType,
                                                            CommonDataService.JpkSignedMetadataPath, CancellationToken.None);
                JpkReportSetState(jpkReport, state);
            }
            catch (Exception ex)
            {
                using (var scope = new TransScope())
                {
                    // Locking the report makes these updates exclusive against any other code that
                    // locks the same report object.
                    lock (jpkReport)
                    {
                        // Cleanup happens only when the record says the report was sent before,
                        // the same case in which SetJpkReport marks it as a duplicate.
                        if (jpkReportRecord.InternalState == JpkStatus.SentPreviously)
                        {
                            jpkReportRecord.Clean(CommonDataService.JpkSignedMetadataPath);
                            jpkReport.MetadataHyperLink = String.Empty;
                            jpkReport.SignedMetadataHyperLink = String.Empty;
                        }
                        result.Add(ex);
                        jpkReport.ErrorDescription = String.Format("Błąd wysyłania raportu JPK. {0}", ex.Message);
                        SetJpkReport(jpkReport, jpkReportRecord);
                    }
                    scope.Complete();
                }
                // Saving and the history log run after the scope has been disposed, so they are
                // outside it; Check lets the log run even if the save fails.
                result.Check(FDocuments.SaveDocument(jpkReport));
                result.Check(FDocumentsHistory.LogOnDocumentOperation(jpkReport.Id, DocumentHistoryLabels.DocumentSendingFail,
                                                               DocumentsHierarchy.OperationTypes.DocumentSendingFail.Id));
            }
            result.Verify();
        }


    }
}
