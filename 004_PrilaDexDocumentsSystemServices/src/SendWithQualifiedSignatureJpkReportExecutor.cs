/*
 * Sends a JPK report signed with a qualified certificate. RegisterTask queues the report and
 * certificate; the executor then calls __DoJob, which forwards to the public DoJob. That DoJob
 * delegates to a protected overload returning a CResult and verifies it, discarding any signing
 * error message. The overload logs the attempt, marks the report as sending, calls the send
 * service with the certificate and records the outcome, or on an exception marks the report as
 * failed. DoJobSignTest runs the same overload outside the task pipeline, attaching the credential
 * prompt itself and returning the result unverified.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using PrilaDex.Automation.Service;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.JPK.ApplicationLayer.Domain;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Wykonanie zadania zlecenia wysłania raportu JPK z podpisem kwalifikownym
    /// </summary>
    public class SendWithQualifiedSignatureJpkReportExecutor : SendJpkReportExecutor<SendQualifiedSignatureJpkReportData>
    {
        /// <summary>
        /// Guid typu zadania
        /// </summary>
        public static readonly Guid globalID = new Guid("0561A0EA-40E4-4E65-BF1A-90605D1234A6");

        /// <summary>
        /// Guid typu zadania
        /// </summary>
        public override Guid ID
        {
            get { return globalID; }
        }

        /// <summary>
        /// Rejestracja zadania wysłania z podpisem
        /// </summary>
        /// <param name="jpkReport">Dokument</param>
        /// <param name="certificate">Certyfikat, którym podpisujemy</param>
        /// <returns>IResult, jakby co ;-)</returns>
        public static IResult RegisterTask(IJpkReport jpkReport, X509Certificate2 certificate)
        {
            var result = new CResult("SendWithQualifiedSignatureJpkReportExecutor.RegisterTask");
            try
            {
                var data = new SendQualifiedSignatureJpkReportData(jpkReport, certificate);
                // Registration errors and exceptions go into the result and are returned, never
                // thrown.
                if (result.Check(AutomationService.RegisterTask(SendWithQualifiedSignatureJpkReportType.globalID, globalID, data))
                    .Error)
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
        protected override void __DoJob(SendQualifiedSignatureJpkReportData data)
        {
            DoJob(data.Document, data.Certificate);
        }

        /// <summary>
        /// Wykonuje zadanie wysłania z podpisem i jego podpisanie
        /// </summary>
        /// <param name="jpkReport">Dokument</param>
        /// <param name="certificate">Certyfikat</param>
        public static void DoJob(IJpkReport jpkReport, X509Certificate2 certificate)
        {
            string signingErrorMessage = null;
            // The message the service may write is discarded; Verify reports any errors gathered
            // by the overload.
            DoJob(jpkReport, certificate, ref signingErrorMessage).Verify();
        }

        /// <summary>
        /// Send failures are returned in the result rather than thrown, although validation and the
        /// initial history log can still throw; signingErrorMessage is passed through to the send
        /// service.
        /// </summary>
        protected static CResult DoJob(IJpkReport jpkReport, X509Certificate2 certificate, ref string signingErrorMessage)
        {
            CResult result = new CResult("SendWithQualifiedSignatureJpkReportExecutor");
            // Throws outside the try if the report fails validation, so the report is not marked
            // as failed in that case.
            var jpkReportRecord = CreateJpkReportRecord(jpkReport);
            jpkReportRecord.Authorization = AuthorizationType.QualifiedSignature;
            jpkReportRecord.MetadataFilename = string.Empty;
            // The signature replaces any earlier metadata, so file names are cleared here and the
            // report's links are cleared by JpkReportPrepare below.
            jpkReportRecord.SignedMetadataFilename = string.Empty;

            result.CheckAndVerify(FDocumentsHistory.LogOnDocumentOperation(jpkReport.Id,
                                                                               DocumentHistoryLabels.EffortToSendDocument,
                                                                               DocumentsHierarchy.OperationTypes.EffortToSendDocument.Id));

            try
            {
                // Saves the report as sending with the authorization name "QualifiedSignature"
                // before the service is called.
                JpkReportPrepare(jpkReport, Enum.GetName(typeof (AuthorizationType), jpkReportRecord.Authorization), true);

                var sendService = SendService.GetInstance();

                // Signing and sending both happen in this call with the given certificate;
                // CancellationToken.None means it cannot be cancelled from here.
                var state = sendService.Send(jpkReportRecord, jpkReportRecord.Control,
                    JpkSettings.GateType, CancellationToken.None, certificate, ref signingErrorMessage);
                JpkReportSetState(jpkReport, state);
            }
            catch (Exception ex)
            {
                // There is no duplicate-message cleanup here; SetJpkReport still clears the
                // metadata when the record reports an earlier send.
                result.Add(ex);
                jpkReport.ErrorDescription = String.Format("Błąd wysyłania raportu JPK. {0}", ex.Message);
                SetJpkReport(jpkReport, jpkReportRecord);
                // Check rather than CheckAndVerify, so the failure log still runs if this save
                // fails.
                result.Check(FDocuments.SaveDocument(jpkReport));
                result.Check(FDocumentsHistory.LogOnDocumentOperation(jpkReport.Id,
                                                                                   DocumentHistoryLabels.DocumentSendingFail,
                                                                                   DocumentsHierarchy.OperationTypes.DocumentSendingFail.Id));
            }
            // Not verified here, so callers of this overload must inspect the result themselves.
            return result;
        }

        public static CResult DoJobSignTest(IJpkReport jpkReport, X509Certificate2 certificate, ref string signingErrorMessage)
        {
            try
            {
                // Attached here because this path bypasses _DoJob, which attaches the prompt only
                // for task runs.
                SendService.ShowNetAuthenticate += SendService_ShowNetAuthenticate;
                return DoJob(jpkReport, certificate, ref signingErrorMessage);
            }
            finally
            {
                // Detached in finally, so a throw from validation or the attempt log does not
                // leave the handler attached to SendService.
                SendService.ShowNetAuthenticate -= SendService_ShowNetAuthenticate;
            }
        }
    }

}
