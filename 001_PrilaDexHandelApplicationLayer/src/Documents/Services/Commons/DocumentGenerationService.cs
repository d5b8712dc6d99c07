/*
 * Builds new documents from existing ones by running an XSL transformation. Generate locks the
 * source, creates a document of the source type's associated type and passes the selected
 * positions to the transformation. CopyDocument creates a document of the source's own type and
 * then copies dimensions. Both paths follow the same order: create an empty target with New, fill
 * it through the transform service using an extension that exposes the source, target and
 * operation parameters, then save with Update and NoLock. The template is looked up by name, or as
 * the first available template for the source/target type pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class DocumentGenerationService : IDocumentGenerationService
    {
        private readonly IServiceFactory _serviceFactory;
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IDocumentTypeRepository _documentTypeRepository;
        private readonly IDocumentTransformationTemplatesRepository _documentTransformationTemplatesRepository;
        private readonly IXslTransformService _xslTransformService;
        private readonly IDocumentPositionsIndexer _documentPositionsIndexer;
        private readonly IDimensioningService _dimensioningService;

        public DocumentGenerationService(
            IServiceFactory serviceFactory,
            IMetadataDTOFactory metadataDTOFactory,
            IDocumentTypeRepository documentTypeRepository,
            IDocumentTransformationTemplatesRepository documentTransformationTemplatesRepository,
            IXslTransformService xslTransformService,
            IDocumentPositionsIndexer documentPositionsIndexer,
            IDimensioningService dimensioningService)
        {
            _serviceFactory = serviceFactory;
            _metadataDTOFactory = metadataDTOFactory;
            _documentTypeRepository = documentTypeRepository;
            _documentTransformationTemplatesRepository = documentTransformationTemplatesRepository;
            _xslTransformService = xslTransformService;
            _documentPositionsIndexer = documentPositionsIndexer;
            _dimensioningService = dimensioningService;
        }

        /// <summary>
        /// Returns the operation result together with the generated document. The document is null
        /// whenever the result is an error. Exceptions for a missing associated type or template
        /// propagate after the source is unlocked.
        /// </summary>
        public (OperationResult, TTarget) Generate<TTarget>(ExecuteOperationArgs operationArgs,
            BaseDocument sourceDocument, IList<int> selectedPositions, string transformName)
            where TTarget: BaseDocument
        {
            // A false or null lock result returns the locked-document error before the try block,
            // so UnLock is not called for a lock that was never taken.
            if (!sourceDocument.Lock().GetValueOrDefault())
            {
                return (Result.Error(operationArgs, BaseDocumentMessages.CannotEditDocumentLocked(sourceDocument.Name.Value, sourceDocument.DocumentNumber.Value)),
                    null);
            }

            try
            {
                // The source is reloaded by its id only once the lock is held.
                var readResult = sourceDocument.Read(sourceDocument.Id.Value);
                if (readResult.IsError) return (readResult, null);

                // The target type is the one associated with the source type, and this throws when
                // none is configured.
                var (targetType, targetNumeration) = GetAssociatedDocumentType(sourceDocument.DocumentTypeShortcut.Value);

                var doc = _metadataDTOFactory.Empty<TTarget>();
                // New receives only the type id. Header fields such as the code, name and
                // numeration are set afterwards from the same type.
                var result = doc.New(new Dictionary<string, object> {{"DocumentTypeId", targetType.Id}});
                if (result.IsError) return (result, null);

                SetHeaderInternalProperties(targetType, targetNumeration, doc, sourceDocument);

                var xslParameters = GetXslTransformDataProvider(sourceDocument, doc, targetType, operationArgs);
                // The selected position ids reach the transformation through a separate extension
                // object passed alongside the data provider.
                var xslParametersExtension = GetXslTransformParameters(selectedPositions);
                var sourceType = sourceDocument.GetDocumentBaseTypeEnum();
                var targetTypeEnum = doc.GetDocumentBaseTypeEnum();

                // The key combines source type, target type and name. For example, an empty name
                // gives "<source>-<target>-". The template is supplied as a delegate, so the
                // repository is queried only if Execute invokes it.
                _xslTransformService.Execute(
                    $"{sourceType}-{targetTypeEnum}-{transformName}",
                    () => GetTransformation(transformName, sourceType, targetTypeEnum),
                    xslParameters,
                    xslParametersExtension);

                // Positions are reindexed after the transformation has filled them and before the
                // document is saved.
                SetPositionsInternalProperties(doc);

                result = doc.Update(new Dictionary<string, object> {{"NoLock", true}}); // not need to unlock, not locked
                if (result.IsError) return (result, null);

                // The success result carries the parameters gathered by the data provider during
                // the transformation.
                return (new OperationResult(operationArgs, true, xslParameters.Parameters), doc);
            }
            finally
            {
                // This runs on every path once the lock succeeded, including error returns and
                // thrown exceptions.
                sourceDocument.UnLock();
            }
        }

        /// <summary>
        /// No lock is taken on the source here. The target type is looked up by the source's own
        /// code, so the copy has the same type, and the read's OperationArgs seed the target's
        /// provider.
        /// </summary>
        public (OperationResult, T) CopyDocument<T>(int docId, string transformName) where T: BaseDocument
        {
            var sourceDoc = _metadataDTOFactory.Empty<T>();
            var readResult = sourceDoc.Read(docId);

            var targetType = _documentTypeRepository.GetByDocumentCode(sourceDoc.DocumentTypeShortcut.Value);
            var targetDoc = _metadataDTOFactory.Empty<T>();
            var result = targetDoc.New(new Dictionary<string, object> {{"DocumentTypeId", targetType.Id}});
            if (result.IsError)
                return (result, null);

            var xslParameters = GetXslTransformDataProvider(sourceDoc, targetDoc, targetType, readResult.OperationArgs);
            var sourceTypeEnum = sourceDoc.GetDocumentBaseTypeEnum();
            var targetTypeEnum = targetDoc.GetDocumentBaseTypeEnum();

            _xslTransformService.Execute(
                $"{sourceTypeEnum}-{targetTypeEnum}-{transformName}",
                () => GetTransformation(transformName, sourceTypeEnum, targetTypeEnum),
                xslParameters);

            result = targetDoc.Update(new Dictionary<string, object> { { "NoLock", true } });
            if (result.IsError) return (result, null);

            // Dimensions are copied from the source id only after the target has been saved
            // successfully.
            _dimensioningService.CopyDimensionsFromBaseDocument(targetDoc, docId);

            return (new OperationResult(readResult.OperationArgs, true, xslParameters.Parameters), targetDoc);
        }

        private (DocumentType Type, int? Numeration) GetAssociatedDocumentType(string documentTypeShortcut)
        {
            var source = _documentTypeRepository.GetByDocumentCode(documentTypeShortcut);
            // A source code that is not found yields no associated id and leads to the same
            // exception as a type with no association.
            var associatedType = source?.AssociatedDocId;

            if (!associatedType.HasValue)
            {
                throw new Exception("Brak skojarzonego typu dokumentu.");
            }

            // The numeration id comes from the source type's configuration and may be null.
            return (_documentTypeRepository.GetById(associatedType.Value), source?.AssociatedDocumentNumerationId);
        }

        private string GetDefalutTransformationName(DocumentBaseTypeEnum sourceType, DocumentBaseTypeEnum targetType)
        {
            var availableTransforms = _documentTransformationTemplatesRepository.GetAvailableGenerationTransformations(sourceType, targetType);

            // The first available template wins. An empty list gives null, which GetTransformation
            // then rejects.
            var defaultTransfomString = availableTransforms.FirstOrDefault()?.Name;
            return defaultTransfomString;
        }

        private string GetTransformation(string transformName, DocumentBaseTypeEnum sourceType,
            DocumentBaseTypeEnum targetType)
        {
            // An empty name falls back to the default. If the name is still empty, or the stored
            // template is empty, an exception is thrown.
            if (string.IsNullOrEmpty(transformName))
            {
                transformName = GetDefalutTransformationName(sourceType, targetType);
            }

            if (string.IsNullOrEmpty(transformName))
            {
                throw new Exception("Brak zdefiniowanej transformaty do utworzenia zamówienia obcego z oferty.");
            }

            var transformation = _documentTransformationTemplatesRepository.GetTransformation(transformName);

            if (string.IsNullOrEmpty(transformation?.Template))
            {
                throw new Exception(BaseDocumentMessages.IncorectTransformation(transformName));
            }

            return transformation.Template;
        }

        private void SetHeaderInternalProperties(DocumentType targetType, int? targetNumeration, BaseDocument doc, BaseDocument sourceDocument)
        {
            // The header copies the base type, code and name from the target type.
            doc.BaseType.Value = (short)targetType.Type;
            doc.DocumentTypeShortcut.Value = targetType.Code;
            doc.Name.Value = targetType.Name;

            if (targetNumeration.HasValue)
            {
                // The shortcut becomes null when the type has no numerations or none matches the
                // id.
                doc.DocumentNumerationShortcut.Value = targetType.DocumentNumerations?.
                    FirstOrDefault(n => n.Id == targetNumeration)?.Shortcut;
            }
        }

        private void SetPositionsInternalProperties(BaseDocument doc)
        {
            _documentPositionsIndexer.ReindexPositions(doc);
        }

        private IXslTransformDataProvider GetXslTransformDataProvider(
            BaseDocument sourceDocument,
            BaseDocument targetDocument, 
            DocumentType targetType, 
            ExecuteOperationArgs operationArgs)
        {
            // The caller's parameters are copied and then overridden with the target id, the edit
            // flag, the notification data name and the lock owner. DataName is carried over
            // unchanged.
            var dataName = operationArgs.OperationParams["DataName"];
            var extensionParams = new Dictionary<string, object>(operationArgs.OperationParams);
            extensionParams["Id"] = targetDocument.Id.Value;
            extensionParams["IsEdited"] = true;
            extensionParams["NotificationDataName"] = targetDocument.NotificationDataName;
            extensionParams["LockOwner"] = targetDocument.LockOwner;
            extensionParams["DataName"] = dataName;

            // The extension is built through the service factory and cast to its concrete type.
            // The source's BaseType value is cast to DocumentTypeEnum.
            var extension = (XsltDocumentExtension)_serviceFactory.ConstructService(typeof(XsltDocumentExtension));
            extension.SourceDocument = sourceDocument;
            extension.TargetDocument = targetDocument;
            extension.SourceType = (DocumentTypeEnum)sourceDocument.BaseType.Value;
            extension.TargetType = targetType;
            // The target receives a "Create" operation on the data name joined with the root,
            // seeded with the target's current XML data and the extended parameters.
            extension.OperationArgs = new ExecuteOperationArgs(dataName.JoinWithRoot(), "Create", targetDocument.MetadataService.GetXmlData(), extensionParams);

            return extension;
        }

        private IXslTransformExtension GetXslTransformParameters(IList<int> selectedPositions)
        {
            var extension = (XsltDocumentGenerationExtension)_serviceFactory.ConstructService(typeof(XsltDocumentGenerationExtension));
            extension.SelectedPositions = selectedPositions;
            
            return extension;
        }
    }
}
