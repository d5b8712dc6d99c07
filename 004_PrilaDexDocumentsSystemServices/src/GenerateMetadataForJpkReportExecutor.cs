/*
 * Generates the metadata files for a JPK report through SendService and records the outcome on the
 * report document. RegisterTask only queues the report with AutomationService; when the task runs,
 * _DoJob attaches a credential prompt to SendService.ShowNetAuthenticate for the duration of the
 * static DoJob, which can also be called directly. DoJob refuses reports that are sent, being sent
 * or already generating metadata, saves the report with IsGeneratingMetadata set, asks SendService
 * to create the metadata, and saves the result in a second transaction. On any failure it saves
 * the report with cleared metadata links and the UngeneratedMetadata state before rethrowing.
 */
using System;
using System.IO;
using System.Net;
using Microsoft.Practices.Prism.Logging;
using PrilaDex.Automation;
using PrilaDex.Automation.Service;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.Functionality;
using PrilaDex.JPK.ApplicationLayer;
using PrilaDex.JPK.ApplicationLayer.Domain;
using PrilaDex.Tools;
using Symfonia.Common.Application;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    using GateType = ElectronicTaxDeclarations.GateType;

    /// <summary>
    /// Klasa reprezentująca zadanie wygenerowania metadanych dla raportu JPK.
    /// </summary>
    public class GenerateMetadataForJpkReportExecutor : Executor<IJpkReport>
    {
        public static readonly Guid globalID = new Guid("349CBDB2-B86C-41FD-971A-9C4AE0AF65FD");

        /// <summary>
        /// Rejestruje zadanie w serwisie automatyzacji.
        /// </summary>
        /// <param name="doc">Dokument, dla którego są generowane metadane.</param>
        /// <returns>Wynik operacji. </returns>
        public static IResult RegisterTask(IJpkReport doc)
        {
            CResult Result = new CResult("GenerateMetadataForJpkReportExecutor.RegisterTask");

            try
            {
                // An error result returns at once; either way the caller gets the same Result, and
                // nothing is logged here.
                if (Result.Check(AutomationService.RegisterTask<IJpkReport>(GenerateMetadataForJpkReportType.globalID, globalID, doc)).Error)
                    return Result;
            }
            catch (Exception e)
            {
                Result.Add(e);
            }
            return Result;
        }

        public GenerateMetadataForJpkReportExecutor()
        {
            ParalelTaskExecuting = false;
        }

        public override Guid ID
        {
            get { return globalID; }
        }

        protected override string _StartInfo
        {
            get
            {
                return "Generowanie plików metadanych dla raportów JPK";
            }
        }

        protected override string _EndInfo
        {
            get
            {
                return "Zakończono generowanie plików metadanych dla raportów JPK";
            }
        }

        /// <summary>
        /// Metoda wykonująca generowanie metadanych dla raportu JPK.
        /// </summary>
        /// <param name="jpkReport">Raport JPK.</param>
        /// <returns>Raport JPK z wynikiem generowania.</returns>
        protected override IJpkReport _DoJob(IJpkReport jpkReport)
        {
            // The handler is attached only while this job runs and removed in finally, so repeated
            // runs do not stack handlers on the static event even when DoJob throws.
            SendService.ShowNetAuthenticate += SendService_ShowNetAuthenticate;
            try
            {
                DoJob(jpkReport);
            }
            finally
            {
                SendService.ShowNetAuthenticate -= SendService_ShowNetAuthenticate;
            }
            return jpkReport;
        }

        /// <summary>
        /// Główna metoda obsługi zadania: generacja metadanych
        /// </summary>
        /// <param name="jpkReport">Raport JPK.</param>
        public static void DoJob(IJpkReport jpkReport)
        {
            // Each guard throws before anything is saved, so a refused run leaves the report
            // untouched.
            if (jpkReport == null)
            {
                throw new Exception("Niepoprawne dane.");
            }
            if (jpkReport.IsSent)
            {
                throw new Exception("Deklaracja została wcześniej wysłana.");
            }
            if (jpkReport.IsSending)
            {
                throw new Exception("Nie można wygenerować metadanych.\r\nDeklaracja jest w trakcie wysyłania.");
            }
            // The flag is saved as true before generation starts, so this check turns away another
            // run on the same report until either outcome clears it.
            if (jpkReport.IsGeneratingMetadata)
            {
                throw new Exception("Deklaracja jest w trakcie generowania metadanych.");
            }

            // Paths come from the report's HyperLink: for C:\jpk\rep.xml, FileName is 'rep' and
            // FilePath is 'C:\jpk'; a missing CreatedDate becomes DateTime.MinValue.
            var record = new JpkReportRecord
            {
                // Wybrany rejestr
                SubmittingPurpose = jpkReport.SubmittingPurpose,
                // Nazwa pliku
                FileName = Path.GetFileNameWithoutExtension(jpkReport.HyperLink),
                // Katalog pliku
                FilePath = Path.GetDirectoryName(jpkReport.HyperLink),
                // MetadataFilename
                MetadataFilename = jpkReport.MetadataHyperLink,
                // SignedMetadataFilename
                SignedMetadataFilename = jpkReport.SignedMetadataHyperLink,

                // Autoryzacja
                Authorization = AuthorizationType.Logowanie,
                // Pozycja menu w przypadku bramki Elektroniczne Usługi Publiczne
                JpkEpuapAction = JpkEpuapAction.WyslanyUrzMat,
                // Data wygenerowania bramka Elektroniczne Usługi Publiczne
                CreatedDate = jpkReport.CreatedDate ?? DateTime.MinValue,
                // Typ połączenia
                Control = ControlType.WebClient
            };

            try
            {
                // The first transaction persists the in-progress state and clears earlier errors
                // on its own, before the metadata work begins.
                using (var transScope = new TransScope())
                {
                    // Locking the report object keeps the field updates and the save together
                    // against other threads using the same instance.
                    lock (jpkReport)
                    {
                        jpkReport.IsGeneratingMetadata = true;
                        jpkReport.LastTrySentDate = DateTime.Now;
                        jpkReport.Description = "Generowanie metadanych dla raportu JPK";
                        jpkReport.ErrorCode = 0;
                        jpkReport.ErrorDescription = string.Empty;
                        jpkReport.Authorization = Enum.GetName(typeof(AuthorizationType), record.Authorization);
                        CResult.Verify(Documents.Services.FDocuments.SaveDocument(jpkReport));
                    }

                    transScope.Complete();
                }

                // Runs before CreateMetadata, with the signed metadata directory.
                record.Clean(CommonDataService.JpkSignedMetadataPath);

                var sendService = SendService.GetInstance();
                // Uses the global JpkSettings.GateType and the common metadata path; the result's
                // Code, Description, Details and MetadataFilename drive the second save.
                var result = sendService.CreateMetadata(record, record.Control, JpkSettings.GateType, CommonDataService.JpkMetadataPath);

                using (var transScope = new TransScope())
                {
                    lock (jpkReport)
                    {
                        // New metadata resets any earlier rejection, confirmation and reference
                        // number.
                        jpkReport.IsRejected = false;
                        jpkReport.RejectReason = null;
                        jpkReport.ConfirmationDate = null;
                        jpkReport.ReferenceNumber = null;
                        jpkReport.ErrorCode = (int)result.Code;
                        // Description and Details are joined by a newline and trimmed, e.g. 'OK'
                        // and '' give 'OK'.
                        jpkReport.ErrorDescription = string.Concat(result.Description, Environment.NewLine, result.Details).Trim();
                        jpkReport.MetadataHyperLink = result.MetadataFilename;
                        jpkReport.SignedMetadataHyperLink = string.Empty;
                        // The state depends only on whether a metadata file name came back:
                        // non-empty gives HasMetadata, empty gives UngeneratedMetadata, whatever
                        // the error code.
                        jpkReport.InternalStateId = new CIdentifier(
                            !string.IsNullOrEmpty(result.MetadataFilename) ?
                            DocumentsHierarchy.Dictionaries.Statuses.Elements.HasMetadata.Guid : DocumentsHierarchy.Dictionaries.Statuses.Elements.UngeneratedMetadata.Guid);
                        jpkReport.IsGeneratingMetadata = false;
                        CResult.Verify(Documents.Services.FDocuments.SaveDocument(jpkReport));
                    }

                    transScope.Complete();
                }
            }
            catch (Exception ex)
            {
                // A failure at any step, including the first save, is recorded in a separate
                // transaction with the metadata links cleared and the in-progress flag reset.
                using (var transScope = new TransScope())
                {
                    lock (jpkReport)
                    {
                        jpkReport.MetadataHyperLink = string.Empty;
                        jpkReport.SignedMetadataHyperLink = string.Empty;
                        jpkReport.InternalStateId = new CIdentifier(DocumentsHierarchy.Dictionaries.Statuses.Elements.UngeneratedMetadata.Guid);
                        jpkReport.ErrorDescription = String.Format("Błąd generacji metadanych. {0}", ex.Message);
                        jpkReport.IsGeneratingMetadata = false;
                        CResult.Verify(Documents.Services.FDocuments.SaveDocument(jpkReport));
                    }

                    transScope.Complete();
                }

                // Rethrows the original exception after the failure is saved, so the task still
                // ends as failed.
                throw;
            }
        }

        /// <summary>
        /// Returns null when the credential prompt is not confirmed; on OK with no credential
        /// entered it returns an empty NetworkCredential instead.
        /// </summary>
        private NetworkCredential SendService_ShowNetAuthenticate(Uri uri)
        {
            NetworkCredential networkCredential = null;

            if (Messenger.AskForCredentials(uri, out networkCredential) == MessengerResult.OK)
            {
                if (networkCredential == null)
                {
                    networkCredential = new NetworkCredential();
                }
            }
            return networkCredential;
        }
    }
}
