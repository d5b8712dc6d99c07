/*
 * Turns a batch of imported JPK records into report documents ready to save. It fills in the
 * taxpayer, the send status and the confirmation from side files, and marks any record that
 * duplicates a stored report or an earlier record in the same batch. Init must run first: it keeps
 * the records and loads mementos of matching stored documents. ProcessReports2Save then walks the
 * records in order. Each record is either added to the memento list or given an error message, so
 * a later duplicate in the batch is caught too. Results come out as JpkReportPrepared2Save items,
 * and a subclass swaps in a different provider for the stored-document query.
 */
using PrilaDex.Documents;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.UI;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.JpkReports.Documents.UI.Controls;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Company;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace PrilaDex.JpkReports.Documents.Services
{
    using Dictionaries = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dictionaries;

    /// <summary>
    /// Holds one batch of records, the list of already known reports and the processed results;
    /// records2Add stays null until Init, so ProcessReports2Save before Init fails on the null
    /// sequence.
    /// </summary>
    internal class SetOfJpkRecords2Save
    {
        /// <summary>
        /// The records are kept as the given sequence and enumerated again by Count, the date
        /// lookups and the processing loop, so a lazy sequence is evaluated anew each time.
        /// </summary>
        internal void Init(IEnumerable<IJpkReportRecord> records2Add)
        {
            this.records2Add = records2Add;
            processedReports = new JpkReportPrepared2Save[0];

            FindExistingDocsWithCodes();
        }

        /// <summary>
        /// Asks the provider for stored documents with any of the batch's system codes whose period
        /// lies inside the batch span widened by one day on each side: from the smallest FromDate
        /// minus one day to the largest ToDate plus one day.
        /// </summary>
        protected virtual IResult GetExistingDocuments(out IList<IDocument> documents)
        {
            DateTime minFromDate = records2Add.Min(p => p.FromDate).AddDays(-1);
            DateTime maxToDate = records2Add.Max(p => p.ToDate).AddDays(+1);

            return jpkProvider.GetDocuments
            (
                out documents,
                new[]
                {
                    jpkProvider.GetSystemCodesCondition(records2Add.Select(p => p.SystemCode).Distinct()),
                    jpkProvider.GetFromDateCondition(minFromDate, SSOperationType.GreaterOrEqual),
                    jpkProvider.GetToDateCondition(maxToDate, SSOperationType.LessOrEqual),
                }
            );
        }

        /// <summary>
        /// Rebuilds existingRecords from storage. The list is cleared first so a second Init does
        /// not keep entries from an earlier batch.
        /// </summary>
        protected virtual void FindExistingDocsWithCodes()
        {
            existingRecords.Clear();

            // Min and Max throw on an empty sequence, so an empty batch returns before they run
            // and leaves the list empty.
            if (!this.records2Add.Any()) return;

            var result = new CResult("ConversionJpkReportWizard._AddJpks->Lookup");
            try
            {
                IList<IDocument> documents;
                DateTime minFromDate = records2Add.Min(p => p.FromDate).AddDays(-1);
                DateTime maxToDate = records2Add.Max(p => p.ToDate).AddDays(+1);

                result.CheckAndVerify
                (
                    GetExistingDocuments(out documents)
                );

                // Each stored document is turned into a JpkReport by the provider and reduced to a
                // memento; a failed cast or any other exception lands in the empty catch, and
                // duplicate detection then works only with whatever the list holds.
                existingRecords.AddRange
                (
                   documents.Select(d => new JpkRecordMemento((JpkReport)jpkProvider.CreateDocument(d)))
                );
            }
            catch
            {
            }
        }

        /// <summary>
        /// Checks a record against the known mementos. The key is NIP, system code and both period
        /// dates compared exactly.
        /// </summary>
        internal virtual bool IsMarkedAsExisting(IJpkReportRecord jpk)
        {
            switch (jpk.SubmittingPurpose)
            {
                // A first-time report clashes with any known report of the same taxpayer, code and
                // period, including corrections.
                case JPK.ApplicationLayer.Domain.JpkSubmittingPurpose.FirstTime:
                    return existingRecords.Any(jm => jm.TaxPayerNip == jpk.TaxPayerNip && jm.SystemCode == jpk.SystemCode && jm.FromDate == jpk.FromDate && jm.ToDate == jpk.ToDate);
                // A correction clashes only with a known correction that has the same creation
                // timestamp, so several corrections of one period can coexist. Any other
                // submitting purpose falls through and counts as new.
                case JPK.ApplicationLayer.Domain.JpkSubmittingPurpose.Update:
                    return existingRecords.Any(jm => jm.TaxPayerNip == jpk.TaxPayerNip && jm.SystemCode == jpk.SystemCode && jm.FromDate == jpk.FromDate && jm.ToDate == jpk.ToDate && jm.SubmittingPurpose == JPK.ApplicationLayer.Domain.JpkSubmittingPurpose.Update && jm.CreatedDate == jpk.CreatedDate);
            }

            return false;
        }

        /// <summary>
        /// Builds the duplicate message shown to the user. Dates use the invariant yyyy-MM-dd
        /// format, and a missing date prints as the default DateTime. Only corrections include the
        /// creation time, because that is what tells corrections of one period apart.
        /// </summary>
        internal virtual string GetExistingExceptioMessage(JpkReport doc)
        {
            if (doc.SubmittingPurpose == JPK.ApplicationLayer.Domain.JpkSubmittingPurpose.Update)
                return string.Format("Korekta raportu JPK '{0}' za okres od {2} do {3} utworzona {4}, jest już w Repozytorium Dokumentów.",
                                     doc.FormCode, doc.TaxPayerNip,
                                     doc.FromDate.GetValueOrDefault().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                                     doc.ToDate.GetValueOrDefault().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                                     doc.CreatedDate.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            else
                return string.Format("Raport JPK '{0}' za okres od {2} do {3} jest już w Repozytorium Dokumentów.",
                                     doc.FormCode, doc.TaxPayerNip,
                                     doc.FromDate.GetValueOrDefault().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                                     doc.ToDate.GetValueOrDefault().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Recording the accepted report makes a later record in the same batch with the same key
        /// fail IsMarkedAsExisting.
        /// </summary>
        internal virtual void MarkAsExisting(JpkReport jpk)
        {
            existingRecords.Add(new JpkRecordMemento(jpk));
        }

        /// <summary>
        /// Enumerates the record sequence on every call.
        /// </summary>
        internal int Count => this.records2Add.Count();

        internal IEnumerable<JpkReportPrepared2Save> ProcessedReports => processedReports;

        /// <summary>
        /// Builds a new result list and publishes it through the field at once, replacing results
        /// from any earlier run.
        /// </summary>
        internal void ProcessReports2Save()
        {
            var processedReports = new List<JpkReportPrepared2Save>();
            this.processedReports = processedReports;
                        
            string pathDirBramka = string.Empty;
            bool bCreateHyperLinkFile = false;

            // The order inside each record matters: build the report, set the taxpayer, apply the
            // status file, then the UPO file, then the hook, and only then run the duplicate
            // check.
            foreach (var recordReport in this.records2Add)
            {
                // This step runs outside the try, so an exception from Path.Combine or
                // Directory.Exists leaves the loop instead of becoming a record error. Side files
                // are read only when a "Bramka" folder exists next to the record's file.
                pathDirBramka = Path.Combine(recordReport.FilePath, "Bramka");
                bCreateHyperLinkFile = Directory.Exists(pathDirBramka);
                
                JpkReport jpkReport = null;
                Exception error = null;
                try
                {
                    jpkReport = JpkRecordCreator.CreateJpkReport(recordReport);
                    _SetTaxPayerInJpkFromCompanyData(jpkReport);

                    if (bCreateHyperLinkFile)
                    {
                        // The status file goes first because it can fill ReferenceNumber, and the
                        // UPO step compares its own reference number with that value.
                        _CompleteStatus(jpkReport, Path.Combine(pathDirBramka, recordReport.FileName + ".xml.state"));
                        _CompleteUPO(jpkReport, Path.Combine(pathDirBramka, recordReport.FileName + ".upo.xml"));
                    }
                    // Runs whether or not the folder exists; in this class it does nothing.
                    CompleteJpkReportFeaturesFromHyperLinkFile(jpkReport);

                    // The check uses the source record, but the message uses the built report. A
                    // duplicate is not marked again, so the first occurrence stays the reference.
                    if (IsMarkedAsExisting(recordReport))
                        error = new Exception(GetExistingExceptioMessage(jpkReport));
                    else
                        MarkAsExisting(jpkReport);
                }
                catch (Exception ex)
                {
                    // Any failure, such as the NIP mismatch thrown by
                    // _SetTaxPayerInJpkFromCompanyData, becomes the record's error text. The
                    // report is still listed, but it is never marked as existing.
                    error = ex;
                }

                // Only a report that was never created is dropped from the results entirely; the
                // user sees no entry for it.
                if (jpkReport == null) continue;

                processedReports.Add
                (
                    new JpkReportPrepared2Save
                    (
                        jpkReport,
                        error == null ? string.Empty : error.Message
                    )
                );
            }
        }

        /// <summary>
        /// Extension point for subclasses, called for every record after the side files are
        /// applied.
        /// </summary>
        protected virtual void CompleteJpkReportFeaturesFromHyperLinkFile(JpkReport doc)
        {
        }
        
        /// <summary>
        /// Links the report to the company as it stood on the report's ToDate; without a ToDate, or
        /// when no company is returned, nothing happens.
        /// </summary>
        private void _SetTaxPayerInJpkFromCompanyData(JpkReport doc)
        {
            ICompany companyData;

            if (doc.ToDate != null)
            {
                CResult.Verify(FCompany.GetCompany(doc.ToDate.Value, out companyData));
                if (companyData != null)
                {
                    // NIPs are compared with dashes removed, so a number written in groups with
                    // dashes equals the same digits written together.
                    if (companyData.NIP.Replace("-","") == doc.TaxPayerNip.Replace("-", ""))
                    {
                        // The names are compared after ToLower. A matching NIP with a different
                        // name leaves TaxPayer unset and raises no error.
                        if (companyData.Name.ToLower() == doc.TaxPayerName.ToLower())
                            doc.TaxPayer = new DocumentSubjectCompany
                                                (
                                                    companyData.Id,
                                                    new CIdentifier(Dictionaries.SubjectRoles.Elements.TaxRemitter.Guid)
                                                );
                    }
                    else
                    {
                        // A NIP mismatch throws, which ProcessReports2Save turns into the record's
                        // error message, so that report cannot be saved.
                        throw new Exception(string.Format("Raport dotyczy firmy o NIP '{0}'.", doc.TaxPayerNip));
                    }
                }
            }
        }

        /// <summary>
        /// Changes only a report flagged as sent: it becomes unsent, loses its reference number and
        /// gets the IsUnsend status. A report not flagged as sent keeps its reference number.
        /// </summary>
        private void SetIsUnsedAndCleanReferenceNumber(JpkReport jpkReport)
        {
            if (jpkReport.IsSent == true)
            {
                jpkReport.IsSent = false;
                jpkReport.IsUnsend = true;
                jpkReport.ReferenceNumber = string.Empty;
                jpkReport.InternalStateId = new CIdentifier(Dictionaries.Statuses.Elements.IsUnsend.Guid);
            }
        }

        /// <summary>
        /// A non-empty reference number is taken as proof of sending and sets the Sent status.
        /// Otherwise the reset runs, which changes something only if IsSent was true.
        /// </summary>
        private void SetSentIfExistReferenceNumber(JpkReport jpkReport)
        {
            if (!string.IsNullOrEmpty(jpkReport.ReferenceNumber))
            {
                jpkReport.IsSent = true;
                jpkReport.IsUnsend = false;
                jpkReport.InternalStateId = new CIdentifier(Dictionaries.Statuses.Elements.Sent.Guid);
            }
            else
            {
                //for sure..
                SetIsUnsedAndCleanReferenceNumber(jpkReport);
            }
        }

        /// <summary>
        /// Reads the first JpkReportState element of the state file. Each field is taken from the
        /// file only when the report has no value yet, so data from the record wins. A load failure
        /// is not caught here and becomes the record's error.
        /// </summary>
        private void _CompleteStatus(JpkReport doc, string sPathXmlState)
        {
            if (File.Exists(sPathXmlState))
            {
                XmlDocument xmlDocJpkReportStatus = new XmlDocument();
                // With no resolver, external entities or DTDs referenced by the file are not
                // fetched.
                xmlDocJpkReportStatus.XmlResolver = null;
                xmlDocJpkReportStatus.Load(sPathXmlState);
                XmlNodeList nodeListJpkReportStatus = xmlDocJpkReportStatus.GetElementsByTagName("JpkReportState");
                if (nodeListJpkReportStatus.Count > 0)
                {
                    XmlNode jpkReportStatusNode = nodeListJpkReportStatus.Item(0);

                    DateTime dtSentDate;
                    // The file's SentDate is parsed with the current culture and is used only when
                    // the report has no sent date. A missing element gives null, which fails the
                    // parse.
                    if (!doc.SentDate.HasValue && DateTime.TryParse(jpkReportStatusNode["SentDate"]?.InnerText, out dtSentDate))
                    {
                        doc.IsSent = true;
                        doc.SentDate = dtSentDate;
                    }
                    if (string.IsNullOrEmpty(doc.ReferenceNumber))
                    {
                        doc.ReferenceNumber = jpkReportStatusNode["ReferenceNumber"]?.InnerText;
                    }
                    if (string.IsNullOrEmpty(doc.Description))
                    {
                        doc.Description = jpkReportStatusNode["Description"]?.InnerText;
                    }
                    // The literal "Unknown" is treated like an empty value, so the file may
                    // replace it; an empty value in the file never overwrites.
                    if (string.IsNullOrEmpty(doc.Authorization) || doc.Authorization == "Unknown")
                    {
                        string sAuthorization = jpkReportStatusNode["Authorization"]?.InnerText;
                        if (!string.IsNullOrEmpty(sAuthorization))
                        {
                            doc.Authorization = sAuthorization;
                        }
                    }
                    // Having a status file at all is taken to mean the offline gate when no gate
                    // is known.
                    if (doc.GateType == GateType.Unknown)
                    {
                        doc.GateType = GateType.Offline;
                    }


                    // The file's InternalState is mapped only when the report already carries a
                    // non-empty state id. Enum.TryParse is case-sensitive here, and an unparsable
                    // value leaves the state unchanged.
                    if (doc.InternalStateId.GuidId != Guid.Empty)
                    {
                        string sInternalState = jpkReportStatusNode["InternalState"]?.InnerText;
                        if (Enum.TryParse(sInternalState, out JPK.ApplicationLayer.Domain.JpkStatus internalStatus))
                        {
                            switch (internalStatus)
                            {
                                case JPK.ApplicationLayer.Domain.JpkStatus.New:
                                    doc.InternalStateId = new CIdentifier(Dictionaries.Statuses.Elements.New.Guid);
                                    break;
                                case JPK.ApplicationLayer.Domain.JpkStatus.Checked:
                                    doc.InternalStateId = new CIdentifier(Dictionaries.Statuses.Elements.Verified.Guid);
                                    break;
                                case JPK.ApplicationLayer.Domain.JpkStatus.Sent:
                                    SetSentIfExistReferenceNumber(doc);
                                    break;
                                case JPK.ApplicationLayer.Domain.JpkStatus.Confirmed:
                                    doc.InternalStateId = new CIdentifier(Dictionaries.Statuses.Elements.Confirmed.Guid);
                                    break;
                                case JPK.ApplicationLayer.Domain.JpkStatus.Rejected:
                                    doc.InternalStateId = new CIdentifier(Dictionaries.Statuses.Elements.Rejected.Guid);
                                    break;
                                case JPK.ApplicationLayer.Domain.JpkStatus.Unsended:
                                    SetIsUnsedAndCleanReferenceNumber(doc);
                                    break;
                                case JPK.ApplicationLayer.Domain.JpkStatus.Undefined:
                                    SetIsUnsedAndCleanReferenceNumber(doc);
                                    break;
                                // Sent with a reference number is then replaced by the Duplicate
                                // status; without a reference number it is reset like an unsent
                                // report.
                                case JPK.ApplicationLayer.Domain.JpkStatus.Untouchable:
                                    SetSentIfExistReferenceNumber(doc);
                                    if (!string.IsNullOrEmpty(doc.ReferenceNumber))
                                        doc.InternalStateId = new CIdentifier(Dictionaries.Statuses.Elements.Duplicate.Guid);
                                    break;

                                // The reset runs first, then AuthorizationError is set whether or
                                // not the report had been sent.
                                case JPK.ApplicationLayer.Domain.JpkStatus.AuthorizationsError:
                                    SetIsUnsedAndCleanReferenceNumber(doc);
                                    doc.InternalStateId = new CIdentifier(Dictionaries.Statuses.Elements.AuthorizationError.Guid);
                                    break;
                                // Any status not listed above is treated as not sent.
                                default:
                                    SetIsUnsedAndCleanReferenceNumber(doc);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Confirms the report from the UPO file. With no file, or when reading or parsing throws,
        /// the outcome rests only on whether a reference number is present.
        /// </summary>
        private void _CompleteUPO(JpkReport doc, string sPathUpoXml)
        {
            if (File.Exists(sPathUpoXml))
            {
                try
                {
                    // The raw text is kept for the attachment, and the file is parsed again
                    // separately.
                    string upoContent = File.ReadAllText(sPathUpoXml);

                    XmlDocument xmlDocUpo = new XmlDocument();
                    xmlDocUpo.XmlResolver = null;
                    xmlDocUpo.Load(sPathUpoXml);
                    XmlNode upoNode = null;
                    XmlNode signatureNode = null;
                    // Both Potwierdzenie and Signature are matched in any namespace. The signature
                    // is searched only when a confirmation element exists, and both are required,
                    // otherwise the report is reset to unsent.
                    XmlNodeList nodeListUpo = xmlDocUpo.GetElementsByTagName("Potwierdzenie", "*");
                    if (nodeListUpo.Count > 0)
                    {
                        //Potwierdzenie\Potwierdzenie.Podmiot2:NumerReferencyjny
                        upoNode = nodeListUpo.Item(0);
                        
                        XmlNodeList nodeListSignature = xmlDocUpo.GetElementsByTagName("Signature", "*");
                        if (nodeListSignature.Count > 0)
                        {
                            signatureNode = nodeListSignature.Item(0);
                        }
                    }
                    
                    if (upoNode != null && signatureNode != null)
                    {
                        string referenceNumber = upoNode["NumerReferencyjny"]?.InnerText;
                        // A UPO for another submission resets the report. If the file has no
                        // NumerReferencyjny and the report has no reference number, both are null
                        // and count as equal.
                        if (doc.ReferenceNumber == referenceNumber)
                        {
                            // The first UPO confirms the report and stores the file text as a
                            // UTF-8 attachment. DataWplyniecia, parsed with the current culture,
                            // becomes the confirmation date when it parses.
                            if (doc.Upo == null)
                            {
                                doc.InternalStateId = new CIdentifier(Dictionaries.Statuses.Elements.Confirmed.Guid);
                                doc.IsConfirmed = true;

                                doc.Upo = new Attachment
                                            (
                                                AttachmentType.Unknown,
                                                sPathUpoXml,
                                                new AttachmentContentType(new CIdentifier(Dictionaries.AttachmentContentTypes.Elements.Upo.Guid)),
                                                new MemoryStream(Encoding.UTF8.GetBytes(upoContent)),
                                                null
                                            );

                                DateTime confirmationDate;
                                if (DateTime.TryParse(upoNode["DataWplyniecia"]?.InnerText, out confirmationDate))
                                {
                                    doc.ConfirmationDate = confirmationDate;
                                }
                            }
                            else
                            {
                                //if we are at this branch we do not want replace confirmation if we have this 
                                if (doc.InternalStateId.GuidId != Dictionaries.Statuses.Elements.Confirmed.Guid)
                                {
                                    SetIsUnsedAndCleanReferenceNumber(doc);
                                }
                            }
                        }
                        else
                        {
                            SetIsUnsedAndCleanReferenceNumber(doc);
                        }

                    }
                    else
                    {
                        SetIsUnsedAndCleanReferenceNumber(doc);
                    }
                }
                catch (Exception)
                {
                    SetSentIfExistReferenceNumber(doc);
                }
            }
            else
            {
                SetSentIfExistReferenceNumber(doc);
            }
        }

        /// <summary>
        /// The provider used for the default document query, for the filter conditions and, in
        /// every subclass, for turning stored documents into reports.
        /// </summary>
        protected JpkReportProvider jpkProvider = new JpkReportProvider();
        protected IEnumerable<IJpkReportRecord> records2Add = null;
        /// <summary>
        /// Mementos of stored reports and of reports accepted earlier in the current batch.
        /// </summary>
        protected List<JpkRecordMemento> existingRecords = new List<JpkRecordMemento>();
        /// <summary>
        /// Empty until ProcessReports2Save runs; Init resets it to empty again.
        /// </summary>
        private IEnumerable<JpkReportPrepared2Save> processedReports = new JpkReportPrepared2Save[0];
    }


    /// <summary>
    /// Same duplicate handling, but the stored-document query goes through the VAT7 provider. The
    /// filter conditions still come from the base provider, and found documents are still built by
    /// the base provider's CreateDocument.
    /// </summary>
    internal class SetOfJpkVat7Records2Save : SetOfJpkRecords2Save
    {
        protected override IResult GetExistingDocuments(out IList<IDocument> documents)
        {
            DateTime minFromDate = records2Add.Min(p => p.FromDate).AddDays(-1);
            DateTime maxToDate = records2Add.Max(p => p.ToDate).AddDays(+1);

            return jpkV7Provider.GetDocuments
            (
                out documents,
                new[]
                {
                    jpkProvider.GetSystemCodesCondition(records2Add.Select(p => p.SystemCode).Distinct()),
                    jpkProvider.GetFromDateCondition(minFromDate, SSOperationType.GreaterOrEqual),
                    jpkProvider.GetToDateCondition(maxToDate, SSOperationType.LessOrEqual),
                }
            );
        }

        private JpkVat7ReportProvider jpkV7Provider = new JpkVat7ReportProvider();

    }

    /// <summary>
    /// Keeps just the fields the duplicate check compares. Missing dates become DateTime's default,
    /// so two reports both lacking a date count as equal on it.
    /// </summary>
    internal class JpkRecordMemento
    {
        internal JpkRecordMemento(JpkReport jpk)
        {
            TaxPayerNip = jpk.TaxPayerNip;
            SystemCode = jpk.SystemCode;
            FromDate = jpk.FromDate.GetValueOrDefault();
            ToDate = jpk.ToDate.GetValueOrDefault();
            CreatedDate = jpk.CreatedDate.GetValueOrDefault();
            SubmittingPurpose = jpk.SubmittingPurpose;
        }

        internal string TaxPayerNip { get; set; }
        internal string SystemCode { get; set; }
        internal DateTime FromDate { get; set; }
        internal DateTime ToDate { get; set; }
        internal DateTime CreatedDate { get; set; }
        internal JPK.ApplicationLayer.Domain.JpkSubmittingPurpose SubmittingPurpose { get; set; }
    }

    /// <summary>
    /// Pairs a built report with its error text. ProcessReports2Save passes string.Empty on
    /// success, so CanBeSaved is true exactly when the text is null or empty.
    /// </summary>
    internal sealed class JpkReportPrepared2Save
    {
        public JpkReportPrepared2Save(JpkReport jpkReport, string errorMessage)
        {
            this.jpkReport = jpkReport;
            this.errorMessage = errorMessage;
        }

        public JpkReport JpkReport => this.jpkReport;
        public string ErrorMessage => this.errorMessage;
        public bool CanBeSaved => string.IsNullOrEmpty(this.errorMessage);


        private JpkReport jpkReport;
        private string errorMessage;
    }

}
