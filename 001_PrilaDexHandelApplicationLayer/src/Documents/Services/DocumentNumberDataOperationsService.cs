/*
 * Computes and checks document numbers and series numbers for sale, purchase, foreign order, offer
 * and inventory documents. DocAndSerieNoParameters holds the request data, which
 * CreateDocAndSerieParametersClass can build from a document. It has to be assigned before
 * ExecuteOperation runs ValueChanged or Validation, because both read it without a null check.
 * ValueChanged asks the document number repository for a number matching a series number typed by
 * the user. Validation asks the repository whether that number or series number is already taken.
 * Answers travel back through the DocumentNumber DTO that the metadata factory rebuilds from the
 * operation arguments on each call.
 */
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{

    public class DocumentNumberDataOperationsService : IDataOperationsService
    {
        #region readonly fields
        
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IDocumentNumberRepository _documentNumberRepository;
        private readonly IDocumentTypeRepository _documentTypeRepository;
        private readonly ILoginService _loginService;
        #endregion

        /// <summary>
        /// Shared request state: ValueChanged overwrites its NumberInSeries with the user's value,
        /// so the object carries the last typed series number between calls.
        /// </summary>
        public DocAndSerieParametersClass DocAndSerieNoParameters { get; set; }

        /// <summary>
        /// Maps a document to repository parameters. The first matching type test decides the
        /// document kind; any other document type throws ArgumentException.
        /// </summary>
        public  DocAndSerieParametersClass CreateDocAndSerieParametersClass(BaseDocument document, ExecuteOperationArgs operationArgs)
        {
            TypeOfDocument documentType;
            int depId = document.DepartmentId.Value;
            bool forSeries = false;
            var fieldPath = string.Empty;
           
            // forSeries becomes true only when this call is a field-change event on the department
            // field.
            if (operationArgs.OperationParams.ContainsKey("EventParams"))
            {
                fieldPath = ((ExecuteEventOperationParams)operationArgs.OperationParams["EventParams"]).FieldPath;
                forSeries = document.DepartmentId.IsField(fieldPath);
            }
                    
            if (document is ForeignOrderDocument)
                documentType = TypeOfDocument.ForeignOrder;
            else if (document is SaleDocument)
                documentType = TypeOfDocument.SaleDocument;
            else if (document is PurchaseDocument)
                documentType = TypeOfDocument.PurchaseDocument;
            else if (document is OfferDocument)
                documentType = TypeOfDocument.OfferDocument;
            else if (document is InventoryDocument invDoc)
            {
                // Inventory documents use the inventory id in place of the department, both as
                // DepartmentId and as the field whose change sets forSeries.
                documentType = TypeOfDocument.InventoryDocument;
                depId = invDoc.InventoryId.Value;
                forSeries = invDoc.InventoryId.IsField(fieldPath);
            }
            else
            {
                throw new ArgumentException("The document only needs to be a ForeignOrderDocument, SaleDocument, OfferDocument, InventoryDocument or PurchaseDocument.", "document");
            }

            var resDocType = _documentTypeRepository.GetByDocumentCode(document.DocumentTypeShortcut.Value);

            // An unknown type code gives type id 0 and no numeration, which in turn clears
            // forSeries.
            int docType = resDocType?.Id ?? 0;
            var documentNr = resDocType?.DocumentNumerations.FirstOrDefault(x => x.Active && x.Shortcut == document.DocumentNumerationShortcut.Value);

            // The department change counts only when the active numeration with the document's
            // shortcut is department-based; otherwise forSeries becomes false.
            forSeries &= documentNr?.IsDepartmentNumeration ?? false;
            
            // NumberInSeries is sent as 0 when forSeries holds, instead of the document's current
            // series number. A null contractor becomes 0, and IsInBuffer is the negation of
            // IsIssued.
            var docAndSerieParametersClass = new DocAndSerieParametersClass(documentType)
            {
                DocumentId = document.Id.Value,
                DocumentTypeId = docType,
                DocumentNumerationCode = document.DocumentNumerationShortcut.Value ?? string.Empty,
                UserId = _loginService.CurrentUser.Id,
                ContractorId = document.ContractorId.Value.GetValueOrDefault(),
                IsInBuffer = !document.IsIssued.Value,
                Date = document.IssueDate.Value,
                Period =  document.Period.Value,
                DepartmentId = depId,
                DepartmentInSeries = document.DepartmentInSeries.Value,
                TableId = (int)document.GetDocumentTable(),
                NumberInSeries = forSeries ? 0 : document.SeriesNo.Value
            };

            // Currency is set only for trade documents; for others it stays null.
            if (document is TradeBaseDocument tradeDocument)
                docAndSerieParametersClass.Currency = tradeDocument.Currency.Value ?? "";
            
            return docAndSerieParametersClass;
        }

        public DocumentNumberDataOperationsService(IMetadataDTOFactory factory, IDocumentNumberRepository documentNumberRepository, IDocumentTypeRepository documentTypeRepository, ILoginService loginService)
        {
            this._metadataDTOFactory = factory;
            this._documentNumberRepository = documentNumberRepository;
            this._documentTypeRepository = documentTypeRepository;
            _loginService = loginService;
        }

        /// <summary>
        /// Accepts every operation name; names other than ValueChanged and Validation reach the
        /// default branch of ExecuteOperation.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, true);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The DTO is built before the switch, so it is created even for operations that do not
            // use it.
            DocumentNumber dto = _metadataDTOFactory.Create<DocumentNumber>(operationArgs, true);
            switch (operationArgs.OperationName)
            {
                case "ValueChanged":
                    if (operationArgs.OperationParams.ContainsKey("EventParams"))
                    {
                        var fieldParams = (ExecuteEventOperationParams)operationArgs.OperationParams["EventParams"];
                        // Only a change of the series number field asks for a new number; for
                        // other fields the DTO is returned as built.
                        if (dto.NumberInSeries.IsField(fieldParams.FieldPath))
                        {             
                            // The typed series number goes into the shared parameters for the
                            // repository call. The repository's answer then replaces series
                            // number, document number and department-in-series on the DTO.
                            DocAndSerieNoParameters.NumberInSeries = dto.NumberInSeries.Value;
                            GetDocAndSerieNoResult temp = GetDocumentNumber(DocAndSerieNoParameters);
                            dto.NumberInSeries.Value = temp.SeriesNo;
                            dto.Number.Value = temp.DocumentNumber;
                            dto.NumberInSeries.Value = temp.SeriesNo;
                            dto.DepartmentInSeries.Value = temp.DepartmentInSeries;
                        }
                    }
                    return _metadataDTOFactory.GetResult(dto, operationArgs);

                case "Validation":
                    IsDocumentNoResult resLookUpDocumentNumber = IsDocumentNumberUsed(DocAndSerieNoParameters.DocumentId, dto.Number.Value, DocAndSerieNoParameters.DocumentType);
                    // A clash is reported when the current document is still in the buffer,
                    // whatever the state of the found one. It is also reported when the current
                    // document is issued and the found one is not in the buffer. An issued
                    // document does not clash with a buffered one.
                    if (resLookUpDocumentNumber.Exist && ((dto.IsIssued.Value && !resLookUpDocumentNumber.InBuffer) || !dto.IsIssued.Value))
                    {
                        string infoDocInBufer = resLookUpDocumentNumber.InBuffer ? " w buforze" : "";
                        dto.Number.AddError($"Dokument o numerze '{dto.Number.Value}' (id={DocAndSerieNoParameters.DocumentId}) już istnieje{infoDocInBufer}." + Environment.NewLine
                                                + "Przyczyną tego może być:" + Environment.NewLine
                                                + "- ręczne nadanie takiego numeru wcześniej wystawianemu lub bieżącemu dokumentowi." + Environment.NewLine
                                                + "- niepoprawnie skonstruowany szablon serii tego dokumentu.");
                    }
                    // A non-null result means the series number is already used; the same buffer
                    // rule as above decides whether it becomes an error.
                    IsDocumentSerieResult resLokupDocumentSerie = IsDocumentSerie(DocAndSerieNoParameters.DocumentId, DocAndSerieNoParameters.DocumentNumerationCode, DocAndSerieNoParameters.DepartmentInSeries, DocAndSerieNoParameters.Period, dto.NumberInSeries.Value, DocAndSerieNoParameters.DocumentType);
                    if (resLokupDocumentSerie != null && ((dto.IsIssued.Value && !resLokupDocumentSerie.InBuffer) || !dto.IsIssued.Value))
                    {
                        string infoDocInBufer = resLokupDocumentSerie.InBuffer ? " w buforze" : "";
                        dto.NumberInSeries.AddError($"Numer seryjny '{dto.NumberInSeries.Value}' w serii '" + DocAndSerieNoParameters.DocumentNumerationCode +
                            "' został już wykorzystany do utworzenia dokumentu '" + resLokupDocumentSerie.DocNo + $"'{infoDocInBufer}.");
                    }

                    OperationResult result = _metadataDTOFactory.GetResult(dto, operationArgs);
                    // The casts assume the factory returns wrapper instances; further validation
                    // messages from the wrapper are appended to the result built above.
                    if (!((Common.Metadata.ApplicationLayer.Server.Tools.MetadataDTOWrapper)dto).Validate())
                    {
                        result.Messages.AddRange(((Common.Metadata.ApplicationLayer.Server.Tools.ComplexTypeWrapper)dto).GetDataValidationResult().Messages);
                    }
                    return result;
                default:
                    return new OperationResult(operationArgs);
            }
        }

        private IsDocumentSerieResult IsDocumentSerie(int documentId, string documentNumerationCode, int departmentInSeries, int period, int numberInSerie, TypeOfDocument typeOfDocument)
        {
           return this._documentNumberRepository.IsDocumentSerie(documentId, documentNumerationCode, departmentInSeries, period, numberInSerie, typeOfDocument);
        }

        private IsDocumentNoResult IsDocumentNumberUsed(int documentId, string documentNumber, TypeOfDocument typeOfDocument)
        {
            // A null number is checked as an empty string.
            return this._documentNumberRepository.IsDocumentNo(documentId, documentNumber ?? "", typeOfDocument);
        }

        /// <summary>
        /// Only the five document kinds that CreateDocAndSerieParametersClass can produce are
        /// passed to the repository; any other kind throws NotSupportedException.
        /// </summary>
        public GetDocAndSerieNoResult GetDocumentNumber(DocumentNumberDataOperationsService.DocAndSerieParametersClass param)
        {   
            if (param.DocumentType == TypeOfDocument.SaleDocument
                || param.DocumentType == TypeOfDocument.PurchaseDocument
                || param.DocumentType == TypeOfDocument.ForeignOrder
                || param.DocumentType == TypeOfDocument.InventoryDocument
                || param.DocumentType == TypeOfDocument.PurchaseDocument
                || param.DocumentType == TypeOfDocument.OfferDocument)
            {
                return this._documentNumberRepository.GetDocAndSerieNo(param.DocumentId, param.DocumentTypeId, param.DocumentNumerationCode,
                                                                       param.UserId, param.ContractorId, param.DepartmentId, param.Currency,
                                 param.IsInBuffer, param.Date, param.TableId, param.NumberInSeries);
            }
            throw new NotSupportedException();
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            return new List<DataOperation>
            {
                new UIDataOperationExt(dataXPath, "ValueChanged"),
                new UIDataOperationExt(dataXPath, "Validation")
            };
        }

        /// <summary>
        /// Registers the service for the DocumentNumber path only.
        /// </summary>
        public static IList<string> DataXPaths { get { return new[] { "DocumentNumber".JoinWithRoot() }; } }

        /// <summary>
        /// DocumentType is fixed at construction; all other values are set afterwards and read by
        /// the repository calls.
        /// </summary>
        public class DocAndSerieParametersClass
        {
            public TypeOfDocument DocumentType { get; }

            public DocAndSerieParametersClass(TypeOfDocument documentType)
            {
                DocumentType = documentType;
            }

            public int DocumentId { get; set; }
            public int DocumentTypeId { get; set; }
            public string DocumentNumerationCode { get; set; }
            public int UserId { get; set; }
            public int ContractorId { get; set; }
            public int DepartmentId { get; set; }
            public string Currency { get; set; }
            public bool IsInBuffer { get; set; }
            public DateTime? Date { get; set; }
            public int Period { get; set; }
            public int DepartmentInSeries { get; set; }
            public int TableId { get; set; }
            /// <summary>
            /// Zero when CreateDocAndSerieParametersClass sees a department-based renumbering;
            /// ValueChanged replaces it with the user's value.
            /// </summary>
            public int NumberInSeries { get; set; }  // numer seryjny

        }
    }
}
