using System;
using System.IO;
using System.Net;
using PrilaDex.Automation;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.JPK.ApplicationLayer.Domain;
using PrilaDex.Tools;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Klasy bazowa dla SendWithAuthorizationDataJpkReportExecutor
    /// i SendWithQualifiedSignatureJpkReportExecutor
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public abstract class SendJpkReportExecutor<T> : Executor<T>
    {
        /// <summary>
        /// Wykonuje operację na danych
        /// </summary>
        /// <param name="data">Dane</param>
        protected abstract void __DoJob(T data);

        /// <summary>
        /// Informacja przy starcie zadania
        /// </summary>
        protected override string _StartInfo
        {
            get { return "Wysyłanie raportu JPK"; }
        }

        /// <summary>
        /// Informacja pod koniec zadania
        /// </summary>
        protected override string _EndInfo
        {
            get { return "Zakończono wysyłanie raportów JPK"; }
        }

        /// <summary>
        /// Wykonuje działanie, rejestruje metodę służącą do autoryzacji w systemie (usługach webowych)
        /// </summary>
        /// <param name="data">Dane</param>
        /// <returns>Dane po obliczeniu</returns>
        protected override T _DoJob(T data)
        {
            try
            {
                // The handler is attached only for the duration of the job. The finally block
                // detaches it even when the job throws, so handlers do not pile up on the static
                // event.
                SendService.ShowNetAuthenticate += SendService_ShowNetAuthenticate;

                __DoJob(data);
            }
            finally
            {
                SendService.ShowNetAuthenticate -= SendService_ShowNetAuthenticate;
            }
            return data;
        }
        /// <summary>
        /// Weryfikuje raport JPK do wysłania - czy istnieje, czy można go wysłać. Jeżeli nie, zgłasza wyjątek. Wymagane przy sprawdzeniu przed utworzeniem <see cref="JpkReportRecord"/> i przy kontynuacji wysłania rekordu.
        /// </summary>
        /// <param name="jpkReport">Sprawdzany raport.</param>
        /// <exception cref="System.Exception">Przy błędzie weryfikacji.</exception>
        public static void VeryfyJpkReport(IJpkReport jpkReport)
        {
            if (jpkReport == null)
                throw new Exception("Niepoprawne dane.");
            // A sent report may be sent again only when it was rejected, was authorised with
            // Contextless and is of type JPK_V7. Any other sent report is refused.
            if (jpkReport.IsSent &&
                (!jpkReport.IsRejected || jpkReport.Authorization != AuthorizationType.Contextless.ToString()
                 || jpkReport.DocumentsType.Name != "JPK_V7")
            )
                throw new Exception("Nie można wysłać deklaracji.\r\nDeklaracja została wcześniej wysłana.");
            if (jpkReport.IsSending)
            {
                // A report stuck in the sending state for more than an hour (or with no try date)
                // is treated as interrupted and released, so a crashed send does not block it
                // forever. A newer try is taken as still running and refused.
                if (jpkReport.LastTrySentDate == null || jpkReport.LastTrySentDate.Value < DateTime.Now.AddHours(-1))
                {
                    // These changes are made in memory only. They reach the database through the
                    // save that follows in JpkReportPrepare.
                    jpkReport.IsUnsend = true;
                    jpkReport.IsSending = false;
                    jpkReport.ErrorDescription = "Wysyłanie raportu JPK zostało przerwane";
                }
                else
                    throw new Exception("Nie można wysłać deklaracji.\r\nDeklaracja jest w trakcie wysyłania.");
            }
            if (jpkReport.IsGeneratingMetadata)
                throw new Exception("Nie można wysłać deklaracji.\r\nDeklaracja jest w trakcie generowania metadanych.");
        }

        /// <summary>
        /// Tworzy <see cref="JpkReportRecord"/> na podstawie <see cref="IJpkReport"/> z walidacją.
        /// </summary>
        /// <param name="jpkReport">Dokument.</param>
        /// <returns><see cref="JpkReportRecord"/></returns>
        public static JpkReportRecord CreateJpkReportRecord(IJpkReport jpkReport)
        {
            VeryfyJpkReport(jpkReport);
            var jpkReportRecord = new JpkReportRecord()
            {
                SubmittingPurpose = jpkReport.SubmittingPurpose,
                FileName = Path.GetFileNameWithoutExtension(jpkReport.HyperLink),
                FilePath = Path.GetDirectoryName(jpkReport.HyperLink),
                MetadataFilename = jpkReport.MetadataHyperLink,
                SignedMetadataFilename = jpkReport.SignedMetadataHyperLink,
                CreatedDate = jpkReport.CreatedDate ?? DateTime.MinValue,
                Authorization = AuthorizationType.Empty,
                JpkEpuapAction = JpkEpuapAction.Empty,
                Control = ControlType.EfectiveOpen //Definitywna wysyłka
            };
            return jpkReportRecord;
        }

        /// <summary>
        /// Przygotowuje <see cref="JpkReportRecord"/> do wysłania - ustawia dany raport jako wysyłany.
        /// </summary>
        /// <param name="jpkReport">Raport JPK do weryfikacji.</param>
        /// <param name="authorizationTypeName">Nazwa słownikowa <see cref="AuthorizationType"/></param>
        /// <param name="cleanMetadataLink">Wyczyszczenie plików i odowłań do metadanych.</param>
        /// <exception cref="System.AggregateException">W przypadku gdy wystąpi jeden lub więcej wyjątków.</exception>
        public static void JpkReportPrepare(IJpkReport jpkReport, string authorizationTypeName, bool cleanMetadataLink)
        {
            // Marks the report as sending and saves it before the gateway is called.
            // VeryfyJpkReport then refuses a second send for up to an hour.
            var result = new CResult("JpkReportPrepare");
            jpkReport.LastTrySentDate = DateTime.Now;
            jpkReport.IsSending = true;
            jpkReport.IsUnsend = false;
            // Zero matches the status the database holds for a report that has not yet been sent.
            jpkReport.ErrorCode = 0; //wyzerowanie statusu no wysyłki - zgodnie z tym co jest ustawiane na statusie w bazie!
            jpkReport.ErrorDescription = String.Empty;
            jpkReport.Description = "Wysyłanie raportu JPK";
            jpkReport.Authorization = authorizationTypeName;
            // Only the ePUAP path passes false, so its metadata links survive into the send.
            if (cleanMetadataLink)
            {
                jpkReport.MetadataHyperLink = String.Empty;
                jpkReport.SignedMetadataHyperLink = String.Empty;
            }

            result.CheckAndVerify(FDocuments.SaveDocument(jpkReport));
        }

        /// <summary>
        /// Ustawia wynik wysłania raportu JPK. Sprawdza czy wynik jest porpawny, ustawia daty i statusy raportu.
        /// </summary>
        /// <param name="jpkReport">Raport JPK.</param>
        /// <param name="state">Wynik wysyłki <see cref="JpkReportState"/>.</param>
        /// <exception cref="System.AggregateException">W przypadku gdy wystąpi jeden lub więcej wyjątków.</exception>
        public static void JpkReportSetState(IJpkReport jpkReport, JpkReportState state)
        {
            CResult result = new CResult("JpkReportSetState");
            // The report save and the history entry are committed together. If either check
            // throws, the scope is disposed without Complete and both roll back.
            TransScope scope = new TransScope();
            try
            {
                jpkReport.IsRejected = false;
                jpkReport.RejectReason = null;
                jpkReport.ConfirmationDate = null;
                // A state without a reference number counts as not sent, even though this method
                // is only reached after a send call returns.
                jpkReport.IsSent = (state.ReferenceNumber != null);
                jpkReport.SentById = CommonDataService.CurrentUser.Id;
                jpkReport.ReferenceNumber = state.ReferenceNumber;
                jpkReport.MetadataHyperLink = string.Empty;
                jpkReport.SignedMetadataHyperLink = string.Empty;
                jpkReport.GateType = JpkSettings.GateType;
                jpkReport.ErrorCode = (int)state.Code;
                // Trim drops the line break when Details or Description is empty. For example,
                // "OK" plus an empty Details gives "OK".
                jpkReport.ErrorDescription = (state.Description + Environment.NewLine + state.Details).Trim();
                jpkReport.SentDate = state.SentDate;
                jpkReport.IsSending = false;
                jpkReport.IsUnsend = false;

                result.CheckAndVerify(FDocuments.SaveDocument(jpkReport));
                result.CheckAndVerify(FDocumentsHistory.LogOnDocumentOperation(jpkReport.Id,
                                                                               DocumentHistoryLabels.DocumentSendingSuccess,
                                                                               DocumentsHierarchy.OperationTypes.DocumentSendingSuccess.Id));
                scope.Complete();
            }
            finally
            {
                scope.Dispose();
            }

        }

        /// <summary>
        /// Usługa wywoływana podczas wysłania raportu JPK. Pyta o <see cref="NetworkCredential"/>.
        /// </summary>
        /// <param name="uri">Adres usługi</param>
        /// <returns>Dane uwierzytelniające</returns>
        protected static NetworkCredential SendService_ShowNetAuthenticate(Uri uri)
        {
            NetworkCredential result = null;
            if (Messenger.AskForCredentials(uri, out result) == MessengerResult.OK)
            {
                if (result == null)
                {
                    result = new NetworkCredential();
                }
            }


            return result;
        }
        public SendJpkReportExecutor() : base()
        {
            // Send tasks of one executor do not run in parallel, so two reports never go to the
            // gateway at once from here.
            ParalelTaskExecuting = false;
        }



        /// <summary>
        /// Ustawia status wysyłania dla raportu.
        /// </summary>
        /// <param name="jpkReport">Raport</param>
        /// <param name="jpkReportRecord">Record stworzony przez serwis wysyłania.</param>
        protected static void SetJpkReport(IJpkReport jpkReport, JpkReportRecord jpkReportRecord)
        {
            jpkReport.ErrorCode = (int)jpkReportRecord.Code;
            jpkReport.IsSending = false;
            // Dokument wysłany wcześniej
            if (jpkReportRecord.InternalState == JpkStatus.SentPreviously)
            {
                jpkReport.IsUnsend = false;
                jpkReport.IsSent = true;
                jpkReport.ReferenceNumber = jpkReportRecord.ReferenceNumber;
                // A duplicate reported by the gateway is kept as sent, with the Duplicate status
                // and the returned reference number.
                jpkReport.InternalStateId = new CIdentifier(DocumentsHierarchy.Dictionaries.Statuses.Elements.Duplicate.Guid);
                // An empty gate type is set to Test, so the sent report always carries a gate.
                if (jpkReport.GateType == GateType.Empty)
                    jpkReport.GateType = GateType.Test;

                jpkReportRecord.Clean(CommonDataService.JpkSignedMetadataPath);
                jpkReport.MetadataHyperLink = string.Empty;
                jpkReport.SignedMetadataHyperLink = string.Empty;
            }
            else // wszystkie inne przypadki
            {
                jpkReport.IsSent = false;
                jpkReport.IsUnsend = true;
            }
        }
    }
}
