/*
 * Installs, upgrades and registers the resources a document-system plugin contributes. The
 * resources are dictionaries and their elements, classification dimensions, definitions and
 * classifications, document types, and the providers, controls, actions, operation types and login
 * presentation types those types use. A derived plugin supplies its resources by overriding the
 * virtual properties, which return null by default. InstallResources and RegisterResources run
 * their private steps in a fixed order and stop at the first step whose result reports an error.
 * UpgradeResources walks the version chain so that the abstract PerformResourcesUpgrade runs once
 * per step. The protected AddMissed* and PerformUpgrade* helpers let an upgrade patch document
 * types that are already stored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using PrilaDex.Documents;
using PrilaDex.Documents.DataSetDocumentProvider;
using static PrilaDex.Documents.DataSetDocuments;
using PrilaDex.Documents.DataSetDocumentsType;
using PrilaDex.Documents.Services;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;
using Symfonia.Common.Users;
using PrilaDex.DocumentsSystem.BO;
using PrilaDex.Tools;
using PrilaDex.Operation;
using System.Xml;
using System.Xml.Schema;
using Symfonia.Common.Clasifications;

namespace PrilaDex.DocumentsSystem.Services.Plugins
{
    /// <summary>
    /// Klasa bazowa dla wtyczek obsługiwanych przez Menadżer Wtyczek systemu zarządzania dokumentami.
    /// </summary>
    public abstract class DocumentSystemPlugin : IDocumentsSystemPlugin
    {
        /// <summary>
        /// Holds the extension built in the constructor; it stays null when the plugin is
        /// constructed with useExtensions set to false, so Extension can return null.
        /// </summary>
        private DocumentsSystemExtension _ext;

        #region Metody wirtualne - przeznzaczne do prekazania z klasy dziedziczącej

        /// <summary>
        /// Unikalny identyfikator wtyczki.
        /// </summary>
        public abstract Guid Identifier
        {
            // Not read anywhere in this class; derived plugins must still supply it.
            get;
        }

        /// <summary>
        /// Zwraca nazwę obsługiwanej/oferowanej wtyczki.
        /// </summary>
        public abstract string Name
        {
            // Used as the prefix of result labels, so a plugin named "Archive" produces labels
            // such as "Archive.DocumentSystemPlugin.InstallDictionaries". It is read each time a
            // labelled result is created.
            get;
        }

        /// <summary>
        /// Zwraca aktualną wersję wtyczki.
        /// </summary>
        public abstract PluginVersion CurrentVersion
        {
            // Serves as the head of the upgrade chain: UpgradeResources starts each search from
            // this version and follows DirectUpgradeFrom links backwards, and stops once the
            // installed version equals it.
            get;
        }

        /// <summary>
        /// Metoda aktualizująca definicję zasobów wtyczki z wersji źródłowej do wersji docelowej.
        /// </summary>
        /// <param name="fromVersion">Wersja źródłowa zasobów.</param>
        /// <param name="toVersion">Wersja docelowa zasobów.</param>
        /// <returns>Rezultat operacji.</returns>
        protected abstract IResult PerformResourcesUpgrade(PluginVersion fromVersion, PluginVersion toVersion);

        /// <summary>
        /// Słownik(i) instalowane wraz z wtyczką.
        /// </summary>
        public virtual IEnumerable<InstallableDictionary> Dictionaries
        {
            get
            {
                // Returning null means the plugin installs no dictionaries; every place in this
                // class that reads one of these resource properties checks for null before
                // enumerating, so overrides may return either null or an empty sequence.
                return null;
            }
        }

        /// <summary>
        /// Elementy słownika/słowników instalowane wraz z wtyczką.
        /// </summary>
        public virtual IEnumerable<InstallableDictionaryElement> DictionaryElements
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Wymiary definicji instalowane wraz z wtyczką.
        /// </summary>
        public virtual IEnumerable<InstallableDimension> Dimensions
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Definicje klasyfikacji instalowane wraz z wtyczką.
        /// </summary>
        public virtual IEnumerable<InstallableClassificationDef> ClassificationDefinitions
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Klasyfikacje instalowane wraz z wtyczką.
        /// </summary>
        public virtual IEnumerable<InstallableClassification> Classifications
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Typy załączników instalowane wraz z wtyczką.
        /// </summary>
        public virtual IEnumerable<InstallableAttachmentContentType> AttachmentContentTypes
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Role podmiotów instalowane wraz z wtyczką.
        /// </summary>
        public virtual IEnumerable<InstallableDocumentSubjectRole> DocumentSubjectRoles
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Typy powiązań dokumentów instalowane wraz z wtyczką.
        /// </summary>
        public virtual IEnumerable<InstallableDocumentLinkType> DocumentLinkTypes
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Typy statusów instalowane wraz z wtyczką.
        /// </summary>
        public virtual IEnumerable<InstallableDocumentStatusType> DocumentStatusTypes
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Statusy instalowane wraz z wtyczką.
        /// </summary>
        public virtual IEnumerable<InstallableDocumentStatus> DocumentStatuses
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Akcje wykonywane na dokumentach/danych instalowane wraz z wtyczką.
        /// </summary>
        public virtual IEnumerable<InstallableDocumentAction> DocumentActions
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Typy dokumentów instalowane wraz z wtyczką.
        /// </summary>
        public virtual IEnumerable<IIdentifiableDocumentType> DocumentTypes
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Typy operacji instalowane wraz z wtyczką.
        /// </summary>
        public virtual IEnumerable<InstallableOperationType> OperationTypes
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Typy prezentacji podmiotów podczas logowania instalowane wraz z wtyczką.
        /// </summary>
        public virtual IEnumerable<InstallableLoginPresentationType> LoginPresentationTypes
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Rozszerzenie systemu wykorzystywane przez wtyczkę
        /// </summary>
        public IApplicationExtension Extension
        {
            get
            {
                // Returns the field set only by the constructor, so this is null for plugins
                // constructed without extensions.
                return _ext;
            }
        }
        #endregion

        #region Metody pomocnicze
        /// <summary>
        /// Writes dictionaries first and then all groups of dictionary elements through
        /// ResourcesInstaller, all under this module's code. Dictionaries come before elements, so
        /// an element's DictionaryUniqueId can point at a dictionary installed a moment earlier in
        /// the same call. The first exception stops every later group, and it is recorded in the
        /// result instead of being thrown.
        /// </summary>
        private IResult InstallDictionaries()
        {
            CResult result = new CResult(string.Format("{0}.DocumentSystemPlugin.InstallDictionaries", Name));
            try
            {
                // The getter is called once for the null test and again for the loop, so an
                // override that builds a new collection on each call is read twice.
                if (Dictionaries != null)
                {
                    foreach (InstallableDictionary dictionary in Dictionaries)
                    {
                        ResourcesInstaller.InstallDictionary(
                            dictionary.UniqueId,
                            dictionary.Symbol,
                            dictionary.Name,
                            Plugin.DocumentSystemModuleCode,
                            dictionary.CanEditFromUI);
                    }
                }
                // Plain dictionary elements are installed before the specialised groups below,
                // which are also written as dictionary elements.
                if (DictionaryElements != null)
                {
                    foreach (InstallableDictionaryElement dictionaryElement in DictionaryElements)
                    {
                        ResourcesInstaller.InstallDictionaryElement(
                            dictionaryElement.UniqueId,
                            dictionaryElement.Symbol,
                            dictionaryElement.Name,
                            dictionaryElement.Description,
                            dictionaryElement.DictionaryUniqueId);
                    }
                }
                // Typy załączników
                if (AttachmentContentTypes != null)
                {
                    // The foreach casts each item to InstallableDictionaryElement, so the items of
                    // AttachmentContentTypes and the groups that follow must be that type or
                    // derive from it. Any other item throws InvalidCastException, which the catch
                    // below records.
                    foreach (InstallableDictionaryElement dictionaryElement in AttachmentContentTypes)
                    {
                        ResourcesInstaller.InstallDictionaryElement(
                            dictionaryElement.UniqueId,
                            dictionaryElement.Symbol,
                            dictionaryElement.Name,
                            dictionaryElement.Description,
                            dictionaryElement.DictionaryUniqueId);
                    }
                }
                // Role podmiotów
                if (DocumentSubjectRoles != null)
                {
                    foreach (InstallableDictionaryElement dictionaryElement in DocumentSubjectRoles)
                    {
                        ResourcesInstaller.InstallDictionaryElement(
                            dictionaryElement.UniqueId,
                            dictionaryElement.Symbol,
                            dictionaryElement.Name,
                            dictionaryElement.Description,
                            dictionaryElement.DictionaryUniqueId);
                    }
                }
                // Typy powiązań dokumentów
                if (DocumentLinkTypes != null)
                {
                    foreach (InstallableDictionaryElement dictionaryElement in DocumentLinkTypes)
                    {
                        ResourcesInstaller.InstallDictionaryElement(
                            dictionaryElement.UniqueId,
                            dictionaryElement.Symbol,
                            dictionaryElement.Name,
                            dictionaryElement.Description,
                            dictionaryElement.DictionaryUniqueId);
                    }
                }
                // Typy statusów
                if (DocumentStatusTypes != null)
                {
                    foreach (InstallableDictionaryElement dictionaryElement in DocumentStatusTypes)
                    {
                        ResourcesInstaller.InstallDictionaryElement(
                            dictionaryElement.UniqueId,
                            dictionaryElement.Symbol,
                            dictionaryElement.Name,
                            dictionaryElement.Description,
                            dictionaryElement.DictionaryUniqueId);
                    }
                }
                // Statusy
                if (DocumentStatuses != null)
                {
                    foreach (InstallableDictionaryElement dictionaryElement in DocumentStatuses)
                    {
                        ResourcesInstaller.InstallDictionaryElement(
                            dictionaryElement.UniqueId,
                            dictionaryElement.Symbol,
                            dictionaryElement.Name,
                            dictionaryElement.Description,
                            dictionaryElement.DictionaryUniqueId);
                    }
                }
                // Akcje na dokumentach/danych
                if (DocumentActions != null)
                {
                    foreach (InstallableDictionaryElement dictionaryElement in DocumentActions)
                    {
                        ResourcesInstaller.InstallDictionaryElement(
                            dictionaryElement.UniqueId,
                            dictionaryElement.Symbol,
                            dictionaryElement.Name,
                            dictionaryElement.Description,
                            dictionaryElement.DictionaryUniqueId);
                    }
                }
            }
            catch (Exception e)
            {
                // Turns any thrown exception, including a cast failure or a failure inside
                // ResourcesInstaller, into an entry on the result, so callers see an error result
                // rather than an exception.
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Runs in three dependent stages: dimensions are created and saved, then classification
        /// definitions are built from those dimensions, and then classifications are added under
        /// those definitions. Each definition may only use dimensions declared by this plugin's own
        /// Dimensions property in the same call, because they are looked up in a local map and not
        /// in storage.
        /// </summary>
        private IResult InstallClassifications()
        {
            CResult result = new CResult(string.Format("{0}.DocumentSystemPlugin.InstallClassifications", Name));
            try
            {
                // Maps each dimension's UniqueId to the object just created, so definitions below
                // can pick their dimensions without reloading them. Dictionary.Add throws on a
                // repeated UniqueId, which ends the whole method through the catch.
                Dictionary<Guid, IClasificationDimension> dimensions = new Dictionary<Guid, IClasificationDimension>();
                if (Dimensions != null)
                {
                    foreach (InstallableDimension dimension in Dimensions)
                    {
                        IClasificationDimension newDimension =
                            ResourcesInstaller.CreateDimension(
                            dimension.UniqueId,
                            dimension.Symbol,
                            dimension.Name,
                            dimension.ElementKindUniqueId,
                            dimension.ClrType,
                            dimension.DefaultValue);

                        // The dimension is saved before it goes into the map; if CheckAndVerify
                        // throws on a failed save, the dimension is never mapped and the catch
                        // ends the method.
                        result.CheckAndVerify(FDimensions.Save(newDimension));
                        dimensions.Add(dimension.UniqueId, newDimension);
                    }
                }

                if (ClassificationDefinitions != null)
                {
                    foreach (InstallableClassificationDef classificationDef in ClassificationDefinitions)
                    {
                        List<IClasificationDimension> classDimensions = new List<IClasificationDimension>();
                        if (classificationDef.DimensionUniqueIds != null)
                        {
                            foreach (Guid dimenstionUniqueId in classificationDef.DimensionUniqueIds)
                            {
                                // A definition naming a dimension that this plugin did not declare
                                // fails with DimensionNotFound. The message is formatted with the
                                // missing Guid and the definition's name, and it is caught and
                                // recorded below.
                                if (!dimensions.ContainsKey(dimenstionUniqueId))
                                {
                                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                                        PluginExceptions.DimensionNotFound, dimenstionUniqueId, classificationDef.Name));
                                }
                                classDimensions.Add(dimensions[dimenstionUniqueId]);
                            }
                        }
                        // The module code is passed in two argument positions and Guid.Empty in a
                        // third, exactly as shown; the dimension list keeps the order given by
                        // DimensionUniqueIds.
                        IClasificationDef newClasDef = new CClasificationDef(
                            new CIdentifier(classificationDef.UniqueId),
                            classificationDef.Name,
                            classificationDef.Description,
                            Plugin.DocumentSystemModuleCode,
                            Plugin.DocumentSystemModuleCode,
                            Guid.Empty,
                            classDimensions);

                        result.CheckAndVerify(FClasifications.SaveClasificationDef(newClasDef));
                    }
                }

                if (Classifications != null)
                {
                    // A temporary DocumentsDataTable is created only to read its TableName. Every
                    // classification added in the loop is tied to that table name together with
                    // the document-system classification data type name.
                    string classificationDataTypeName = new DocumentsDataTable().TableName;
                    foreach (InstallableClassification classification in Classifications)
                    {
                        IIdentifier dataId;
                        result.CheckAndVerify(FClasifications.AddClasification(new CIdentifier(classification.DefinitionUniqueId),
                            classification.UniqueId,
                            classification.Name,
                            classification.Description,
                            Plugin.DocumentSystemClassificationDataTypeName,
                            classificationDataTypeName,
                            false,
                            out dataId));
                    }
                }

                // ElementKindNotFoundWarning entries are dropped only when the whole method
                // succeeded; a failed run keeps them so they can be read alongside the error.
                if (result.Success)
                {
                    result.RemoveWarning(result.GetWarnings(true, typeof(ElementKindNotFoundWarning)));
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Handles two kinds of entries from DocumentTypes. IInstallableDocumentType entries are
        /// built and saved as new types through InstallDocumentType. Entries that are only
        /// IClassifiableDocumentType with a non-empty ClassificationUniqueId must already exist in
        /// storage; they only get that classification attached. Entries of neither kind are
        /// skipped.
        /// </summary>
        private IResult InstallDocumentsTypes()
        {
            CResult result = new CResult(string.Format("{0}.DocumentSystemPlugin.InstallDocumentsTypes", Name));
            try
            {
                if (DocumentTypes != null)
                {
                    foreach (IIdentifiableDocumentType resourceDocumentType in DocumentTypes)
                    {
                        // The installable check comes first, so a type that is both installable
                        // and classifiable is handled fully by InstallDocumentType and never
                        // reaches the branch that only attaches a classification.
                        IInstallableDocumentType installableDocumentType = resourceDocumentType as IInstallableDocumentType;
                        if (installableDocumentType != null)
                        {
                            // Uses Check rather than CheckAndVerify, so a failing type is recorded
                            // and the loop goes on to the next type.
                            result.Check(InstallDocumentType(installableDocumentType));
                        }
                        else
                        {
                            IClassifiableDocumentType classifiableDocumentType = resourceDocumentType as IClassifiableDocumentType;
                            if (classifiableDocumentType != null && classifiableDocumentType.ClassificationUniqueId != Guid.Empty)
                            {
                                IDocumentsType documentsType;
                                // A type that cannot be found produces DocumentTypeNotFound with
                                // its Guid; the exception is caught below and ends the loop for
                                // all remaining types.
                                result.CheckAndVerify(FDocumentsTypes.GetDocumentsType(new CIdentifier(resourceDocumentType.UniqueId), out documentsType));
                                if (documentsType == null)
                                {
                                    throw new InvalidOperationException(SCTUtility.FormatString(PluginExceptions.DocumentTypeNotFound, resourceDocumentType.UniqueId));
                                }
                                Classification documentTypeClassification = new PrilaDex.Documents.Classification(
                                    new CIdentifier(classifiableDocumentType.ClassificationUniqueId));
                                // The classification is completed and verified before its
                                // ObjectData is added to the stored type.
                                result.CheckAndVerify(documentTypeClassification.Complete());

                                // Only a DBDocumentsType can take the classification; if the
                                // stored type is another implementation, nothing is added or saved
                                // and no error is recorded.
                                DBDocumentsType dbDocumentsType = documentsType as DBDocumentsType;
                                if (dbDocumentsType != null)
                                {
                                    dbDocumentsType.AddClassification(documentTypeClassification.ObjectData);
                                    result.CheckAndVerify(FDocumentsTypes.SaveDocumentsType(dbDocumentsType));
                                }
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
        /// Metoda instalująca pojedynczy typ dokumentu.
        /// </summary>
        /// <param name="documentType">Obiekt definiujący typ dokumentu.</param>
        /// <returns>Rezultat operacji.</returns>
        protected IResult InstallDocumentType(IInstallableDocumentType documentType)
        {
            // Builds a new DBDocumentsType from the installable description, attaches its
            // classification, display definition, filter schema and attachment schemas, and fills
            // in the supported content types, subject roles, link types and statuses. Saving comes
            // last, followed by the parent link. Any exception on the way, for example from an
            // unreadable display definition, is recorded in the result instead of being thrown.
            CResult result = new CResult("InstallDocumentType");
            try
            {
                // The constructor receives the type's identifiers and texts, plus a final true
                // argument, before any collections are filled.
                DBDocumentsType newDocumentsType = new DBDocumentsType(
                    documentType.UniqueId,
                    documentType.ElementUniqueId,
                    documentType.Symbol,
                    documentType.Name,
                    documentType.Description,
                    documentType.Text,
                    true);

                IClassifiableDocumentType classifiableDocumentType = documentType as IClassifiableDocumentType;
                if (classifiableDocumentType != null)
                {
                    // A Guid.Empty classification id means the type is installed without a
                    // classification.
                    if (classifiableDocumentType.ClassificationUniqueId != Guid.Empty)
                    {
                        Classification documentTypeClassification = new Classification(
                            new CIdentifier(classifiableDocumentType.ClassificationUniqueId));
                        result.CheckAndVerify(documentTypeClassification.Complete());
                        newDocumentsType.AddClassification(documentTypeClassification.ObjectData);
                    }
                }

                newDocumentsType.CanCreateNewDocument = documentType.CanCreateDocument;
                newDocumentsType.CanEditDocument = documentType.CanEditDocument;
                newDocumentsType.Image = documentType.Image;
                //
                // Zapisuję definicję prezentacji danych
                //
                if (documentType.DisplayDefinition != null)
                {
                    // The display definition is parsed into an XmlDocument and written back into a
                    // memory stream, so malformed XML fails here. The stream is rewound to
                    // position 0 so the attachment reads it from the beginning. It is disposed
                    // when the using block ends, right after AddAttachment returns.
                    using (MemoryStream displayDefinitionContentStream = new MemoryStream())
                    {
                        // Wczytuję dokument XML odczytany z przekazanego obiektu
                        XmlDocument xDocument = new XmlDocument();
                        xDocument.Load(documentType.DisplayDefinition);
                        xDocument.Save(displayDefinitionContentStream);
                        displayDefinitionContentStream.Seek(0, SeekOrigin.Begin);

                        // The file name comes from the type's Symbol, so a type with symbol
                        // "Invoice" gets "Invoice.xml". The content type is the predefined
                        // XmlDisplayDocumentType element, which
                        // PerformUpgradeDocumentsTypeDisplayData later searches for.
                        newDocumentsType.AddAttachment(
                            new PrilaDex.Documents.Attachment(
                                AttachmentType.Resource,
                                string.Format(CultureInfo.InvariantCulture, "{0}.xml", newDocumentsType.Symbol),
                                AttachmentContentFormat.Xml,
                                new AttachmentContentType(new CIdentifier(Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.XmlDisplayDocumentType.Guid)),
                                displayDefinitionContentStream,
                                Plugin.DisplayDocumentTypeAttachmentDescription));
                    }
                }
                //
                // Zapisuję definicję filtrów danych
                //
                if (documentType.FilterSchema != null)
                {
                    using (MemoryStream schemaContentStream = new MemoryStream())
                    {
                        // The filter schema is serialised into the stream, rewound and attached as
                        // "<Symbol>Filters.xml" under the XmlDisplayDocumentTypeFilter content
                        // type, which is the one PerformUpgradeDocumentsTypeFilter later looks
                        // for.
                        documentType.FilterSchema.Write(schemaContentStream);
                        schemaContentStream.Seek(0, SeekOrigin.Begin);

                        newDocumentsType.AddAttachment(
                            new PrilaDex.Documents.Attachment(
                                AttachmentType.Resource,
                                string.Format(CultureInfo.InvariantCulture, "{0}Filters.xml", newDocumentsType.Symbol),
                                AttachmentContentFormat.Xml,
                                new AttachmentContentType(new CIdentifier(Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.XmlDisplayDocumentTypeFilter.Guid)),
                                schemaContentStream,
                                null));
                    }
                }
                //
                // Ustawiam typy załączników
                //
                if (documentType.AttachmentContentTypes != null)
                {
                    // Each supported content type is registered with its schema id, or with null
                    // when SchemaUniqueId is Guid.Empty, and with its OnlyOne flag.
                    foreach (InstallableSupportedAttachmentContentType attachmentContentType in documentType.AttachmentContentTypes)
                    {
                        newDocumentsType.AddAttachmentContentType(
                            new SupportedAttachmentContentType(
                                new CIdentifier(attachmentContentType.UniqueId),
                                attachmentContentType.SchemaUniqueId != Guid.Empty ? new CIdentifier(attachmentContentType.SchemaUniqueId) : null,
                                attachmentContentType.OnlyOne));
                        //
                        // Zapisuję schemat wybranego typu załącznika
                        //
                        if (attachmentContentType.SchemaUniqueId != Guid.Empty && attachmentContentType.Schema != null)
                        {
                            // A schema is attached only when it has both a non-empty id and a
                            // schema object. Every such schema is named "<Symbol>Schema.xml", so a
                            // type with two schema-bearing content types gets two attachments with
                            // the same name, told apart by their content type ids.
                            using (MemoryStream schemaContentStream = new MemoryStream())
                            {
                                attachmentContentType.Schema.Write(schemaContentStream);
                                schemaContentStream.Seek(0, SeekOrigin.Begin);

                                newDocumentsType.AddAttachment(
                                    new PrilaDex.Documents.Attachment(
                                        AttachmentType.Resource,
                                        string.Format(CultureInfo.InvariantCulture, "{0}Schema.xml", newDocumentsType.Symbol),
                                        AttachmentContentFormat.Xml,
                                        new AttachmentContentType(new CIdentifier(attachmentContentType.SchemaUniqueId)),
                                        schemaContentStream,
                                        null));
                            }
                        }
                    }
                }
                //
                // Ustawiam role podmiotów
                //
                if (documentType.SubjectRoles != null)
                {
                    // Subject roles and link types are added by id with their OnlyOne flags;
                    // nothing here checks for repeated ids within the source lists.
                    foreach (InstallableSupportedDocumentSubjectRole documentSubjectRole in documentType.SubjectRoles)
                    {
                        newDocumentsType.AddDocumentSubjectRole(new SupportedDocumentSubjectRole(new CIdentifier(documentSubjectRole.UniqueId), documentSubjectRole.OnlyOne));
                    }
                }
                //
                // Ustawiam typy powiązań dokumentów
                //
                if (documentType.LinkTypes != null)
                {
                    foreach (InstallableSupportedDocumentLinkType documentLinkType in documentType.LinkTypes)
                    {
                        newDocumentsType.AddDocumentLinkType(new SupportedDocumentLinkType(new CIdentifier(documentLinkType.UniqueId), documentLinkType.OnlyOne));
                    }
                }
                //
                // Ustawiam statusy
                //
                if (documentType.Statuses != null)
                {
                    foreach (InstallableSupportedDocumentStatus documentStatus in documentType.Statuses)
                    {
                        // Each status is stored as a pair of its own id and its status type id;
                        // AddMissedStatus later compares existing statuses on both parts of that
                        // pair.
                        newDocumentsType.AddStatus(new SupportedDocumentTypedStatus(new CIdentifier(documentStatus.UniqueId), new CIdentifier(documentStatus.TypeUniqueId)));
                    }
                }
                //
                // Zapisuję typ dokumentu w bazie danych
                //
                result.CheckAndVerify(FDocumentsTypes.SaveDocumentsType(newDocumentsType));
                // The parent link is set only after the type is saved. It is passed as a pair of
                // identifiers built from ParentUniqueId and UniqueId, with ParentUniqueId used as
                // given.
                result.CheckAndVerify(FDocumentsTypes.SetParentDocumentsType(new CIdentifier(documentType.ParentUniqueId), new CIdentifier(documentType.UniqueId)));
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Metoda aktualizująca dane zdefiniowane dla wybranego typu danych.
        /// </summary>
        /// <param name="documentTypeId">Identyfikator typu danych.</param>
        /// <param name="visualization">Dokument XML z definicją danych.</param>
        /// <returns>Rezultat operacji.</returns>
        protected IResult PerformUpgradeDocumentsTypeDisplayData(Guid documentTypeId, XmlReader visualization)
        {
            // Replaces the content of the first attachment on an existing type whose content type
            // is XmlDisplayDocumentType with the given XML, and then saves the type. When
            // visualization is null the method does nothing and returns a successful result.
            CResult result = new CResult("PerformUpgradeDocumentsTypeDisplayData");
            try
            {
                IDocumentsType documentsType = null;
                // The static Verify call's outcome is not added to result; a type that is not
                // found is caught by the null test below and reported through the catch.
                CResult.Verify(FDocumentsTypes.GetDocumentsType(new CIdentifier(documentTypeId), out documentsType));
                if (documentsType == null)
                {
                    throw new InvalidOperationException(string.Format("Nie znaleziono typu dokumentów o identyfikatorze: {0}", documentTypeId));
                }
                XmlDocument document = null;
                if (visualization != null)
                {
                    document = new XmlDocument();
                    document.Load(visualization);
                    using (MemoryStream displayDefinitionContentStream = new MemoryStream())
                    {
                        document.Save(displayDefinitionContentStream);
                        displayDefinitionContentStream.Seek(0, SeekOrigin.Begin);

                        if (documentsType != null)
                        {
                            // Only the first matching attachment is updated because of the break.
                            // If the type has no display attachment, nothing is added, but the
                            // type is still saved.
                            foreach (IAttachment attachment in documentsType.Attachments)
                            {
                                if (attachment.ContentType.Id.GuidId.Equals(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.XmlDisplayDocumentType.Guid))
                                {
                                    attachment.Content = displayDefinitionContentStream;
                                    break;
                                }
                            }

                            // Stops on a failed save; the early return and the normal return give
                            // back the same result object.
                            if (result.Check(FDocumentsTypes.SaveDocumentsType(documentsType)).Error)
                                return result;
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
        /// Metoda aktualizująca filtry zdefiniowane dla wybranego typu danych.
        /// </summary>
        /// <param name="documentTypeId">Identyfikator typu danych.</param>
        /// <param name="filterData">Schemat XML definiujący filtry danych.</param>
        /// <returns>Rezultat operacji.</returns>
        protected IResult PerformUpgradeDocumentsTypeFilter(Guid documentTypeId, XmlSchema filterData)
        {
            // Works like the display-data upgrade, but for the filter schema: the first
            // XmlDisplayDocumentTypeFilter attachment gets the new content. If the type has none,
            // a "<Symbol>Filters.xml" attachment is added, as InstallDocumentType would have
            // created. A null schema leaves the type untouched.
            CResult result = new CResult("PerformUpgradeDocumentsTypeFilter");
            try
            {
                IDocumentsType documentsType = null;
                CResult.Verify(FDocumentsTypes.GetDocumentsType(new CIdentifier(documentTypeId), out documentsType));
                if (documentsType == null)
                {
                    throw new InvalidOperationException(string.Format("Nie znaleziono typu dokumentów o identyfikatorze: {0}", documentTypeId));
                }

                if (filterData != null)
                {
                    using (MemoryStream schemaContentStream = new MemoryStream())
                    {
                        filterData.Write(schemaContentStream);
                        schemaContentStream.Seek(0, SeekOrigin.Begin);

                        if (documentsType != null)
                        {
                            // Records whether an existing filter attachment was updated, so the
                            // code below adds a new one only when none was found.
                            bool found = false;
                            foreach (IAttachment attachment in documentsType.Attachments)
                            {
                                if (attachment.ContentType.Id.GuidId.Equals(PrilaDex.Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.XmlDisplayDocumentTypeFilter.Guid))
                                {
                                    attachment.Content = schemaContentStream;
                                    found = true;
                                    break;
                                }
                            }

                            if (!found)
                            {
                                documentsType.AddAttachment(
                                    new PrilaDex.Documents.Attachment(
                                        AttachmentType.Resource,
                                        string.Format(CultureInfo.InvariantCulture, "{0}Filters.xml", documentsType.Symbol),
                                        AttachmentContentFormat.Xml,
                                        new AttachmentContentType(new CIdentifier(Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.XmlDisplayDocumentTypeFilter.Guid)),
                                        schemaContentStream,
                                        null));
                            }

                            if (result.Check(FDocumentsTypes.SaveDocumentsType(documentsType)).Error)
                                return result;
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
        /// Adds to a stored document type any attachment content types from source whose id it
        /// lacks, together with their schema attachments, and then saves the type. Existing entries
        /// are left as they are, even if their OnlyOne flag or schema differs from source. The save
        /// happens even when nothing was added. If the stored type does not implement
        /// ISupportedAttachmentContentTypes, nothing is saved.
        /// </summary>
        protected IResult AddMissedAttachment(IInstallableDocumentType source)
        {
            CResult result = new CResult("AddMissedAttachment");
            try
            {
                IDocumentsType documentsType = null;
                // A failed lookup is recorded through Check and ends the method before the type is
                // used.
                if (result.Check(FDocumentsTypes.GetDocumentsType(new CIdentifier(source.UniqueId), out documentsType)).Error)
                {
                    return result;
                }

                ISupportedAttachmentContentTypes documentsTypeSupportedAttachmentContentTypes = documentsType as ISupportedAttachmentContentTypes;
                if (documentsTypeSupportedAttachmentContentTypes != null)
                {
                    // toCheck is a copy taken before the loop and is not updated as items are
                    // added, so each source entry is compared only with what the type held when it
                    // was loaded.
                    List<ISupportedAttachmentContentType> toCheck = new List<ISupportedAttachmentContentType>(documentsTypeSupportedAttachmentContentTypes.SupportedAttachmentContentTypes);

                    foreach (InstallableSupportedAttachmentContentType attachmentType in source.AttachmentContentTypes)
                    {
                        // An entry counts as present when any existing content type has the same
                        // Guid; the match count is compared with zero.
                        if (toCheck.FindAll(delegate(ISupportedAttachmentContentType toCheckElement)
                               {
                                   return toCheckElement.Id.GuidId == attachmentType.UniqueId;
                               }).Count == 0)
                        {
                            documentsTypeSupportedAttachmentContentTypes.AddAttachmentContentType(
                                new SupportedAttachmentContentType(
                                    new CIdentifier(attachmentType.UniqueId),
                                    attachmentType.SchemaUniqueId != Guid.Empty ? new CIdentifier(attachmentType.SchemaUniqueId) : null,
                                    attachmentType.OnlyOne));
                            //
                            // Zapisuję schemat wybranego typu załącznika
                            //
                            if (attachmentType.SchemaUniqueId != Guid.Empty && attachmentType.Schema != null)
                            {
                                using (MemoryStream schemaContentStream = new MemoryStream())
                                {
                                    attachmentType.Schema.Write(schemaContentStream);
                                    schemaContentStream.Seek(0, SeekOrigin.Begin);

                                    documentsType.AddAttachment(
                                        new PrilaDex.Documents.Attachment(
                                            AttachmentType.Resource,
                                            string.Format(CultureInfo.InvariantCulture, "{0}Schema.xml", documentsType.Symbol),
                                            AttachmentContentFormat.Xml,
                                            new AttachmentContentType(new CIdentifier(attachmentType.SchemaUniqueId)),
                                            schemaContentStream,
                                            null));
                                }
                            }
                        }
                    }
                    if (result.Check(FDocumentsTypes.SaveDocumentsType(documentsType)).Error)
                    {
                        return result;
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
        /// Adds to a stored type any status pairs from source that it lacks, matching on both the
        /// status id and the status type id. A status already held under a different type id
        /// therefore counts as missing and is added. The type is saved afterwards whether or not
        /// anything changed.
        /// </summary>
        protected IResult AddMissedStatus(IInstallableDocumentType source)
        {
            CResult result = new CResult("AddMissedStatus");
            try
            {
                IDocumentsType documentsType = null;
                if (result.Check(FDocumentsTypes.GetDocumentsType(new CIdentifier(source.UniqueId), out documentsType)).Error)
                {
                    return result;
                }

                ISupportedStatuses documentsTypeStatuses = documentsType as ISupportedStatuses;
                if (documentsTypeStatuses != null)
                {
                    List<ISupportedStatus> toCheck = new List<ISupportedStatus>(documentsTypeStatuses.SupportedStatuses);

                    foreach (InstallableSupportedDocumentStatus status in source.Statuses)
                    {
                        if (toCheck.FindAll(delegate(ISupportedStatus toCheckElement)
                               {
                                   // Both parts must match: ExtraId is compared with TypeUniqueId,
                                   // and Id with UniqueId, which mirrors how InstallDocumentType
                                   // builds SupportedDocumentTypedStatus.
                                   return toCheckElement.ExtraId.GuidId == status.TypeUniqueId &&
                                       toCheckElement.Id.GuidId == status.UniqueId;
                               }).Count == 0)
                        {
                            documentsTypeStatuses.AddStatus(new SupportedDocumentTypedStatus(new CIdentifier(status.UniqueId), new CIdentifier(status.TypeUniqueId)));
                        }
                    }
                    if (result.Check(FDocumentsTypes.SaveDocumentsType(documentsType)).Error)
                    {
                        return result;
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
        /// Adds to a stored type any subject roles from source whose id it lacks, with their
        /// OnlyOne flag, and then saves the type. Roles already present keep their stored flag.
        /// </summary>
        protected IResult AddMissedSubjectRole(IInstallableDocumentType source)
        {
            CResult result = new CResult("AddMissedSubjectRole");
            try
            {
                IDocumentsType documentsType = null;
                if (result.Check(FDocumentsTypes.GetDocumentsType(new CIdentifier(source.UniqueId), out documentsType)).Error)
                {
                    return result;
                }

                ISupportedDocumentSubjectRoles documentsTypeSubjectRoles = documentsType as ISupportedDocumentSubjectRoles;
                if (documentsTypeSubjectRoles != null)
                {
                    List<ISupportedDocumentSubjectRole> toCheck = new List<ISupportedDocumentSubjectRole>(documentsTypeSubjectRoles.SupportedDocumentSubjectRoles);

                    foreach (InstallableSupportedDocumentSubjectRole subjectRole in source.SubjectRoles)
                    {
                        if (toCheck.FindAll(delegate(ISupportedDocumentSubjectRole toCheckElement)
                               {
                                   return toCheckElement.Id.GuidId == subjectRole.UniqueId;
                               }).Count == 0)
                        {
                            documentsTypeSubjectRoles.AddDocumentSubjectRole(
                                new SupportedDocumentSubjectRole(new CIdentifier(subjectRole.UniqueId),
                                    subjectRole.OnlyOne));
                        }
                    }
                    if (result.Check(FDocumentsTypes.SaveDocumentsType(documentsType)).Error)
                    {
                        return result;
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
        /// Adds to a stored type any link types from source whose id it lacks, with their OnlyOne
        /// flag, and then saves the type. Existing link types are not changed.
        /// </summary>
        protected IResult AddMissedLinkTypes(IInstallableDocumentType source)
        {
            CResult result = new CResult("AddMissedLinkTypes");
            try
            {
                IDocumentsType documentsType = null;
                if (result.Check(FDocumentsTypes.GetDocumentsType(new CIdentifier(source.UniqueId), out documentsType)).Error)
                {
                    return result;
                }

                ISupportedDocumentLinkTypes documentsTypeLinkTypes = documentsType as ISupportedDocumentLinkTypes;
                if (documentsTypeLinkTypes != null)
                {
                    List<ISupportedDocumentLinkType> toCheck = new List<ISupportedDocumentLinkType>(documentsTypeLinkTypes.SupportedDocumentLinkTypes); ;
                    foreach (InstallableSupportedDocumentLinkType documentLinkType in source.LinkTypes)
                    {
                        if (toCheck.FindAll(delegate(ISupportedDocumentLinkType toCheckElement)
                               {
                                   return toCheckElement.Id.GuidId == documentLinkType.UniqueId;
                               }).Count == 0)
                        {
                            documentsTypeLinkTypes.AddDocumentLinkType(
                                new SupportedDocumentLinkType(new CIdentifier(documentLinkType.UniqueId),
                                    documentLinkType.OnlyOne));
                        }
                    }
                    if (result.Check(FDocumentsTypes.SaveDocumentsType(documentsType)).Error)
                    {
                        return result;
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
        /// Appends a dimension to an existing classification definition when no dimension with the
        /// same Guid is already listed. Unlike the type helpers above, it saves only when it
        /// actually adds something, so a repeated call with the same dimension writes nothing.
        /// </summary>
        protected IResult AddMissedDimension(Guid classificationDefinitionId, IClasificationDimension dimension)
        {
            CResult result = new CResult("AddMissedDimension");
            try
            {
                IClasificationDef classificationDefinition = null;
                if (result.Check(FClasifications.GetClasificationDef(new CIdentifier(classificationDefinitionId), out classificationDefinition)).Error)
                {
                    return result;
                }
                // ClasificationDimensions is searched with FindAll on the dimension's Guid; the
                // new dimension is added to that same list, which is then saved with the
                // definition.
                List<IClasificationDimension> toCheck = classificationDefinition.ClasificationDimensions.FindAll(
                delegate(IClasificationDimension toCheckElement) { return toCheckElement.Id.GuidId == dimension.Id.GuidId; });
                if (toCheck.Count == 0)
                {
                    classificationDefinition.ClasificationDimensions.Add(dimension);
                    if (result.Check(FClasifications.SaveClasificationDef(classificationDefinition)).Error)
                    {
                        return result;
                    }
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
        /// Metodas instalująca wszystkie zasoby zdefiniowane przez wtyczkę.
        /// </summary>
        /// <returns>Rezultat operacji.</returns>
        public virtual IResult InstallResources()
        {
            CResult result = new CResult(string.Format("{0}.DocumentSystemPlugin.InstallResources", Name));
            // Runs dictionaries, then classifications, then document types, and stops at the first
            // step whose result reports an error. Types can reference classifications and
            // classifications can reference dictionary elements, so this order matters. Steps that
            // already ran are not undone when a later one fails.
            try
            {
                // Słowniki i elementy słowników
                if (result.Check(InstallDictionaries()).Error)
                    return result;

                // Klasyfikacje
                if (result.Check(InstallClassifications()).Error)
                    return result;

                // Typy dokumentów
                if (result.Check(InstallDocumentsTypes()).Error)
                    return result;
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Metoda aktualizująca definicje zasobów.
        /// </summary>
        /// <param name="installedVersion">Wersja zainstalowanych zasobów dotychczasowej wersji wtyczki.</param>
        /// <returns>Rezultat operacji.</returns>
        public IResult UpgradeResources(PluginVersion installedVersion)
        {
            // Applies upgrade steps one after another until the installed version reaches
            // CurrentVersion. With a chain A to B to C, where C is CurrentVersion, and A
            // installed, the first pass finds B (whose DirectUpgradeFrom is A) and calls
            // PerformResourcesUpgrade(A, B). The second pass finds C and calls
            // PerformResourcesUpgrade(B, C); C equals CurrentVersion, so the loop ends. A null
            // installedVersion runs no steps.
            CResult result = new CResult("DocumentSystemPlugin.UpgradeResources");
            try
            {
                PluginVersion currentInstalledVersion = installedVersion;
                while (currentInstalledVersion != null)
                {
                    // Each pass starts again at CurrentVersion and walks backwards through
                    // DirectUpgradeFrom to find the version that upgrades directly from the
                    // currently installed one.
                    for (PluginVersion pv = this.CurrentVersion; pv.DirectUpgradeFrom != null; pv = pv.DirectUpgradeFrom)
                    {
                        if (pv.DirectUpgradeFrom.Equals(currentInstalledVersion))
                        {
                            // A failed step ends the whole upgrade, so later steps never run
                            // against resources left by a failed step.
                            if (result.Check(PerformResourcesUpgrade(currentInstalledVersion, pv)).Error)
                                return result;

                            currentInstalledVersion = pv;
                            break;
                        }
                    }

                    // Equality with CurrentVersion ends the outer loop. When installedVersion
                    // already equals CurrentVersion, no match is found in the inner loop and no
                    // step runs.
                    if (currentInstalledVersion.Equals(this.CurrentVersion))
                        currentInstalledVersion = null;
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Metoda aktualizująca definicje zasobów.
        /// </summary>
        /// <param name="targetApplicationVersion">Wersja aplikacji na którą aktualizowane są zasoby.</param>
        /// <param name="final">Zmienna określająca zakończenie aktualizacji.</param>
        /// <returns>Rezultat operacji.</returns>
        public IResult UpgradeResources(ApplicationVersion targetApplicationVersion, out bool final)
        {
            // Passes straight to the virtual overload, whose default does nothing, sets final to
            // false and returns an empty result.
            return PerformResourcesUpgrade(targetApplicationVersion, out final);
        }

        #region Rejestracja zasobów

        /// <summary>
        /// Registers the data provider of each registrable document type that has one, under that
        /// type's UniqueId. Types that are not IRegistrableDocumentType, or that have no provider,
        /// are skipped. A failure inside the loop ends the loop through the catch, and the
        /// remaining types are not registered.
        /// </summary>
        private IResult RegisterDocumentProviders()
        {
            CResult result = new CResult(string.Format("{0}.DocumentSystemPlugin.RegisterDocumentProviders", Name));
            try
            {
                // Wiele typów może być zarejestrowana dla jednego dostawcy danych ale nie vice versa.
                if (DocumentTypes != null)
                {
                    foreach (IIdentifiableDocumentType resourceDocumentType in DocumentTypes)
                    {
                        IRegistrableDocumentType registrableDocumentType = resourceDocumentType as IRegistrableDocumentType;
                        if (registrableDocumentType == null)
                            continue;
                        if (registrableDocumentType.DocumentProvider != null)
                        {
                            result.CheckAndVerify(FDocumentsTypes.RegisterDocumentProvider(registrableDocumentType.UniqueId, registrableDocumentType.DocumentProvider));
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
        /// Registers up to two controls per registrable type, the New control and the Document
        /// control, each only when it is non-null and each under the type's UniqueId.
        /// </summary>
        private IResult RegisterDocumentControls()
        {
            CResult result = new CResult(string.Format("{0}.DocumentSystemPlugin.RegisterDocumentControls", Name));
            try
            {
                if (DocumentTypes != null)
                {
                    foreach (IIdentifiableDocumentType resourceDocumentType in DocumentTypes)
                    {
                        IRegistrableDocumentType registrableDocumentType = resourceDocumentType as IRegistrableDocumentType;
                        if (registrableDocumentType == null)
                            continue;
                        if (registrableDocumentType.NewDocumentControl != null)
                        {
                            result.CheckAndVerify(FDocumentsTypes.RegisterDocumentControl(
                                Documents.DocumentControlType.New,
                                registrableDocumentType.UniqueId,
                                registrableDocumentType.NewDocumentControl));
                        }
                        if (registrableDocumentType.DocumentControl != null)
                        {
                            result.CheckAndVerify(FDocumentsTypes.RegisterDocumentControl(
                                Documents.DocumentControlType.Document,
                                registrableDocumentType.UniqueId,
                                registrableDocumentType.DocumentControl));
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
        /// Registers every action of each registrable type as an ElementAction built from the
        /// action's id, performer, enabled flags and image, under the owning type's UniqueId.
        /// </summary>
        private IResult RegisterDocumentActions()
        {
            CResult result = new CResult(string.Format("{0}.DocumentSystemPlugin.RegisterDocumentActions", Name));
            try
            {
                if (DocumentTypes != null)
                {
                    foreach (IIdentifiableDocumentType resourceDocumentType in DocumentTypes)
                    {
                        IRegistrableDocumentType registrableDocumentType = resourceDocumentType as IRegistrableDocumentType;
                        if (registrableDocumentType == null)
                            continue;
                        if (registrableDocumentType.Actions != null)
                        {
                            foreach (RegistrableSupportedDocumentAction action in registrableDocumentType.Actions)
                            {
                                result.CheckAndVerify(FDocumentsTypes.RegisterDocumentAction(registrableDocumentType.UniqueId, new ElementAction(new CIdentifier(action.UniqueId), action.Performer, action.IsEnabled, action.IsEnabledForData, action.IsEnabledForDocuments, action.Image)));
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
        /// Metodas rejestrująca wszystkie zasoby zdefiniowane przez wtyczkę.
        /// </summary>
        /// <returns>Rezultat operacji.</returns>
        public virtual IResult RegisterResources()
        {
            CResult result = new CResult(string.Format("{0}.DocumentSystemPlugin.RegisterResources", Name));
            // Providers, controls and actions are registered in that order, stopping at the first
            // error. The three void steps that follow report nothing through result; an exception
            // from them is caught and recorded.
            try
            {
                // Rejestracja dostawców danych dla typów dokumentów
                if (result.Check(RegisterDocumentProviders()).Error)
                    return result;
                //
                // Rejestracja kontrolek dokumentów
                //
                if (result.Check(RegisterDocumentControls()).Error)
                    return result;
                //
                // Rejestracja akcji na danych
                //
                if (result.Check(RegisterDocumentActions()).Error)
                    return result;
                //
                // Rejestracja uprawnień do typów dokumentów
                //
                AuthorizeDocumentTypes();

                //
                // Rejestracja typów operacji
                //
                RegisterOperationTypes();

                //
                // Rejestracja typów prezentacji podmiotów podczas logowania
                //
                RegisterLoginPresentationTypes();
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Metoda definująca zasady autoryzacji procedury biznesowej autoryzacji dostępu do typów dokumentów.
        /// </summary>
        public virtual void AuthorizeDocumentTypes()
        {
            // Authorises each listed document type, installable or not, with the application's
            // Autorization functionality through DocumentsSystemManager.
            if (DocumentTypes != null)
            {
                foreach (IIdentifiableDocumentType resourceDocumentType in DocumentTypes)
                {
                    DocumentsSystemManager.AuthorizeDocumentType(resourceDocumentType.UniqueId, ApplicationFuncionality.Autorization);
                }
            }
        }

        /// <summary>
        /// Rejestracja typów operacji wykonywanych na dokumentach i danych w systemie
        /// </summary>
        public virtual void RegisterOperationTypes()
        {
            // Each operation type is registered in the document history under its Id and
            // Description.
            if (OperationTypes != null)
            {
                foreach (InstallableOperationType operationType in OperationTypes)
                {
                    FDocumentsHistory.RegisterOperationType(operationType.Id, operationType.Description);
                }
            }
        }

        /// <summary>
        /// Wyrejestrować typy operacji wykonywanych na dokumentach i danych w systemie
        /// </summary>
        public virtual void UnregisterOperationTypes()
        {
            // Calls the parameterless FDocumentsHistory.UnregisterOperationTypes once, without
            // passing this plugin's ids, and only when OperationTypes is non-null.
            if (OperationTypes != null)
            {
                FDocumentsHistory.UnregisterOperationTypes();
            }
        }

        /// <summary>
        /// Rejestracja typów prezentacji podmiotów podczas logowania
        /// </summary>
        public virtual void RegisterLoginPresentationTypes()
        {
            // Each login presentation type is registered in the document history under its Id and
            // Description.
            if (LoginPresentationTypes != null)
            {
                foreach (InstallableLoginPresentationType loginPresentationType in LoginPresentationTypes)
                {
                    FDocumentsHistory.RegisterLoginPresentationTypes(loginPresentationType.Id, loginPresentationType.Description);
                }
            }
        }

        /// <summary>
        /// Wyrejestrowanie typów prezentacji podmiotów podczas logowania
        /// </summary>
        public virtual void UnregisterLoginPresentationTypes()
        {
            // Like UnregisterOperationTypes, this makes a single parameterless call, gated only on
            // the property being non-null.
            if (LoginPresentationTypes != null)
            {
                FDocumentsHistory.UnregisterLoginPresentationTypes();
            }
        }

        /// <summary>
        /// Utworzenie wydzielonej procedury definiującej definicje rodzajów podmiotów dla typów dokumentów
        /// </summary>
        /// <returns>Rezultat operacji.</returns>
        public IResult SetSubjectKinds()
        {
            // Stores the SubjectKinds of each installable document type under its UniqueId.
            // Non-installable entries are skipped. This method is not called by InstallResources
            // or RegisterResources, so it must be called on its own.
            CResult result = new CResult(string.Format("{0}.DocumentSystemPlugin.SetSubjectKinds", Name));
            try
            {
                if (DocumentTypes != null)
                {
                    foreach (IIdentifiableDocumentType resourceDocumentType in DocumentTypes)
                    {
                        IInstallableDocumentType installableDocumentType = resourceDocumentType as IInstallableDocumentType;
                        if (installableDocumentType == null)
                            continue;
                        result.CheckAndVerify(FDocumentsTypes.SetSubjectKinds(installableDocumentType.UniqueId, installableDocumentType.SubjectKinds));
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
        /// Removes the provider registration for each registrable type that declares a provider,
        /// keyed only by the type's UniqueId. The inner catch records a failure from the loop,
        /// which then ends the loop.
        /// </summary>
        private IResult UnregisterDocumentProviders()
        {
            CResult result = new CResult(string.Format("{0}.DocumentSystemPlugin.UnregisterDocumentProviders", Name));
            try
            {
                try
                {
                    // Wiele typów może być zarejestrowana dla jednego dostawcy danych ale nie vice versa.
                    if (DocumentTypes != null)
                    {
                        foreach (IIdentifiableDocumentType resourceDocumentType in DocumentTypes)
                        {
                            IRegistrableDocumentType registrableDocumentType = resourceDocumentType as IRegistrableDocumentType;
                            if (registrableDocumentType == null)
                                continue;
                            if (registrableDocumentType.DocumentProvider != null)
                            {
                                result.CheckAndVerify(FDocumentsTypes.UnregisterDocumentProvider(registrableDocumentType.UniqueId));
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    result.Add(e);
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        /// <summary>
        /// Unregisters the New and Document controls for each registrable type, checking the same
        /// non-null conditions used at registration, so only kinds that were registered are
        /// removed.
        /// </summary>
        private IResult UnregisterDocumentControls()
        {
            CResult result = new CResult(string.Format("{0}.DocumentSystemPlugin.UnregisterDocumentControls", Name));
            try
            {
                if (DocumentTypes != null)
                {
                    foreach (IIdentifiableDocumentType resourceDocumentType in DocumentTypes)
                    {
                        IRegistrableDocumentType registrableDocumentType = resourceDocumentType as IRegistrableDocumentType;
                        if (registrableDocumentType == null)
                            continue;
                        if (registrableDocumentType.NewDocumentControl != null)
                        {
                            result.CheckAndVerify(FDocumentsTypes.UnregisterDocumentControl(
                                Documents.DocumentControlType.New,
                                registrableDocumentType.UniqueId));
                        }
                        if (registrableDocumentType.DocumentControl != null)
                        {
                            result.CheckAndVerify(FDocumentsTypes.UnregisterDocumentControl(
                                Documents.DocumentControlType.Document,
                                registrableDocumentType.UniqueId));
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
        /// Unregisters each action of each registrable type by the pair of the type's UniqueId and
        /// the action's UniqueId.
        /// </summary>
        private IResult UnregisterDocumentActions()
        {
            CResult result = new CResult(string.Format("{0}.DocumentSystemPlugin.UnregisterDocumentActions", Name));
            try
            {
                if (DocumentTypes != null)
                {
                    foreach (IIdentifiableDocumentType resourceDocumentType in DocumentTypes)
                    {
                        IRegistrableDocumentType registrableDocumentType = resourceDocumentType as IRegistrableDocumentType;
                        if (registrableDocumentType == null)
                            continue;
                        if (registrableDocumentType.Actions != null)
                        {
                            foreach (RegistrableSupportedDocumentAction action in registrableDocumentType.Actions)
                            {
                                result.CheckAndVerify(FDocumentsTypes.UnregisterDocumentAction(
                                    registrableDocumentType.UniqueId,
                                    action.UniqueId));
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
        /// Metodas wyrejestrowująca wszystkie zasoby zdefiniowane przez wtyczkę.
        /// </summary>
        /// <returns>Rezultat operacji.</returns>
        public virtual IResult UnregisterResources()
        {
            CResult result = new CResult(string.Format("{0}.DocumentSystemPlugin.UnregisterResources", Name));
            try
            {
                // Tears down in the reverse order of RegisterResources: actions, then controls,
                // then providers. It stops at the first error, and in that case operation and
                // login presentation types stay registered.
                if (result.Check(UnregisterDocumentActions()).Error)
                    return result;
                if (result.Check(UnregisterDocumentControls()).Error)
                    return result;
                if (result.Check(UnregisterDocumentProviders()).Error)
                    return result;

                UnregisterOperationTypes();
                UnregisterLoginPresentationTypes();
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
        #endregion

        #region Metody wirtualne - przeznzaczne do przesłonięcia w klasie dziedziczącej
        /// <summary>
        /// Metoda aktualizująca definicję zasobów wtyczki na aktualną wersję wtyczki (lub inną na życzenie).
        /// </summary>
        /// <param name="targetApplicationVersion">Wersja aplikacji na którą aktualizowane są zasoby.</param>
        /// <param name="final">Zmienna określająca zakończenie aktualizacji.</param>
        /// <returns>Rezultat wykonania operacji.</returns>
        protected virtual IResult PerformResourcesUpgrade(ApplicationVersion targetApplicationVersion, out bool final)
        {
            // The default implementation leaves final false and returns a new, empty result; a
            // derived plugin overrides it to perform version-specific work for the given
            // application version.
            final = false;
            return new CResult("DocumentsSystemPlugin.PerformResourcesUpgrade");
        }
        #endregion

        #region Interfejs rozszerzeń - metody wirtualne, domyślna implementacja zwraca pusty obiekt lub null
        /// <summary>
        /// Słownik z definicjami zasobów tekstowych
        /// </summary>
        /// <returns>Słownik definicji zasobów tekstowych</returns>
        protected virtual IDictionary<string, string> GetTextResources()
        {
            // This and the other Get* methods below are called from the base constructor, and each
            // default returns a new empty collection, so the extension receives empty collections
            // rather than nulls unless an override returns null.
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Słownik z definicjami zasobów graficznych
        /// </summary>
        /// <returns>Słownik definicji zasobów graficznych</returns>
        protected virtual IDictionary<string, Image> GetImageResources()
        {
            return new Dictionary<string, Image>();
        }

        /// <summary>
        /// Lista definicji wczytywanych modułów
        /// </summary>
        /// <returns>Lista definicji wczytywanych modułów</returns>
        protected virtual IList<IModuleToLoadSpecific> GetModules()
        {
            return new List<IModuleToLoadSpecific>();
        }

        /// <summary>
        /// Lista definicji licencji
        /// </summary>
        /// <returns>Lista definicji licencji</returns>
        protected virtual IList<ILicenceableModuleToConnect> GetLicences()
        {
            return new List<ILicenceableModuleToConnect>();
        }

        /// <summary>
        /// Lista definicji nagłówków głównego systemu nawigacji
        /// </summary>
        /// <returns>Lista definicji nagłówków głównego systemu nawigacji</returns>
        protected virtual IList<IMenuDefinition> GetMenus()
        {
            return new List<IMenuDefinition>();
        }

        /// <summary>
        /// Lista definicji pozycji w głównym systemie nawigacji
        /// </summary>
        /// <returns>Lista definicji pozycji w głównym systemie nawigacji</returns>
        protected virtual IList<IMenuItemToConnect> GetMenuItems()
        {
            return new List<IMenuItemToConnect>();
        }

        /// <summary>
        /// Lista definicji elementów pomocniczego systemu nawigacji
        /// </summary>
        /// <returns>Lista definicji elementów pomocniczego systemu nawigacji</returns>
        protected virtual IList<INavigationElement> GetNavigations()
        {
            return new List<INavigationElement>();
        }

        /// <summary>
        /// Lista definicji grup parametrów aplikacyjnych
        /// </summary>
        /// <returns>Lista definicji grup parametrów aplikacyjnych</returns>
        protected virtual IList<ParametersGroupDefinition> GetParameterGroups()
        {
            return new List<ParametersGroupDefinition>();
        }

        /// <summary>
        /// Słownik w którym kluczem jest identyfikator grupy parametrów a wartością lista definicji parametrów
        /// </summary>
        /// <returns>Słownik z definicjami parametrów</returns>
        protected virtual IDictionary<Guid, IList<ParameterDefinition>> GetParametersDefinitions()
        {
            return new Dictionary<Guid, IList<ParameterDefinition>>();
        }
        #endregion

        /// <summary>
        /// A derived plugin chooses through useExtensions whether an extension is built. Without
        /// it, Extension stays null and none of the Get* methods are called.
        /// </summary>
        protected DocumentSystemPlugin(bool useExtensions)
        {
            // The construction work is wrapped in a PerformanceMeterScope, which is disposed when
            // the using block ends.
            using (new PerformanceMeterScope("DocumentSystemPlugin"))
            {
                if (useExtensions)
                {
                    // The Get* methods are virtual and are called from the base constructor. C#
                    // dispatches them to the derived overrides before the derived constructor body
                    // has run, so an override must not depend on fields that the derived
                    // constructor sets.
                    _ext = new DocumentsSystemExtension(GetTextResources(),
                        GetImageResources(),
                        GetModules(),
                        GetLicences(),
                        GetMenus(),
                        GetMenuItems(),
                        GetNavigations(),
                        GetParameterGroups(),
                        GetParametersDefinitions());
                }
            }
        }
    }
}
