/*
 * Manages contractor agreements on sending and receiving invoices electronically. Each agreement
 * is a document of the SendingInvoicesAgreements type, and its attributes (active, confirmed,
 * objection, validity window, source, direction) live as dimension columns of a classification
 * table keyed by the document GUID. The read paths join documents, subjects and that
 * classification table and map the "LastJoinRead" rows into the private info classes; the
 * send/receive checks and the conflict checks are built on those reads. The write paths either
 * edit classification rows directly inside a TransScope and save them with
 * "SCTReservedCommandSave", or change ISendingInvoicesAgreement objects and save them through
 * FDocuments, logging document history around each step. The only shared state is a per-session
 * timestamp plus a static flag that cache the presumed-agreement mode for 30 seconds.
 */
using PrilaDex.Administration.Interfaces;
using PrilaDex.DocumentsSystem.Services.Facades;
using PrilaDex.Puchatek.AppClient;
using PrilaDex.Security.Signatures;
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.DocumentsRepository.Definitions;
using PrilaDex.DocumentsRepository.Services;
using PrilaDex.Tools;
using System.Linq;
using PrilaDex.DocumentsSystem.Definitions;
using PrilaDex.DocumentsSystem.BO;
using PrilaDex.Security.Definitions;
using Symfonia.Common.Application.Interfaces;
using Symfonia.Common.Clasifications;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Licencing;
using Symfonia.Common.StructTree;
using Symfonia.Common.Subjects.Contractors;
using Symfonia.Common.Users;
using Symfonia.PL.Common.eArchive.Authorization;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Static service with no instance state apart from the presumed-mode cache. Most
    /// IResult-returning methods wrap their body in try/catch and add any exception to the CResult
    /// instead of letting it propagate.
    /// </summary>
    public static class AgreementService
    {
        #region Private/internal const and variables
        #region tags names
        private static string DS_GUID = "GUID"; // Atrybut identyfikujący element

        private static string DS_GuidDest = "GUIDEDS"; // Unikalny identyfikator firmy w elektronicznej wymianie dokumentów

        private static string DS_Kod = "Kod"; // Nazwa skrócona 
        private static string DS_Nazwa = "Nazwa"; // Pełna nazwa firmy
        private static string DS_Ulica = "Ulica";
        private static string DS_NumerDomu = "NumerDomu";
        private static string DS_NumerLokalu = "NumerLokalu";
        private static string DS_KodPocztowy = "KodPocztowy";
        private static string DS_Miejscowosc = "Miejscowosc";
        private static string DS_Wojewodztwo = "Wojewodztwo";
        private static string DS_Kraj = "Kraj";

        private static string DS_NIP = "NIP"; // Numer NIP firmy
        private static string DS_VIES = "VIES";
        private static string DS_VATUE = "VATUE"; // NIP przypisany firmie w Unii Europejskiej
        private static string DS_NumerRachunkuBankowego = "NumerRachunkuBankowego";

        private static string DS_Telefon1 = "Telefon1";
        private static string DS_Telefon2 = "Telefon2";
        private static string DS_Fax = "Fax";
        private static string DS_Email = "Email";

        private static string DS_Wystawca = "Wystawca";
        private static string DS_Tresc = "Tresc";

        /// <summary>
        /// Version text placed into the {0} slot of DS_NaglowekStart when CreateXMLForAgreementPDF
        /// builds the root element.
        /// </summary>
        private static string DS_CurrentAgreementVersion = "1.00";
        /// <summary>
        /// Opening half of the XML root; it is concatenated with DS_NaglowekEnd to form a
        /// well-formed document that already contains the version element before any other children
        /// are appended.
        /// </summary>
        private static string DS_NaglowekStart = "<Umowa><Wersja>{0}</Wersja>";
        private static string DS_NaglowekEnd = "</Umowa>";
        #endregion

        /// <summary>
        /// Per-session holder, so each session keeps its own moment of the last presumed-mode
        /// evaluation.
        /// </summary>
        private class AgreementServiceSessionData
        {
            /// <summary>
            /// MinValue makes the first IsInPresumedAgreementMode call in a session always
            /// re-evaluate, because MinValue plus 30 seconds is always earlier than now.
            /// </summary>
            public DateTime IsInPresumedAgreementMode_LastCheckTime = DateTime.MinValue;
        }

        /// <summary>
        /// Snapshot of one agreement whose source is BiznesPortal or BiznesPortalUnverified.
        /// IsContractorVerified and ValidTo have public setters so a caller can change them and
        /// hand the object back to UpdatePoohAgreementValidToDate, which writes exactly those two
        /// values.
        /// </summary>
        private class PoohAgreementInfo : IPoohAgreementInfo
        {
            public PoohAgreementInfo(IIdentifier contractorId, IIdentifier documentId, bool isObjection, bool isContractorVerified, DateTime validFrom, DateTime? validTo)
            {
                ContractorId = contractorId;
                DocumentId = documentId;
                IsObjection = isObjection;
                IsContractorVerified = isContractorVerified;
                ValidFrom = validFrom;
                ValidTo = validTo;
            }
            public IIdentifier ContractorId { get; private set; }
            public IIdentifier DocumentId { get; private set; }
            public bool IsObjection { get; private set; }
            /// <summary>
            /// True when the stored agreement source is BiznesPortal, false when it is
            /// BiznesPortalUnverified; UpdatePoohAgreementValidToDate maps it back the same way.
            /// </summary>
            public bool IsContractorVerified { get; set; }
            public DateTime ValidFrom { get; private set; }
            public DateTime? ValidTo { get; set; }
        }

        /// <summary>
        /// One agreement row as returned by GetContractorAgreements; the conflict and send/receive
        /// checks consume these values without loading the full document, except where a direction
        /// is needed.
        /// </summary>
        private class AgreementInfo : IAgreementInfo
        {
            public AgreementInfo(IIdentifier contractorId, IIdentifier documentId, string numberColumn, bool isObjection, DateTime validFrom, DateTime? validTo, bool isFromBiznesPortal)
            {
                ContractorId = contractorId;
                DocumentId = documentId;
                NumberColumn = numberColumn;
                IsObjection = isObjection;
                ValidFrom = validFrom;
                ValidTo = validTo;
                IsFromBiznesPortal = isFromBiznesPortal;
            }
            public IIdentifier ContractorId { get; private set; }
            public IIdentifier DocumentId { get; private set; }
            /// <summary>
            /// Holds the text of the document's number column, read through its "NumberColumn"
            /// alias.
            /// </summary>
            public string NumberColumn { get; private set; }
            public bool IsObjection { get; private set; }
            public DateTime ValidFrom { get; private set; }
            public DateTime? ValidTo { get; set; }
            /// <summary>
            /// Derived from the stored source GUID through IsAgreementFromBiznesPortal, so both
            /// BiznesPortal source elements give true.
            /// </summary>
            public bool IsFromBiznesPortal { get; set; }
        }

        /// <summary>
        /// Cached result of the presumed-agreement check. It is a static field shared by every
        /// session, while the time of the last check is kept per session in SessionData.
        /// </summary>
        static bool isInPresumedAgreementMode = false;
        #endregion

        #region private services
        #region session data
        /// <summary>
        /// Returns this session's data object, creating and storing it on first access so later
        /// reads and writes of the timestamp hit the same instance.
        /// </summary>
        private static AgreementServiceSessionData SessionData
        {
            get
            {
                // The key combines the service namespace and the nested class name, so it stays
                // the same on every call and the stored object is found again.
                string cSessionKey = typeof(AgreementService).Namespace + "." + typeof(AgreementServiceSessionData).Name;
                AgreementServiceSessionData sessionData = FCommonServer.CurrentSession.GetData<AgreementServiceSessionData>(cSessionKey);
                // No object is stored yet for this session: a fresh one is created and put into
                // the session under the same key before it is returned.
                if (sessionData is null)
                {
                    sessionData = new AgreementServiceSessionData();
                    FCommonServer.CurrentSession[cSessionKey] = sessionData;
                }
                return sessionData;
            }
        }

        #endregion

        #region WriteXmlElementInnerXML


        /// <summary>
        /// Fills the given Wystawca element with one child per contractor field, in a fixed order.
        /// Each InsertBefore with a null reference node appends at the end, so the creation order
        /// below is the order in the XML. Fields without a source on IRepositoryContractor are
        /// written as empty elements so the element set stays complete.
        /// </summary>
        private static IResult _CreateWystawcaXMLElementInnerXML(ref XmlElement wystawcaEl, IRepositoryContractor contractor)
        {
            CResult result = new CResult("AgreementService._CreateWystawcaXMLElementInnerXML");
            try {
                XmlElement el = null;
                // GUIDEDS receives the string form of the contractor identifier, while the GUID
                // element is written empty.
                el = wystawcaEl.OwnerDocument.CreateElement(DS_GuidDest);
                el.InnerText = contractor.Identifier.ToString();
                // Appending rather than inserting at a position keeps the child order equal to the
                // order of these blocks; reordering them changes the produced XML.
                wystawcaEl.InsertBefore(el, null);

                el = wystawcaEl.OwnerDocument.CreateElement(DS_GUID);
                el.InnerText = string.Empty;
                wystawcaEl.InsertBefore(el, null);

                el = wystawcaEl.OwnerDocument.CreateElement(DS_Kod);
                el.InnerText = contractor.Shortcut;
                wystawcaEl.InsertBefore(el, null);

                el = wystawcaEl.OwnerDocument.CreateElement(DS_Nazwa);
                el.InnerText = contractor.Name;
                wystawcaEl.InsertBefore(el, null);

                el = wystawcaEl.OwnerDocument.CreateElement(DS_Ulica);
                el.InnerText = contractor.Street;
                wystawcaEl.InsertBefore(el, null);

                el = wystawcaEl.OwnerDocument.CreateElement(DS_NumerDomu);
                el.InnerText = string.Empty;
                wystawcaEl.InsertBefore(el, null);

                el = wystawcaEl.OwnerDocument.CreateElement(DS_NumerLokalu);
                el.InnerText = string.Empty;
                wystawcaEl.InsertBefore(el, null);

                el = wystawcaEl.OwnerDocument.CreateElement(DS_KodPocztowy);
                el.InnerText = contractor.PostalCode;
                wystawcaEl.InsertBefore(el, null);

                el = wystawcaEl.OwnerDocument.CreateElement(DS_Miejscowosc);
                el.InnerText = contractor.City;
                wystawcaEl.InsertBefore(el, null);

                el = wystawcaEl.OwnerDocument.CreateElement(DS_Wojewodztwo);
                el.InnerText = string.Empty;
                wystawcaEl.InsertBefore(el, null);

                el = wystawcaEl.OwnerDocument.CreateElement(DS_Kraj);
                el.InnerText = string.Empty;
                wystawcaEl.InsertBefore(el, null);

                // NIP and VATUE take NIP and NIPUE; VIES stays empty.
                el = wystawcaEl.OwnerDocument.CreateElement(DS_NIP);
                el.InnerText = contractor.NIP;
                wystawcaEl.InsertBefore(el, null);

                el = wystawcaEl.OwnerDocument.CreateElement(DS_VIES);
                el.InnerText = string.Empty;
                wystawcaEl.InsertBefore(el, null);

                el = wystawcaEl.OwnerDocument.CreateElement(DS_VATUE);
                el.InnerText = contractor.NIPUE;
                wystawcaEl.InsertBefore(el, null);

                el = wystawcaEl.OwnerDocument.CreateElement(DS_NumerRachunkuBankowego);
                el.InnerText = string.Empty;
                wystawcaEl.InsertBefore(el, null);

                el = wystawcaEl.OwnerDocument.CreateElement(DS_Telefon1);
                el.InnerText = string.Empty;
                wystawcaEl.InsertBefore(el, null);

                el = wystawcaEl.OwnerDocument.CreateElement(DS_Telefon2);
                el.InnerText = string.Empty;
                wystawcaEl.InsertBefore(el, null);

                el = wystawcaEl.OwnerDocument.CreateElement(DS_Fax);
                el.InnerText = string.Empty;
                wystawcaEl.InsertBefore(el, null);

                // Email is the last child; any exception from a missing OwnerDocument or
                // contractor is caught and added to the result.
                el = wystawcaEl.OwnerDocument.CreateElement(DS_Email);
                el.InnerText = contractor.Email;
                wystawcaEl.InsertBefore(el, null);
            }
            catch(Exception e){ result.Add(e); }
            return result;
        }
        #endregion
        #endregion
        #region internal (Business Logic)

        /// <summary>
        /// Reads the active, confirmed agreements of one contractor, optionally narrowed by
        /// direction GUIDs, source GUIDs and a day on which they must be valid; a null filter
        /// argument means that filter is not applied. The output list is created before the try
        /// block, so callers always receive a list, empty when nothing matches or an error occurs.
        /// </summary>
        static internal IResult GetContractorAgreements(IIdentifier contractorId, IEnumerable<Guid> agreementDirectionGuids, IEnumerable<Guid> agreementSourceGuids, DateTime? date, out List<IAgreementInfo> agreements)
        {
            CResult result = CResult.New("AgreementService.GetContractorAgreements");
            agreements = new List<IAgreementInfo>();
            try {
                // An identifier that does not carry the integer id (for example a GUID-only one)
                // is resolved through FContractors first, because the subject condition below
                // compares the integer contractor id.
                if ((contractorId.Kind & SSIDKind.ById) != SSIDKind.ById) {
                    IContractor contractorB;
                    if (result.Check(FContractors.GetContractor(contractorId, out contractorB)).Error) return result;
                    // A lookup that succeeds but finds no contractor is turned into an exception,
                    // which the catch below adds to the result.
                    if (contractorB is null) throw new Exception("Brak kontrahenta");
                    contractorId = contractorB.Id;
                }
                // The join chains the classification row (keyed by document GUID) to the document,
                // the document to its subjects and to its type, so agreement attributes and
                // contractor can be filtered in one read.
                List<IJoinCriteria> joinCriterias = new List<IJoinCriteria>();
                List<ICondition> cond = new List<ICondition>();
                PrilaDex.Documents.DataSetDocuments doc=new PrilaDex.Documents.DataSetDocuments();
                DataTable classificationDataTable = Symfonia.Common.StructTree.Struct.FClasifications.GetClasificationTable(new CIdentifier(DocumentsHierarchy.Classifications.SendingInvoicesAgreements.Guid));
                DataColumn classficationIdCol = classificationDataTable.Columns[Symfonia.Common.StructTree.Struct.FClasifications.ClasificationElementIdColumnName];
                // Trzeba powiązać cały wiersz ze słownika z DocumentId
                joinCriterias.Add(new CJoinCriteria(doc.Documents.GuidColumn, classficationIdCol));
                // Document id to subject document id ties each agreement to the contractor
                // recorded as its subject.
                joinCriterias.Add(new CJoinCriteria(doc.Documents.IdColumn, doc.DocumentsSubjects.DocumentIdColumn));
                joinCriterias.Add(new CJoinCriteria(doc.Documents.TypeIdColumn, doc.DocumentsTypes.IdColumn));
                // Restricts the documents to the agreement type, so other documents of the same
                // contractor never appear.
                cond.Add(new CCondition(doc.DocumentsTypes.GuidColumn, SSOperationType.SSEqual, DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid));
                // Compared with IntId, which is why a non-ById identifier was resolved above.
                cond.Add(new CCondition(doc.DocumentsSubjects.ContractorIdColumn, SSOperationType.SSEqual, contractorId.IntId));
                // Dimension column names are looked up by symbol at run time; for IsActive and
                // IsConfirmed a failed lookup returns the result early.
                if (result.Check(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.IsActive.Symbol, out string col0)).Error)
                    return result;// "IsActive"
                DataColumn colActive = classificationDataTable.Columns[col0];
                cond.Add(new CCondition(colActive, SSOperationType.SSEqual, true));
                if (result.Check(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.IsConfirmed.Symbol, out string col1)).Error)
                    return result; //"IsConfirmed"
                DataColumn colConfirmed = classificationDataTable.Columns[col1];
                cond.Add(new CCondition(colConfirmed, SSOperationType.SSEqual, true));

                // The remaining column lookups go through CResult.Verify instead of the
                // early-return pattern used for IsActive and IsConfirmed.
                CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.IsObjection.Symbol, out string col2));
                DataColumn colObjection = classificationDataTable.Columns[col2];

                CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.ValidFromDate.Symbol, out string col3));
                DataColumn colFrom = classificationDataTable.Columns[col3];

                CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.ValidToDate.Symbol, out string col4));
                DataColumn colTo = classificationDataTable.Columns[col4];

                // With a date, an agreement matches when ValidFrom <= date and ValidTo is either
                // empty or >= date. For example, an agreement from day 1 with no end matches day
                // 20, while one from day 1 to day 10 does not.
                if (date is not null) {
                    cond.Add(new CCondition(colFrom, SSOperationType.SSLessOrEqual, date));
                    // The nested condition groups the null check and the Or-joined comparison, so
                    // the open-ended case and the bounded case form one alternative next to the
                    // other conditions.
                    cond.Add(new CCondition(new ICondition[] {
                        new CCondition(colTo, SSOperationType.SSIsNull, DBNull.Value),
                        new CCondition(SSLogic.Or, colTo, SSOperationType.SSGreaterOrEqual,date)
                    }));
                }
                if (result.Check(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.AgreementsSources.Symbol, out string col5)).Error) 
                    return result;

                DataColumn colAgreementSource = classificationDataTable.Columns[col5];
                // A null list adds no condition and keeps every source; a non-null list becomes an
                // IN condition.
                if (agreementSourceGuids is not null) cond.Add(new CCondition(colAgreementSource, SSOperationType.SSIn, agreementSourceGuids));

                if(result.Check(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.AgreementsDirection.Symbol, out string col6)).Error)
                    return result;
                DataColumn colAgreementDirection = classificationDataTable.Columns[col6];
                // Same rule for directions: null means any direction.
                if (agreementDirectionGuids is not null) cond.Add(new CCondition(colAgreementDirection, SSOperationType.SSIn, agreementDirectionGuids));


                // Aliases name the result columns, and the mapping loop below reads row values by
                // these same strings, so both places must change together.
                string validFromColAlias = "ValidFromDate";
                string validToColAlias = "ValidToDate";
                string isObjectionColAlias = "IsObjection";
                string documentIdColAlias = "DocumentId";
                string documentGuidColAlias = "DocumentGuid";
                string agreementsSourceAlias = "AgreementsSource";
                string numberColAlias = "NumberColumn";

                IResultColumn[] resultCols = new IResultColumn[]
                {
                    new CResultColumn(doc.Documents.IdColumn, documentIdColAlias),
                    new CResultColumn(doc.Documents.GuidColumn, documentGuidColAlias),
                    new CResultColumn(doc.Documents.NumberColumn, numberColAlias),
                    new CResultColumn(colObjection,isObjectionColAlias),
                    new CResultColumn(colFrom,validFromColAlias),
                    new CResultColumn(colTo,validToColAlias),
                    new CResultColumn(colAgreementSource,agreementsSourceAlias),
                };

                // Join read rooted at DocumentsSubjectsDetails; the rows are read from the
                // "LastJoinRead" table of the returned data set.
                IDALResult r = DALFExec.ExecuteCmd(DALMaker.MakeJoinReadRequest(doc.DocumentsSubjectsDetails, resultCols, joinCriterias.ToArray(), cond.ToArray(), null, null));
                if (result.Check(r).Error) return result;

                foreach (DataRow row in r.ResultDataSet.Tables["LastJoinRead"].Rows) {
                    // Each row becomes an AgreementInfo carrying the resolved contractor id. A
                    // DBNull objection is read as false (consent), a DBNull ValidTo as an open
                    // end, and the source GUID is reduced to the IsFromBiznesPortal flag.
                    agreements.Add(new AgreementInfo(
                        contractorId,
                        new CIdentifier((int)row[documentIdColAlias], (Guid)row[documentGuidColAlias]), //document guid
                        row[numberColAlias].ToString(),
                        row[isObjectionColAlias] != DBNull.Value ? (bool)row[isObjectionColAlias] : false,
                        (DateTime)row[validFromColAlias],
                        (row[validToColAlias] != DBNull.Value ? (DateTime?)row[validToColAlias] : null),
                        IsAgreementFromBiznesPortal((Guid)row[agreementsSourceAlias])
                        ));
                }
            }
            catch (Exception e) { result.Add(e); }
            return result;
        }
        /// <summary>
        /// Creates and saves a new agreement document for a contractor from the source behind
        /// FortePoohService, then writes a history entry. The agreement is stored already active,
        /// signed and confirmed, with direction Both, so it counts at once in
        /// GetContractorAgreements and in the Pooh queries.
        /// </summary>
        static internal IResult RegisterPoohAgreementData(IIdentifier contractorId, DateTime validFromDate, DateTime? validToDate, bool isObjection, bool verifiedContractor)
        {
            CResult result = new CResult("AgreementsService.RegisterPoohAgreement");
            try {

                // The number is left empty and the conclusion place comes from the current
                // web-service type description.
                ISendingInvoicesAgreement agreement = new SendingInvoicesAgreement();
                agreement.Number = "";
                // IssueDate is the moment of registration, independent of the validity window
                // given by the caller.
                agreement.ConcludePlace = FortePoohService.GetCurrentWebserviceTypeDescription();
                agreement.ValidFromDate = validFromDate;
                agreement.ValidToDate = validToDate;
                agreement.IsObjection = isObjection;
                agreement.IssueDate = DateTime.Now;
                agreement.IsActive = true;
                agreement.IsSigned = true;
                agreement.IsSent = false;
                agreement.IsConfirmed = true;
                agreement.RecipientEmail = null;
                // The verified flag picks which of the two BiznesPortal source elements is stored;
                // GetContractorPoohAgreementInfos turns it back into IsContractorVerified by
                // comparing with BiznesPortal.
                if (verifiedContractor)
                    agreement.AgreementSourceId = new CIdentifier(DocumentsHierarchy.Dictionaries.AgreementSources.Elements.BiznesPortal.Guid);
                else
                    agreement.AgreementSourceId = new CIdentifier(DocumentsHierarchy.Dictionaries.AgreementSources.Elements.BiznesPortalUnverified.Guid);
                // Direction Both is what the Pooh queries and FinishAllPoohAgreements filter on,
                // so a different direction would hide the agreement from them.
                agreement.AgreementDirectionId = new CIdentifier(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Both.Guid);
                agreement.Recipient = new DocumentSubjectContractor(contractorId);

                // The document is saved before the history entry because the entry needs
                // agreement.Id, which the log call reads after saving.
                if (result.Check(FDocuments.SaveDocument(agreement)).Error) return result;
                // Logged with the Automat login presentation type and the AgreementAdded operation
                // type.
                if (result.Check(FDocumentsHistory.LogOnDocumentOperation(SCTDateTime.Now, agreement.Id.IntId,
                    "Rejestracja umowy z serwisu b2bportal.example",
                    DocumentsHierarchy.OperationTypes.AgreementAdded.Id,
                    DocumentsHierarchy.LoginPresentationTypes.Automat.Id)).Error) return result;
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
        /// <summary>
        /// Writes the ValidTo and source values from an IPoohAgreementInfo into the classification
        /// rows of the given agreement document, saves them and logs a modification entry. The
        /// read, save and log happen in one TransScope; each early return leaves the using block
        /// before tr.Complete() is reached.
        /// </summary>
        static internal IResult UpdatePoohAgreementValidToDate(IPoohAgreementInfo agreementInfo)
        {
            CResult result = new CResult("AgreementService.UpdatePoohAgreementValidToDate");
            try
            {
                // The read fills this same DataTable instance, whose rows are then edited in place
                // and passed to the save request.
                using (TransScope tr = new TransScope())
                {
                    DataSetDocuments dataSet = new DataSetDocuments();
                    DataTable classificationTable = Symfonia.Common.StructTree.Struct.FClasifications.GetClasificationTable(
                        new CIdentifier(DocumentsHierarchy.Classifications.SendingInvoicesAgreements.Guid)
                    );
                    // The classification element id column holds the document GUID, so the rows
                    // are matched by agreementInfo.DocumentId.GuidId.
                    DataColumn docGuidColumn = classificationTable.Columns[Symfonia.Common.StructTree.Struct.FClasifications.ClasificationElementIdColumnName]; //Identyfikator dokumentu
                    CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.ValidToDate.Symbol,
                        out string col0));
                    DataColumn validToColumn = classificationTable.Columns[col0];

                    CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.AgreementsSources.Symbol,
                        out string col1));
                    DataColumn agreementSourceColumn = classificationTable.Columns[col1];

                    List<ICondition> conditions = new List<ICondition>();
                    conditions.Add(new CCondition(docGuidColumn, SSOperationType.SSEqual, agreementInfo.DocumentId.GuidId));
                    // Reads only the classification rows of this agreement document.
                    if (result.Check(DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(classificationTable, conditions.ToArray()))).Error) return result;
                    if (classificationTable.Rows is not null)
                    {
                        foreach (DataRow row in classificationTable.Rows)
                        {
                            // An open end is stored as DBNull, which GetContractorAgreements and
                            // the Pooh queries read back as a null ValidTo.
                            if (!agreementInfo.ValidTo.HasValue)
                            {
                                row[validToColumn.ColumnName] = DBNull.Value;
                            }
                            else
                            {
                                row[validToColumn.ColumnName] = agreementInfo.ValidTo;
                            }
                            // The verified flag is written back as one of the two BiznesPortal
                            // source GUIDs, so an agreement can move between verified and
                            // unverified through this method.
                            if (agreementInfo.IsContractorVerified)
                            {
                                row[agreementSourceColumn.ColumnName] = DocumentsHierarchy.Dictionaries.AgreementSources.Elements.BiznesPortal.Guid;
                            }
                            else
                            {
                                row[agreementSourceColumn.ColumnName] = DocumentsHierarchy.Dictionaries.AgreementSources.Elements.BiznesPortalUnverified.Guid;
                            }
                        }
                        // Saving the edited table writes the changed rows back; the history entry
                        // is logged only after a successful save.
                        if (result.Check(DALFExec.ExecuteCmd(DALMaker.MakeRequest("SCTReservedCommandSave", classificationTable))).Error) return result;
                        if (result.Check(FDocumentsHistory.LogOnDocumentOperation(agreementInfo.DocumentId, DocumentHistoryLabels.AgreementModification,
                             DocumentsHierarchy.OperationTypes.AgreementModification.Id)).Error) return result;
                    }
                    // Reached only when every step above succeeded.
                    tr.Complete();
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
        /// <summary>
        /// Lists all agreements of one contractor (by GUID) whose source is BiznesPortal or
        /// BiznesPortalUnverified and whose direction is Both, with no date, IsActive, IsConfirmed
        /// or document-type condition. Returns an empty list when nothing matches.
        /// </summary>
        static internal IResult GetContractorPoohAgreementInfos(Guid contractrorGuid, out List<IPoohAgreementInfo> agreementInfos)
        {
            CResult result = new CResult("AgreementService.GetContractorPoohAgreementInfos");
            agreementInfos = new List<IPoohAgreementInfo>();
            try
            {
                List<IJoinCriteria> joinCriterias = new List<IJoinCriteria>();
                List<ICondition> cond = new List<ICondition>();

                DataSetDocuments dataSetDocuments = new PrilaDex.Documents.DataSetDocuments();
                DataTable classificationDataTable = Symfonia.Common.StructTree.Struct.FClasifications.GetClasificationTable(new CIdentifier(DocumentsHierarchy.Classifications.SendingInvoicesAgreements.Guid));
                DataColumn classficationIdCol = classificationDataTable.Columns[Symfonia.Common.StructTree.Struct.FClasifications.ClasificationElementIdColumnName];

                // Same join path as GetContractorAgreements but starting from
                // DocumentsSubjectsDetails and without the document-type join, and the contractor
                // is matched by GUID.
                joinCriterias.Add(new CJoinCriteria(dataSetDocuments.DocumentsSubjectsDetails.DocumentIdColumn, dataSetDocuments.Documents.IdColumn));
                joinCriterias.Add(new CJoinCriteria(dataSetDocuments.Documents.GuidColumn, classficationIdCol));
                CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.AgreementsSources.Symbol,
                    out string col1));
                DataColumn colAgreementSource = classificationDataTable.Columns[col1];

                CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.AgreementsDirection.Symbol,
                    out string col2));
                DataColumn colAgreementDirection = classificationDataTable.Columns[col2];

                CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.IsObjection.Symbol,
                    out string col0));
                DataColumn colObjection = classificationDataTable.Columns[col0];

                CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.ValidFromDate.Symbol,
                    out string col3));
                DataColumn colFrom = classificationDataTable.Columns[col3];

                CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.ValidToDate.Symbol,
                    out string col4));
                DataColumn colTo = classificationDataTable.Columns[col4];

                // Matching by contractor GUID needs no resolution step, unlike
                // GetContractorAgreements.
                cond.Add(new CCondition(dataSetDocuments.DocumentsSubjectsDetails.ContractorGuidColumn,
                    SSOperationType.SSEqual, contractrorGuid));
                cond.Add(new CCondition(colAgreementDirection, SSOperationType.SSEqual,
                    DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Both.Guid));
                // DoubleElementList supplies the two source GUIDs for the IN condition.
                cond.Add(new CCondition(colAgreementSource, SSOperationType.SSIn,
                    new DoubleElementList<Guid>(DocumentsHierarchy.Dictionaries.AgreementSources.Elements.BiznesPortal.Guid,
                    DocumentsHierarchy.Dictionaries.AgreementSources.Elements.BiznesPortalUnverified.Guid)));

                string contractorIdAlias = "ContractorId";
                string contractorGuidAlias = "ContractorGuid";
                string validFromColAlias = "ValidFromDate";
                string validToColAlias = "ValidToDate";
                string isObjectionColAlias = "IsObjection";
                // The source column is read under the "IsVerified" alias and compared with
                // BiznesPortal when mapping, so verified means source BiznesPortal.
                string isVerifiedColAlias = "IsVerified";
                string documentIdColAlias = "DocumentId";
                string documentGuidColAlias = "DocumentGuid";

                IResultColumn[] resultCols = new IResultColumn[]
                {
                    new CResultColumn(dataSetDocuments.DocumentsSubjectsDetails.ContractorGuidColumn,contractorGuidAlias),
                    new CResultColumn(dataSetDocuments.DocumentsSubjectsDetails.ContractorIdColumn,contractorIdAlias),
                    new CResultColumn(dataSetDocuments.Documents.IdColumn, documentIdColAlias),
                    new CResultColumn(dataSetDocuments.Documents.GuidColumn, documentGuidColAlias),
                    new CResultColumn(colObjection,isObjectionColAlias),
                    new CResultColumn(colAgreementSource,isVerifiedColAlias),
                    new CResultColumn(colFrom,validFromColAlias),
                    new CResultColumn(colTo,validToColAlias),
                };
                IDALResult r = DALFExec.ExecuteCmd(DALMaker.MakeJoinReadRequest(dataSetDocuments.DocumentsSubjectsDetails, resultCols, joinCriterias.ToArray(), cond.ToArray(), null, null));
                if (result.Check(r).Error) return result;
                // The objection value is cast straight to bool here, without the DBNull fallback
                // used in GetContractorAgreements.
                foreach (DataRow row in r.ResultDataSet.Tables["LastJoinRead"].Rows)
                {
                    // Contractor and document identifiers are built from both the integer id and
                    // the GUID returned by the join.
                    agreementInfos.Add(new PoohAgreementInfo(
                        new CIdentifier((int)row[contractorIdAlias], (Guid)row[contractorGuidAlias]),
                        new CIdentifier((int)row[documentIdColAlias], (Guid)row[documentGuidColAlias]),
                        (bool)row[isObjectionColAlias],
                        ((Guid)row[isVerifiedColAlias])==DocumentsHierarchy.Dictionaries.AgreementSources.Elements.BiznesPortal.Guid,
                        (DateTime)row[validFromColAlias],
                        (row[validToColAlias] != DBNull.Value ? (DateTime?)row[validToColAlias] : null)
                    ));
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
        /// <summary>
        /// Same query as GetContractorPoohAgreementInfos plus a validity condition for the given
        /// day, returning at most one agreement. agreementInfo stays null when no row matches, so
        /// callers must check for null.
        /// </summary>
        static internal IResult GetContractorPoohAgreementInfoOnDay(Guid contractrorGuid,DateTime day, out IPoohAgreementInfo agreementInfo)
        {
            CResult result = new CResult("AgreementService.GetCurrentContractorPoohAgreementInfo");
            agreementInfo = null;
            try
            {
                List<IJoinCriteria> joinCriterias = new List<IJoinCriteria>();
                List<ICondition> cond = new List<ICondition>();

                DataSetDocuments dataSetDocuments = new PrilaDex.Documents.DataSetDocuments();
                DataTable classificationDataTable = Symfonia.Common.StructTree.Struct.FClasifications.GetClasificationTable(new CIdentifier(DocumentsHierarchy.Classifications.SendingInvoicesAgreements.Guid));
                DataColumn classficationIdCol = classificationDataTable.Columns[Symfonia.Common.StructTree.Struct.FClasifications.ClasificationElementIdColumnName];

                joinCriterias.Add(new CJoinCriteria(dataSetDocuments.DocumentsSubjectsDetails.DocumentIdColumn, dataSetDocuments.Documents.IdColumn));
                joinCriterias.Add(new CJoinCriteria(dataSetDocuments.Documents.GuidColumn, classficationIdCol));

                CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.AgreementsSources.Symbol,
                   out string col1));
                DataColumn colAgreementSource = classificationDataTable.Columns[col1];

                CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.AgreementsDirection.Symbol,
                     out string col2));
                DataColumn colAgreementDirection = classificationDataTable.Columns[col2];

                CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.IsObjection.Symbol,
                    out string col0));
                DataColumn colObjection = classificationDataTable.Columns[col0];

                CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.ValidFromDate.Symbol,
                    out string col3));
                DataColumn colFrom = classificationDataTable.Columns[col3];

                CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.ValidToDate.Symbol,
                    out string col4));
                DataColumn colTo = classificationDataTable.Columns[col4];

                // The day is compared as passed, including any time part, unlike the send/receive
                // checks, which pass date.Date.
                cond.Add(new CCondition(dataSetDocuments.DocumentsSubjectsDetails.ContractorGuidColumn, SSOperationType.SSEqual, contractrorGuid));
                cond.Add(new CCondition(colAgreementSource, SSOperationType.SSIn,
                    new DoubleElementList<Guid>(
                        DocumentsHierarchy.Dictionaries.AgreementSources.Elements.BiznesPortal.Guid,
                        DocumentsHierarchy.Dictionaries.AgreementSources.Elements.BiznesPortalUnverified.Guid)));
                cond.Add(new CCondition(colAgreementDirection, SSOperationType.SSEqual, DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Both.Guid));
                // Valid on the day when ValidFrom <= day and ValidTo is empty or >= day, the same
                // window rule as GetContractorAgreements.
                cond.Add(new CCondition(colFrom, SSOperationType.SSLessOrEqual, day));
                cond.Add(new CCondition(new ICondition[] {
                    new CCondition(colTo, SSOperationType.SSIsNull, DBNull.Value),
                    new CCondition(SSLogic.Or, colTo, SSOperationType.SSGreaterOrEqual, day)
                }));

                string contractorIdAlias = "ContractorId";
                string contractorGuidAlias = "ContractorGuid";
                string validFromColAlias = "ValidFromDate";
                string validToColAlias = "ValidToDate";
                string isObjectionColAlias = "IsObjection";
                string isVerifiedColAlias = "IsVerified";
                string documentIdColAlias = "DocumentId";
                string documentGuidColAlias = "DocumentGuid";

                IResultColumn[] resultCols = new IResultColumn[]
                {
                    new CResultColumn(dataSetDocuments.DocumentsSubjectsDetails.ContractorGuidColumn,contractorGuidAlias),
                    new CResultColumn(dataSetDocuments.DocumentsSubjectsDetails.ContractorIdColumn,contractorIdAlias),
                    new CResultColumn(dataSetDocuments.Documents.IdColumn, documentIdColAlias),
                    new CResultColumn(dataSetDocuments.Documents.GuidColumn, documentGuidColAlias),
                    new CResultColumn(colObjection,isObjectionColAlias),
                    new CResultColumn(colAgreementSource,isVerifiedColAlias),
                    new CResultColumn(colFrom,validFromColAlias),
                    new CResultColumn(colTo,validToColAlias),
                };
                IDALResult r = DALFExec.ExecuteCmd(DALMaker.MakeJoinReadRequest(dataSetDocuments.DocumentsSubjectsDetails, resultCols, joinCriterias.ToArray(), cond.ToArray(), null, null));
                if (result.Check(r).Error) return result;
                // The loop is used only to take the first row; which row comes first when several
                // match is left to the data layer.
                foreach (DataRow row in r.ResultDataSet.Tables["LastJoinRead"].Rows)
                {
                    agreementInfo = new PoohAgreementInfo(
                        new CIdentifier((int)row[contractorIdAlias], (Guid)row[contractorGuidAlias]),
                        new CIdentifier((int)row[documentIdColAlias], (Guid)row[documentGuidColAlias]),
                        (bool)row[isObjectionColAlias],
                        ((Guid)row[isVerifiedColAlias]) == DocumentsHierarchy.Dictionaries.AgreementSources.Elements.BiznesPortal.Guid,
                        (DateTime)row[validFromColAlias],
                        (row[validToColAlias] != DBNull.Value ? (DateTime?)row[validToColAlias] : null));
                    // Stops after the first row, so any further matching agreements are ignored.
                    break;
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Sets ValidTo to finishDate on every BiznesPortal or BiznesPortalUnverified agreement
        /// with direction Both that is valid today, for all contractors, and logs a modification
        /// entry for each. Everything runs in one TransScope, and early returns skip tr.Complete().
        /// </summary>
        static public IResult FinishAllPoohAgreements(DateTime finishDate)
        {
            CResult result = new CResult("AgreementService.GetCurrentContractorPoohAgreement");
            try
            {
                using (TransScope tr = new TransScope())
                {
                    List<ICondition> cond = new List<ICondition>();

                    DataSetDocuments dataSetDocuments = new PrilaDex.Documents.DataSetDocuments();
                    DataTable classificationDataTable = Symfonia.Common.StructTree.Struct.FClasifications.GetClasificationTable(new CIdentifier(DocumentsHierarchy.Classifications.SendingInvoicesAgreements.Guid));
                    DataColumn classficationIdCol = classificationDataTable.Columns[Symfonia.Common.StructTree.Struct.FClasifications.ClasificationElementIdColumnName];

                    CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.AgreementsSources.Symbol,
                        out string col1));
                    DataColumn colAgreementSource = classificationDataTable.Columns[col1];

                    CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.AgreementsDirection.Symbol,
                        out string col2));
                    DataColumn colAgreementDirection = classificationDataTable.Columns[col2];

                    CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.ValidFromDate.Symbol,
                        out string col3));
                    DataColumn colFrom = classificationDataTable.Columns[col3];

                    CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.ValidToDate.Symbol,
                        out string col4));
                    DataColumn colTo = classificationDataTable.Columns[col4];
                    // Same source and direction filter as the Pooh queries, so only agreements
                    // registered by RegisterPoohAgreementData-style sources are touched.
                    cond.Add(new CCondition(colAgreementSource, SSOperationType.SSIn,
                        new DoubleElementList<Guid>(DocumentsHierarchy.Dictionaries.AgreementSources.Elements.BiznesPortal.Guid,
                        DocumentsHierarchy.Dictionaries.AgreementSources.Elements.BiznesPortalUnverified.Guid)));
                    cond.Add(new CCondition(colAgreementDirection, SSOperationType.SSEqual,
                        DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Both.Guid));
                    // DateTime.Today is the reference day rather than finishDate, so the selection
                    // is the set of agreements valid today, whatever end date is being set.
                    cond.Add(new CCondition(colFrom, SSOperationType.SSLessOrEqual, DateTime.Today));

                    cond.Add(new CCondition(new ICondition[] {
                         new CCondition(colTo, SSOperationType.SSIsNull, DBNull.Value),
                         new CCondition(SSLogic.Or, colTo, SSOperationType.SSGreaterOrEqual, DateTime.Today)
                    }));
                    // The read fills classificationDataTable, whose rows are then edited and saved
                    // as a whole.
                    if (result.Check(DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(classificationDataTable, cond.ToArray()))).Error) return result;
                    if (classificationDataTable.Rows is not null) {
                        foreach (DataRow row in classificationDataTable.Rows) {
                            // Each selected row is given the same end date.
                            row[colTo.ColumnName] = finishDate;
                            // The classification element id column carries the document GUID, so
                            // the history entry is attached to the agreement document. These
                            // entries are written before the save below.
                            if (result.Check(FDocumentsHistory.LogOnDocumentOperation(new CIdentifier((Guid)row[classficationIdCol.ColumnName]), DocumentHistoryLabels.AgreementModification,
                                 DocumentsHierarchy.OperationTypes.AgreementModification.Id)).Error) return result;
                        }
                        // One save call writes all edited rows together.
                        if (result.Check(DALFExec.ExecuteCmd(DALMaker.MakeRequest("SCTReservedCommandSave", classificationDataTable))).Error) return result;

                    }
                    tr.Complete();
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
        #endregion

        #region IsAgreementFromBiznesPortal
        /// <summary>
        /// Convenience overload that takes the source from an agreement object; it reads
        /// AgreementSourceId.GuidId, so the agreement must have a source set.
        /// </summary>
        static public bool IsAgreementFromBiznesPortal(ISendingInvoicesAgreement agreement)
        {
            return IsAgreementFromBiznesPortal(agreement.AgreementSourceId.GuidId);
        }
        /// <summary>
        /// True for either BiznesPortal source element, verified or not; every other source gives
        /// false.
        /// </summary>
        static public bool IsAgreementFromBiznesPortal(Guid agreementSourceId)
        {
            return agreementSourceId.Equals(DocumentsHierarchy.Dictionaries.AgreementSources.Elements.BiznesPortal.Guid)
                || agreementSourceId.Equals(DocumentsHierarchy.Dictionaries.AgreementSources.Elements.BiznesPortalUnverified.Guid);
        }
        #endregion

        #region Set/Invert/Confirm/Unconfirm
        /// <summary>
        /// Sets IsObjection to false on every classification row where it is null, across all
        /// agreements and contractors, so an unset objection is stored as consent. Runs in one
        /// TransScope; early returns skip tr.Complete().
        /// </summary>
        static public IResult SetAllAgreementsAsAgrees()
        {
            CResult result = new CResult("AgreementService.SetAllPoohAgreementsAsAgrees");
            try
            {
                using (TransScope tr = new TransScope())
                {
                    List<ICondition> cond = new List<ICondition>();

                    DataSetDocuments dataSetDocuments = new PrilaDex.Documents.DataSetDocuments();
                    DataTable classificationDataTable = Symfonia.Common.StructTree.Struct.FClasifications.GetClasificationTable(
                        new CIdentifier(DocumentsHierarchy.Classifications.SendingInvoicesAgreements.Guid));

                    CResult.Verify(Symfonia.Common.StructTree.Struct.FClasifications.GetDimColumnName(DocumentsHierarchy.Dimensions.IsObjection.Symbol,
                        out string col0));
                    DataColumn colObjection = classificationDataTable.Columns[col0];

                    // Only rows with a null objection are read, so explicit true or false values
                    // are never changed.
                    cond.Add(new CCondition(colObjection, SSOperationType.SSIsNull, DBNull.Value));
                    if (result.Check(DALFExec.ExecuteCmd(DALMaker.MakeReadRequest(classificationDataTable, cond.ToArray()))).Error) return result;
                    if (classificationDataTable.Rows is not null) {
                        foreach (DataRow row in classificationDataTable.Rows) {
                            // False means consent, matching how GetContractorAgreements already
                            // reads a DBNull objection.
                            row[colObjection.ColumnName] = false;
                        }
                        if (result.Check(DALFExec.ExecuteCmd(DALMaker.MakeRequest("SCTReservedCommandSave", classificationDataTable))).Error) return result;
                    }
                    tr.Complete();
                }

            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
        #endregion
        /// <summary>
        /// Builds a small XML document for an agreement and embeds it into the PDF at pdfPath. The
        /// root gets, in order, the version element from the header template, a Wystawca element
        /// with the contractor's data and a Tresc element holding content as text.
        /// </summary>
        static public IResult CreateXMLForAgreementPDF(string pdfPath, IRepositoryContractor contractor, string content)
        {
            CResult result = new CResult("AgreementService.CreateXML");
            try {

                // The declaration and the header text form a complete document with an empty body,
                // which LoadXml parses so elements can then be appended through the DOM.
                string agreementXML = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n";
                agreementXML += string.Format(DS_NaglowekStart, DS_CurrentAgreementVersion) + "\n" + DS_NaglowekEnd;

                XmlDocument xmlReg = new XmlDocument();
                xmlReg.LoadXml(agreementXML);

                XmlElement docElem = xmlReg.DocumentElement;

                // The Wystawca element is created first and filled by
                // _CreateWystawcaXMLElementInnerXML before it is attached to the root.
                XmlElement tmpElem = xmlReg.CreateElement(DS_Wystawca);
                // The filler's result goes through CheckAndVerify rather than the early-return
                // pattern used for the embed call.
                result.CheckAndVerify(_CreateWystawcaXMLElementInnerXML(ref tmpElem, contractor));
                docElem.InsertBefore(tmpElem, null);

                // Setting InnerText escapes XML special characters in content, so it is stored as
                // text and not parsed as markup.
                XmlElement entityElem = xmlReg.CreateElement(DS_Tresc);
                entityElem.InnerText = content;
                docElem.InsertBefore(entityElem, null);

                // The embed call receives the in-memory document, the file path and the eZgoda
                // section name from Consts.
                if (result.Check(SageElectronicDocumentInterchange.EmbedXmlInPdfFile(xmlReg, pdfPath, Consts.PdfXmlSectionName_eZgoda)).Error) return result;
            } catch(Exception e) { result.Add(e); }
            return result;
        }
        /// <summary>
        /// Toggles IsActive on each agreement and saves them, logging an "effort" history entry per
        /// agreement before the toggle and a success entry after the save. The first loop logs and
        /// flips the flags before the permission check, so when the check fails the caller's
        /// objects are already flipped and the effort entries have already been logged.
        /// </summary>
        static public IResult InvertAgreementsActivity(List<ISendingInvoicesAgreement> agreements)
        {
            CResult result = new CResult("AgreementService.InvertAgreementsActivity");
            try {
                // The effort label is chosen from the state before the flip: an active agreement
                // gets EffortToDesactivateAgreement, an inactive one EffortToActivateAgreement.
                foreach (ISendingInvoicesAgreement agreement in agreements) {
                    if (agreement.IsActive) {
                        if (result.Add(FDocumentsHistory.LogOnDocumentOperation(agreement.Id,
                            DocumentHistoryLabels.EffortToDesactivateAgreement,
                            DocumentsHierarchy.OperationTypes.EffortToDesactivateAgreement.Id)).Error) return result;
                    }
                    else {
                        if (result.Add(FDocumentsHistory.LogOnDocumentOperation(agreement.Id,
                            DocumentHistoryLabels.EffortToActivateAgreement,
                            DocumentsHierarchy.OperationTypes.EffortToActivateAgreement.Id)).Error) return result;
                    }
                    // Flipped in memory only; nothing is stored until SaveDocuments below.
                    agreement.IsActive = !agreement.IsActive;
                }
                // Requires the agreements-management right for the current user.
                if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsManagement)).Error) 
                    return result;
                // Saving and success logging share one TransScope; any early return leaves the
                // block before trans.Complete().
                using (TransScope trans = new TransScope()) {
                    if (result.Add(FDocuments.SaveDocuments(agreements.ToArray())).Error) return result;
                    // The success label now follows the new state, so an agreement that became
                    // active gets AgreementActivationSucces.
                    foreach (ISendingInvoicesAgreement agreement in agreements) {
                        if (agreement.IsActive) {
                            if (result.Add(FDocumentsHistory.LogOnDocumentOperation(agreement.Id,
                                DocumentHistoryLabels.AgreementActivationSucces,
                                DocumentsHierarchy.OperationTypes.AgreementActivationSucces.Id)).Error) return result;
                        }
                        else {
                            if (result.Add(FDocumentsHistory.LogOnDocumentOperation(agreement.Id,
                                DocumentHistoryLabels.AgreementDesactivationSucces,
                                DocumentsHierarchy.OperationTypes.AgreementDesactivationSucces.Id)).Error) return result;
                        }
                    }
                    trans.Complete();
                }
            }
            catch(Exception e) { result.Add(e); }
            return result;
        }
        /// <summary>
        /// Logs an effort-to-unconfirm entry per agreement, checks the confirmation right and
        /// electronic-invoice usage, then saves the agreements and logs success entries inside one
        /// TransScope. IsConfirmed is set to false only when withSetConfirmedToFalse is true;
        /// otherwise the agreements are saved with whatever IsConfirmed they already hold.
        /// </summary>
        static public IResult UnconfirmAgreements(List<ISendingInvoicesAgreement> agreements, bool withSetConfirmedToFalse)
        {
            CResult result = new CResult("AgreementService.UnconfirmAgreements");
            try {
                foreach (ISendingInvoicesAgreement agreement in agreements) {
                    // The in-memory change happens before the permission and usage checks, so a
                    // failed check returns with the objects already changed.
                    if (withSetConfirmedToFalse) agreement.IsConfirmed = false;
                    if (result.Add(FDocumentsHistory.LogOnDocumentOperation(agreement.Id,
                        DocumentHistoryLabels.EffortToUnconfirmAgreement,
                        DocumentsHierarchy.OperationTypes.EffortToUnconfirmAgreement.Id)).Error) return result;
                }

                // Needs the confirmation-and-decline right; a missing right stops the method
                // before anything is saved.
                if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsConfirmationAndDecline)).Error) 
                    return result;
                // Electronic-invoice usage is checked after the permission, and a failure stops
                // the method before the save.
                if (result.Add(DocumentsSystemParametersService.CheckElectronicInvoicesUsage()).Error) return result;

                using (TransScope tr = new TransScope()) {
                    // The save runs inside a permission scope for both the confirmation and the
                    // management rights, and the scope is disposed right after SaveDocuments.
                    using (SecurityManager.CreatePermissionScope(
                        PermissionData.EDF_Permission_AgreementsConfirmationAndDecline,
                        PermissionData.EDF_Permission_AgreementsManagement)
                    ) {
                        if (result.Add(FDocuments.SaveDocuments(agreements.ToArray())).Error) return result;
                    }
                    // Success entries are logged only after all agreements were saved.
                    foreach (ISendingInvoicesAgreement agreement in agreements) {
                        if (result.Add(FDocumentsHistory.LogOnDocumentOperation(agreement.Id,
                            DocumentHistoryLabels.AgreementUnconfirmationSuccess,
                            DocumentsHierarchy.OperationTypes.AgreementUnconfirmationSuccess.Id)).Error) return result;
                    }
                    tr.Complete();
                }
            }
            catch(Exception e) { result.Add(e); }
            return result;
        }

        /// <summary>
        /// Overload used for normal confirmation: it always goes through the permission check and
        /// scope.
        /// </summary>
        static public IResult ConfirmAgreements(List<ISendingInvoicesAgreement> agreements)
        {
            return ConfirmAgreements(agreements, false);
        }
        /// <summary>
        /// Marks every agreement as confirmed and saves them, with the same effort/save/success
        /// logging sequence as UnconfirmAgreements. When confirmNewExternalAgr is true, both the
        /// user permission check and the permission scope around the save are skipped; the
        /// electronic-invoice usage check still applies.
        /// </summary>
        static public IResult ConfirmAgreements(List<ISendingInvoicesAgreement> agreements, bool confirmNewExternalAgr)
        {
            CResult result = new CResult("AgreementService.ConfirmAgreements");
            try {
                foreach (ISendingInvoicesAgreement agreement in agreements) {
                    // Set unconditionally before any check, so a failing check returns with the
                    // objects already marked confirmed.
                    agreement.IsConfirmed = true;
                    if (result.Add(FDocumentsHistory.LogOnDocumentOperation(agreement.Id,
                        DocumentHistoryLabels.EffortToConfirmAgreement,
                        DocumentsHierarchy.OperationTypes.EffortToConfirmAgreement.Id)).Error) return result;
                }
                // Without the external flag, the current user must hold the
                // confirmation-and-decline right.
                if (!confirmNewExternalAgr)
                    if (result.Add(SecurityManager.CheckCurrentUserOperationRight(PermissionData.EDF_Permission_AgreementsConfirmationAndDecline)).Error) 
                        return result;
                if (result.Add(DocumentsSystemParametersService.CheckElectronicInvoicesUsage()).Error) return result;

                // Both branches save the same array; they differ only in whether the permission
                // scope surrounds the save.
                using (TransScope tr = new TransScope()) {
                    if (!confirmNewExternalAgr) {
                        using (SecurityManager.CreatePermissionScope(
                            PermissionData.EDF_Permission_AgreementsConfirmationAndDecline,
                            PermissionData.EDF_Permission_AgreementsManagement)
                        ) {
                            if (result.Add(FDocuments.SaveDocuments(agreements.ToArray())).Error) return result;
                        }
                    }
                    else {
                        if (result.Add(FDocuments.SaveDocuments(agreements.ToArray())).Error) return result;
                    }
                    foreach (ISendingInvoicesAgreement agreement in agreements) {
                        if (result.Add(FDocumentsHistory.LogOnDocumentOperation(agreement.Id,
                            DocumentHistoryLabels.AgreementConfirmationSuccess,
                            DocumentsHierarchy.OperationTypes.AgreementConfirmationSuccess.Id)).Error) return result;
                    }
                    tr.Complete();
                }
            }
            catch(Exception e) { result.Add(e); }
            return result;
        }
        /// <summary>
        /// Compares a planned agreement (contractor, direction, window, objection flag) with the
        /// contractor's stored active, confirmed agreements and sorts every overlapping one into
        /// four lists: conflicted, common-time, deleted, or new. The agreement identified by
        /// checkedAgreementId is skipped so an agreement is not compared with itself. All four
        /// lists are created first, so callers always get non-null lists.
        /// </summary>
        static public IResult CheckConflictedAgreements(IIdentifier contractorId,
  Guid agreementDirectionGuid,
  DateTime validFrom,
  DateTime validTo,
  bool isObjection,
  IIdentifier checkedAgreementId,
  out List<IAgreementInfo> commonTimeAgreements,
  out List<IAgreementInfo> conflictedAgreements,
  out List<IAgreementInfo> deletedAgreements,
  out List<IAgreementInfo> newAgreements)
        {
            commonTimeAgreements = new List<IAgreementInfo>();
            conflictedAgreements = new List<IAgreementInfo>();
            deletedAgreements = new List<IAgreementInfo>();
            newAgreements = new List<IAgreementInfo>();
            // Parameter validation requires validFrom strictly before validTo and a contractor id
            // that is non-empty and not of NoId kind; CheckConflictedAgreementsWithSMF allows
            // equal dates.
            CResult result = SCTParamsValidator.Validate("CheckConflictedAgreements",
                    new CParamValidator("validFrom", validFrom, validFrom < validTo),
                    new CParamValidator("contractorId", contractorId, !CIdentifier.IsNullOrEmpty(contractorId) && (contractorId.Kind != SSIDKind.NoId))
                    );
            try {
                // Directions that can overlap the planned one: a Both agreement is compared with
                // Both, My and Theirs, while My or Theirs is compared with itself and Both. For
                // example, a planned My agreement is checked against My and Both, never Theirs.
                List<Guid> directionsGuids = new List<Guid>();
                directionsGuids.Add(agreementDirectionGuid);
                if (agreementDirectionGuid.Equals(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Both.Guid)) {
                    directionsGuids.Add(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.My.Guid);
                    directionsGuids.Add(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Theirs.Guid);
                }
                else {
                    directionsGuids.Add(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Both.Guid);
                }
                List<IAgreementInfo> agrInfos = null;
                // The null date argument means agreements from any period are read; overlap is
                // worked out in the loop below.
                if (result.Check(GetContractorAgreements(contractorId, directionsGuids, null, null, out agrInfos)).Error) return result;
                // No stored agreements means no conflicts: the method returns with all four lists
                // empty.
                if (agrInfos is null || agrInfos.Count == 0) {
                    return result;
                }
                foreach (IAgreementInfo agrInfo in agrInfos) {
                    // An empty checkedAgreementId disables skipping, which is the case when
                    // checking a new, not yet saved agreement.
                    if (!CIdentifier.IsNullOrEmpty(checkedAgreementId) && agrInfo.DocumentId.Equals(checkedAgreementId)) {
                        continue;
                    }
                    // The stored bounds are cut to midnight unless they are the SCT min/max
                    // sentinels, while the planned validFrom and validTo are used with their time
                    // part.
                    DateTime fromDate = agrInfo.ValidFrom;
                    if (fromDate != SCTDateTime.MinValue) fromDate = new DateTime(fromDate.Year, fromDate.Month, fromDate.Day, 0, 0, 0);
                    // A missing end becomes SCTDateTime.MaxValue, so an open-ended agreement
                    // overlaps everything after its start.
                    DateTime toDate = agrInfo.ValidTo.HasValue ? agrInfo.ValidTo.Value : SCTDateTime.MaxValue;
                    if (toDate != SCTDateTime.MaxValue) toDate = new DateTime(toDate.Year, toDate.Month, toDate.Day, 0, 0, 0);

                    // Both values get set only when the windows overlap, that is validFrom <=
                    // toDate and validTo >= fromDate. For example, stored from day 10 (time
                    // removed) with no end against planned day 1 to day 31: commonFrom = day 10,
                    // commonTo = day 31. Stored day 1 to day 5 against planned day 10 to day 20:
                    // validFrom > toDate, so neither is set.
                    DateTime? commonFrom = null,commonTo = null;
                    // The overlap start is the later of the two starts.
                    if (validFrom <= toDate) {
                        if (validFrom >= fromDate) commonFrom = validFrom;
                        else commonFrom = fromDate;
                        // The overlap end is the earlier of the two ends; it stays null when the
                        // planned window ends before the stored one starts.
                        if (validTo >= fromDate) {
                            if (validTo <= toDate) commonTo = validTo;
                            else commonTo = toDate;
                        }
                    }

                    // Only overlapping agreements are sorted; non-overlapping ones go into no
                    // list.
                    if (commonFrom.HasValue && commonTo.HasValue) {
                        
                        // A BiznesPortal agreement conflicts when either side is an objection; two
                        // overlapping consents are accepted and listed nowhere.
                        if (agrInfo.IsFromBiznesPortal) {
                            if (agrInfo.IsObjection) {
                                conflictedAgreements.Add(agrInfo);
                            }
                            else if (isObjection) {
                                conflictedAgreements.Add(agrInfo);
                            }
                        }
                        else {
                            // This branch covers a stored objection, or equal objection flags on
                            // both sides.
                            if (agrInfo.IsObjection || agrInfo.IsObjection == isObjection) {
                                // Equal flags: the stored document is loaded to read its
                                // direction. The same direction, or a stored Both, conflicts;
                                // otherwise the directions differ (for example My against Theirs)
                                // and it is listed as common-time.
                                if (agrInfo.IsObjection == isObjection) {
                                    IDocument agreementDoc;
                                    FDocuments.GetDocument(agrInfo.DocumentId, out agreementDoc);
                                    ISendingInvoicesAgreement pIAgreement = new SendingInvoicesAgreement(agreementDoc);
                                    // The stored direction comes from the loaded document, because
                                    // AgreementInfo does not carry it.
                                    if (agreementDirectionGuid == pIAgreement.AgreementDirectionId.GuidId
                                        || pIAgreement.AgreementDirectionId.GuidId.Equals(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Both.Guid))
                                        conflictedAgreements.Add(agrInfo);
                                    else
                                        commonTimeAgreements.Add(agrInfo);
                                }
                                else conflictedAgreements.Add(agrInfo);
                            }
                            else {
                                // Remaining case: stored consent against a planned objection.
                                if (isObjection) {
                                    IDocument agreementDoc;
                                    FDocuments.GetDocument(agrInfo.DocumentId, out agreementDoc);
                                    ISendingInvoicesAgreement pIAgreement = new SendingInvoicesAgreement(agreementDoc);
                                    // A stored Both consent against a planned single-direction
                                    // objection goes to newAgreements rather than deleted or
                                    // common-time.
                                    if (pIAgreement.AgreementDirectionId.GuidId.Equals(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Both.Guid)
                                        && !agreementDirectionGuid.Equals(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Both.Guid))
                                        newAgreements.Add(agrInfo);
                                    else
                                    {
                                        // The threshold is midnight of the day before the planned
                                        // start, compared with the stored start including its
                                        // time. For example, planned start on day 10 gives
                                        // threshold day 9 00:00: a stored start on day 9 at 12:00
                                        // or on day 12 goes to deleted, while a stored start
                                        // exactly at day 9 00:00 or earlier goes to common-time.
                                        if (agrInfo.ValidFrom > validFrom.Date.AddDays(-1))
                                        {
                                            deletedAgreements.Add(agrInfo);
                                        }
                                        else
                                        {
                                            commonTimeAgreements.Add(agrInfo);
                                        }
                                    }
                                }
                                else commonTimeAgreements.Add(agrInfo);
                            }


                        }
                    }
                }

            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
        /// <summary>
        /// Like CheckConflictedAgreements, but it only considers agreements with source Created or
        /// Outside, of any direction, and reports only overlapping objections. Those starting after
        /// midnight of the day before validFrom go to deleted; earlier ones go to conflicted, and
        /// overlapping consents are ignored.
        /// </summary>
        static public IResult CheckConflictedAgreementsWithSMF(IIdentifier contractorId,
 DateTime validFrom,
 DateTime validTo,
 IIdentifier checkedAgreementId,
 out List<IAgreementInfo> conflictedAgreements,
 out List<IAgreementInfo> deletedAgreements)
        {
            conflictedAgreements = new List<IAgreementInfo>();
            deletedAgreements = new List<IAgreementInfo>();
            // Here validFrom may equal validTo, allowing a one-day planned window.
            CResult result = SCTParamsValidator.Validate("CheckConflictedAgreements",
                    new CParamValidator("validFrom", validFrom, validFrom <= validTo),
                    new CParamValidator("contractorId", contractorId, !CIdentifier.IsNullOrEmpty(contractorId) && (contractorId.Kind != SSIDKind.NoId))
                    );
            try
            {                
                // Only the Created and Outside sources are compared, so BiznesPortal agreements
                // are never reported by this method.
                List<Guid> agreementSourceGuids = new List<Guid>();
                agreementSourceGuids.Add(DocumentsHierarchy.Dictionaries.AgreementSources.Elements.Created.Guid);
                agreementSourceGuids.Add(DocumentsHierarchy.Dictionaries.AgreementSources.Elements.Outside.Guid);
                List<IAgreementInfo> agrInfos = null;
                // A null direction list means agreements of every direction are read.
                if (result.Check(GetContractorAgreements(contractorId, null, agreementSourceGuids, null, out agrInfos)).Error) return result;
                if (agrInfos is null || agrInfos.Count == 0)
                {
                    return result;
                }
                foreach (IAgreementInfo agrInfo in agrInfos)
                {
                    if (!CIdentifier.IsNullOrEmpty(checkedAgreementId) && agrInfo.DocumentId.Equals(checkedAgreementId))
                    {
                        continue;
                    }
                    // Bounds are normalised and the overlap is computed exactly as in
                    // CheckConflictedAgreements.
                    DateTime fromDate = agrInfo.ValidFrom;
                    if (fromDate != SCTDateTime.MinValue) fromDate = new DateTime(fromDate.Year, fromDate.Month, fromDate.Day, 0, 0, 0);
                    DateTime toDate = agrInfo.ValidTo.HasValue ? agrInfo.ValidTo.Value : SCTDateTime.MaxValue;
                    if (toDate != SCTDateTime.MaxValue) toDate = new DateTime(toDate.Year, toDate.Month, toDate.Day, 0, 0, 0);

                    DateTime? commonFrom = null, commonTo = null;
                    if (validFrom <= toDate)
                    {
                        if (validFrom >= fromDate) commonFrom = validFrom;
                        else commonFrom = fromDate;
                        if (validTo >= fromDate)
                        {
                            if (validTo <= toDate) commonTo = validTo;
                            else commonTo = toDate;
                        }
                    }

                    // Both overlap bounds must be set for the agreement to be considered.
                    if (commonFrom.HasValue && commonTo.HasValue)
                    {
                            // Overlapping consents fall through and land in neither list.
                            if (agrInfo.IsObjection)
                            {
                                // Same day-before threshold as in CheckConflictedAgreements: with
                                // planned start on day 10, a stored objection from day 9 at 12:00
                                // goes to deleted, one from day 8 goes to conflicted.
                                if (agrInfo.ValidFrom > validFrom.Date.AddDays(-1))
                                {
                                    deletedAgreements.Add(agrInfo);
                                }
                                else
                                {
                                    conflictedAgreements.Add(agrInfo);
                                }
                            }
                    }
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Returns canSend = true as soon as one document passes
        /// CheckIfCanSendDocumentByIndividualAgreement. An empty list leaves canSend false, and
        /// each document's check overwrites the value, so it is true only when the method stops
        /// early.
        /// </summary>
        static public IResult CheckIfCanSendAnyDocumentByIndividualAgreement(List<IDocument> documents, out bool canSend)
        {
            CResult result = new CResult("AgreementService.CheckIfCanSendAnyDocumentByIndividualAgreement");
            canSend = false;
            // An error from any document's check ends the loop and returns that result.
            foreach (IDocument document in documents) {
                if (result.Check(CheckIfCanSendDocumentByIndividualAgreement(document,out canSend)).Error) return result;
                // The first document that can be sent ends the search; later documents are not
                // checked.
                if (canSend)
                {
                    return result;
                }
            }
            return result;
        }
        /// <summary>
        /// Decides whether a document may be sent under individual agreements. It uses the first
        /// subject that has the Recipient role and is a contractor, and reads that contractor's
        /// Theirs or Both agreements from the Created and Outside sources, once for today and once
        /// for the document's issue date. canSend starts false and stays false when there is no
        /// such recipient.
        /// </summary>
        internal static IResult CheckIfCanSendDocumentByIndividualAgreement(IDocument document, out bool canSend)
        {
            CResult result = new CResult("AgreementService.CheckIfCanSendDocumentByIndividualAgreement");
            canSend = false;
            try
            {
                // Subjects are scanned in order; the break below means only the first matching
                // recipient counts.
                foreach (IDocumentSubject role in document.Subjects) {
                    if (role.Role.Id.GuidId == DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Recipient.Guid
                        && role.Kind == SubjectKind.ContractorSubject)
                    {
                        List<IAgreementInfo> curAgreementInfos = null;
                        List<IAgreementInfo> docTimeAgreementInfos = null;
                        // Theirs and Both are the directions read for sending; the receive check
                        // uses My and Both instead.
                        List<Guid> inputDirectionGuids = new List<Guid>();
                        inputDirectionGuids.Add(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Theirs.Guid);
                        inputDirectionGuids.Add(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Both.Guid);
                        // BiznesPortal sources are left out, so only Created and Outside
                        // agreements allow sending here.
                        List<Guid> agreementSourceGuids = new List<Guid>();
                        agreementSourceGuids.Add(DocumentsHierarchy.Dictionaries.AgreementSources.Elements.Created.Guid);
                        agreementSourceGuids.Add(DocumentsHierarchy.Dictionaries.AgreementSources.Elements.Outside.Guid);
                        // role.Id is passed as the contractor identifier and is resolved by
                        // GetContractorAgreements when it is not ById; DateTime.Now.Date makes
                        // today's check use midnight.
                        if (result.Check(GetContractorAgreements(role.Id, inputDirectionGuids, agreementSourceGuids, DateTime.Now.Date,out curAgreementInfos)).Error) return result; 
                        // The second read uses the document's IssueDate, so an agreement must
                        // cover both today and the issue date.
                        if (result.Check(GetContractorAgreements(role.Id, inputDirectionGuids,agreementSourceGuids, document.IssueDate, out docTimeAgreementInfos)).Error) return result;
                        // If either read finds nothing, canSend stays false. For example, an
                        // agreement valid today but starting after the issue date gives an empty
                        // second list and the document cannot be sent.
                        if (curAgreementInfos.Count > 0 && docTimeAgreementInfos.Count > 0)
                        {
                            // Both result sets are merged so a single loop checks every agreement
                            // found.
                            curAgreementInfos.AddRange(docTimeAgreementInfos);
                            if (curAgreementInfos is not null && curAgreementInfos.Count > 0)
                            {
                                foreach (IAgreementInfo agreementInfo in curAgreementInfos)
                                {
                                    // canSend is recomputed per agreement and the method returns
                                    // at the first objection, so it ends true only when every
                                    // merged agreement is a consent.
                                    canSend = !agreementInfo.IsObjection;
                                    if (!canSend)
                                    {
                                        return result;
                                    }
                                }
                            }
                        }
                         
                        // Ends the subject scan after the first recipient contractor, whatever the
                        // outcome for it.
                        break;
                    }

                }
            }
            catch(Exception e) { result.Add(e); }
            return result;
        }

        /// <summary>
        /// Reports whether presumed agreement mode is on: an electronic-invoice licence exists, the
        /// EDF_Presumed_Agreement_Mode parameter is true (false when unset) and the user has the
        /// FDMSymfoniaBasic functionality permission. The result is cached and recomputed at most
        /// once per 30 seconds per session.
        /// </summary>
        static public bool IsInPresumedAgreementMode()
        {
            // Recomputes when the last check in this session is more than 30 seconds old. For
            // example, a check at second 0 is reused until second 30, and the next call after that
            // recomputes.
            if (SessionData.IsInPresumedAgreementMode_LastCheckTime.AddSeconds(30) < SCTDateTime.Now) {
                // The && chain stops at the first false condition, so the parameter and permission
                // are not read when no licence exists.
                isInPresumedAgreementMode = DocumentsSystemParametersService.CheckElectronicInvoicesLicenceExisting().Success
                    && ParametersService.GetBoolParameterValue(false, ParametersFuncionality.EDF_Presumed_Agreement_Mode)
                    && SecurityManager.HasFunctionalityPermission(ApplicationFuncionality.FDMSymfoniaBasic);
                // The timestamp is written only after recomputing, so calls within the 30 seconds
                // return the cached static flag.
                SessionData.IsInPresumedAgreementMode_LastCheckTime = SCTDateTime.Now;
            }
            return isInPresumedAgreementMode;
        }

        /// <summary>
        /// Overload with no source filter: agreements from every source are considered.
        /// </summary>
        static public IResult CheckSendPosibilityForContractorAtDate(Guid contractorGuid, DateTime date, out Guid agreementGuid, out AgreementStates agreementState)
        {
            return CheckSendPosibilityForContractorAtDate(contractorGuid, date, null, out agreementGuid, out agreementState);
        }
        /// <summary>
        /// Tells whether invoices may be sent to a contractor on a date, through agreementState and
        /// the GUID of the agreement that decided it. With no matching agreement the state reflects
        /// presumed mode (NoAgreementAndPresumedConsent or NoAgreementAndNoPresumedConsent) and
        /// agreementGuid stays Guid.Empty. The outputs are set before the try block, so they hold
        /// defined values even when an error is returned.
        /// </summary>
        static public IResult CheckSendPosibilityForContractorAtDate(Guid contractorGuid, DateTime date, IEnumerable<Guid> agreementSourceGuids, out Guid agreementGuid, out AgreementStates agreementState)
        {
            CResult result = new CResult("AgreementService.CheckSendPosibilityForContractorAtDate");
            agreementGuid = Guid.Empty;
            // Presumed mode is read first and becomes the answer when no agreement exists for the
            // date.
            bool canSend = IsInPresumedAgreementMode();
            if (canSend) agreementState = AgreementStates.NoAgreementAndPresumedConsent;
            else agreementState = AgreementStates.NoAgreementAndNoPresumedConsent;
            try {
                List<IAgreementInfo> agreementInfos = null;
                // Sending looks at Theirs and Both agreements valid on the date's day (its time
                // part removed); a null agreementSourceGuids means any source.
                List<Guid> inputDirectionGuids = new List<Guid>();
                inputDirectionGuids.Add(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Theirs.Guid);
                inputDirectionGuids.Add(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Both.Guid);
                // The contractor GUID is wrapped in a CIdentifier, which GetContractorAgreements
                // resolves to the integer id before querying.
                if (result.Check(GetContractorAgreements(new CIdentifier(contractorGuid), inputDirectionGuids, agreementSourceGuids, date.Date, out agreementInfos)).Error) return result;
                if (agreementInfos is not null && agreementInfos.Count > 0) {
                    // Each agreement overwrites agreementGuid and the state, and the first
                    // objection returns at once. For example, rows consent A then objection B give
                    // Objection with B's GUID; two consents A then C give Consent with C's GUID.
                    foreach (IAgreementInfo agreementInfo in agreementInfos) {
                        // Without an objection the reported GUID is that of the last agreement
                        // read.
                        agreementGuid = agreementInfo.DocumentId.GuidId;
                        if (agreementInfo.IsObjection) agreementState = AgreementStates.Objection;
                        else agreementState = AgreementStates.Consent;
                        canSend = !agreementInfo.IsObjection;
                        if (!canSend)
                        {
                            return result;
                        }
                    }
                }
                else
                {
                    // Sets the same no-agreement state as the initial assignment above, again from
                    // presumed mode.
                    if (canSend) agreementState = AgreementStates.NoAgreementAndPresumedConsent;
                    else agreementState = AgreementStates.NoAgreementAndNoPresumedConsent;
                }
            }
            catch(Exception e) { result.Add(e); }
            return result;
        }
        /// <summary>
        /// Overload with no source filter for the receive check.
        /// </summary>
        static public IResult CheckReceivePosibilityFromContractorAtDate(Guid contractorGuid, DateTime date, out Guid agreementGuid, out AgreementStates agreementState)
        {
            return CheckReceivePosibilityFromContractorAtDate(contractorGuid, date, null, out agreementGuid, out agreementState);
        }
        /// <summary>
        /// Mirror of CheckSendPosibilityForContractorAtDate for receiving: the same state and GUID
        /// rules, presumed-mode fallback and first-objection return, but with agreements of
        /// direction My or Both.
        /// </summary>
        static public IResult CheckReceivePosibilityFromContractorAtDate(Guid contractorGuid, DateTime date, IEnumerable<Guid> agreementSourceGuids, out Guid agreementGuid, out AgreementStates agreementState)
        {
            CResult result = new CResult("AgreementService.CheckSendPosibilityForContractorAtDate");
            agreementGuid = Guid.Empty;
            bool canSend = IsInPresumedAgreementMode();
            if (canSend) agreementState = AgreementStates.NoAgreementAndPresumedConsent;
            else agreementState = AgreementStates.NoAgreementAndNoPresumedConsent;
            try
            {
                List<IAgreementInfo> agreementInfos = null;
                List<Guid> inputDirectionGuids = new List<Guid>();
                // My and Both replace Theirs and Both used for sending; this is the only
                // difference from the send check.
                inputDirectionGuids.Add(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.My.Guid);
                inputDirectionGuids.Add(DocumentsHierarchy.Dictionaries.AgreementDirection.Elements.Both.Guid);
                if (result.Check(GetContractorAgreements(new CIdentifier(contractorGuid), inputDirectionGuids, agreementSourceGuids, date.Date, out agreementInfos)).Error) return result;
                if (agreementInfos is not null && agreementInfos.Count > 0)
                {
                    foreach (IAgreementInfo agreementInfo in agreementInfos)
                    {
                        // As in the send check, agreementGuid ends as the first objection found,
                        // or else the last consent read.
                        agreementGuid = agreementInfo.DocumentId.GuidId;
                        if (agreementInfo.IsObjection) agreementState = AgreementStates.Objection;
                        else agreementState = AgreementStates.Consent;
                        canSend = !agreementInfo.IsObjection;
                        if (!canSend)
                        {
                            return result;
                        }
                    }
                }
                else
                {
                    if (canSend) agreementState = AgreementStates.NoAgreementAndPresumedConsent;
                    else agreementState = AgreementStates.NoAgreementAndNoPresumedConsent;
                }
            }
            catch (Exception e) { result.Add(e); }
            return result;
        }
    }
}
