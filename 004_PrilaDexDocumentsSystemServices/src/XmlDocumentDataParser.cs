/*
 * Converts between stored e-invoice XML and the application's document, contractor, employee and
 * company objects. Readers find a DokumentHandlowy, DokumentZamowienia or DokumentArchiwum node
 * under the root and pull child values through small string, date and Guid helpers. Most failures
 * are added to an IResult instead of being thrown. Writers either build a new FormatXML tree for
 * purchase documents and foreign orders, or reload a stored attachment and patch its identifiers
 * and receipt date. Contractor resolution maps a Guid from the XML to a local contractor using
 * stored coordinations, a filtered search and, when needed, the user's choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using PrilaDex.Documents;
using System.IO;
using PrilaDex.DocumentsRepository.Definitions;
using PrilaDex.DocumentsSystem.Definitions;
using PrilaDex.PointsOfViews;
using SD = Symfonia.Common.Subjects.DSSubjects;
using PrilaDex.Tools;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Contractors;
using Symfonia.Common.Subjects.Contacts;
using Symfonia.Common.Subjects.BankingInfos;
using Symfonia.Common.Subjects.Company;
using ScCmp = Symfonia.Common.Subjects.Company;
using Symfonia.Common.DAL;
using Symfonia.Common.StructTree.Struct;
using Symfonia.Common.Subjects.Employees;
using PrilaDex.DocumentsRepository.Services;
using PrilaDex.DocumentsSystem.BO;
using PrilaDex.Automation.Service;
using PrilaDex.Automation.Defs;
using Symfonia.Common.Subjects;
using PrilaDex.Security.Signatures;
using Symfonia.Common.Users;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.ElectronicTaxDeclarations.Service;
using PrilaDex.DocumentsSystem.Services.Resources;
using PrilaDex.DocumentsRepository.BO;
using System.Globalization;
using ETDSubjectRole = PrilaDex.ElectronicTaxDeclarations.TaxPayerRole;
using ETDSubjectKind = PrilaDex.ElectronicTaxDeclarations.TaxPayerKind;
using PrilaDex.Administration.Defs.Feature;
using PrilaDex.DocumentsSystem.BO.Feature;
using PrilaDex.Security.Filter;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Holds no instance fields: every field is a private static string that names an element or
    /// holds header text, so results depend only on the arguments and the services called. The Try*
    /// methods only confirm that required child elements exist; they never extract values.
    /// </summary>
    public class XmlDocumentDataParser : IXmlDataParser, ITryXmlDataParser, IExtendedDataXmlParser
    {
        #region CONSTs

        /// <summary>
        /// Written into the Wersja element of the header when GetXmlDataByPurchaseDocument or
        /// GetXmlDataByForeignOrder builds a new document.
        /// </summary>
        static private String DS_CurrentEFakturaVersion = "1.03";

        // XML documents definition

        static private String DS_DokumentHandlowy = "DokumentHandlowy";
        /// <summary>
        /// Wherever a method accepts either document kind, the order node is searched before the
        /// commercial one.
        /// </summary>
        static private String DS_DokumentZamowienia = "DokumentZamowienia";
        /// <summary>
        /// Read only by GetDataForArchiveDocument, both for the primary data and for the
        /// archive-specific fields.
        /// </summary>
        static private String DS_DokumentArchiwum = "DokumentArchiwum";
        /// <summary>
        /// GUID and GUIDEDS are two identifier slots inside a subject node. Generated XML puts the
        /// issuer's contractor identifier into GUIDEDS and leaves GUID empty. The recipient gets
        /// the company id in GUID and an empty GUIDEDS. The node-level _GetContractorId reads GUID
        /// first and falls back to GUIDEDS.
        /// </summary>
        static private String DS_GUID = "GUID";
        static private String DS_GuidDest = "GUIDEDS";
        static private String DS_NumerDokumentu = "NumerDokumentu";
        static private String DS_Kod = "Kod";
        static private String DS_Nazwa = "Nazwa";
        /// <summary>
        /// Receipt date. It is read only in yyyy-MM-dd form and written through
        /// CultureTools.XsdDateFormat. When a reloaded document lacks it, it is inserted after the
        /// sale or issue date.
        /// </summary>
        static private String DS_DataWplywu = "DataWplywu";
        static private String DS_DataWystawienia = "DataWystawienia";
        /// <summary>
        /// Holds the login name of the receiving user, or empty text when no user is found.
        /// </summary>
        static private String DS_OdebranyPrzez = "OdebranyPrzez";
        static private String DS_Ulica = "Ulica";
        static private String DS_NumerDomu = "NumerDomu";
        static private String DS_NumerLokalu = "NumerLokalu";
        static private String DS_KodPocztowy = "KodPocztowy";
        static private String DS_Miejscowosc = "Miejscowosc";
        static private String DS_Wojewodztwo = "Wojewodztwo";
        static private String DS_Kraj = "Kraj";
        static private String DS_Wystawca = "Wystawca";
        static private String DS_Odbiorca = "Odbiorca";
        static private String DS_NIP = "NIP";
        static private String DS_REGON = "REGON";
        static private String DS_PESEL = "PESEL";
        /// <summary>
        /// VIES and JednostkaPowiazana are read as flags that become true only for the text tak in
        /// any letter case. The writers always emit VIES as an empty element.
        /// </summary>
        static private String DS_VIES = "VIES";
        static private String DS_VATUE = "VATUE";
        static private String DS_NumerRachunkuBankowego = "NumerRachunkuBankowego";
        static private String DS_Telefon1 = "Telefon1";
        static private String DS_Telefon2 = "Telefon2";
        static private String DS_Fax = "Fax";
        static private String DS_Email = "Email";
        static private String DS_Status = "Status";
        static private String DS_Charakter = "Charakter";
        static private String DS_Typ = "Typ";
        static private String DS_Seria = "Seria";
        static private String DS_Rejestr = "Rejestr";
        static private String DS_RodzajCeny = "RodzajCeny";
        static private String DS_NaliczanieVAT = "NaliczanieVAT";
        static private String DS_MetodaRozliczaniaVAT = "MetodaRozliczaniaVAT";
        static private String DS_DataSprzedazy = "DataSprzedazy";
        static private String DS_RejestrPlatnosci = "RejestrPlatnosci";
        static private String DS_FormaPlatnosci = "FormaPlatnosci";
        static private String DS_TerminPlatnosci = "TerminPlatnosci";
        static private String DS_DataPlatnosci = "DataPlatnosci";
        static private String DS_KursVAT = "KursVAT";
        static private String DS_KursCITPIT = "KursCITPIT";
        static private String DS_LinkedUnit = "JednostkaPowiazana";

        // XML archive document definition

        static private String DS_NumerEwidencyjny = "NumerEwidencyjny";
        static private String DS_TypDokumentu = "TypDokumentu";
        static private String DS_CharakterDokumentu = "CharakterDokumentu";
        static private String DS_OkresSprawozdawczy = "OkresSprawozdawczy";
        static private String DS_RokSprawozdawczy = "RokSprawozdawczy";

        // XML e-Invoice definition

        static private String DS_NaglowekStart = @"<FormatXML xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xsi:noNamespaceSchemaLocation=""eFaktura.xsd""><e-Faktura><Wersja>{0}</Wersja></e-Faktura>";
        static private String DS_NaglowekEnd = "</FormatXML>";

        
        // XML KSeF

        static private String DS_KsefStatus = "KsefStatus";
        static private String DS_KsefIssuedate = "KsefIssueDate";
        static private String DS_KsefNumber = "KsefNumber";
        static private String DS_EArchiveGuid = "EArchiveGuid";
        /// <summary>
        /// Read by GetOwnDocumentNumber from DokumentHandlowy.
        /// </summary>
        static private String DS_OwnDocumentNumber = "WlasnyNumerDokumentu";

        #endregion

        #region IXmlDataParser Members

        /// <summary>
        /// Returns only the GUID, NumerDokumentu and DataWystawienia of a DokumentHandlowy.
        /// _GetPrimaryDataForDocument decides how missing or malformed values are reported.
        /// </summary>
        public IResult GetPrimaryDataForCommercialDocument(XmlDocument docXml, out Guid identifier, out string docNumber, out DateTime? issueDate)
        {
            return _GetPrimaryDataForDocument(docXml, DS_DokumentHandlowy, out identifier, out docNumber, out issueDate);
        }

        /// <summary>
        /// Same extraction as for commercial documents, but from the DokumentZamowienia node.
        /// </summary>
        public IResult GetPrimaryDataForOrder(XmlDocument docXml, out Guid identifier, out string docNumber, out DateTime? issueDate)
        {
            return _GetPrimaryDataForDocument(docXml, DS_DokumentZamowienia, out identifier, out docNumber, out issueDate);
        }

        /// <summary>
        /// Primary data is extracted first, so a structural failure there returns before the
        /// archive node is inspected and leaves every archive-specific output null.
        /// </summary>
        public IResult GetDataForArchiveDocument(XmlDocument docXml, out Guid identifier, out string docNumber, out DateTime? issueDate, out String reportingPeriodName, out String reportingYearName, out string externalDocumentNumber, out string externalDocumentTypeName, out string externalDocumentCharacterName)
        {
            IResult result = new CResult("GetDataForArchiveDocument");

            reportingPeriodName = null;
            reportingYearName = null;
            externalDocumentNumber = null;
            externalDocumentTypeName = null;
            externalDocumentCharacterName = null;

            // The out parameters for identifier, number and date are filled by the shared helper
            // even when it reports an error, so callers should check the result before using them.
            if (result.Check(_GetPrimaryDataForDocument(docXml, DS_DokumentArchiwum, out identifier, out docNumber, out issueDate)).Error) return result;

            try
            {
                XmlElement docRoot = docXml.DocumentElement;
                XmlNode archiveDcoNode = docRoot.SelectSingleNode(DS_DokumentArchiwum);
                // Both required children are checked together so the result lists each missing
                // one. The optional values below are then read with no further checks and are null
                // when absent.
                if (result.Check(_CheckAreNodesExists(archiveDcoNode, DS_NumerEwidencyjny, DS_TypDokumentu)).Error) return result;

                reportingPeriodName = _GetStringValue(archiveDcoNode, DS_OkresSprawozdawczy);
                reportingYearName = _GetStringValue(archiveDcoNode, DS_RokSprawozdawczy);
                externalDocumentNumber = _GetStringValue(archiveDcoNode, DS_NumerEwidencyjny);
                externalDocumentTypeName = _GetStringValue(archiveDcoNode, DS_TypDokumentu);
                externalDocumentCharacterName = _GetStringValue(archiveDcoNode, DS_CharakterDokumentu);
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        /// <summary>
        /// For a sale document the recipient Guid is looked up among local contractors when the
        /// subject search kind is Foreign. Otherwise it is treated as a foreign identifier and
        /// mapped. In the local case a Guid that names no contractor is rejected because
        /// checkExisting is true.
        /// </summary>
        public IResult GetSubjectForSaleDocument(XmlDocument docXml, out IDocumentSubject docSubject)
        {
            return _GetContractorSubjectForDocument(docXml, DS_DokumentHandlowy, DS_Odbiorca, SubjectSearchKindManager.GetSubjectSearchKind() == SubjectSearchKind.Foreign, true, DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Recipient.Guid, out docSubject);
        }        

        /// <summary>
        /// Mirrors the sale case from the issuer's side: the issuer Guid is looked up locally when
        /// the subject search kind is Own, and mapped as a foreign identifier otherwise.
        /// </summary>
        public IResult GetSubjectForPurchaseDocument(XmlDocument docXml, out IDocumentSubject docSubject)
        {
            return _GetContractorSubjectForDocument(docXml, DS_DokumentHandlowy, DS_Wystawca, SubjectSearchKindManager.GetSubjectSearchKind() == SubjectSearchKind.Own, true, DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Issuer.Guid, out docSubject);
        }

        /// <summary>
        /// Requires the issuer's name, street, house number, post code, place and NIP. NumerLokalu
        /// and the identifier nodes are not required. Each level is checked before descending, so a
        /// missing DokumentHandlowy stops the check before Wystawca is looked up.
        /// </summary>
        public IResult TrySubjectForPurchaseDocument(XmlDocument docXml)
        {
            IResult result = new CResult("TrySubjectForPurchaseDocument");
            try
            {
                // data
                XmlElement docRoot = docXml.DocumentElement;
                if (result.Check(_CheckAreNodesExists(docRoot, DS_DokumentHandlowy)).Error) return result;
                XmlNode docNode = docRoot.SelectSingleNode(DS_DokumentHandlowy);
                if (result.Check(_CheckAreNodesExists(docNode, DS_Wystawca)).Error) return result;
                docNode = docNode.SelectSingleNode(DS_Wystawca);
                if (result.Check(_CheckAreNodesExists(docNode, DS_Nazwa, DS_Ulica, DS_NumerDomu, DS_KodPocztowy, DS_Miejscowosc, DS_NIP)).Error) return result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        public IResult GetSubjectForOwnOrder(XmlDocument docXml, out IDocumentSubject docSubject)
        {
            // Own orders always look the recipient up locally, whatever the configured subject
            // search kind.
            return _GetContractorSubjectForDocument(docXml, DS_DokumentZamowienia, DS_Odbiorca, true, true, DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Recipient.Guid, out docSubject);
        }

        public IResult GetSubjectForForeignOrder(XmlDocument docXml, out IDocumentSubject docSubject)
        {
            // Same resolution as for purchase documents, but reading the issuer from
            // DokumentZamowienia.
            return _GetContractorSubjectForDocument(docXml, DS_DokumentZamowienia, DS_Wystawca, SubjectSearchKindManager.GetSubjectSearchKind() == SubjectSearchKind.Own, true, DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Issuer.Guid, out docSubject);
        }

        /// <summary>
        /// Adds one XmlException per missing child instead of stopping at the first, so a caller
        /// sees every gap at once. Null or empty names are skipped. Names are evaluated as XPath
        /// relative to docNode, so a plain name matches a direct child element. A null docNode
        /// makes SelectSingleNode throw, and that exception is added like any other error.
        /// </summary>
        private IResult _CheckAreNodesExists(XmlNode docNode, params string[] Nodes)
        {
            IResult result = new CResult("XmlDocumentDataParser._CheckAreNodesExists");
            try
            {
                foreach (string nodeName in Nodes.Where(s => !String.IsNullOrEmpty(s)))
                {
                    if (docNode.SelectSingleNode(nodeName) == null)
                        result.Add(new XmlException(string.Format("Xml nie zawiera oczekiwanego pola '{0}' w polu '{1}'.", nodeName, docNode.Name)));
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            return result;
        }

        /// <summary>
        /// Issuer and recipient ids come from the matching subject node of whichever document node
        /// the shared helper finds.
        /// </summary>
        public IResult GetContractorIssuerId(XmlDocument docXml, out IIdentifier contractorId)
        {
            return _GetContractorId(docXml, DS_Wystawca, out contractorId);
        }

        public IResult GetContractorRecipientId(XmlDocument docXml, out IIdentifier contractorId)
        {
            return _GetContractorId(docXml, DS_Odbiorca, out contractorId);
        }

        /// <summary>
        /// Reads the same Wystawca node as GetContractorIssuerId; orders and commercial documents
        /// are both accepted.
        /// </summary>
        public IResult GetContractorIdForForeignOrder(XmlDocument docXml, out IIdentifier contractorId)
        {
            return _GetContractorId(docXml, DS_Wystawca, out contractorId);
        }

        /// <summary>
        /// Accepts either document kind by trying DokumentZamowienia first and DokumentHandlowy
        /// second. When neither exists, contractorId stays null and the result carries no error. A
        /// document node without the requested subject node is an error.
        /// </summary>
        private IResult _GetContractorId(XmlDocument docXml, string subjectNodeName, out IIdentifier contractorId)
        {
            IResult result = new CResult("XmlDocumentDataParser.GetContractorForForeignOrder");

            contractorId = null;

            String docType = DS_DokumentZamowienia;
            
            try
            {
                System.Text.Encoding encoding = System.Text.Encoding.UTF8;
                // An XML declaration naming an encoding that Encoding.GetEncoding does not
                // recognise throws here. The catch below turns that into a result error before any
                // node is read.
                if (docXml.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
                {
                    XmlDeclaration xmlDeclaration = (XmlDeclaration)(object)docXml.FirstChild;
                    encoding = System.Text.Encoding.GetEncoding(xmlDeclaration.Encoding.ToString());
                }

                XmlNode eDocumentNode = docXml.DocumentElement.SelectSingleNode(docType);
                if (eDocumentNode == null)
                {
                    docType = DS_DokumentHandlowy;
                    eDocumentNode = docXml.DocumentElement.SelectSingleNode(docType);
                }

                if (eDocumentNode != null)
                {
                    XmlNode subjectNodeOut = eDocumentNode.SelectSingleNode(subjectNodeName);
                    if (subjectNodeOut == null) throw new XmlException(String.Format("Xml nie zawiera oczekiwanego pola '{0}' w polu '{1}'.", subjectNodeName, docType));

                    // Conversion errors from the node-level overload surface as exceptions and are
                    // recorded by the catch below, leaving contractorId null. One example is a
                    // subject with neither identifier filled.
                    contractorId = _GetContractorId(subjectNodeOut);
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            

            return result;
           
        }

        /// <summary>
        /// Requires Status and NumerDokumentu inside DokumentHandlowy; Status is the value
        /// GetInvoiceKindForCommercialDocument later matches against the dictionary.
        /// </summary>
        public IResult TryInvoiceKindForCommercialDocument(XmlDocument docXml)
        {
            IResult result = new CResult("XmlDocumentDataParser.TryInvoiceKindForCommercialDocument");

            try
            {
                // data
                XmlElement docRoot = docXml.DocumentElement;
                if (result.Check(_CheckAreNodesExists(docRoot, DS_DokumentHandlowy)).Error) return result;
                XmlNode docNode = docRoot.SelectSingleNode(DS_DokumentHandlowy);
                if (result.Check(_CheckAreNodesExists(docNode, DS_Status, DS_NumerDokumentu)).Error) return result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        public IResult GetInvoiceKindForCommercialDocument(XmlDocument docXml, out IIdentifier invoiceKindElementIdentifier)
        {
            IResult result = new CResult("XmlDocumentDataParser.GetInvoiceKindForCommercialDocument");

            invoiceKindElementIdentifier = null;

            try
            {
                System.Text.Encoding encoding = System.Text.Encoding.UTF8;
                if (docXml.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
                {
                    XmlDeclaration xmlDeclaration = (XmlDeclaration)(object)docXml.FirstChild;
                    encoding = System.Text.Encoding.GetEncoding(xmlDeclaration.Encoding.ToString());
                }

                XmlNode eDocumentNode = docXml.DocumentElement.SelectSingleNode(DS_DokumentHandlowy);
                
                // The literal Oryginał in Status is replaced by the Name of the Invoice dictionary
                // element so it can match element titles; other statuses are compared as written.
                // A missing Status node or DokumentHandlowy makes this line throw, and the catch
                // records the exception in the result.
                String invoiceKindState = this._GetStringValue(eDocumentNode, DS_Status).Replace("Oryginał", DocumentsHierarchy.Dictionaries.InvoiceKinds.Elements.Invoice.Name);

                // An empty Status returns success with a null identifier, so callers must treat
                // null as no kind given.
                if (invoiceKindState == null || invoiceKindState == "") return result; 

                CElement invoiceKindElement = null;

                if (result.Check(FElements.GetElements(new CIdentifier(DocumentsHierarchy.Dictionaries.InvoiceKinds.Guid), out DREnumerable<CElement> elements)).Error) return result; 
                // The using block disposes the enumerable even when a match breaks out of the
                // loop. The first element whose Title equals the status exactly, letter case
                // included, is taken.
                using (elements)
                {
                    foreach (CElement e in elements)
                    {
                        if (e.Title == invoiceKindState) {
                            invoiceKindElement = e;
                            break;
                        }
                    }
                } 

                // When no title matches, the identifier stays null and no error is reported.
                if (invoiceKindElement != null) invoiceKindElementIdentifier = invoiceKindElement.Id;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }
            

            return result; 
        }

        /// <summary>
        /// The receipt date comes from DataWplywu, whereas TryDateOfReceiptForPurchaseDocument only
        /// checks that DataWystawienia exists.
        /// </summary>
        public IResult GetDateOfReceiptForPurchaseDocument(XmlDocument docXml, out DateTime? dateOfReceipt)
        {
            return _GetReceiptDateForDocument(docXml, DS_DokumentHandlowy, out dateOfReceipt);
        }

        public IResult TryDateOfReceiptForPurchaseDocument(XmlDocument docXml)
        {
            IResult result = new CResult("XmlDocumentDataParser.TryDateOfReceiptDateForPurchaseDocument");
            try
            {
                // data
                XmlElement docRoot = docXml.DocumentElement;
                if (result.Check(_CheckAreNodesExists(docRoot, DS_DokumentHandlowy)).Error) return result;
                XmlNode docNode = docRoot.SelectSingleNode(DS_DokumentHandlowy);
                if (result.Check(_CheckAreNodesExists(docNode, DS_DataWystawienia)).Error) return result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        public IResult GetDateOfReceiptForForeignOrder(XmlDocument docXml, out DateTime? dateOfReceipt)
        {
            return _GetReceiptDateForDocument(docXml, DS_DokumentZamowienia, out dateOfReceipt);
        }
        
        /// <summary>
        /// Copies the values extracted by EtdXmlParser straight onto the declaration; only the two
        /// subjects are converted. Each subject is assigned only when the parser returned one, so
        /// an absent payer or remitter leaves the declaration's existing value in place.
        /// </summary>
        public IResult SetTaxDeclarationDataToDocument(XmlDocument docXml, ITaxDeclaration declaration)
        {
            IResult result = new CResult("XmlDocumentDataParser.SetTaxDeclarationDataToDocument");
            try
            {
                string formCode;
                short formVariant;
                FormSubmittingPurpose submittingPurpose;
                string taxOfficeCode;
                DateTime? fromDate;
                DateTime? toDate;
                int year;
                short month;
                short quarter;
                string forPeriod;
                ITaxPayer taxPayer;
                ITaxPayer taxRemitter;

                EtdXmlParser.GetTaxDeclarationData(docXml, out formCode, out formVariant, out submittingPurpose, out taxOfficeCode, out fromDate, out toDate, out year, out month, out quarter, out forPeriod, out taxPayer, out taxRemitter);

                declaration.FormCode = formCode;
                declaration.FormVariant = formVariant;
                declaration.SubmittingPurpose = submittingPurpose;
                declaration.TaxOfficeCode = taxOfficeCode;
                declaration.FromDate = fromDate;
                declaration.ToDate = toDate;
                declaration.Year = year;
                declaration.Month = month;
                declaration.Quarter = quarter;
                declaration.ForPeriod = forPeriod;

                // _TaxPayerToSubject can still return null for a parsed payer, and that null then
                // replaces the declaration's current subject.
                if (taxPayer != null) declaration.TaxPayer = _TaxPayerToSubject(taxPayer);
                if (taxRemitter != null) declaration.TaxRemitter = _TaxPayerToSubject(taxRemitter);
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        /// <summary>
        /// Builds a new XML document rather than editing a stored one. Every child is appended with
        /// InsertBefore(node, null), which places it last, so the output element order is exactly
        /// the order of these statements. Fields the purchase document does not carry are written
        /// as empty elements rather than omitted.
        /// </summary>
        public IResult GetXmlDataByPurchaseDocument(IPurchaseDocument document, out XmlDocument docXml)
        {
            IResult result = new CResult("XmlDocumentDataParser.GetXmlDataByPurchaseDocument");

            docXml = null;

            try
            {
                System.Text.Encoding encoding = System.Text.Encoding.UTF8;

                // The declaration, header and closing tag are concatenated and parsed once, so the
                // root and its e-Faktura child exist before any element is added.
                String XmlContent = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n";
                XmlContent += string.Format(DS_NaglowekStart, DS_CurrentEFakturaVersion);
                XmlContent += "\n";
                XmlContent += DS_NaglowekEnd;

                XmlDocument xmlDocumentToReturn = new XmlDocument();
                xmlDocumentToReturn.LoadXml(XmlContent);

                XmlElement eRootDocument = xmlDocumentToReturn.DocumentElement;

                XmlElement eDocument = xmlDocumentToReturn.CreateElement(DS_DokumentHandlowy);
                eRootDocument.InsertBefore(eDocument, null);

                XmlElement eElement = null;
                eElement = xmlDocumentToReturn.CreateElement(DS_GUID);
                // The document's own Guid goes into GUID. GetUpdatedXmlDataForPurchaseDocument
                // overwrites this node when it reloads a stored attachment.
                eElement.InnerText = document.Id.GuidId.ToString();
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_Status);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                XmlElement eDocNumber = xmlDocumentToReturn.CreateElement(DS_NumerDokumentu);
                eDocNumber.InnerText = document.Number.Trim();
                eDocument.InsertBefore(eDocNumber, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_Nazwa);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_Charakter);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_Typ);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_Seria);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                XmlElement eSubject = xmlDocumentToReturn.CreateElement(DS_Wystawca);
                // The issuer must be set and must be a DocumentSubjectContractor. Any other
                // subject type fails the cast, the catch records it, and docXml stays null.
                if (document.Issuer == null) throw new Exception("Brak kontrahenta");
                IRepositoryContractor issuerRepositoryContractor = new CEdsContractor(((DocumentSubject<IContractor>)(DocumentSubjectContractor)document.Issuer).Subject);
                // Issuer data comes from the contractor, whose identifier goes into GUIDEDS. The
                // recipient block below is always filled from the current company.
                result.CheckAndVerify(_CreateEInvoiceWystawcaXMLElementInnerXML(ref eSubject, issuerRepositoryContractor));
                
                eDocument.InsertBefore(eSubject, null);

                eSubject = xmlDocumentToReturn.CreateElement(DS_Odbiorca);
                result.CheckAndVerify(_CreateEInvoiceOdbiorcaXMLElementInnerXML(ref eSubject));

                eDocument.InsertBefore(eSubject, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_Rejestr);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_RodzajCeny);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_NaliczanieVAT);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_MetodaRozliczaniaVAT);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                // Missing dates become empty text. _GetDateTimeValue later accepts only text in
                // yyyy-MM-dd form when reading these elements back.
                String DataWystawienia = document.IssueDate.HasValue ? PrilaDex.Tools.CultureTools.XsdDateFormat(document.IssueDate.Value) : String.Empty;
                eElement = xmlDocumentToReturn.CreateElement(DS_DataWystawienia);
                eElement.InnerText = DataWystawienia;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_DataSprzedazy);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_DataWplywu);
                eElement.InnerText = document.ReceivedDate.HasValue ? PrilaDex.Tools.CultureTools.XsdDateFormat(document.ReceivedDate.Value) : String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_RejestrPlatnosci);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);
                eElement = xmlDocumentToReturn.CreateElement(DS_FormaPlatnosci);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_TerminPlatnosci);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_DataPlatnosci);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_KursVAT);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_KursCITPIT);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_OdebranyPrzez);
                // A missing or unknown receiving user still yields an OdebranyPrzez element, with
                // empty text.
                IUser user = this._GetReceivedByUser(document);
                eElement.InnerText = (user == null) ? "" : user.LoginName;
                eDocument.InsertBefore(eElement, null);

                // docXml is assigned only after every element is built, so any exception leaves
                // the out parameter null.
                docXml = xmlDocumentToReturn;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        /// <summary>
        /// Produces the same structure as GetXmlDataByPurchaseDocument and differs only in wrapping
        /// the content in DokumentZamowienia. A change to the element layout therefore has to be
        /// made in both methods.
        /// </summary>
        public IResult GetXmlDataByForeignOrder(IForeignOrder document, out XmlDocument docXml)
        {
            IResult result = new CResult("XmlDocumentDataParser.GetXmlDataByForeignOrder");

            docXml = null;

            try
            {
                System.Text.Encoding encoding = System.Text.Encoding.UTF8;

                String XmlContent = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n";
                XmlContent += string.Format(DS_NaglowekStart, DS_CurrentEFakturaVersion);
                XmlContent += "\n";
                XmlContent += DS_NaglowekEnd;

                XmlDocument xmlDocumentToReturn = new XmlDocument();
                xmlDocumentToReturn.LoadXml(XmlContent);

                XmlElement eRootDocument = xmlDocumentToReturn.DocumentElement;

                XmlElement eDocument = xmlDocumentToReturn.CreateElement(DS_DokumentZamowienia);
                eRootDocument.InsertBefore(eDocument, null);

                XmlElement eElement = null;

                eElement = xmlDocumentToReturn.CreateElement(DS_GUID);
                eElement.InnerText = document.Id.GuidId.ToString();
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_Status);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                XmlElement eDocNumber = xmlDocumentToReturn.CreateElement(DS_NumerDokumentu);
                eDocNumber.InnerText = document.Number.Trim();
                eDocument.InsertBefore(eDocNumber, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_Nazwa);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_Charakter);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_Typ);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_Seria);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                XmlElement eSubject = xmlDocumentToReturn.CreateElement(DS_Wystawca);
                if (document.Issuer == null) throw new Exception("Brak kontrahenta");
                // The same cast chain as for purchase documents applies: a non-contractor issuer
                // throws and is recorded in the result.
                IRepositoryContractor issuerRepositoryContractor = new CEdsContractor(((DocumentSubject<IContractor>)(DocumentSubjectContractor)document.Issuer).Subject);
                result.CheckAndVerify(_CreateEInvoiceWystawcaXMLElementInnerXML(ref eSubject, issuerRepositoryContractor));
                eDocument.InsertBefore(eSubject, null);

                eSubject = xmlDocumentToReturn.CreateElement(DS_Odbiorca);
                result.CheckAndVerify(_CreateEInvoiceOdbiorcaXMLElementInnerXML(ref eSubject));

                eDocument.InsertBefore(eSubject, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_Rejestr);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_RodzajCeny);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_NaliczanieVAT);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_MetodaRozliczaniaVAT);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                String DataWystawienia = document.IssueDate.HasValue ? PrilaDex.Tools.CultureTools.XsdDateFormat(document.IssueDate.Value) : String.Empty;
                eElement = xmlDocumentToReturn.CreateElement(DS_DataWystawienia);
                eElement.InnerText = DataWystawienia;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_DataSprzedazy);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_DataWplywu);
                eElement.InnerText = document.ReceivedDate.HasValue ? PrilaDex.Tools.CultureTools.XsdDateFormat(document.ReceivedDate.Value) : String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_RejestrPlatnosci);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_FormaPlatnosci);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_TerminPlatnosci);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_DataPlatnosci);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_KursVAT);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_KursCITPIT);
                eElement.InnerText = String.Empty;
                eDocument.InsertBefore(eElement, null);

                eElement = xmlDocumentToReturn.CreateElement(DS_OdebranyPrzez);
                // The order is passed as the receivable document, so its ReceivedById decides the
                // login name written here.
                IUser user = this._GetReceivedByUser(document);
                eElement.InnerText = (user == null) ? "" : user.LoginName;
                eDocument.InsertBefore(eElement, null);

                docXml = xmlDocumentToReturn;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        /// <summary>
        /// Reloads the stored invoice attachment and patches three values in order: the document
        /// GUID, the issuer GUID and the receipt date. docXml is assigned before the patch steps,
        /// so an error from them still returns the partly patched document together with the error.
        /// </summary>
        public IResult GetUpdatedXmlDataForPurchaseDocument(IPurchaseDocument document, out XmlDocument docXml)
        {
            IResult result = new CResult("XmlDocumentDataParser.GetUpdatedXmlDataForPurchaseDocument");

            docXml = null;

            try
            {
                // The cast to ICommercialDocument supplies the InvoiceData attachment. A purchase
                // document that does not implement that interface throws, and the exception is
                // recorded as an error.
                docXml = _GetUpdatedXmlDataForDocument(document.Id, ((ICommercialDocument)document).InvoiceData, DS_DokumentHandlowy);
                
                if (result.Check(_SetIssuerGuidForForeignDocument(document, docXml, DS_DokumentHandlowy)).Error) return result;
                if (result.Check(_SetReceiveDateForForReceiveableDocument(document, docXml, DS_DokumentHandlowy)).Error) return result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        public IResult GetUpdatedXmlDataForForeignOrder(IForeignOrder document, out XmlDocument docXml)
        {
            IResult result = new CResult("XmlDocumentDataParser.GetUpdatedXmlDataForForeignOrder");

            docXml = null;

            try
            {
                // Orders keep their XML in OrderData. The patch steps are the same as for purchase
                // documents but target DokumentZamowienia.
                docXml = _GetUpdatedXmlDataForDocument(document.Id, document.OrderData, DS_DokumentZamowienia);

                if (result.Check(_SetIssuerGuidForForeignDocument(document, docXml, DS_DokumentZamowienia)).Error) return result;
                if (result.Check(_SetReceiveDateForForReceiveableDocument(document, docXml, DS_DokumentZamowienia)).Error) return result;
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        /// <summary>
        /// Loads the attachment content and replaces only the text of GUID under the document node.
        /// If the node or its GUID child is missing, the XML is returned as loaded. Exceptions are
        /// not caught here; the public callers catch them.
        /// </summary>
        private XmlDocument _GetUpdatedXmlDataForDocument(IIdentifier documentIdentifier, IAttachment documentDataAttachment, string documentNodeName)
        {
            IResult result = new CResult("GetUpdatedXmlDataForDocument");

            XmlDocument xmlToReturn = new XmlDocument();

            using (Stream stream = documentDataAttachment.Content)
            {
                // The stream position is not known here, so it is rewound before Load, which reads
                // from the current position. The stream must therefore support seeking, and the
                // using block disposes it once loading ends.
                stream.Seek(0, SeekOrigin.Begin);
                xmlToReturn.Load(stream);
            }

            XmlNode xDocument = xmlToReturn.DocumentElement.SelectSingleNode(documentNodeName);
            if (xDocument != null)
            {
                XmlNode xElementGuid = xDocument.SelectSingleNode(DS_GUID);
                if (xElementGuid != null) xElementGuid.InnerText = documentIdentifier.GuidId.ToString();
            }

            return xmlToReturn;
        }

        /// <summary>
        /// Maps a tax payer from a declaration to a document subject, taking the role from its
        /// Role; any other role leaves the role Guid empty. A natural person becomes an employee
        /// subject only when exactly one employee matches, and an entity becomes the current
        /// company. Every other outcome returns null.
        /// </summary>
        private IDocumentSubject _TaxPayerToSubject(ITaxPayer taxPayer)
        {
            Guid subjectRole = Guid.Empty;
            if (taxPayer.Role == ETDSubjectRole.TaxPayer)
                subjectRole = DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.TaxPayer.Guid;
            else if (taxPayer.Role == ETDSubjectRole.TaxRemitter)
                subjectRole = DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.TaxRemitter.Guid;

            if (taxPayer.Kind == ETDSubjectKind.NaturalPerson)
            {
                NaturalPerson person = (NaturalPerson)taxPayer;
                //GetEmployees
                SD.PersonsDataTable persons = new SD.PersonsDataTable();
                ICondition pesel = null;
                if (!String.IsNullOrEmpty(person.PESEL))
                    pesel = new CCondition(persons.DualStringIdent1Column, SSOperationType.EqualTo, person.PESEL);
                ICondition nip = null;
                if (!String.IsNullOrEmpty(person.NIP))
                {
                    // Spaces and dashes are stripped from the stored column value before
                    // comparing. A stored 123-456-78-90 therefore matches a parsed 1234567890, as
                    // long as the parsed NIP itself carries no separators.
                    nip = new CCondition(new CExpression(new CExpression(persons.DualStringIdent2Column, ExpressionType.Replace, " ", ""), ExpressionType.Replace, "-", ""), persons.DualStringIdent2Column, SSOperationType.EqualTo, person.NIP);
                    // A NIP made only of the digit 9, such as 9999999999, trims to empty. In that
                    // case an empty stored NIP is also accepted through an alternative condition.
                    if (person.NIP.TrimStart(new char[] { '9' }) == String.Empty)
                        nip = new CCondition(new ICondition[] { nip , new CCondition(SSLogic.Alternative, persons.DualStringIdent2Column, SSOperationType.EqualTo, string.Empty) });

                }

                List<ICondition> alternativeCondition = new List<ICondition>();
                // With both identifiers, the NIP condition is placed under SSLogic.Alternative
                // beside the PESEL condition. With only one identifier, that single condition is
                // used as it is.
                if (pesel != null && nip != null)
                {
                    alternativeCondition.Add(pesel);
                    alternativeCondition.Add(new CCondition(SSLogic.Alternative, new ICondition[] { nip }));
                }
                else 
                {
                    if (pesel != null)
                        alternativeCondition.Add(pesel);
                    if (nip != null)
                        alternativeCondition.Add(nip);
                }

                List<ICondition> mainCondition = new List<ICondition>();

                ICondition[] conditionToAdd = null;
                // Identifier conditions are grouped under SSLogic.Main and combined with first
                // name, surname and birth date; without any identifier only those three are used.
                // A null DateOfBirth is compared against SCTDateTime.MinValue.
                if (alternativeCondition?.Count > 0) 
                {
                    conditionToAdd = new ICondition[]
                    {
                        new CCondition(SSLogic.Main, alternativeCondition.ToArray()),
                        new CCondition(persons.FirstnameColumn, person.FirstName),
                        new CCondition(persons.SurnameColumn, person.FamilyName),
                        new CCondition(persons.BirthDateColumn, (person.DateOfBirth == null ? SCTDateTime.MinValue : person.DateOfBirth))
                    };
                }
                else 
                {
                    conditionToAdd = new ICondition[] {
                        new CCondition(persons.FirstnameColumn, person.FirstName),
                        new CCondition(persons.SurnameColumn, person.FamilyName),
                        new CCondition(persons.BirthDateColumn, (person.DateOfBirth == null ? SCTDateTime.MinValue : person.DateOfBirth))
                    };                
                }
                mainCondition.AddRange(conditionToAdd);
                CResult.Verify(FEmployees.GetEmployees(out DREnumerable<CEmployee> employees, -1, null, new CCondition[] { new CCondition(SSLogic.Main, mainCondition.ToArray()) }, null));
                IEmployee employee = null;
                using (employees)
                {
                    // The loop stops at the second match and clears the result, so two or more
                    // matching employees count as no match; only a single match is kept.
                    foreach (IEmployee e in employees)
                    {
                        if (employee != null)
                        {
                            employee = null;
                            break;
                        }
                        employee = e;
                    }
                }
                if (employee != null)
                {
                    return new DocumentSubjectEmployee(employee.Id, new CIdentifier(subjectRole));
                }
            }
            else if (taxPayer.Kind == ETDSubjectKind.Entity)
            {
                ICompany company;
                // The company subject uses whatever company FCompany.GetCompany returns; the
                // entity's own identifiers from the declaration are not compared.
                CResult.Verify(FCompany.GetCompany(out company));
                if (company != null)
                {
                    return new DocumentSubjectCompany(company.Id, new CIdentifier(subjectRole));
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null only when the child is absent. A present but empty element yields an empty
        /// string, so callers that need a real value test with String.IsNullOrEmpty. The name is an
        /// XPath relative to parentNode, and a null parentNode throws.
        /// </summary>
        private string _GetStringValue(XmlNode parentNode, string nodeToFindName)
        {
            string retVal = null;
            XmlNode node = parentNode.SelectSingleNode(nodeToFindName);
            if (node != null && node.InnerText != null)
            {
                retVal = node.InnerText;
            }
            return retVal;
        }

        /// <summary>
        /// Used where a non-null string is required, so the province is empty rather than null when
        /// Wojewodztwo is missing.
        /// </summary>
        private string _GetNotEmptyStringValue(XmlNode parentNode, string nodeToFindName)
        {
            string retVal = _GetStringValue(parentNode, nodeToFindName);
            if (retVal == null) retVal = "";
            return retVal;
        }

        /// <summary>
        /// Accepts only yyyy-MM-dd in the invariant culture. A value with a time part, a
        /// single-digit month or day, or a missing element all yield null, and none of these raises
        /// an error.
        /// </summary>
        private DateTime? _GetDateTimeValue(XmlNode parentNode, string nodeToFindName)
        {
            DateTime? retDateTime = null;
            string tmp = _GetStringValue(parentNode, nodeToFindName);
            if (tmp != null)
            {
                DateTime dt;
                if (DateTime.TryParseExact(tmp, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                    retDateTime = dt;
            }
            return retDateTime;
        }

        /// <summary>
        /// A missing or empty element gives Guid.Empty, which callers treat as no identifier. Text
        /// that is not a Guid throws FormatException to the caller.
        /// </summary>
        private Guid _GetGuidValue(XmlNode parentNode, string nodeToFindName)
        {
            Guid retGuid = Guid.Empty;
            string tmp = _GetStringValue(parentNode, nodeToFindName);
            if (!String.IsNullOrEmpty(tmp))
            {
                retGuid = new Guid(tmp);
            }
            return retGuid;
        }


        /// <summary>
        /// Fills the three outputs in order, so a failure while parsing the GUID leaves the number
        /// and date already set. A date that does not parse is not an error.
        /// </summary>
        private IResult _GetPrimaryDataForDocument(XmlDocument docXml, string primaryNodeName, out Guid identifier, out string docNumber, out DateTime? issueDate)
        {
            IResult result = new CResult("XmlDocumentDataParser.GetPrimaryDataForDocument");

            identifier = Guid.Empty;
            docNumber = null;
            issueDate = null;

            try
            {
                Encoding encoding = Encoding.UTF8;
                if (docXml.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
                {
                    XmlDeclaration xmlDeclaration = (XmlDeclaration)docXml.FirstChild;
                    encoding = Encoding.GetEncoding(xmlDeclaration.Encoding.ToString());
                }

                // A missing primary node leaves this null, so the first helper call below throws.
                // The catch maps every exception to one InconsistentDocumentStructure error and
                // drops the original cause.
                XmlNode eSellInvoice = docXml.DocumentElement.SelectSingleNode(primaryNodeName);

                docNumber = _GetStringValue(eSellInvoice, DS_NumerDokumentu);
                issueDate = _GetDateTimeValue(eSellInvoice, DS_DataWystawienia);
                identifier = _GetGuidValue(eSellInvoice, DS_GUID);
            }
            catch
            {
                result.Add(new Exception(ErrorsResource.InconsistentDocumentStructure));
            }

            return result;
        }

        /// <summary>
        /// Writes the issuer's Guid into the existing GUID node of Wystawca and leaves GUIDEDS
        /// unchanged. It never creates nodes, and it does nothing when the document has no issuer
        /// or the issuer has no Id.
        /// </summary>
        private IResult _SetIssuerGuidForForeignDocument(IForeignDocument document, XmlDocument docXml, string primaryNodeName)
        {
            IResult result = new CResult("XmlDocumentDataParser.SetIssuerGuidForForeignDocument");

            try
            {
                // uzupełnienie identyfikatora wystawcy
                if (document.Issuer != null && document.Issuer.Id != null)
                {
                    XmlNode eDocument = docXml.DocumentElement.SelectSingleNode(primaryNodeName);
                    if (eDocument != null)
                    {
                        XmlNode eSubject = eDocument.SelectSingleNode(DS_Wystawca);
                        if (eSubject != null)
                        {
                            XmlNode eElementGuid = eSubject.SelectSingleNode(DS_GUID);
                            if (eElementGuid != null) eElementGuid.InnerText = document.Issuer.Id.GuidId.ToString();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        /// <summary>
        /// Does nothing unless the document has a received date, so clearing the date never removes
        /// a DataWplywu already stored in the XML.
        /// </summary>
        private IResult _SetReceiveDateForForReceiveableDocument(IReceiveableDocument document, XmlDocument docXml, string primaryNodeName)
        {
            IResult result = new CResult("XmlDocumentDataParser.SetReceiveDateForForReceiveableDocument");

            try
            {
                if (document.ReceivedDate.HasValue)
                {
                    XmlNode eDocument = docXml.DocumentElement.SelectSingleNode(primaryNodeName);
                    if (eDocument != null)
                    {
                        XmlNode eReveiveDate = eDocument.SelectSingleNode(DS_DataWplywu);
                        if (eReveiveDate != null)
                        {
                            // An existing DataWplywu is overwritten in place, keeping its position
                            // among the siblings.
                            eReveiveDate.InnerText = CultureTools.XsdDateFormat(document.ReceivedDate.Value); 
                        }
                        else
                        {
                            // When DataWplywu is missing, it is inserted directly after
                            // DataSprzedazy, or after DataWystawienia if there is no sale date.
                            // With neither anchor present, the date is not written at all.
                            XmlNode eSaleDate = eDocument.SelectSingleNode(DS_DataSprzedazy);
                            if (eSaleDate == null)
                            {
                                eSaleDate = eDocument.SelectSingleNode(DS_DataWystawienia);
                            }
                            if (eSaleDate != null)
                            {
                                eReveiveDate = docXml.CreateElement(DS_DataWplywu); 
                                eReveiveDate.InnerText = CultureTools.XsdDateFormat(document.ReceivedDate.Value); 
                                eDocument.InsertAfter(eReveiveDate, eSaleDate);
                            }
                        }
                    }
                }                        
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        /// <summary>
        /// Builds an unsaved contractor from the subject node text; each absent element leaves the
        /// matching property null. The Id is set only for a non-empty Guid, so the foreign-id path,
        /// which passes Guid.Empty, gets a contractor without an identifier. The contractor is
        /// always marked active.
        /// </summary>
        private IContractor _GetContractorData(XmlNode subjectNode, Guid identifier)
        {

            IContractor contractor = new CContractor();

            if (identifier != Guid.Empty) contractor.Id = new CIdentifier(identifier);
            contractor.Active = true;
            contractor.Shortcut = _GetStringValue(subjectNode, DS_Kod);
            contractor.Name = _GetStringValue(subjectNode, DS_Nazwa);
            contractor.NIP = _GetStringValue(subjectNode, DS_NIP);
            contractor.NIP_UE = _GetStringValue(subjectNode, DS_VATUE);
            contractor.PESEL = _GetStringValue(subjectNode, DS_PESEL);
            contractor.REGON = _GetStringValue(subjectNode, DS_REGON);
            String vies = _GetStringValue(subjectNode, DS_VIES);
            // A missing VIES or JednostkaPowiazana node leaves the flag at its default instead of
            // setting it to false.
            if (vies != null) contractor.VIES = (vies.ToLower() == "tak");
            String linkedunit = _GetStringValue(subjectNode, DS_LinkedUnit);
            if (linkedunit != null) contractor.LinkedUnit = (linkedunit.ToLower() == "tak");

            // The contact, address and tele-IT objects are created when missing, so every
            // assignment below has a target.
            if (contractor.Contact == null)
            {
                IContact Contact;
                CResult.Verify(FContacts.NewContact(out Contact));
                contractor.Contact = Contact;
            }
            if (contractor.Contact.MainPostOfficeAddress == null) contractor.Contact.MainPostOfficeAddress = new CPostOfficeAddress();
            if (contractor.Contact.MainTeleITContact == null) contractor.Contact.MainTeleITContact = new CTeleITContact();

            contractor.Contact.MainPostOfficeAddress.Place = _GetStringValue(subjectNode, DS_Miejscowosc);
            contractor.Contact.MainPostOfficeAddress.PostCode = _GetStringValue(subjectNode, DS_KodPocztowy);
            contractor.Contact.MainPostOfficeAddress.Street = _GetStringValue(subjectNode, DS_Ulica);
            contractor.Contact.MainPostOfficeAddress.Province = _GetNotEmptyStringValue(subjectNode, DS_Wojewodztwo);
            contractor.Contact.MainPostOfficeAddress.HouseNo = _GetStringValue(subjectNode, DS_NumerDomu);
            contractor.Contact.MainPostOfficeAddress.ApartmentNo = _GetStringValue(subjectNode, DS_NumerLokalu);
            contractor.Contact.MainPostOfficeAddress.Country = _GetStringValue(subjectNode, DS_Kraj);
            contractor.Contact.MainTeleITContact.Telephone1 = _GetStringValue(subjectNode, DS_Telefon1);
            contractor.Contact.MainTeleITContact.Telephone2 = _GetStringValue(subjectNode, DS_Telefon2);
            contractor.Contact.MainTeleITContact.Fax = _GetStringValue(subjectNode, DS_Fax);
            contractor.Contact.MainTeleITContact.Email1 = _GetStringValue(subjectNode, DS_Email);

            //Konto bankowe
            String accountNo = _GetStringValue(subjectNode, DS_NumerRachunkuBankowego);
            // A bank account is added only for non-empty text. A new BankingInfo makes that single
            // account the main one. An existing BankingInfo gets its account list replaced, and
            // its MainAccount is left as it was.
            if (!String.IsNullOrEmpty(accountNo))
            {
                if (contractor.BankingInfo == null)
                {
                    contractor.BankingInfo = new CBankingInfo("", new IAccount[] { new CAccount("", "", accountNo, null, null) });
                    contractor.BankingInfo.MainAccount = contractor.BankingInfo.Accounts[0];
                }
                else
                    contractor.BankingInfo.Accounts = new IAccount[] { new CAccount("", "", accountNo, null, null) };
            }

            return contractor;
        }

        /// <summary>
        /// Prefers GUID and falls back to GUIDEDS, so in XML built by this class the issuer
        /// resolves from GUIDEDS and the recipient from GUID. When GUID is empty and GUIDEDS is
        /// missing or empty, the Guid constructor throws, and the callers record that as an error.
        /// </summary>
        private IIdentifier _GetContractorId(XmlNode subjectNode)
        {
            if (!String.IsNullOrEmpty(_GetStringValue(subjectNode, DS_GUID))) return new CIdentifier(new Guid(_GetStringValue(subjectNode, DS_GUID)));
            else return new CIdentifier(new Guid(_GetStringValue(subjectNode, DS_GuidDest)));
        }

        /// <summary>
        /// Passes false for checkContractorExistingInData, so a subject without a GUID is not an
        /// error for the GetSubjectFor methods; they then return a null subject.
        /// </summary>
        private IResult _GetContractorSubjectForDocument(XmlDocument docXml, string primaryNodeName, string subjectNodeName,
            bool seekOwnIdentifier, bool checkExisting, Guid subjectRoleId, out IDocumentSubject docSubject)
        {
            return _GetContractorSubjectForDocument(docXml, primaryNodeName, subjectNodeName,
            seekOwnIdentifier, checkExisting, subjectRoleId, false, out docSubject);
        }

        /// <summary>
        /// Reads the subject's GUID and, when one is present, turns it into a contractor subject
        /// with the given role. With seekOwnIdentifier the Guid must name a local contractor.
        /// Without it, the Guid is treated as foreign and replaced by a local one. An absent or
        /// empty GUID returns success with a null subject unless checkContractorExistingInData is
        /// set.
        /// </summary>
        private IResult _GetContractorSubjectForDocument(XmlDocument docXml, string primaryNodeName, string subjectNodeName,
            bool seekOwnIdentifier, bool checkExisting, Guid subjectRoleId, bool checkContractorExistingInData, out IDocumentSubject docSubject)
        {
            CResult result = new CResult("XmlDocumentDataParser.GetContractorSubjectForDocument");

            docSubject = null;

            try
            {
                Encoding encoding = Encoding.UTF8;
                if (docXml.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
                {
                    XmlDeclaration xmlDeclaration = (XmlDeclaration)(object)docXml.FirstChild;
                    encoding = Encoding.GetEncoding(xmlDeclaration.Encoding.ToString());
                }

                XmlNode eDocument = docXml.DocumentElement.SelectSingleNode(primaryNodeName);
                // The document and subject nodes are required; their absence becomes an
                // XmlException that the catch converts into a result error.
                if (eDocument == null) throw new XmlException(String.Format("Xml nie zawiera oczekiwanego pola '{0}'.", primaryNodeName));

                XmlNode subjectNodeOut = eDocument.SelectSingleNode(subjectNodeName);
                if (subjectNodeOut == null) throw new XmlException(String.Format("Xml nie zawiera oczekiwanego pola '{0}' w polu '{1}'.", subjectNodeName, primaryNodeName));

                Guid subjectGuid = _GetGuidValue(subjectNodeOut, DS_GUID);

                if (subjectGuid != Guid.Empty)
                {
                    if (seekOwnIdentifier)
                    {
                        IContractor contractor;
                        if (result.Check(FContractors.GetContractor(new CIdentifier(subjectGuid), out contractor)).Error) return result;
                        // With checkExisting, an unknown local Guid is rejected. Without it, a
                        // contractor is created from the XML data under that same Guid and saved
                        // before the subject is built.
                        if (contractor == null & checkExisting)
                        {
                            throw new XmlException(String.Format("Xml zawiera identyfikator kontrahenta, który nie istnieje w firmie: '{0}'", subjectGuid.ToString()));
                        }

                        if (contractor == null)
                        {
                            contractor = _GetContractorData(subjectNodeOut, subjectGuid);
                            if (result.Check(FContractors.SaveContractor(contractor)).Error) return result; ;
                        }
                    }
                    else 
                    {
                        IRepositoryContractor cnt = null;
                        // When the static scope Guid is set, the contractor stored for that scope
                        // replaces the XML Guid, and no mapping or user interaction takes place.
                        if (PrilaDex.SageDriveScope.Guid != System.Guid.Empty)
                        {
                            ContractorService.GetContractor(out cnt, PrilaDex.SageDriveScope.Guid);
                        }
                        if (cnt != null)
                        {
                            subjectGuid = cnt.Identifier;
                        }
                        else
                        {
                            // Otherwise the Guid is mapped through GetContractorByForeignId, which
                            // may show messages and a selection list. Its failures arrive either
                            // through result or as a thrown XmlException, and both end up in this
                            // method's result.
                            XmlDocumentDataParser.GetContractorByForeignId(result, ref subjectGuid, new CEdsContractor(_GetContractorData(subjectNodeOut, Guid.Empty)));
                            if (result.Error) return result;
                        }
                    }

                    // On every path that reaches this line, subjectGuid holds the local
                    // identifier.
                    docSubject = new DocumentSubjectContractor(new CIdentifier(subjectGuid), new CIdentifier(subjectRoleId));
                }
                else
                {
                    if (checkContractorExistingInData)
                    {
                        throw new XmlException(String.Format("Xml nie zawiera oczekiwanego pola '{0}' w polu '{1}'.", DS_GUID, subjectNodeName));
                    }
                }
               

                
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        public IResult SetContractorIssuer4Document(XmlDocument docXml, IRepositoryContractor contractor)
        {
            return _SetContractorSubject4Document(docXml, contractor, DS_Wystawca);
        }

        public IResult SetContractorRecipient4Document(XmlDocument docXml, IRepositoryContractor contractor)
        {
            return _SetContractorSubject4Document(docXml, contractor, DS_Odbiorca);
        }

        /// <summary>
        /// Overwrites the values of subject child elements that already exist and never adds
        /// missing ones. The contractor Guid goes into GUIDEDS and GUID is emptied, the same layout
        /// the generator uses for issuer blocks. Wojewodztwo, VIES, the bank account, Telefon2 and
        /// Fax are cleared. If neither document node exists, the method returns success without
        /// changing anything.
        /// </summary>
        private IResult _SetContractorSubject4Document(XmlDocument docXml, IRepositoryContractor contractor, string subjectNodeName)
        {
            IResult result = new CResult("XmlDocumentDataParser._SetContractorSubject4Document");

            try
            {
                Encoding encoding = Encoding.UTF8;
                if (docXml.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
                {
                    XmlDeclaration xmlDeclaration = (XmlDeclaration)(object)docXml.FirstChild;
                    encoding = Encoding.GetEncoding(xmlDeclaration.Encoding.ToString());
                }

                XmlNode eDocument = docXml.DocumentElement.SelectSingleNode(DS_DokumentZamowienia);
                if (eDocument == null)
                {
                    eDocument = docXml.DocumentElement.SelectSingleNode(DS_DokumentHandlowy);
                }
                if (eDocument == null) return result;

                XmlNode subjectNodeOut = eDocument.SelectSingleNode(subjectNodeName);
                // The subject node itself must exist; its absence is reported as an error, unlike
                // missing child elements, which are silently skipped.
                if (subjectNodeOut == null) throw new XmlException(String.Format("Xml nie zawiera oczekiwanego pola '{0}' w polu '{1}'.", subjectNodeName, eDocument.Name));

                XmlNode eNode = subjectNodeOut.SelectSingleNode(DS_GuidDest);
                if (eNode != null)
                {
                    // The GUIDEDS value comes from contractor.Id.GuidId here, whereas the
                    // generator for new documents uses contractor.Identifier.
                    eNode.InnerText = contractor.Id.GuidId.ToString();
                }

                eNode = subjectNodeOut.SelectSingleNode(DS_GUID);
                if (eNode != null)
                {
                    eNode.InnerText = String.Empty;
                }

                eNode = subjectNodeOut.SelectSingleNode(DS_Kod);
                if (eNode != null)
                {
                    eNode.InnerText = contractor.Shortcut;
                }
                eNode = subjectNodeOut.SelectSingleNode(DS_Nazwa);
                if (eNode != null)
                {
                    eNode.InnerText = contractor.Name;
                }

                eNode = subjectNodeOut.SelectSingleNode(DS_Ulica);
                if (eNode != null)
                {
                    eNode.InnerText = contractor.Street;
                }

                eNode = subjectNodeOut.SelectSingleNode(DS_NumerDomu);
                if (eNode != null)
                {
                    eNode.InnerText = contractor.HouseNumber;
                }

                eNode = subjectNodeOut.SelectSingleNode(DS_NumerLokalu);
                if (eNode != null)
                {
                    eNode.InnerText = contractor.FlatNumber;
                }

                eNode = subjectNodeOut.SelectSingleNode(DS_KodPocztowy);
                if (eNode != null)
                {
                    eNode.InnerText = contractor.PostalCode;
                }


                eNode = subjectNodeOut.SelectSingleNode(DS_Miejscowosc);
                if (eNode != null)
                {
                    eNode.InnerText = contractor.City;
                }

                eNode = subjectNodeOut.SelectSingleNode(DS_Wojewodztwo);
                if (eNode != null)
                {
                    eNode.InnerText = String.Empty;
                }

                eNode = subjectNodeOut.SelectSingleNode(DS_Kraj);
                if (eNode != null)
                {
                    eNode.InnerText = contractor.Country;
                }

                eNode = subjectNodeOut.SelectSingleNode(DS_NIP);
                if (eNode != null)
                {
                    eNode.InnerText = contractor.NIP;
                }

                eNode = subjectNodeOut.SelectSingleNode(DS_REGON);
                if (eNode != null)
                {
                    eNode.InnerText = contractor.REGON;
                }

                eNode = subjectNodeOut.SelectSingleNode(DS_PESEL);
                if (eNode != null)
                {
                    eNode.InnerText = contractor.PESEL;
                }

                eNode = subjectNodeOut.SelectSingleNode(DS_VIES);
                if (eNode != null)
                {
                    eNode.InnerText = String.Empty;
                }

                eNode = subjectNodeOut.SelectSingleNode(DS_VATUE);
                if (eNode != null)
                {
                    eNode.InnerText = contractor.NIPUE;
                }

                eNode = subjectNodeOut.SelectSingleNode(DS_NumerRachunkuBankowego);
                if (eNode != null)
                {
                    eNode.InnerText = String.Empty;
                }

                eNode = subjectNodeOut.SelectSingleNode(DS_Telefon1);
                if (eNode != null)
                {
                    eNode.InnerText = contractor.Phone;
                }

                eNode = subjectNodeOut.SelectSingleNode(DS_Telefon2);
                if (eNode != null)
                {
                    eNode.InnerText = String.Empty;
                }

                eNode = subjectNodeOut.SelectSingleNode(DS_Fax);
                if (eNode != null)
                {
                    eNode.InnerText = String.Empty;
                }

                eNode = subjectNodeOut.SelectSingleNode(DS_Email);
                if (eNode != null)
                {
                    eNode.InnerText = contractor.Email;
                }

            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        /// <summary>
        /// metoda przepisuje dane z kontrahenta do pola id
        /// </summary>
        public static void GetContractorByForeignId(CResult result, ref Guid id, IRepositoryContractor contractor)
        {
            // Resolves a foreign contractor Guid to a local one. A stored coordination for id is
            // used directly. Otherwise local contractors are searched by NIP and name, a new one
            // may be added through the wizard, or the user picks one, and the pairing is then
            // stored so the next call takes the first branch. Errors return early through result;
            // when nothing is chosen an XmlException is thrown.
            Guid modifId = Guid.Empty;
            if (result.Check(CoordinationService.GetCoordinationFromSource(id, out modifId)).Error) return;
            if (modifId == Guid.Empty)
            {
                IRepositoryContractor cnt = null;

                IRepositoryContractor cntWirtuaulny = contractor;
                

                // The current user's edit right decides whether the add-contractor wizard may run
                // and which message text is shown.
                bool canEditContractor = SecurityManager.GetCurrentUserOperationRight(new Symfonia.Common.Defs.CIdentifier(Symfonia.Common.Subjects.Contractors.FContractors.OperationsGuids.Edit));                

                List<object> filter = new List<object> ();

                // The NIP filter lists the dash-free value and, when it has exactly ten
                // characters, two dashed layouts. For 1234567890 these are 123-456-78-90 and
                // 123-45-67-890, so stored values in any of the three forms match. A NIP of any
                // other length is searched only without dashes.
                if (!string.IsNullOrEmpty(cntWirtuaulny.NIP))
                {
                    filter.Add(cntWirtuaulny.NIP.Replace("-", "")); // no dashes
                    string temp = filter[0].ToString();
                    if (temp.Length == 10)
                    {
                        filter.Add(string.Format("{0}{1}{2}-{3}{4}{5}-{6}{7}-{8}{9}", cntWirtuaulny.NIP.Replace("-", "").ToCharArray().Select(chr => chr.ToString()).ToArray()));
                        filter.Add(string.Format("{0}{1}{2}-{3}{4}-{5}{6}-{7}{8}{9}", cntWirtuaulny.NIP.Replace("-", "").ToCharArray().Select(chr => chr.ToString()).ToArray()));
                    }
                } else 
                {
                    // Without a NIP the list holds two empty strings, so the NIP part of the
                    // filter still has values to compare.
                    filter.Add("");
                    filter.Add("");
                }


                var nipFeature = new ContractorNIPFeature (); var nameFeature = new ContractorNameFeature ();
                    
                var nipFeatureValue = new SimpleObjetcsFeatureFilterValue(nipFeature, filter, ListedDetailedElementFeatureFilterType.inList);
                    var nameFeatureValue = new SimpleStringFeatureFilterValue(nameFeature, cntWirtuaulny.Name, ListedDetailedElementFeatureFilterType.like);

                // The NIP in-list filter and the name like filter go into one feature group. The
                // same filterFeatures are reused for the selection list below.
                var groupFeatureFilterValue = new PrilaDex.BaseListedDetailedElementFeatureFilterGroup(false);
                groupFeatureFilterValue.FilterValues.Add(nipFeatureValue);
                groupFeatureFilterValue.FilterValues.Add(nameFeatureValue);

                var filterFeatures = new List<PrilaDex.IListedDetailedElementFeatureGroupValue>();
                filterFeatures.Add(groupFeatureFilterValue);

                //GetContractors
                var listToSetContractor = new List<IRepositoryContractor>();
                if (result.Check(ContractorService.GetContractors(out listToSetContractor, filterFeatures, GetElementsBehaviour.Default)).Error) return;
               

                // The wizard runs only when the search found nothing and the user may edit
                // contractors. It can still return no contractor, in which case selection
                // continues below.
                if (listToSetContractor.Count == 0 & canEditContractor)
                {
                    if (result.Check(ContractorWizardService.AddNewContractorWizard(cntWirtuaulny, out cnt)).Error) return;
                } 
                // Reached when the wizard did not run or returned nothing, including when the
                // search found matches. The user then picks from the filtered list; the
                // explanatory message is shown first only when the search was empty.
                if (cnt == null)
                {
                    if (listToSetContractor.Count == 0)
                    {
                        if (canEditContractor) Messenger.ShowMessage("Zapisanie dokumentu wymaga wybrania kontrahenta.\nUżytkownik może dodać nowego kontrahenta bądź wybrać istniejącego kontrahenta zmieniając filtr okna wyboru.");
                        else Messenger.ShowMessage("Zapisanie dokumentu wymaga wybrania kontrahenta.\nUżytkownik może wybrać istniejącego kontrahenta zmieniając filtr okna wyboru.\nAktualnie zalogowany użytkownik nie ma praw do dodawania nowych kontrahentów.");
                    }
                    listToSetContractor = new List<IRepositoryContractor>();
                    if (result.Check(ContractorWizardService.GetContractorsFromUI(out listToSetContractor, filterFeatures, true, listToSetContractor.Count == 0, cntWirtuaulny)).Error) return;
                    if (listToSetContractor != null && listToSetContractor.Count > 0) {
                        // The first contractor returned from the selection is used. An empty
                        // selection throws, naming the contractor, or giving the Guid when no name
                        // is available.
                        cnt = listToSetContractor[0];
                    } else {
                        String contractorName = id.ToString();
                        if (contractor != null)
                        {
                            if (!String.IsNullOrEmpty(contractor.Name)) contractorName = contractor.Name;
                        }
                        throw new XmlException(String.Format("Xml zawiera kontrahenta '{0}', który nie został uzgodniony z kontrahentem w firmie.", contractorName));
                    }
                }
                
                // The coordination from the original id to the chosen contractor is stored before
                // id is replaced. If storing fails, the method returns early and id keeps its
                // original value.
                if (cnt != null)
                {
                    modifId = cnt.Identifier;
                    if (result.Check(CoordinationService.AddCoordination(id, modifId)).Error) return;
                    id = modifId;
                }
                else
                {
                    id = Guid.Empty;
                }

            }
            else
                id = modifId;


            // A mapping that resolves to Guid.Empty is rejected, so a successful return always
            // leaves a non-empty id.
            if (id == Guid.Empty)
            {
                throw new XmlException(String.Format("Zapis dokumentu został przerwany, gdyż Xml zawiera identyfikator kontrahenta, który nie został uzgodniony z kontrahentem w firmie: '{0}'", id.ToString()));
            }
        }


        /// <summary>
        /// A missing document node is an error, but a missing or differently formatted DataWplywu
        /// only yields a null date.
        /// </summary>
        private IResult _GetReceiptDateForDocument(XmlDocument docXml, string primaryNodeName, out DateTime? receiptDate)
        {
            IResult result = new CResult("XmlDocumentDataParser.GetReceiptDateForDocument");

            receiptDate = null;            

            try
            {
                Encoding encoding = Encoding.UTF8;
                if (docXml.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
                {
                    XmlDeclaration xmlDeclaration = (XmlDeclaration)(object)docXml.FirstChild;
                    encoding = Encoding.GetEncoding(xmlDeclaration.Encoding.ToString());
                }

                XmlNode eDocument = docXml.DocumentElement.SelectSingleNode(primaryNodeName);
                if (eDocument == null) throw new XmlException(String.Format("Xml nie zawiera oczekiwanego pola '{0}'.", primaryNodeName));

                receiptDate = _GetDateTimeValue(eDocument, DS_DataWplywu);
            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        /// <summary>
        /// Appends the issuer's child elements in a fixed order from the contractor's data, with
        /// the contractor identifier in GUIDEDS and GUID left empty. Wojewodztwo, VIES, the bank
        /// account, Telefon2 and Fax are written empty. The passed element is filled in place.
        /// </summary>
        private IResult _CreateEInvoiceWystawcaXMLElementInnerXML(ref XmlElement wystawcaEl, IRepositoryContractor contractor)
        {
            IResult result = new CResult("FDocuments._CreateEInvoiceWystawcaXMLElementInnerXML");

            try
            {

                XmlElement eElement = null;

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_GuidDest);
                eElement.InnerText = contractor.Identifier.ToString();
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_GUID);
                eElement.InnerText = String.Empty;
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_Kod);
                eElement.InnerText = contractor.Shortcut;
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_Nazwa);
                eElement.InnerText = contractor.Name;
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_Ulica);
                eElement.InnerText = contractor.Street;
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_NumerDomu);
                eElement.InnerText = contractor.HouseNumber;
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_NumerLokalu);
                eElement.InnerText = contractor.FlatNumber;
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_KodPocztowy);
                eElement.InnerText = contractor.PostalCode;
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_Miejscowosc);
                eElement.InnerText = contractor.City;
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_Wojewodztwo);
                eElement.InnerText = String.Empty;
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_Kraj);
                eElement.InnerText = contractor.Country;
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_NIP);
                eElement.InnerText = contractor.NIP;
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_REGON);
                eElement.InnerText = contractor.REGON;
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_PESEL);
                eElement.InnerText = contractor.PESEL;
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_VIES);
                eElement.InnerText = String.Empty;
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_VATUE);
                eElement.InnerText = contractor.NIPUE;
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_NumerRachunkuBankowego);
                eElement.InnerText = String.Empty;
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_Telefon1);
                eElement.InnerText = contractor.Phone;
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_Telefon2);
                eElement.InnerText = String.Empty;
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_Fax);
                eElement.InnerText = String.Empty;
                wystawcaEl.InsertBefore(eElement, null);

                eElement = wystawcaEl.OwnerDocument.CreateElement(DS_Email);
                eElement.InnerText = contractor.Email;
                wystawcaEl.InsertBefore(eElement, null);

            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        /// <summary>
        /// Fills the recipient from the current company: its id goes into GUID with GUIDEDS empty,
        /// address fields come from the main post office address, and the email from the main
        /// tele-IT contact. REGON, PESEL, VIES, VATUE, the account, the phones and the fax stay
        /// empty.
        /// </summary>
        private IResult _CreateEInvoiceOdbiorcaXMLElementInnerXML(ref XmlElement odbiorcaEl)
        {
            IResult result = new CResult("FDocuments._CreateEInvoiceOdbiorcaXMLElementInnerXML");

            try
            {
                ICompany company = CommonDataService.Company;

                // Address fields and the email fall back to empty text when the company has no
                // contact, or when the contact lacks an address or a tele-IT contact.
                IPostOfficeAddress mainPostOfficeAddress = company.Contact != null ? company.Contact.MainPostOfficeAddress : null;
                ITeleITContact mainTeleITContact = company.Contact != null ? company.Contact.MainTeleITContact : null;

                XmlElement eElement = null;

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_GuidDest);
                eElement.InnerText = String.Empty;
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_GUID);
                eElement.InnerText = company.Id.GuidId.ToString();
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_Kod);
                eElement.InnerText = company.ShortName;
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_Nazwa);
                eElement.InnerText = company.Name;
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_Ulica);
                eElement.InnerText = mainPostOfficeAddress == null ? String.Empty : mainPostOfficeAddress.Street;
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_NumerDomu);
                eElement.InnerText = mainPostOfficeAddress == null ? String.Empty : mainPostOfficeAddress.HouseNo;
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_NumerLokalu);
                eElement.InnerText = mainPostOfficeAddress == null ? String.Empty : mainPostOfficeAddress.ApartmentNo;
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_KodPocztowy);
                eElement.InnerText = mainPostOfficeAddress == null ? String.Empty : mainPostOfficeAddress.PostCode;
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_Miejscowosc);
                eElement.InnerText = mainPostOfficeAddress == null ? String.Empty : mainPostOfficeAddress.Place;
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_Wojewodztwo);
                eElement.InnerText = mainPostOfficeAddress == null ? String.Empty : mainPostOfficeAddress.Province;
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_Kraj);
                eElement.InnerText = mainPostOfficeAddress == null ? String.Empty : mainPostOfficeAddress.Country;
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_NIP);
                eElement.InnerText = company.NIP;
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_REGON);
                eElement.InnerText = String.Empty;
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_PESEL);
                eElement.InnerText = String.Empty;
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_VIES);
                eElement.InnerText = String.Empty;
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_VATUE);
                eElement.InnerText = String.Empty;
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_NumerRachunkuBankowego);
                eElement.InnerText = String.Empty;
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_Telefon1);
                eElement.InnerText = String.Empty;
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_Telefon2);
                eElement.InnerText = String.Empty;
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_Fax);
                eElement.InnerText = String.Empty;
                odbiorcaEl.InsertBefore(eElement, null);

                eElement = odbiorcaEl.OwnerDocument.CreateElement(DS_Email);
                eElement.InnerText = mainTeleITContact == null ? String.Empty : mainTeleITContact.Email1;
                odbiorcaEl.InsertBefore(eElement, null);

            }
            catch (Exception exc)
            {
                result.Add(exc);
            }

            return result;
        }

        /// <summary>
        /// Returns null for a null document, a null ReceivedById, or an id whose Kind is None,
        /// without querying users.
        /// </summary>
        private IUser _GetReceivedByUser(IReceiveableDocument document)
        {
            IUser user = null;

            if (document != null && document.ReceivedById != null && document.ReceivedById.Kind != SSElementsKinds.None)
                CResult.Verify(FUsers.GetUser(document.ReceivedById, out user));

            return user;
        }

        /// <summary>
        /// Builds a KsefFeatures only when DokumentHandlowy exists; otherwise ksefFeatures stays
        /// null and the result reports no error. Missing values inside the node are passed to the
        /// constructor as null.
        /// </summary>
        public IResult GetKsefAttributes(XmlDocument xmlDocument, out KsefFeatures ksefFeatures)
        {
            IResult result = new CResult("GetKsefAttributes");

            ksefFeatures = null;

            try
            {
                Encoding encoding = Encoding.UTF8;
                if (xmlDocument.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
                {
                    XmlDeclaration xmlDeclaration = (XmlDeclaration)(object)xmlDocument.FirstChild;
                    encoding = Encoding.GetEncoding(xmlDeclaration.Encoding.ToString());
                }

                XmlNode docNode = xmlDocument.DocumentElement.SelectSingleNode(DS_DokumentHandlowy);
                
                if(docNode != null)
                {
                    ksefFeatures = new KsefFeatures(_GetStringValue(docNode, DS_KsefStatus),
                        _GetDateTimeValue(docNode, DS_KsefIssuedate),
                        _GetStringValue(docNode, DS_KsefNumber),
                        _GetStringValue(docNode, DS_EArchiveGuid));
                    
                }

            }
            catch
            {
                    // Any exception, including an unrecognised declared encoding, is reported as
                    // the single InconsistentDocumentStructure error.
                    result.Add(new Exception(ErrorsResource.InconsistentDocumentStructure));
                
            }

            return result;
        }

        /// <summary>
        /// ownNumber is an empty string when DokumentHandlowy is missing, but null when only
        /// WlasnyNumerDokumentu is missing, so callers should test it with String.IsNullOrEmpty.
        /// </summary>
        public IResult GetOwnDocumentNumber(XmlDocument xmlDocument, out String ownNumber)
        {
            IResult result = new CResult("GetOwnDocumentNumber");

            ownNumber = string.Empty;

            try
            {
                Encoding encoding = Encoding.UTF8;
                if (xmlDocument.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
                {
                    XmlDeclaration xmlDeclaration = (XmlDeclaration)(object)xmlDocument.FirstChild;
                    encoding = Encoding.GetEncoding(xmlDeclaration.Encoding.ToString());
                }

                XmlNode docNode = xmlDocument.DocumentElement.SelectSingleNode(DS_DokumentHandlowy);
                
                if(docNode != null)
                {
                  
                    ownNumber = _GetStringValue(docNode,DS_OwnDocumentNumber);
                    
                }

            }
            catch
            {
                    result.Add(new Exception(ErrorsResource.InconsistentDocumentStructure));
                
            }

            return result;

        }

        #endregion
    }
}
