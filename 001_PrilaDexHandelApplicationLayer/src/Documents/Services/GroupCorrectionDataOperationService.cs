/*
 * Serves data operations for a group correction form over a sale document. CanExecuteOperation
 * allows "New", "Validation" and "Update". "New" builds the form data and fills three in-memory
 * dictionaries (products, source documents, VAT rates) from the positions of Document.
 * "Validation" checks the entered discount and the chosen target. Document must be set before
 * "New" or "Validation" run, and SelectedPosition may preselect a target. The constructor
 * registers each dictionary empty, and every "New" replaces its content.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Metadata.DataTypes;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using IProductRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;
using System.Linq;
using CorrectionType = PrilaDex.Handel.BusinessLayer.Documents.GroupCorrectionKind;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Serwis metod operacji na danych dla dokumentu korekty grupowej.
    /// </summary>
    public class GroupCorrectionDataOperationService : IDataOperationsService
    {
        #region Fields

        /// <summary>
        /// Names under which the dictionaries live in memoryElementsRepository; each initialization
        /// overwrites the content stored under the same name.
        /// </summary>
        private const string ProductsDictionary = "ProductsUsedDictionary";
        private const string DocumentsDictionary = "DocumentsUsedDictionary";
        private const string VatRatesDictionary = "VatRatesUsedDictionary";

        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IMemoryElementsRepository memoryElementsRepository;
        private readonly IProductRepository productRepository;
        private readonly IVatRatesRepository vatRatesRepository;
        private readonly IXmlCreationService xmlCreationService;
        private readonly IPositionsGroupCorrectionService positionsGroupCorrectionService;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Korygowany dokument.
        /// </summary>
        public SaleBaseDocument Document { get; set; }

        /// <summary>
        /// Indeks wybranej pozycji.
        /// </summary>
        public int SelectedPosition { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="metadataDTOFactory"></param>
        /// <param name="memoryElementsRepository"></param>
        /// <param name="productRepository"></param>
        /// <param name="vatRatesRepository"></param>
        /// <param name="xmlCreationService"></param>
        /// <param name="positionsGroupCorrectionService"></param>
        public GroupCorrectionDataOperationService(
            IMetadataDTOFactory metadataDTOFactory,
            IMemoryElementsRepository memoryElementsRepository,
            IProductRepository productRepository,
            IVatRatesRepository vatRatesRepository,
            IXmlCreationService xmlCreationService,
            IPositionsGroupCorrectionService positionsGroupCorrectionService)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.memoryElementsRepository = memoryElementsRepository;
            this.productRepository = productRepository;
            this.vatRatesRepository = vatRatesRepository;
            this.xmlCreationService = xmlCreationService;
            this.positionsGroupCorrectionService = positionsGroupCorrectionService;

            // -1 means no preselection; OnInitialize treats any index outside 0..Count-1 of its
            // filtered positions the same way.
            SelectedPosition = -1;

            // The dictionaries are registered with no items so each name exists before
            // OnInitialize stores real entries under it.
            memoryElementsRepository.CreateOrUpdateDictionary(ProductsDictionary, null);
            memoryElementsRepository.CreateOrUpdateDictionary(DocumentsDictionary, null);
            memoryElementsRepository.CreateOrUpdateDictionary(VatRatesDictionary, null);
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Sprawdzenie możliwości wykonania operacji na danych.
        /// </summary>
        /// <param name="operationArgs"></param>
        /// <returns></returns>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // Only the operation name is checked here, so the three supported names are allowed
            // whatever the data holds.
            switch (operationArgs.OperationName)
            {
                case "New":
                case "Validation":
                case "Update":
                    {
                        return new OperationResult(operationArgs, true);
                    }
                default:
                    {
                        return ExecuteOperationNotImplemented(operationArgs);
                    }
            }
        }

        /// <summary>
        /// Wykonanie operacji na danych.
        /// </summary>
        /// <param name="operationArgs"></param>
        /// <returns></returns>
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "New":
                    {
                        return OnInitialize(operationArgs);
                    }
                case "Validation":
                    {
                        return Validate(operationArgs);
                    }
                case "Update":
                    {
                        // Update changes no data; it returns a plain result for the operation.
                        return new OperationResult(operationArgs);
                    }
                default:
                    {
                        return ExecuteOperationNotImplemented(operationArgs);
                    }
            }
        }

        /// <summary>
        /// Rebuilds the GroupCorrection DTO from the arguments and attaches errors to individual
        /// fields rather than failing. GetResult then turns the DTO, with its errors, back into the
        /// operation result. Document must already be set, because the maximum discount is computed
        /// from it.
        /// </summary>
        private OperationResult Validate(ExecuteOperationArgs operationArgs)
        {
            var json = metadataDTOFactory.Create<GroupCorrection>(operationArgs);

            var maxValue = positionsGroupCorrectionService.GetMaxDiscountValue(Document, json);

            // The limit is exclusive of equality: with a maximum of 50, an entry of 60 gets an
            // error and 50 passes.
            if (json.Discount.Value > maxValue)
            {
                json.Discount.AddError($"Maksymalna wartość rabatu korygowanych pozycji nie może przekroczyć {maxValue}.");
            }

            // A zero discount is rejected separately, so one value can carry both errors when the
            // maximum is below zero.
            if (decimal.Compare(json.Discount.Value, 0) == 0)
            {
                json.Discount.AddError("Wartość rabatu korygowanych pozycji musi być różna od 0.");
            }

            string preface = "Należy wybrać ";
            // Only the id that matches the chosen correction type is required, and 0 counts as
            // nothing chosen. A type value outside the three cases adds no selection error.
            switch (json.CorrectionType.Value)
            {
                case (int)CorrectionType.Product:
                    if (json.ProductId.Value == 0)
                    {
                        json.ProductId.AddError(preface + "asortyment.");
                    }
                    break;
                case (int)CorrectionType.VatRate:
                    if (json.VatRateId.Value == 0)
                    {
                        json.VatRateId.AddError(preface + "stawkę VAT.");
                    }
                    break;
                case (int)CorrectionType.Document:
                    if (json.DocumentId.Value == 0)
                    {
                        json.DocumentId.AddError(preface + "dokument.");
                    }
                    break;
            }

            return metadataDTOFactory.GetResult(json, operationArgs);
        }

        /// <summary>
        /// Collapses positions to one per product id and description pair, gives product-less ones
        /// negative ids, optionally preselects the selected position's entry, and stores the
        /// product dictionary.
        /// </summary>
        private void InitializeProductUsed(
            GroupCorrection data,
            IList<SalePositionLight> positions,
            SalePositionLight selectedPosition)
        {
            // Deferred LINQ query: it is grouped again each time it is enumerated below, and each
            // group yields its first position object from the list.
            var distinctPositions = positions
                .GroupBy(x => new { x.ProductId, x.Description })
                .Select(x => x.First());

            // Each group representative with a product id of zero or less gets -1, -2 and so on.
            // The id is assigned on the position object itself, so later enumerations and the
            // selected position see the new value.
            int negativeProductId = -1;
            foreach (var p in distinctPositions)
            {
                if (p.ProductId <= 0)
                {
                    p.ProductId = negativeProductId--;
                }
            }

            if (selectedPosition != null)
            {
                // Matches on equal description plus the same id, or on both ids being negative.
                // Single requires exactly one match and throws on none or several.
                data.ProductId.Value = distinctPositions.Single(x =>
                    string.Equals(x.Description, selectedPosition.Description) 
                    && (x.ProductId.Equals(selectedPosition.ProductId) || (x.ProductId < 0 && selectedPosition.ProductId < 0))
                ).ProductId;
            }

            // Dictionary entries come from whatever products the repository returns for the
            // collected ids, taking its id, shortcut and name.
            var dictionaryItems = productRepository.GetProducts(distinctPositions.Select(p => p.ProductId).ToList())
                .Select(p => new DictionaryElement
                {
                    Id = p.Id,
                    Shortcut = p.Shortcut,
                    Title = p.Name
                });

            memoryElementsRepository.CreateOrUpdateDictionary(ProductsDictionary, dictionaryItems);
        }

        /// <summary>
        /// Lists each VAT rate id used by the positions once and preselects the selected position's
        /// rate directly, without looking it up in that list.
        /// </summary>
        private void InitializeVatUsed(
            GroupCorrection data,
            IList<SalePositionLight> positions,
            SalePositionLight selectedPosition)
        {
            var vatRate = positions
                .GroupBy(x => x.VatRateId)
                .Select(x => x.First())
                .Select(x => x.VatRateId)
                .Distinct();

            if (selectedPosition != null)
            {
                data.VatRateId.Value = selectedPosition.VatRateId;
            }

            List<DictionaryElement> data1 = new List<DictionaryElement>();

            foreach (var i in vatRate)
            {
                // A rate the repository does not return still gets an entry, with an empty
                // shortcut and title.
                var name = vatRatesRepository.GetById(i)?.Name ?? string.Empty;
                data1.Add(new DictionaryElement()
                {
                    Id = i,
                    Shortcut = name,
                    Title = name,
                });
            }

            memoryElementsRepository.CreateOrUpdateDictionary(VatRatesDictionary, data1);
        }

        /// <summary>
        /// Collapses related documents by id and number pair, optionally preselects the one the
        /// selected position came from, and stores them with the number as both shortcut and title.
        /// </summary>
        private void InitializeDocumentsUsed(
            GroupCorrection data,
            IList<RelatedDocumentLight> relatedDocuments,
            SalePositionLight selectedPosition)
        {
            var distinctDocuments = relatedDocuments
                    .GroupBy(x => new { x.Id, x.Number })
                    .Select(x => x.First());

            if (selectedPosition != null)
            {
                // Matches the position's original document id exactly, or any negative document id
                // when that id is negative; Single throws unless exactly one document matches.
                data.DocumentId.Value = distinctDocuments.Single(x =>
                    x.Id.Equals(selectedPosition.OriginalDocumentId) || (x.Id < 0 && selectedPosition.OriginalDocumentId < 0)
                ).Id;
            }

            memoryElementsRepository.CreateOrUpdateDictionary(DocumentsDictionary, distinctDocuments.Select(x => new DictionaryElement
            {
                Id = x.Id,
                Shortcut = x.Number,
                Title = x.Number
            }));
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Fills missing input data with initial XML for the first element of the data path. It
        /// then reads positions and related documents from Document and fills the three
        /// dictionaries. It returns the DTO's XML as the new form data.
        /// </summary>
        private OperationResult OnInitialize(ExecuteOperationArgs operationArgs)
        {
            if (operationArgs.Data == null)
            {
                operationArgs.Data = xmlCreationService.GetInitialData(operationArgs.DataXPath.GetFirstElement());
            }

            var data = metadataDTOFactory.Create<GroupCorrection>(operationArgs);

            // Set elements are excluded, so SelectedPosition indexes this filtered list rather
            // than the document's full position list.
            var positions = Document.DocumentPositions
                .GetItems<SalePositionLight>(SalePositionLightPropertyHelper.GroupCorrectionProperties)
                .Where(x => !x.IsElementOfSet).ToList();

            var relatedDocuments = Document.RelatedDocuments
                .GetItems<RelatedDocumentLight>(new[] { nameof(RelatedDocumentLight.Id), nameof(RelatedDocumentLight.Number) });

            // With two positions, index 1 selects the second one, while 2 or -1 gives null and no
            // field is preselected.
            SalePositionLight selectedPosition = SelectedPosition >= 0 && SelectedPosition < positions.Count ? positions[SelectedPosition] : null;

            // Products are handled first because that step may rewrite ProductId on the shared
            // position objects.
            InitializeProductUsed(data, positions, selectedPosition);
            InitializeDocumentsUsed(data, relatedDocuments, selectedPosition);
            InitializeVatUsed(data, positions, selectedPosition);

            return new OperationResult(operationArgs, data.Xml);
        }

        /// <summary>
        /// Error-severity result naming the unsupported operation, shared by CanExecuteOperation
        /// and ExecuteOperation.
        /// </summary>
        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' nie jest zaimplementowana", MessageSeverity.Error, null);
        }

        /// <summary>
        /// Zwraca dostępną operację.
        /// </summary>
        /// <param name="dataXPath"></param>
        /// <param name="operationName"></param>
        /// <returns></returns>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // Looks the name up in the list GetOperations builds, which holds the same three
            // operations for every path.
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>
        /// Zwraca dostępne operacje.
        /// </summary>
        /// <param name="dataXPath"></param>
        /// <returns></returns>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // Update is declared as a UI operation with a display label, while New and Validation
            // are plain data operations.
            return new List<DataOperation>
            {
                new DataOperation(dataXPath, "New"),
                new DataOperation(dataXPath, "Validation"),
                new UIDataOperationExt(dataXPath, "Update", "Koryguj", null)
            };
        }
        #endregion Private Methods
    }
}
