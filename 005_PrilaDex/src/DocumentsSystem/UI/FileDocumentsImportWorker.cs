using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;

using PrilaDex;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.Tools;
using PrilaDex.DocumentsSystem.UI.Forms;
using System.Xml;
using System.IO;

using Symfonia.Common.Defs;
using Symfonia.Common.Users;

using PrilaDex.DocumentsSystem.UI.Tools;
using PrilaDex.DocumentsSystem.Definitions.Services;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.DocumentsWizard;

namespace PrilaDex.DocumentsSystem.UI
{
    /// <summary>
    /// Import worker that holds the selected paths, a progress window and per-package state in
    /// fields, and overrides base-class members to add tax-office handling around each document
    /// save.
    /// </summary>
    public sealed class FileDocumentsImportWorker : CommonDocumentsImportWorker
    {
        /// <summary>
        /// Paths chosen for import. Perform iterates over them, and SaveFileInTaxOfficeMode loads
        /// each package by finding its full name in this array. The parameterless constructor
        /// leaves it null, so it has to be set before Perform runs; ImportFileFromSD sets it
        /// itself.
        /// </summary>
        string[] _files = null;
        /// <summary>
        /// Progress window. The array constructor sizes it to all selected files, and Perform
        /// replaces it with one sized to the package count in the tax-office branch. AddProgress
        /// tolerates null.
        /// </summary>
        FileProgresForm _progress = null;
        /// <summary>
        /// Agreement read from the most recent package that had an Agreement/Id node. It is
        /// assigned only in GetAgreementInfoFromPackage and never cleared, so a package without an
        /// agreement sees the previous package's agreement in the before-save members.
        /// </summary>
        SendingInvoicesAgreement agreement = null;
        /// <summary>
        /// Identifier-typed agreement properties collected from the package XML instead of being
        /// set directly. The dictionary is recreated at the start of every
        /// GetAgreementInfoFromPackage call and applied later by
        /// SetAgreementInfoExtraDataFromPackage.
        /// </summary>
        Dictionary<PropertyInfo, IIdentifier> agreementExtraData = null;
        /// <summary>
        /// Attribute values parsed from the package's Attributes element, keyed by properties of
        /// the package's document type. SetDocumentAttributesFromPackage consumes them after the
        /// document is saved; they stay null until a package has been read.
        /// </summary>
        Dictionary<PropertyInfo, object> documentAttributes = null;
        /// <summary>
        /// Child element name to text taken from the package's SignByUser block.
        /// SetDocumentAttributesFromPackage reads the "Id" and "LoginName" keys, as it does for the
        /// two dictionaries below.
        /// </summary>
        Dictionary<string, string> signByUserData = null;
        Dictionary<string, string> sentByUserData = null;
        Dictionary<string, string> receivedByUserData = null;

        /// <summary>
        /// Konstruktor importera z zaznaczonymi dokumentami
        /// </summary>
        /// <param name="fileNamesWithPath"></param>
        public FileDocumentsImportWorker(string[] fileNamesWithPath)
        {
            // The array is kept as given; Perform later relies on it being non-null.
            _files = fileNamesWithPath;
            // One progress slot per selected file, whatever its kind.
            _progress = new FileProgresForm(_files.Length);
        }

        /// <summary>
        /// Konstruktor importera bez wskazanych plików
        /// </summary>
        public FileDocumentsImportWorker()
        {
        }

        /// <summary>
        /// Funkcja zapisująca paczki z Sage Drive
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="contractorId"></param>
        public void ImportFileFromSD(string filePath, Guid contractorId)
        {
            // Extracted package entries that become candidates for attachments and the main file.
            List<FileInfo> allFilesInfo = new List<FileInfo>();
            // Holds only the package itself, so SaveFileInTaxOfficeMode processes exactly one
            // package.
            List<FileInfo> packageFilesInfo = new List<FileInfo>();

            // FileInfo gives the extension and the bare file name used below.
            FileInfo packageFile = new FileInfo(filePath);

            // The extension check is an ordinal, case-sensitive comparison, so "x.EDP" is not
            // handled, and any other extension makes the method return without doing anything.
            if (packageFile.Extension.Equals(".edp"))
            {
                // SaveFileInTaxOfficeMode finds the package to load by matching full names in
                // _files, so the array must contain this path.
                _files = new string[] { filePath };

                // The same path travels in the package list so the tax-office loop visits it once.
                packageFilesInfo.Add(packageFile);

                XmlDocument tempXmlDoc;
                // The package is read into memory through a read-only stream that is closed before
                // any entries are written, so the file is not held open during extraction.
                using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    tempXmlDoc = new XmlDocument();
                    tempXmlDoc.Load(fileStream);
                }

                // Collects the decoded bytes by entry name. Dictionary.Add throws
                // ArgumentException on a repeated Name, which ends the import with an exception
                // before the temporary folder is removed.
                Dictionary<string, byte[]> data = new Dictionary<string, byte[]>();
                // Only File elements directly under /TaxOfficePackage/Files are extracted; XPath
                // is case-sensitive and anchored at the document root.
                XmlNodeList fileFromPackage = tempXmlDoc.SelectNodes("/TaxOfficePackage/Files/File");

                // Path.GetTempPath returns a path with a trailing separator, so plain
                // concatenation with a random name gives a fresh subfolder, for example
                // "...\Temp\" + "ab12cd34.xyz".
                string packagePath = string.Format("{0}{1}", Path.GetTempPath(), Path.GetRandomFileName());
                //ustawienie ścieżki pliku z końcówką .edp
                string packageTempPath = Path.Combine(packagePath, packageFile.Name);

                // The folder is created before any entry is written and is deleted recursively
                // after the save.
                DirectoryInfo diPackageTemp = Directory.CreateDirectory(packagePath);

                // The root is normalised to end with a separator so the prefix test below cannot
                // accept a sibling folder: for root "C:\T\ab1" without the separator,
                // "C:\T\ab12\x.xml" would also pass StartsWith.
                string packageRoot = Path.GetFullPath(packagePath);
                if (!packageRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    packageRoot += Path.DirectorySeparatorChar;

                foreach (XmlNode node in fileFromPackage)
                {
                    // Entry names are trimmed; an entry also needs a Content child to be
                    // extracted.
                    string name = node["Name"].InnerText.Trim();
                    string sc = null;

                    if (node["Content"] != null)
                        sc = node["Content"].InnerText.Trim();

                    if (sc != null)
                    {
                        // Convert.FromBase64String throws FormatException on malformed content,
                        // which stops the whole import; it never returns null, so the null test
                        // below only acts on the name.
                        byte[] c = Convert.FromBase64String(sc);

                        if (!String.IsNullOrEmpty(name) && c != null)
                        {
                            // GetFullPath resolves "." and ".." segments, so a name such as
                            // "..\x.xml" resolves to the parent of packagePath and fails the
                            // prefix check.
                            string packageFilePath = Path.GetFullPath(Path.Combine(packagePath, name));

                            // Entries whose resolved path falls outside the temporary folder are
                            // skipped silently; the comparison ignores case to match Windows
                            // paths.
                            if (!packageFilePath.StartsWith(packageRoot, StringComparison.OrdinalIgnoreCase))
                                continue;

                            data.Add(name, c);

                            // FileMode.Create creates the entry file or truncates an existing one,
                            // then the decoded bytes are written in a single call.
                            using (FileStream fs = new FileStream(packageFilePath, FileMode.Create, FileAccess.Write))
                            {
                                fs.Write(c, 0, c.Length);
                            }

                            // Only written entries reach the save step; skipped ones never become
                            // attachments.
                            allFilesInfo.Add(new FileInfo(packageFilePath));
                        }
                    }
                }

                // Runs the package path with the caller's contractor and fromSD set to true, so
                // SageDriveScope is active during the save, and hands the result to
                // CResult.Verify.
                CResult.Verify(SaveFileInTaxOfficeMode(allFilesInfo, packageFilesInfo, contractorId, true));

                // Czyszczenie katalogu z plikami z paczki
                try
                {
                    //kasowanie katalogu z plikami z paczki
                    diPackageTemp.Delete(true);
                }
                catch { } // Nie zatrzymujemy procesu jeżeli nie uda się usunąć tymczasowego katalogu z plikami
            }
        }

        /// <summary>
        /// Funkcja wykonująca proces zapisu dokumentu/dokumentów
        /// </summary>
        /// <returns></returns>
        public IResult Perform()
        {
            // Collects errors from the whole run; exceptions are caught at the end and added here
            // instead of propagating.
            CResult result = new CResult("DocumentsImportWorker.Perform");            

            try
            {
                // The whole import runs inside an IgnoreAllowEDocumentsOnlyScope, which is
                // disposed when the run ends, even on an exception.
                using (new IgnoreAllowEDocumentsOnlyScope())
                {
                    List<FileInfo> allFilesInfo = new List<FileInfo>();
                    List<FileInfo> packageFilesInfo = new List<FileInfo>();

                    // Splits the selection by extension: ".package" files go to the package list,
                    // and everything else becomes a candidate attachment or main file. The
                    // comparison is case-sensitive.
                    for (int i = 0; i < _files.Length; i++)
                    {
                        FileInfo packageFile = new FileInfo(_files[i]);

                        if (packageFile.Extension.Equals(".package"))
                            packageFilesInfo.Add(packageFile);
                        else
                            allFilesInfo.Add(packageFile);
                    }

                    // The package branch needs both at least one package and tax-office mode.
                    // Otherwise every selected path, packages included, is saved one by one in the
                    // else branch.
                    if (packageFilesInfo.Count > 0 && CommonDataService.IsInTaxOfficeMode)
                    {
                        // Replaces the constructor's window so the progress count matches packages
                        // rather than all files.
                        _progress = new FileProgresForm(packageFilesInfo.Count);

                        _progress.Show();

                        // Non-package files are passed along because packages only reference their
                        // files by name and the matching files come from allFilesInfo.
                        if (result.Check(SaveFileInTaxOfficeMode(allFilesInfo, packageFilesInfo)).Error)
                            return result;
                    }
                    else
                    {
                        // Shows the window sized to all selected files by the array constructor.
                        _progress.Show();

                        // Three MessengerRepeatAskScope instances are nested so all three
                        // questions are covered by their scopes for the whole loop and the final
                        // attachment save.
                        using (new MessengerRepeatAskScope(NoActiveAgreementsSaveQuestion))
                        {
                            using (new MessengerRepeatAskScope(TryUnknownSaveQuestion))
                            {
                                using (new MessengerRepeatAskScope(NoAcceptPermission))
                                {
                                    foreach (string file in _files)
                                    {
                                        // Each path goes through the inherited per-file save,
                                        // which calls back into the overrides below.
                                        PerformSaveDocument(file);
                                    }

                                    // Queued attachments are saved once after every file has been
                                    // processed, and the outcome is shown to the user rather than
                                    // merged into result.
                                    Messenger.ShowResult(SaveAllAttachemntsInQueue());
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the import is stored in the returned result, so callers must
                // inspect it.
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Reads the package's Attributes element into documentAttributes and the three user blocks
        /// into their dictionaries. propertyDict maps property names of the package's document
        /// type. Only bool, string, IIdentifier and DateTime? properties are kept; elements of any
        /// other type, unknown names or read-only properties are ignored.
        /// </summary>
        void GetDocumentAttributesFromPackage(Dictionary<string, PropertyInfo> propertyDict, XmlDocument xmlDoc)
        {
            // With no property map the fields keep whatever the previous package left.
            if (propertyDict == null) return;

            // Fresh dictionaries for each package, so attributes of an earlier package are never
            // applied to this one.
            documentAttributes = new Dictionary<PropertyInfo, object>();
            signByUserData = new Dictionary<string, string>();
            sentByUserData = new Dictionary<string, string>();
            receivedByUserData = new Dictionary<string, string>();

            // GetElementsByTagName matches at any depth; only the first Attributes element is
            // read.
            XmlNodeList attributes = xmlDoc.GetElementsByTagName("Attributes");

            if (attributes.Count > 0)
            {
                foreach (XmlNode node in attributes[0].ChildNodes)
                {
                    // Values come from the element's first child node; elements whose first child
                    // has a null Value, such as a nested element, are skipped. For repeated
                    // element names the first occurrence wins.
                    if (node.NodeType == XmlNodeType.Element && propertyDict.ContainsKey(node.Name) && propertyDict[node.Name].CanWrite)
                    {
                        if (propertyDict.ContainsKey(node.Name))
                        {
                            if (propertyDict[node.Name].PropertyType == typeof(Boolean))
                            {
                                if (node.HasChildNodes && node.ChildNodes[0].Value != null)
                                {
                                    Boolean val = false;

                                    // Boolean.TryParse accepts "true" or "false" in any letter
                                    // case; other text is dropped silently.
                                    if (Boolean.TryParse(node.ChildNodes[0].Value, out val))
                                    {
                                        if (!documentAttributes.ContainsKey(propertyDict[node.Name]))
                                        {
                                            documentAttributes.Add(propertyDict[node.Name], val);
                                        }
                                    }
                                }
                            }
                            else if (propertyDict[node.Name].PropertyType == typeof(string))
                            {
                                if (node.HasChildNodes && node.ChildNodes[0].Value != null)
                                {
                                    if (!documentAttributes.ContainsKey(propertyDict[node.Name]))
                                    {
                                        documentAttributes.Add(propertyDict[node.Name], node.ChildNodes[0].Value);
                                    }
                                }
                            }
                            else if (propertyDict[node.Name].PropertyType == typeof(IIdentifier))
                            {
                                // Identifiers are kept as strings and only when they are 36
                                // characters long, the hyphenated GUID form;
                                // SetDocumentAttributesFromPackage turns them into Guid values
                                // later.
                                if (node.HasChildNodes && node.ChildNodes[0].InnerText != null)
                                {
                                    string guid = node.ChildNodes[0].InnerText;

                                    if (!String.IsNullOrEmpty(guid) && guid.Length == 36)
                                    {
                                        if (!documentAttributes.ContainsKey(propertyDict[node.Name]))
                                        {
                                            documentAttributes.Add(propertyDict[node.Name], guid);
                                        }
                                    }
                                }
                            }
                            else if (propertyDict[node.Name].PropertyType == typeof(DateTime?))
                            {
                                if (node.HasChildNodes && node.ChildNodes[0].Value != null)
                                {
                                    DateTime val;

                                    // DateTime.TryParse uses the current culture, so a date's
                                    // meaning depends on the machine's regional settings;
                                    // unparsable text is skipped.
                                    if (DateTime.TryParse(node.ChildNodes[0].Value, out val))
                                    {
                                        if (!documentAttributes.ContainsKey(propertyDict[node.Name]))
                                        {
                                            documentAttributes.Add(propertyDict[node.Name], val);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The user blocks are searched anywhere in the package, and the first block of each
            // name is used.
            GetUserAttributesFromPackage(xmlDoc.GetElementsByTagName("SignByUser"), ref signByUserData);
            GetUserAttributesFromPackage(xmlDoc.GetElementsByTagName("SentByUser"), ref sentByUserData);
            GetUserAttributesFromPackage(xmlDoc.GetElementsByTagName("ReceivedByUser"), ref receivedByUserData);
        }

        /// <summary>
        /// Copies the child elements of the first node in userDataList into dict as name to
        /// InnerText. For example, a block with Id and LoginName children yields the keys "Id" and
        /// "LoginName". The first occurrence of a name wins, and an empty list leaves dict
        /// unchanged.
        /// </summary>
        private void GetUserAttributesFromPackage(XmlNodeList userDataList, ref Dictionary<string, string> dict)
        {
            if (userDataList.Count > 0)
            {
                foreach (XmlNode node in userDataList[0].ChildNodes)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        // The guard tests the first child's Value but the stored text is
                        // InnerText; for a plain text element both are the same string.
                        if (node.HasChildNodes && node.ChildNodes[0].Value != null)
                        {
                            if (!dict.ContainsKey(node.Name))
                            {
                                dict.Add(node.Name, node.ChildNodes[0].InnerText);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the child elements of the first node in agrElement onto sentDocument by matching
        /// element names to writable properties in propertyDict. Type tests run in order, so bool
        /// and DateTime are handled before the generic value-type branch. Identifier properties are
        /// not set here; they are gathered into agreementExtraData unless isAgreementOnly is true,
        /// which the contractor call passes so its identifiers are ignored.
        /// </summary>
        void SetObjectValuesFromXml(Dictionary<string, PropertyInfo> propertyDict, object sentDocument, XmlNodeList agrElement, bool isAgreementOnly)
        {
            if (agrElement.Count > 0)
            {
                foreach (XmlNode node in agrElement[0].ChildNodes)
                {
                    if (node.NodeType == XmlNodeType.Element && propertyDict.ContainsKey(node.Name) && propertyDict[node.Name].CanWrite)
                    {
                        if (propertyDict.ContainsKey(node.Name))
                        {
                            if (propertyDict[node.Name].PropertyType.Equals(typeof(string)))
                            {
                                if (node.HasChildNodes && node.FirstChild.Value != null)
                                {
                                    propertyDict[node.Name].SetValue(sentDocument, node.FirstChild.Value, null);
                                }
                            }

                            else if (propertyDict[node.Name].PropertyType.Equals(typeof(DateTime?)) || propertyDict[node.Name].PropertyType.Equals(typeof(DateTime)))
                            {
                                if (node.HasChildNodes)
                                {
                                    DateTime value;

                                    // A date element whose first child has a null Value makes
                                    // TryParse return false, so the property keeps its previous
                                    // value.
                                    if (DateTime.TryParse(node.FirstChild.Value, out value))
                                    {
                                        propertyDict[node.Name].SetValue(sentDocument, value, null);
                                    }
                                }
                            }

                            else if (propertyDict[node.Name].PropertyType.Equals(typeof(Symfonia.Common.Defs.IIdentifier)) && !isAgreementOnly)
                            {
                                // Identifier elements are expected to wrap a nested element
                                // holding the GUID text, for example an element containing a
                                // GuidId child. The Id element is excluded because the agreement's
                                // own Id is set by GetAgreementInfoFromPackage.
                                if (node.HasChildNodes && node.ChildNodes[0].FirstChild != null && node.ChildNodes[0].FirstChild.Value != null && node.Name != "Id")
                                {
                                    // new Guid throws FormatException on malformed text, which
                                    // ends the whole agreement read in its catch block.
                                    Guid itemGuid = new Guid(node.ChildNodes[0].FirstChild.Value);

                                    // agreementExtraData must already exist;
                                    // GetAgreementInfoFromPackage creates it before calling here,
                                    // and the first value per property wins.
                                    if (!agreementExtraData.ContainsKey(propertyDict[node.Name]))
                                    {
                                        agreementExtraData.Add(propertyDict[node.Name], new CIdentifier(itemGuid));
                                    }
                                }
                            }
                            else if (propertyDict[node.Name].PropertyType.Equals(typeof(Boolean)))
                            {
                                if (node.HasChildNodes && node.FirstChild.Value != null)
                                {
                                    bool value = false;

                                    if (Boolean.TryParse(node.FirstChild.Value, out value))
                                    {
                                        propertyDict[node.Name].SetValue(sentDocument, value, null);
                                    }
                                }
                            }
                            else if (propertyDict[node.Name].PropertyType.IsValueType)
                            {
                                // This branch passes the raw text of the first child to SetValue
                                // unchanged.
                                if (node.HasChildNodes)
                                {
                                    propertyDict[node.Name].SetValue(sentDocument, node.FirstChild.Value, null);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Funkcja realizująca proces zapisu dokumentu sprzedaży jak i dokumentu nierozpoznanego
        /// </summary>
        /// <param name="allFilesInfo"></param>
        /// <param name="packageFilesInfo"></param>
        /// <returns></returns>
        private IResult SaveFileInTaxOfficeMode(List<FileInfo> allFilesInfo, List<FileInfo> packageFilesInfo)
        {
            // Local-file overload: no contractor and not coming from ImportFileFromSD.
            return SaveFileInTaxOfficeMode(allFilesInfo, packageFilesInfo, Guid.Empty, false);
        }

        /// <summary>
        /// Processes each package: finds its document type, reads and saves its agreement, caches
        /// its attributes, maps its file entries to content type and format, then either attaches
        /// the files to the agreement or saves the main document with attachments. The first error
        /// returned by a step ends the loop, and exceptions are caught into the result.
        /// </summary>
        private IResult SaveFileInTaxOfficeMode(List<FileInfo> allFilesInfo, List<FileInfo> packageFilesInfo, Guid contractorId, Boolean fromSD)
        {
            CResult result = new CResult("SaveFileInTaxOfficeMode");

            try
            {
                // Declared outside the loop, so when a package has no DocumentData entry the name
                // found in an earlier package is still passed on.
                string mainFile = "";

                // Property map of the agreement type, reused for every package.
                Dictionary<string, PropertyInfo> agreementPropertyDict = typeof(SendingInvoicesAgreement).GetProperties().ToDictionary(x => x.Name, x => x);

                foreach (FileInfo packageFile in packageFilesInfo)
                {
                    //wczytanie paczki
                    XmlDocument tempXmlDoc = new XmlDocument();
                    // Loads the package from the path in _files whose string equals the FileInfo's
                    // full name.
                    tempXmlDoc.Load(_files.Where(f => f.Equals(packageFile.FullName)).FirstOrDefault());

                    string docId = string.Empty;

                    // odczytanie typu dokumentu z paczki
                    if (tempXmlDoc.GetElementsByTagName("DocumentType").Count > 0)
                    {
                        XmlNode node = tempXmlDoc.GetElementsByTagName("DocumentType")[0];
                        docId = node.FirstChild != null ? node.FirstChild.Value.Trim() : string.Empty;
                    }

                    Type sentDocType = null;
                    bool isAgreement = false;
                    bool isForeignUnknown = false;
                    Guid sentDocumentType = new Guid(docId);


                    // Only four document types are recognised; any other GUID leaves sentDocType
                    // null.
                    if (sentDocumentType.Equals(DocumentsHierarchy.Types.Own.SaleDocuments.Guid))
                        sentDocType = typeof(SaleDocument);
                    else if (sentDocumentType.Equals(DocumentsHierarchy.Types.Foreign.PurchaseDocuments.Guid))
                        sentDocType = typeof(PurchaseDocument);
                    else if (sentDocumentType.Equals(DocumentsHierarchy.Types.Others.SendingInvoicesAgreements.Guid))
                    {
                        sentDocType = typeof(SendingInvoicesAgreement);
                        isAgreement = true;

                    }
                    else if (sentDocumentType.Equals(DocumentsHierarchy.Types.Others.UnknownDocuments.Guid))
                    {
                        sentDocType = typeof(UnknownDocument);
                        isForeignUnknown = true;
                    }

                    // The agreement is read and saved before the type check, so a package with an
                    // unrecognised type still updates its agreement before the exception below.
                    // isAgreement tells GetAgreementInfoFromPackage whether this package is the
                    // agreement itself.
                    if (result.Check(GetAgreementInfoFromPackage(agreementPropertyDict, tempXmlDoc, isAgreement)).Error)
                        return result;

                    // Unrecognised types end processing of all remaining packages through the
                    // catch block.
                    if (sentDocType == null)
                        throw new Exception(string.Format("Błędny format pliku .{0}", packageFile.Extension));

                    // Property map of the package's document type, used to filter which attributes
                    // are cached.
                    Dictionary<string, PropertyInfo> propertyDict = sentDocType.GetProperties().ToDictionary(x => x.Name, x => x);

                    // Must run before the save below, because ProcessDocumentAfterSave applies the
                    // cached attributes.
                    GetDocumentAttributesFromPackage(propertyDict, tempXmlDoc);

                    // The package is assumed to contain a Files element; f[0] on an empty list
                    // throws and is caught below.
                    XmlNodeList f = tempXmlDoc.GetElementsByTagName("Files");

                    List<string> allFiles = new List<string>();
                    List<string> packageFilesList = new List<string>();
                    allFiles.AddRange(_files);



                    // Both maps are keyed by the bare file name as written in the package;
                    // UpdateAttachmentsInTaxOfficeDocument and SaveFileWithAttachments look files
                    // up by FileInfo.Name in them.
                    Dictionary<string, Guid> attachmentContentTypes = new Dictionary<string, Guid>();
                    Dictionary<string, Guid> attachmentContentFormat = new Dictionary<string, Guid>();

                    foreach (XmlNode node in f[0].ChildNodes)
                    {
                        if (node.NodeType == XmlNodeType.Element)
                        {
                            if (node.Name.Equals("File"))
                            {
                                string fileName = node.Name;
                                // File entries are read by position: the first child holds the
                                // name, the second the content type GUID and the third the content
                                // format GUID. Entries with fewer than three children are ignored.
                                if (node.HasChildNodes && node.ChildNodes.Count > 2)
                                {

                                    Guid cont = new Guid(node.ChildNodes[1].FirstChild.Value);

                                    // The entry typed as DocumentData becomes the main file passed
                                    // to SaveFileWithAttachments.
                                    if (cont == PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid)
                                    {
                                        mainFile = node.ChildNodes[0].FirstChild.Value;
                                    }

                                    packageFilesList.Add(node.ChildNodes[0].FirstChild.Value);

                                    // For duplicate names the first entry's type and format win,
                                    // while packageFilesList still receives every occurrence.
                                    if (!attachmentContentTypes.ContainsKey(node.ChildNodes[0].FirstChild.Value))
                                        attachmentContentTypes.Add(node.ChildNodes[0].FirstChild.Value, new Guid(node.ChildNodes[1].FirstChild.Value));

                                    if (!attachmentContentFormat.ContainsKey(node.ChildNodes[0].FirstChild.Value))
                                        attachmentContentFormat.Add(node.ChildNodes[0].FirstChild.Value, new Guid(node.ChildNodes[2].FirstChild.Value));
                                }
                            }
                        }
                    }

                    //jeżeli to umowa to sprawdzamy, czy wysłano jakieś dokumenty i jeżeli tak to dalej
                    if (isAgreement)
                    {
                        // Files are matched by bare name only, so C:\a\inv.xml matches a package
                        // entry "inv.xml" whatever folder it came from.
                        List<FileInfo> filesToAdd = allFilesInfo.FindAll(fi => packageFilesList.Contains(fi.Name));

                        //update
                        if (result.Check(UpdateAttachmentsInTaxOfficeDocument(attachmentContentTypes, attachmentContentFormat, filesToAdd, agreement, false)).Error)
                            return result;
                    }
                    else
                    {
                        // The save runs inside a MessengerDoNotAskScope for
                        // NoActiveAgreementsSaveQuestion with MessengerResult.Yes, and inside a
                        // SageDriveScope carrying contractorId and fromSD;
                        // AddSuccessfulSaveDocumentLog reads SageDriveScope.FromSd while that
                        // scope is active.
                        using (new MessengerDoNotAskScope(NoActiveAgreementsSaveQuestion, MessengerResult.Yes))
                        {
                            using (new SageDriveScope(contractorId, fromSD))
                            {
                                if (result.Check(SaveFileWithAttachments(mainFile, allFilesInfo, packageFilesList, attachmentContentTypes, attachmentContentFormat, isForeignUnknown)).Error)
                                    return result;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }


            return result;
        }

        /// <summary>
        /// Overload that never forces an unknown document.
        /// </summary>
        private IResult SaveFileWithAttachments(String xmlDataFileName, List<FileInfo> allFilesInfo, List<string> packageFilesList, Dictionary<string, Guid> attachmentContentTypes, Dictionary<string, Guid> attachmentContentFormat)
        {
            return SaveFileWithAttachments(xmlDataFileName, allFilesInfo, packageFilesList, attachmentContentTypes, attachmentContentFormat, false);
        }

        /// <summary>
        /// Funkcja zapisująca plik z załącznikami
        /// </summary>
        /// <param name="allFilesInfo"></param>
        /// <param name="packageFilesList"></param>
        /// <param name="attachmentContentTypes"></param>
        /// <param name="attachmentContentFormat"></param>
        /// <param name="forceUnknowDocument"></param>
        /// <returns></returns>
        private IResult SaveFileWithAttachments(String xmlDataFileName, List<FileInfo> allFilesInfo, List<string> packageFilesList, Dictionary<string, Guid> attachmentContentTypes, Dictionary<string, Guid> attachmentContentFormat, bool forceUnknowDocument)
        {
            // Picks the file to import from the package files present in allFilesInfo, saves it as
            // a document or unknown document, then attaches the remaining files. If none of the
            // package's files were supplied, nothing is saved and the result stays successful.
            CResult result = new CResult("SaveFileWithAttachments");

            try
            {
                FileInfo fileInfoXML = null;
                FileInfo fileInfoPDF = null;

                // Every file here has a name listed in the package, so its lookups in
                // attachmentContentTypes and attachmentContentFormat always find a key.
                List<FileInfo> filesToAdd = allFilesInfo.FindAll(fi => packageFilesList.Contains(fi.Name));

                if (filesToAdd.Count > 0)
                {
                    //XML i PDF - zostanie utworzony dokument sprzedaży.
                    //PDF - dokument zostanie zaimportowany jako dokument sprzedaży, (podpisany zostanie jako dokument nierozpoznany xml lub pdf zawierający sauten)
                    //XML - dokumet zostanie importowany jako dokument sprzedaży podpisany jako dokument nierozpoznany.
                    //Pozostałe pliki nie będą importowane.
                    if (!String.IsNullOrEmpty(xmlDataFileName))
                    {
                        fileInfoXML = filesToAdd.Find(x => x.Name == xmlDataFileName);
                    }
                    else
                    {
                        //sprawdz czy jest wszystkie pliki podpisane nr _podpisany
                        FileInfo signFile = filesToAdd.Find(fi => Path.GetFileNameWithoutExtension(fi.Name).EndsWith("_podpisany"));

                        //sprawdz czy pdf jest podpisany z sauten
                        if (signFile != null)
                        {
                            // && binds tighter than ||, so an ".xml" file qualifies directly while
                            // a ".pdf" needs _GetXmlFromPdf to return non-null.
                            if (signFile.Extension.Equals(".xml") || signFile.Extension.Equals(".pdf") && _GetXmlFromPdf(signFile.FullName) != null)
                            {
                                fileInfoXML = signFile;
                            }
                        }

                        // Records whether the chosen main file is a PDF with embedded XML, which
                        // changes the role of the XML file found next.
                        bool isPdfSigned = false;

                        if (fileInfoXML == null)
                        {
                            //sprawdz czy pdf jest podpisany z sauten
                            List<FileInfo> filesInfoPDF = filesToAdd.FindAll(fi => fi.Extension.Equals(".pdf"));

                            foreach (FileInfo file in filesInfoPDF)
                            {
                                // Only PDFs whose package content type is OriginalDocument are
                                // probed, and the first one with embedded XML wins.
                                if (attachmentContentTypes[file.Name].Equals(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid))
                                {
                                    if (file != null && _GetXmlFromPdf(file.FullName) != null)
                                    {
                                        fileInfoXML = file;
                                        isPdfSigned = true;
                                        break;
                                    }
                                }
                            }

                            List<FileInfo> filesInfoXML = filesToAdd.FindAll(fi => fi.Extension.Equals(".xml"));

                            foreach (FileInfo file in filesInfoXML)
                            {
                                if (attachmentContentTypes[file.Name].Equals(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid))
                                {
                                    if (file != null)
                                    {
                                        // Without a signed PDF the XML becomes the main file; with
                                        // one, the PDF stays the main file and the XML goes into
                                        // fileInfoPDF, which _SaveDocument receives as its third
                                        // argument.
                                        if (!isPdfSigned)
                                        {
                                            fileInfoXML = file;
                                        }
                                        else
                                        {
                                            fileInfoPDF = file;
                                        }
                                        break;
                                    }
                                }
                            }

                            // Fallbacks run only when no earlier rule chose a file: a ".sig" file
                            // first, otherwise the first matching file in allFilesInfo order.
                            if (fileInfoXML == null)
                            {
                                //szukaj mail
                                FileInfo signMail = filesToAdd.Find(fi => fi.Extension.Equals(".sig"));

                                if (signMail != null)
                                {
                                    fileInfoXML = signMail;
                                }
                                else if (filesToAdd.Count > 0)
                                {
                                    fileInfoXML = filesToAdd[0];
                                }
                            }

                        }
                    }
                    //tylko dokumenty nierozpoznane
                    if (forceUnknowDocument)
                    {
                        UnknownDocument doc = null;

                        _SaveUnknownDocument(fileInfoXML.FullName, out doc);

                        if (doc != null)
                        {
                            if (result.Check(UpdateAttachmentsInTaxOfficeDocument(attachmentContentTypes, attachmentContentFormat, filesToAdd, doc, forceUnknowDocument)).Error)
                                return result;
                        }
                    }
                    else
                    {

                        IDocument document;

                        // When _SaveDocument returns true the same file is also saved through
                        // _SaveUnknownDocument and the attachments go to that unknown document;
                        // otherwise they go to the document _SaveDocument produced, if any.
                        if (_SaveDocument(fileInfoXML.FullName, out document, fileInfoPDF != null ? fileInfoPDF.FullName : string.Empty))
                        {
                            UnknownDocument doc = null;

                            _SaveUnknownDocument(fileInfoXML.FullName, out doc);

                            if (doc != null)
                            {
                                if (result.Check(UpdateAttachmentsInTaxOfficeDocument(attachmentContentTypes, attachmentContentFormat, filesToAdd, doc, forceUnknowDocument)).Error)
                                    return result;
                            }
                        }
                        else
                        {
                            if (document != null)
                            {
                                if (result.Check(UpdateAttachmentsInTaxOfficeDocument(attachmentContentTypes, attachmentContentFormat, filesToAdd, document, forceUnknowDocument)).Error)
                                    return result;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Funkcja ustawiająca w umowie dodatkowe dane z agreementExtraData i zapisująca umowę.
        /// </summary>
        /// <returns></returns>
        private IResult SetAgreementInfoExtraDataFromPackage()
        {
            // Writes each collected identifier into the matching agreement property by reflection,
            // then saves the agreement. When agreementExtraData is null nothing is done; when it
            // is empty the agreement is still saved.
            CResult result = new CResult("SaveFileInTaxOfficeMode");

            try
            {
                if (agreementExtraData != null)
                {
                    foreach (var item in agreementExtraData)
                    {
                        // Values are CIdentifier instances built from the package GUIDs, set on
                        // the agreement field rather than on any local copy.
                        item.Key.SetValue(agreement, item.Value, null);
                    }

                    result.Add(PrilaDex.Documents.Services.FDocuments.SaveDocument(agreement));

                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Applies the cached package attributes to a saved document and saves it again. Special
        /// names (verification, state IDs, users, cancel flag) get dedicated handling; every other
        /// attribute is set on the property of the same name on the document's runtime type. When
        /// no package attributes were cached, nothing is written or saved.
        /// </summary>
        private IResult SetDocumentAttributesFromPackage(IDocument document)
        {
            CResult result = new CResult("SetDocumentAttributesFromPackage");
            Type docType = document.GetType();

            try
            {

                if (documentAttributes != null)
                {
                    bool isCanceled = false;

                    Guid externalStateIdValue = Guid.Empty;
                    Guid internalStateIdValue = Guid.Empty;
                    Guid cancelingStateIdValue = Guid.Empty;

                    PropertyInfo externalStateIdProperty = null;
                    PropertyInfo internalStateIdProperty = null;
                    PropertyInfo cancelingStateIdProperty = null;

                    // The three state IDs are only collected during the loop and set afterwards,
                    // so they override any value the generic branch wrote and do not depend on
                    // element order in the package.
                    foreach (KeyValuePair<PropertyInfo, object> pair in documentAttributes)
                    {
                        if (pair.Key.Name.Equals("IsVerified"))
                        {
                            // A true IsVerified triggers signature verification only for purchase
                            // documents; false, or any other document kind, does nothing.
                            if ((Boolean)pair.Value)
                            {
                                if(document as IPurchaseDocument != null)
                                    if (result.Check(DocumentsWizardService.VerifyPurchaseDocumentsSignature(new List<IPurchaseDocument> { (IPurchaseDocument)document }, true)).Error)
                                        return result;
                            }
                        }
                        else if (pair.Key.Name.Equals("InternalStateId"))
                        {
                            string value = pair.Value.ToString();

                            // State IDs are accepted only in the 36-character GUID form; otherwise
                            // the property stays unset and its value stays Guid.Empty, which the
                            // checks after the loop treat as absent.
                            if (value.Length == 36)
                            {
                                internalStateIdProperty = pair.Key;
                                internalStateIdValue = new Guid(value);
                            }
                        }
                        else if (pair.Key.Name.Equals("ExternalStateId"))
                        {
                            string value = pair.Value.ToString();

                            if (value.Length == 36)
                            {
                                externalStateIdProperty = pair.Key;
                                externalStateIdValue = new Guid(value);
                            }
                        }
                        else if (pair.Key.Name.Equals("CancelingStateId"))
                        {
                            string value = pair.Value.ToString();

                            if (value.Length == 36)
                            {
                                cancelingStateIdProperty = pair.Key;
                                cancelingStateIdValue = new Guid(value);
                            }
                        }
                        else if (pair.Key.Name.Equals("SignedById"))
                        {
                            string value = pair.Value.ToString();

                            if (value.Length == 36)
                            {
                                // Constructing the Guid validates the text; a malformed
                                // 36-character value throws, the catch records it, and the final
                                // save is not reached.
                                Guid userId = new Guid(value);

                                //sprawdza, czy takie same  użytkownicy zostali wysłani wewnątrz xml
                                if (signByUserData != null && signByUserData.ContainsKey("Id"))
                                {
                                    // The package user is applied only when the SignByUser block
                                    // carries the same Id text, compared as case-sensitive
                                    // strings. The login is then mapped to a local user, and only
                                    // sale documents receive SignedById.
                                    if (signByUserData["Id"] == value)
                                    {
                                        IIdentifier finalUserId = null;

                                        if (result.Add(SaveUserDataForTaxOffice(out finalUserId, signByUserData["LoginName"])).Success)
                                        {
                                            if (finalUserId != null)
                                            {
                                                if (document as ISaleDocument!=null)
                                                    ((ISaleDocument)document).SignedById = finalUserId;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (pair.Key.Name.Equals("SentById"))
                        {
                            string value = pair.Value.ToString();

                            if (value.Length == 36)
                            {
                                Guid userId = new Guid(value);

                                //sprawdza, czy takie same  użytkownicy zostali wysłani wewnątrz xml
                                if (sentByUserData != null && sentByUserData.ContainsKey("Id"))
                                {
                                    if (sentByUserData["Id"] == value)
                                    {
                                        IIdentifier finalUserId = null;

                                        // Same matching as for the signer, using the SentByUser
                                        // block; only sale documents receive SentById.
                                        if (result.Add(SaveUserDataForTaxOffice(out finalUserId, sentByUserData["LoginName"])).Success)
                                        {
                                            if (finalUserId != null)
                                            {
                                                if (document as ISaleDocument != null)
                                                    ((ISaleDocument)document).SentById = finalUserId;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (pair.Key.Name.Equals("ReceivedById"))
                        {
                            string value = pair.Value.ToString();

                            if (value.Length == 36)
                            {
                                Guid userId = new Guid(value);

                                //sprawdza, czy takie same  użytkownicy zostali wysłani wewnątrz xml
                                if (receivedByUserData != null && receivedByUserData.ContainsKey("Id"))
                                {
                                    if (receivedByUserData["Id"] == value)
                                    {
                                        IIdentifier finalUserId = null;

                                        // Same matching using the ReceivedByUser block; only
                                        // purchase documents receive ReceivedById, which replaces
                                        // the value set in BeforeDocumentSaveTransaction.
                                        if (result.Add(SaveUserDataForTaxOffice(out finalUserId, receivedByUserData["LoginName"])).Success)
                                        {
                                            if (finalUserId != null)
                                            {
                                                if (document as IPurchaseDocument!=null)
                                                    ((IPurchaseDocument)document).ReceivedById = finalUserId;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (pair.Key.Name.Equals("IsCanceled"))
                        {
                            // The cancel flag is only remembered here; it decides CancelingStateId
                            // after the loop when the package gave no explicit canceling state.
                            isCanceled = (Boolean)pair.Value;
                        }
                        else if (pair.Key.Name.Equals("IsOnDemand"))
                        {
                            // IsOnDemand is never copied onto the document.
                            continue;
                        }
                        else
                        {
                            // Properties are looked up again by name on the runtime type because
                            // documentAttributes is keyed by PropertyInfo objects from the
                            // package's declared type.
                            PropertyInfo pi = docType.GetProperty(pair.Key.Name);

                            if (pi != null)
                            {
                                pi.SetValue(document, pair.Value, null);
                            }
                        }
                    }

                    // A non-empty value guarantees the matching PropertyInfo was recorded in the
                    // loop, so the property lookup has a name to use.
                    if (!internalStateIdValue.Equals(Guid.Empty))
                    {
                        PropertyInfo pi = docType.GetProperty(internalStateIdProperty.Name);

                        if (pi != null)
                        {
                            pi.SetValue(document, new CIdentifier(internalStateIdValue), null);
                        }
                    }

                    if (!externalStateIdValue.Equals(Guid.Empty))
                    {
                        PropertyInfo pi = docType.GetProperty(externalStateIdProperty.Name);

                        if (pi != null)
                        {
                            pi.SetValue(document, new CIdentifier(externalStateIdValue), null);
                        }
                    }

                    // Without an explicit canceling state, sale documents get one from the cancel
                    // flag when their state is empty or disagrees with it. For example, state
                    // Canceled with isCanceled false gives false.Equals(true), which is false, so
                    // the negation triggers InWorkflow; state InWorkflow with isCanceled false
                    // leaves the state unchanged.
                    if (cancelingStateIdValue.Equals(Guid.Empty))
                    {
                        if (document as ISaleDocument != null)
                        {
                            if (((ISaleDocument)document).CancelingStateId.GuidId.Equals(Guid.Empty) || !isCanceled.Equals(((ISaleDocument)document).CancelingStateId.GuidId.Equals(DocumentsHierarchy.Dictionaries.Statuses.Elements.Canceled.Guid)))
                            {
                                if (isCanceled)
                                {
                                    ((ISaleDocument)document).CancelingStateId = new CIdentifier(DocumentsHierarchy.Dictionaries.Statuses.Elements.Canceled.Guid);
                                }
                                else
                                {
                                    ((ISaleDocument)document).CancelingStateId = new CIdentifier(DocumentsHierarchy.Dictionaries.Statuses.Elements.InWorkflow.Guid);
                                }
                            }
                        }
                    }
                    else
                    {
                        PropertyInfo pi = docType.GetProperty(cancelingStateIdProperty.Name);

                        if (pi != null)
                        {
                            pi.SetValue(document, new CIdentifier(cancelingStateIdValue), null);
                        }
                    }

                    // One save persists every attribute change made above.
                    if (result.Check(FDocuments.SaveDocument(document)).Error)
                        return result;
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Funkcja odszukująca (lub tworząca ukrytego) użytkownika o loginie z paczki uzupełnionym o skrót firmy
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="loginName"></param>
        /// <returns></returns>
        private static IResult SaveUserDataForTaxOffice(out IIdentifier userId, string loginName)
        {
            // Resolves a package login to a local user ID by appending the company short name, for
            // example "user1" with short name "ABC" becomes "user1 (ABC)". An existing user is
            // reused; otherwise a hidden user with a fresh GUID is created. userId stays null when
            // the lookup or the save of the new user does not succeed.
            CResult result = new CResult("GetAgreementInfoFromPackage");
            IUser user = null;
            userId = null;
            string userLoginName = string.Format("{0} ({1})", loginName, CommonDataService.CompanyShortName);

            try
            {
                // GetUser's Success flag is passed to result.Add as an object, and the returned
                // value, cast to bool, decides whether the lookup outcome is used.
                if ((bool)result.Add((object)FUsers.GetUser(userLoginName, out user).Success))
                {
                    if (user == null)
                    {
                        CUser newUser = new CUser();
                        newUser.Id = new CIdentifier(Guid.NewGuid());
                        // New users are stored hidden and carry the suffixed login, so the same
                        // package user maps to the same local user on later imports.
                        newUser.Hidden = true;
                        newUser.LoginName = userLoginName;

                        if (result.Add(FUsers.SaveUser(newUser)).Success)
                        {
                            userId = newUser.Id;
                        }
                    }
                    else
                    {
                        userId = user.Id;
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Funkcja wczytująca z paczki dane umowy i zapisująca umowę oraz, jeżeli jest podany, parametr umowy domniemanej.
        /// </summary>
        /// <param name="propertyDict"></param>
        /// <param name="xmlDoc"></param>
        /// <param name="onlyAgreement"></param>
        /// <returns></returns>
        private IResult GetAgreementInfoFromPackage(Dictionary<string, PropertyInfo> propertyDict, XmlDocument xmlDoc, bool onlyAgreement)
        {
            // Builds or updates the agreement named in the package, stores it in the agreement
            // field, and for agreement packages also creates the recipient contractor and saves
            // everything. It separately updates the presumed-agreement parameter when the package
            // carries one. The finally block reports errors, adds an info line and a progress item
            // whenever an agreement is set.
            CResult result = new CResult("GetAgreementInfoFromPackage");

            // A null property map leaves agreementExtraData and agreement from the previous
            // package unchanged.
            if (propertyDict == null)
                return result;

            bool isNewDbCreated = false;

            try
            {
                SendingInvoicesAgreement sentAgreement = null;

                //tworzenie umowy
                agreementExtraData = new Dictionary<PropertyInfo, IIdentifier>();

                //jeżeli jest umowa
                if (xmlDoc.SelectNodes("/TaxOfficePackage/Agreement/Id").Count > 0)
                {
                    //czytamy id wysłanej umowy
                    XmlNode idNode = xmlDoc.SelectSingleNode("/TaxOfficePackage/Agreement/Id/GuidId");

                    // An Id element without text ends the method early, although the finally block
                    // still runs.
                    if (!idNode.HasChildNodes)
                        return result;

                    //guid umowy
                    IIdentifier id = new CIdentifier(new Guid(idNode.FirstChild.Value));

                    //odszukuje umowę o podanym id
                    IDocument doc = null;

                    if (result.Check(PrilaDex.Documents.Services.FDocuments.GetDocument(id, out doc)).Error)
                        return result;

                    // An agreement already in the database is wrapped and updated; otherwise a new
                    // one is created with the package's ID so later imports of the same package
                    // find it.
                    if (doc != null)
                    {
                        sentAgreement = new SendingInvoicesAgreement(doc);
                    }
                    else
                    {
                        isNewDbCreated = true;
                        sentAgreement = new SendingInvoicesAgreement();
                        sentAgreement.Id = id;
                    }

                    //pobieranie danych z xml'a
                    XmlNodeList attributes = xmlDoc.GetElementsByTagName("Agreement");
                    // The first Agreement element anywhere in the package supplies the property
                    // values; identifier properties go to agreementExtraData.
                    SetObjectValuesFromXml(propertyDict, sentAgreement, attributes, false);

                    agreement = sentAgreement;

                    // For agreement packages the Recipient element becomes a contractor and the
                    // agreement is saved here; for other packages the before-save members attach
                    // the recipient and save it later.
                    if (onlyAgreement)
                    {
                        XmlNodeList recipientNodes = xmlDoc.SelectNodes("/TaxOfficePackage/Agreement/Recipient");

                        //tworzenie kontrahenta
                        Dictionary<string, PropertyInfo> recipientPropertyDict = new Dictionary<string, PropertyInfo>();
                        // Property map built from the contractor interface's own properties,
                        // passed with isAgreementOnly true so identifier elements are ignored.
                        foreach (PropertyInfo pi in typeof(IRepositoryContractor).GetProperties()) recipientPropertyDict.Add(pi.Name, pi);
                        IRepositoryContractor recipientForemda = new CEdsContractor();

                        SetObjectValuesFromXml(recipientPropertyDict, recipientForemda, recipientNodes, true);

                        // Takes the first recipient GuidId node; the package is expected to
                        // contain one.
                        XmlNode recipientIdNode = xmlDoc.SelectNodes("/TaxOfficePackage/Agreement/Recipient/Id/GuidId")[0];

                        if (recipientIdNode.HasChildNodes)
                        {
                            //pobranie id kontrahenta sprzedaży o tym samym guidzie co sparsowany w paczce (przypisanie xmlowi odpowiedniego kontrahenta)
                            Guid contId = new Guid(recipientIdNode.FirstChild.Value);
                            // Lets XmlDocumentDataParser.GetContractorByForeignId adjust contId by
                            // reference against the given contractor, and the result becomes the
                            // contractor's ID before saving.
                            XmlDocumentDataParser.GetContractorByForeignId(result, ref contId, recipientForemda);
                            recipientForemda.Id.GuidId = contId;
                        }

                        // The contractor must be saved before its ID is used as the agreement's
                        // recipient.
                        if (result.Check(ContractorService.SaveContractor(recipientForemda)).Error)
                            return result;

                        IDocumentSubject recipient = new DocumentSubjectContractor(recipientForemda.Id);
                        recipient.Role = new DocumentSubjectRole(new CIdentifier(DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Recipient.Guid));


                        //odbiorca umowy to kontrahent forend
                        agreement.Recipient = recipient;

                        // The agreement is saved first, then SetAgreementInfoExtraDataFromPackage
                        // applies the identifier properties and saves it again, and finally the
                        // import is logged in its history.
                        if (result.Check(PrilaDex.Documents.Services.FDocuments.SaveDocument(sentAgreement)).Error)
                            return result;

                        if (result.Check(SetAgreementInfoExtraDataFromPackage()).Error)
                            return result;

                        if (result.Check(FDocumentsHistory.LogOnDocumentOperation(agreement.Id, DocumentHistoryLabels.DocumentImportToTaxOffice, DocumentsHierarchy.OperationTypes.DocumentImportToTaxOffice.Id)).Error)
                        {
                            return result;
                        }
                    }
                    else
                    {
                        // An agreement that already existed is re-saved with the package values; a
                        // newly created one is left for ProcessSaleDocumentBeforeSave or
                        // ProcessPurchaseDocumentBeforeSave to save once the recipient is known.
                        if (!isNewDbCreated)
                        {
                            if (result.Check(PrilaDex.Documents.Services.FDocuments.SaveDocument(agreement)).Error)
                                return result;
                        }
                    }
                }

                // The presence test matches anywhere, but the value is read only from
                // /TaxOfficePackage/Agreement/PresumedAgreement; when the node is elsewhere
                // nothing changes.
                if (xmlDoc.GetElementsByTagName("PresumedAgreement").Count > 0)
                {
                    XmlNode agreementPresumedNode = xmlDoc.SelectSingleNode("/TaxOfficePackage/Agreement/PresumedAgreement");

                    if (agreementPresumedNode != null)
                    {
                        // The comparison with Boolean.TrueString is exact and case-sensitive, so
                        // "True" enables the mode while "true" or "1" disables it.
                        bool presumedValue = agreementPresumedNode.InnerText.Equals(Boolean.TrueString);

                        IEnumerable<ParametersGroupData> parametersGroupDataList;

                        if (result.Check(ParametersService.GetAllDefinedBoolParameters(out parametersGroupDataList)).Error)
                            return result;

                        if (parametersGroupDataList != null)
                        {
                            // Scans every group for the presumed-agreement parameter, sets its new
                            // value and saves it alone; break leaves only the inner loop, so the
                            // remaining groups are still scanned.
                            foreach (ParametersGroupData pgd in parametersGroupDataList)
                            {
                                //pętla szukająca parametru w bazie danych do zaktualizowania
                                foreach (ParameterData pd in pgd.Parameters)
                                {
                                    //jeżeli parametr jest parametrem trybu umowy domniemanej,
                                    //należy zapisać nową wartość
                                    if (pd.Value.Identifier.Equals(ParametersFuncionality.EDF_Presumed_Agreement_Mode))
                                    {
                                        pd.Value.Value = presumedValue;

                                        //zapisanie nowego parametru
                                        if (result.Check(ParametersService.SetBoolParametersValues(new SingleElementList<ParameterValue>(pd.Value))).Error)
                                            return result;

                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            finally
            {
                // Runs on every exit path, including the early returns above.
                if (result.Error)
                {
                    _ProcessErrors(result);
                }
                else
                {
                    if (agreement != null)
                    {
                        // isNewDbCreated distinguishes a first save from a re-save in the message;
                        // if this package had no agreement but an earlier one did, the message
                        // refers to that earlier agreement.
                        result.AddInfo(isNewDbCreated ? "Udany zapis: Umowa" : "Udany ponowny zapis: Umowa");
                    }
                }

                if (agreement != null)
                {
                    // A progress row is added whenever an agreement is set, typed by the
                    // agreement's type ID.
                    _progress.AddProgressItem(new ProgressFile(), result, agreement.TypeId.GuidId);
                }
            }

            return result;
        }

        #region implementacja metod obsługujących zapisy dokumentów sprzedaży i dokumentów nierozpoznanych
        /// <summary>
        /// Adds the package files to an existing document and saves it. Nothing happens when the
        /// document is null, absent from the database, or has no files. Content types route
        /// visualisation, signed and original files into dedicated properties when the document
        /// supports them; everything else becomes a generic attachment with its package type and
        /// format.
        /// </summary>
        private IResult UpdateAttachmentsInTaxOfficeDocument(Dictionary<string, Guid> attachmentContentTypes, Dictionary<string, Guid> attachmentContentFormat, List<FileInfo> filesToSave, IDocument doc, bool forceUnknowDoc)
        {
            CResult result = new CResult("UpdateAttachmentsInTaxOfficeDocument");

            try
            {
                bool exists = false;

                if (doc != null)
                {
                    if (result.Check(FDocuments.DocumentExists(doc.Id, ref exists)).Error)
                        return result;
                }

                // For unknown documents the existing attachments are removed first, so
                // re-importing a package replaces them instead of adding duplicates.
                if (exists && filesToSave.Count > 0)
                {
                    //tylko dla unknow dokumentów
                    if (forceUnknowDoc)
                    {
                        RemoveAllDocumentAttachments(doc);
                    }

                    foreach (FileInfo file in filesToSave)
                    {
                        // The DocumentData file is left out of typed documents but kept as an
                        // attachment on unknown documents.
                        if (attachmentContentTypes[file.Name].Equals(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid))
                        {
                            if (!forceUnknowDoc)
                            {
                                continue;
                            }
                        }
                        //wizualizacja załącznik główny dokumentu
                        else if (attachmentContentTypes[file.Name].Equals(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid))
                        {
                            // When the document does not implement the interface the loop falls
                            // through and the file is stored as a generic attachment; the two
                            // branches below work the same way.
                            if (doc as IImportableDocument != null)
                            {
                                ((IImportableDocument)doc).Visualisation = new AttachmentFile(file.FullName);
                                continue;
                            }
                        }
                        //dodatkowo podpisany dokument
                        else if (attachmentContentTypes[file.Name].Equals(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.SignedDocument.Guid))
                        {
                            if (doc as ISaleDocument != null)
                            {
                                ((ISaleDocument)doc).SignedContent = new AttachmentFile(file.FullName);
                                continue;
                            }
                        }
                        //dokument oryginalny
                        else if (attachmentContentTypes[file.Name].Equals(DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid))
                        {
                            if (doc as IImportableDocument != null)
                            {
                                ((IImportableDocument)doc).OriginalDocument = new AttachmentFile(file.FullName);
                                continue;
                            }
                        }

                        // Files that no longer exist on disk are skipped without an error.
                        if (File.Exists(file.FullName))
                        {
                            using (FileStream fileStream = new FileStream(file.FullName, FileMode.Open))
                            {
                                // The attachment is built from the open stream, which is disposed
                                // as soon as AddAttachment returns.
                                AttachmentFile attachment = new AttachmentFile(file.Name, fileStream);
                                attachment.ContentFormat = new AttachmentContentFormat(new CIdentifier(attachmentContentFormat[file.Name]));
                                attachment.ContentType = new AttachmentContentType(new CIdentifier(attachmentContentTypes[file.Name]));

                                doc.AddAttachment(attachment);
                            }
                        }
                    }

                    // A single save persists all attachment changes.
                    if (result.Check(FDocuments.SaveDocument(doc)).Error)
                        return result;
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Pre-procesowanie dokumnetu sprzedaży przed zapisem
        /// </summary>
        /// <param name="saleDoc"></param>
        /// <returns></returns>
        private IResult ProcessSaleDocumentBeforeSave(ISaleDocument saleDoc)
        {
            // Prepares a sale document with an issue date and a recipient. In tax-office mode it
            // makes the document's recipient the agreement's recipient and saves it, then decides
            // whether the document is electronic from the agreement state. PerformUnknownDocSave
            // is set in finally on every path.
            CResult result = new CResult("PreProcessSaleDocumentBeforeSave");

            bool needToSaveUnknownDocument = false;
            
            try
            {
                // Documents without an issue date or recipient are left untouched, and
                // PerformUnknownDocSave ends up true.
                if (saleDoc != null && saleDoc.IssueDate.HasValue && (saleDoc.Recipient != null))
                {
                    //w tym miejscu trzeba dokonać zmiany i zapisać umowę z odbiorcą sprzedaży dokumentu z sauten jeżeli jesteśmy w trybie etd
                    if(PrilaDex.Tools.CommonDataService.IsInTaxOfficeMode)
                    {
                        if (agreement != null)
                        {
                            // The agreement's recipient becomes the sale document's recipient,
                            // followed by a save, a history entry and the identifier extra data,
                            // in that order.
                            agreement.Recipient = saleDoc.Recipient;

                            if (result.Check(PrilaDex.Documents.Services.FDocuments.SaveDocument(agreement)).Error)
                                return result;

                            if (result.Check(FDocumentsHistory.LogOnDocumentOperation(agreement.Id, DocumentHistoryLabels.DocumentImportToTaxOffice, DocumentsHierarchy.OperationTypes.DocumentImportToTaxOffice.Id)).Error)
                            {
                                return result;
                            }

                            if (result.Check(SetAgreementInfoExtraDataFromPackage()).Error)
                                return result;
                        }
                    }

                    Guid foundAgreementId;
                    AgreementStates agreementState;

                    // Returns the agreement state for this recipient on the issue date; only
                    // agreementState is used below.
                    if (result.Check(AgreementService.CheckSendPosibilityForContractorAtDate(saleDoc.Recipient.Id.GuidId, saleDoc.IssueDate.Value, null, out foundAgreementId, out agreementState)).Error)
                        return result;

                    // True only when the licence check for this document type reports an error and
                    // the plugin allows electronic documents only.
                    needToSaveUnknownDocument = DocumentsSystemParametersService.CheckElectronicInvoicesLicence(saleDoc.TypeId.GuidId).Error &&
                          DocumentsSystemManager.DocumentsSystemPlugin.AllowElectronicDocumentsOnly;

                    // In that case the save is refused with an exception, which the catch records;
                    // finally then sets PerformUnknownDocSave to false.
                    if (needToSaveUnknownDocument && DocumentsSystemManager.DocumentsSystemPlugin.AllowElectronicDocumentsOnly)
                    {
                        needToSaveUnknownDocument = needToSaveUnknownDocument && DocumentsSystemManager.DocumentsSystemPlugin.AllowElectronicDocumentsOnly;

                        throw new Exception("Nie można zapisać dokumentu sprzedaży - przekroczony limit dokumentów");
                    }

                    // Only a presumed agreement or a manually activated state without an agreement
                    // makes the document electronic; any other state makes it paper.
                    if (agreementState == AgreementStates.PresumedAgreementForContractor ||
                        agreementState == AgreementStates.ManualActivedAndNoAgrementForContractor)
                        saleDoc.IsElectronic = !needToSaveUnknownDocument;
                    else
                        saleDoc.IsElectronic = false;

                    // The external state mirrors IsElectronic: Electronic for true, Paper for
                    // false, on documents that support it.
                    if(saleDoc as IExternalStatable != null)
                        ((IExternalStatable)saleDoc).ExternalStateId = new CIdentifier(saleDoc.IsElectronic ? DocumentsHierarchy.Dictionaries.Statuses.Elements.Electronic.Guid : DocumentsHierarchy.Dictionaries.Statuses.Elements.Paper.Guid);
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }
            finally
            {
                // Follows needToSaveUnknownDocument: for example, a valid licence leaves it false,
                // so PerformUnknownDocSave becomes true.
                PerformUnknownDocSave = !needToSaveUnknownDocument;
            }

            return result;
        }

        /// <summary>
        /// Pre-procesowanie dokumentu zakupu przed zapisem
        /// </summary>
        /// <param name="purchawa"></param>
        /// <returns></returns>
        private IResult ProcessPurchaseDocumentBeforeSave(IPurchaseDocument purchawa)
        {
            // In tax-office mode, makes the purchase document's issuer the agreement's recipient,
            // then saves and logs the agreement and applies its extra data. There is no try block,
            // so exceptions reach the caller.
            CResult result = new CResult("PreProcessPurchaseDocumentBeforeSave");

            //w tym miejscu trzeba dokonać zmiany i zapisać umowę z odbiorcą sprzedaży dokumentu z sauten jeżeli jesteśmy w trybie etd
            if (PrilaDex.Tools.CommonDataService.IsInTaxOfficeMode)
            {
                if (agreement != null)
                {
                    //w dokumentach zakupu odbiorcą umowy jest wystawca dokumentu
                    IDocumentSubject recipient = new DocumentSubjectContractor(purchawa.Issuer.Id, new CIdentifier(DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Recipient.Guid));

                    recipient.Role = new DocumentSubjectRole(new CIdentifier(DocumentsHierarchy.Dictionaries.SubjectRoles.Elements.Recipient.Guid));

                    agreement.Recipient = recipient;

                    if (result.Check(PrilaDex.Documents.Services.FDocuments.SaveDocument(agreement)).Error)
                        return result;

                    if (result.Check(FDocumentsHistory.LogOnDocumentOperation(agreement.Id, DocumentHistoryLabels.DocumentImportToTaxOffice, DocumentsHierarchy.OperationTypes.DocumentImportToTaxOffice.Id)).Error)
                    {
                        return result;
                    }

                    if (result.Check(SetAgreementInfoExtraDataFromPackage()).Error)
                        return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Funkcja AddSuccessfulSaveDocumentLog loguje odpowiedni komunikat w zależności co zostało zapisane
        /// </summary>
        /// <param name="document"></param>
        /// <param name="originalFileName"></param>
        /// <returns></returns>
        protected override IResult AddSuccessfulSaveDocumentLog(IDocument document, String originalFileName)
        {
            // Writes a history entry for a saved document, naming the detected type when
            // _GetDocTypeName returns one. Imports inside a SageDriveScope with FromSd set get a
            // message without the file name; others get the original file name.
            CResult result = new CResult("AddSuccessfulSaveDocumentLog");             

            try
            {
                string docName = _GetDocTypeName(document);

                if (!string.IsNullOrEmpty(docName))
                    docName = string.Format(" jako: '{0}'", docName);

                if (SageDriveScope.FromSd)
                {
                    if (result.Add(FDocumentsHistory.LogOnDocumentOperation(document.Id, String.Format("Zaimportowano z SageDrive {0}", docName), DocumentsHierarchy.OperationTypes.SavedFile.Id)).Error)
                        return result;
                                                  
                }
                else
                {
                    if (result.Add(FDocumentsHistory.LogOnDocumentOperation(document.Id, String.Format("Zapisano plik '{0}'{1}.", originalFileName, docName), DocumentsHierarchy.OperationTypes.SavedFile.Id)).Error)
                        return result;
                }

                
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Funkcja ustalająca id operatora w zależności od tego, czy logujemy dokument jako otrzymany
        /// </summary>
        /// <param name="document"></param>
        protected override void BeforeDocumentSaveTransaction(IDocument document)
        {
            // Receivable documents are stamped with the logged-in user and local time before the
            // save transaction.
            IReceiveableDocument receiveableDocument = document as IReceiveableDocument;

            if (receiveableDocument != null)
            {
                receiveableDocument.ReceivedById = CurrentLoginData.UserId;
                receiveableDocument.ReceivedDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Builds the user-facing failure text from _ProcessErrors, with the file name only (no
        /// folder) and the type name when a document exists. The error text is appended directly
        /// after the "Powód" label.
        /// </summary>
        protected override String GetDocumentSaveErrorMessage(CResult result, String fileName, IDocument document)
        {
            string errs = _ProcessErrors(result);
            string msg = "";

            if (document == null)
                msg = String.Format("Nie udało się zapisać pliku '{0}'.", Path.GetFileName(fileName));
            else
                msg = String.Format("Nie udało się zapisać pliku '{0}' jako: '{1}'.", Path.GetFileName(fileName), _GetDocTypeName(document));

            msg = msg + "\r\nPowód" + errs;

            return msg;
        }

        protected override void AddProgress(ProgressFile progress, IResult result, Guid documentTypeId)
        {
            // Progress is dropped when no window exists, as with the parameterless constructor
            // before Perform.
            if (_progress != null)
            {
                _progress.AddProgressItem(progress, result, documentTypeId);
            }
        }

        /// <summary>
        /// Loads the extra XML only in tax-office mode and when a name is given; otherwise the
        /// output is null and the result succeeds.
        /// </summary>
        protected override IResult GetExtraXmlDocument(String extraXmlFileName, out XmlDocument extraXmlDocument)
        {
            extraXmlDocument = null;
            CResult result = new CResult("GetExtraXmlDocument");

            try
            {
                if (PrilaDex.Tools.CommonDataService.IsInTaxOfficeMode && !String.IsNullOrEmpty(extraXmlFileName))
                {
                    if (result.Check(_LoadXmlDocument(extraXmlFileName, out extraXmlDocument)).Error)
                        return result;
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// In tax-office mode, switches CurrentProvider to its reversed form when the provider
        /// reports the source needs it, and extracts data from the extra XML. Outside tax-office
        /// mode, or when extraction throws, it returns null; useReversedProviderActions is true
        /// only after a reversal.
        /// </summary>
        protected override XmlDocument ProcessExtraXmlDocument(XmlDocument sourceDocument, XmlDocument extraXmlDocument, out Boolean useReversedProviderActions)
        {
            useReversedProviderActions = false;

            XmlDocument sauteProcessdDocument = null;

            if (PrilaDex.Tools.CommonDataService.IsInTaxOfficeMode)
            {
                PrilaDex.Documents.IReversibleProvider reversableProvider = CurrentProvider as PrilaDex.Documents.IReversibleProvider;

                if (reversableProvider != null)
                {
                    if (reversableProvider.CheckIfNeedReverse(sourceDocument))
                    {
                        CurrentProvider = reversableProvider.Reverse();
                        // The flag is read from the provider object that was reversed, after
                        // Reverse has run.
                        useReversedProviderActions = reversableProvider.IsReversed;
                    }
                }

                if (extraXmlDocument != null)
                {
                    try
                    {
                        // Any exception from extraction is swallowed and treated as no extra data.
                        sauteProcessdDocument = _GetSauteXmlData(extraXmlDocument);
                    }
                    catch
                    {
                        sauteProcessdDocument = null;
                    }
                }
            }

            return sauteProcessdDocument;
        }

        /// <summary>
        /// In tax-office mode with extra XML, replaces the new document's GUID with the foreign
        /// document ID from that XML; a Guid.Empty result keeps the ID already assigned.
        /// </summary>
        protected override void ProcessCreatedNotReversedDocument(IDocument document, XmlDocument extraXmlDocument)
        {
            if (PrilaDex.Tools.CommonDataService.IsInTaxOfficeMode && extraXmlDocument != null)
            {
                //odczytuje id dokumentu sprzedaży utworzonego na podstawie path'a do atrybutu
                Guid foreignDocId;
                string foreignDocNr;
                DateTime? foreignIssueDate;
                new XmlDocumentDataParser().GetPrimaryDataForCommercialDocument(extraXmlDocument, out foreignDocId, out foreignDocNr, out foreignIssueDate);

                if (!foreignDocId.Equals(Guid.Empty))
                {
                    document.Id.GuidId = foreignDocId;
                }
            }
        }

        /// <summary>
        /// In tax-office mode, clears every attachment before an existing document is updated, so
        /// the update's attachments replace the old ones instead of accumulating.
        /// </summary>
        protected override void PerformBeforeUpdatingExistingDocument(IDocument document)
        {
            if (PrilaDex.Tools.CommonDataService.IsInTaxOfficeMode)
            {
                //pobranie dokumentu istniejącego o danym id i sprawdzenie, czy posiada załączniki - jeżeli tak, należy je wszystkie skasować i zapisać nowe
                RemoveAllDocumentAttachments(document);
            }
        }

        /// <summary>
        /// In tax-office mode, looks for an existing document with the same number (and, for sale
        /// documents, the same kind) and, after user confirmation, rebuilds it from documentData
        /// inside a transaction scope before updating the provider data. Outside tax-office mode it
        /// does nothing.
        /// </summary>
        protected override IResult ProcessNonImportableDocument(IDocument document, XmlDocument documentData)
        {
            CResult result = new CResult("ProcessNonImportableDocument");

            try
            {
                if (PrilaDex.Tools.CommonDataService.IsInTaxOfficeMode)
                {
                    ISaleDocument saleDocument = document as ISaleDocument;
                    string invoiceKindsFilter = "";

                    if (saleDocument != null)
                    {
                        var kindId = ((ICommercialDocument)saleDocument).KindId.GuidId;
                        // For sale documents an extra filter on the document kind GUID is inserted
                        // into the filter set below.
                        invoiceKindsFilter = string.Format("<FilterValue><InvoiceKind><Operator>1</Operator><Value>{0}</Value></InvoiceKind></FilterValue>", kindId);
                    }

                    // The filter set combines the document number with the optional kind filter in
                    // one group, for example number "FV/1" together with the sale document's kind
                    // GUID.
                    string filtered = String.Format
                        (
                                                     "<FilterSet>" +
                                                         "<FilterGroup RequireAllValues=\"1\">" +
                                                             "<FilterValue>" +
                                                                 "<DocumentNumber>" +
                                                                     "<Operator>1</Operator>" +
                                                                     "<Value>{0}</Value>" +
                                                                 "</DocumentNumber>" +
                                                            "</FilterValue>" +
                                                             "{1}" +
                                                       "</FilterGroup>" +
                                                     "</FilterSet>",
                            document.Number,
                            invoiceKindsFilter
                    );
                    List<IListedDetailedElementFeatureGroupValue> providerFilters = null;

                    IDocumentsType dType;
                    // The returned result is ignored; a null type skips the duplicate search and
                    // goes straight to UpdateDocumentData.
                    FDocumentsTypes.GetDocumentsType(document.TypeId, out dType);
                    if (dType != null)
                    {

                        if (result.Check(DocumentsTypesFilters.GetListedDetailedFilter(dType.Id, filtered, out providerFilters)).Error)
                            return result;


                        List<IListedDetailedElement> listed;
                        if (result.Check(ListedDetailedDocumentElementTypeFactory.GetListedDetailedDocumentElementType(dType.Id.GuidId)
                            .GetElements(out listed, providerFilters)).Error)
                            return result;

                        // Only the first listed match is considered.
                        if (listed.Count > 0)
                        {
                            IDocument existDocument;
                            //find it
                            if (result.Check(PrilaDex.Documents.Services.FDocuments.GetDocument(new CIdentifier(listed[0].Identifier), out existDocument)).Error)
                                return result;

                            // A match of the same type may be overwritten after confirmation; a
                            // match of another type stops the save with an error.
                            if (existDocument.TypeId.GuidId.Equals(document.TypeId.GuidId))
                            {
                                // Answering No aborts with GettingDoumentUserAbortException so the
                                // caller can tell a user abort from a failure.
                                if (MessengerResult.No == Messenger.AskYesNoWarning("Istnieje już dokument sprzedaży o identycznym numerze. Czy kontynuować zapis dokumentu?"))
                                {
                                    result.Add(new GettingDoumentUserAbortException("Nie wybrano kontynuacji zapisu dokumentu."));
                                    return result;
                                }

                                using (System.IO.Stream xmlDocStream = new System.IO.MemoryStream())
                                {
                                    using (TransScope ts = new TransScope())
                                    {
                                        
                                        // The XML is serialised to memory and rewound to the start
                                        // so the reader created below reads it from the beginning.
                                        documentData.Save(xmlDocStream);
                                        xmlDocStream.Seek(0, SeekOrigin.Begin);

                                        // Reassigns the local parameter only; the caller's
                                        // reference is unchanged, but UpdateDocumentData below
                                        // works on the rebuilt document.
                                        document = dType.DocumentProvider.CreateDocument(existDocument);

                                        RemoveAllDocumentAttachments(document);
                                        using (new SubjectSearchKindScope(SubjectSearchKind.Rubic))
                                        {
                                            if (result.Check(dType.DocumentProvider.UpdateDocument(document, System.Xml.XmlReader.Create(xmlDocStream))).Error)
                                                return result;

                                            // Complete is reached only after UpdateDocument
                                            // succeeds; an error return leaves the scope without
                                            // completing it.
                                            ts.Complete();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                result.Add(new Exception("Istnieje dokument innego typu o identycznym identyfikatorze obcym."));
                                return result;
                            }

                        }
                    }

                    if (result.Check(CurrentProvider.UpdateDocumentData(document)).Error)
                        return result;
                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }

        /// <summary>
        /// Runs the purchase preparation first and then the sale preparation through the base-class
        /// helpers, stopping at the first error.
        /// </summary>
        protected override IResult ProcessDocumentBeforeSave(IDocument document)
        {
            CResult result = new CResult("ProcessDocumentBeforeSave");

            //przetwarzanie dokumentu zakupu
            if (result.Check(PreProcessPurchaseDocumentBeforeSave(document, this.ProcessPurchaseDocumentBeforeSave)).Error)
                return result;

            //przetwarzanie dokumentu sprzedaży
            if (result.Check(PreProcessSaleDocumentBeforeSave(document, this.ProcessSaleDocumentBeforeSave)).Error)
                return result;

            return result;
        }

        /// <summary>
        /// In tax-office mode, applies the cached package attributes to the saved document, which
        /// saves it a second time.
        /// </summary>
        protected override IResult ProcessDocumentAfterSave(IDocument document)
        {
            CResult result = new CResult("ProcessDocumentAfterSave");            

            try
            {
                if (PrilaDex.Tools.CommonDataService.IsInTaxOfficeMode)
                {
                    if (result.Check(SetDocumentAttributesFromPackage(document)).Error)
                        return result;

                }
            }
            catch (Exception ex)
            {
                result.Add(ex);
            }

            return result;
        }
        #endregion
    }
}
