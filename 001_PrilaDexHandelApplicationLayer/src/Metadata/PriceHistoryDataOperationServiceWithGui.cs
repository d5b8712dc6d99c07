/*
 * Serves the metadata Read operation for price history. It resets the data to the initial empty
 * XML for the requested path, fills a PriceHistory DTO with product and/or price list header
 * values taken from the operation parameters, and loads the matching history entries from the
 * repository. Those entries are copied into light rows, and the DTO's XML is returned. Every other
 * operation name is answered with a not-implemented warning. A wait cursor is shown during the
 * read and disposed later through the WPF dispatcher.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Tools;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Windows.Threading;
using Product = PrilaDex.Handel.Interfaces.Metadata.DTO.Product;

namespace PrilaDex.Handel.ApplicationLayer.Metadata
{
     
     /// <summary>
     /// GetOperations advertises only Read, which is the one name CanExecuteOperation accepts and
     /// ExecuteOperation runs.
     /// </summary>
     public class PriceHistoryDataOperationServiceWithGui : IDataOperationsService
     {
          #region Fields

          private readonly IPopupUIService _popupUIService;
          private readonly IDataMetadataService _dataMetadataService;
          private readonly IUIMetadataRepository _uIMetadataRepository;
          private readonly IMetadataDTOFactory _metadataDTOFactory;
          private readonly IXmlCreationService _xmlCreationService;
          private readonly IPriceHistoryRepository _priceHistoryRepository;

          #endregion Fields

          #region Ctor

          public PriceHistoryDataOperationServiceWithGui(IPopupUIService popupUIService, IDataMetadataService dataMetadataService, IUIMetadataRepository uIMetadataRepository, IMetadataDTOFactory metadataDTOFactory, IXmlCreationService xmlCreationService, IPriceHistoryRepository priceHistoryRepository)
          {
               _popupUIService = popupUIService;
               _dataMetadataService = dataMetadataService;
               _uIMetadataRepository = uIMetadataRepository;
               _metadataDTOFactory = metadataDTOFactory;
               _xmlCreationService = xmlCreationService;
               _priceHistoryRepository = priceHistoryRepository;
          }

          #endregion Ctor

          #region IDataOperationsService Members

          /// <summary>
          /// The name comparison is ordinal and case-sensitive, so "read" falls through to the
          /// not-implemented warning.
          /// </summary>
          public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
          {
               if (operationArgs.OperationName == "Read")
               {
                    return new OperationResult(operationArgs, true);
               }
               else
               {
                    return ExecuteOperationNotImplemented(operationArgs);
               }
          }

          /// <summary>
          /// Returns a result with warning severity rather than throwing, naming both the operation
          /// and the data path.
          /// </summary>
          public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
          {
               return new OperationResult(operationArgs,
                    "Operacja '" + operationArgs.OperationName + "' dla danych '" + operationArgs.DataXPath + "' nie jest zaimplementowana",
                    MessageSeverity.Warning);
          }

          public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
          {
               if (operationArgs.OperationName == "Read")
               {
                    return ExecuteRead(operationArgs);
               }
               else
               {
                    return ExecuteOperationNotImplemented(operationArgs);
               }
          }
          #endregion IDataOperationsService Members

          #region Operations

          /// <summary>
          /// Precondition: productId and priceListId, when present, must be boxed ints because they
          /// are unboxed with an int cast. Whenever priceListId is non-zero, priceListName and
          /// priceListDescription must also be present, since ToString is called on them.
          /// </summary>
          private OperationResult ExecuteRead(ExecuteOperationArgs operationArgs)
          {
               // The cursor is not disposed in this method but queued to the dispatcher at
               // ApplicationIdle priority, so it stays visible until the UI has worked through
               // pending tasks after the method returns.
               WaitCursor wc = new WaitCursor();

               // Create initial empty data
               operationArgs.Data = _xmlCreationService.GetInitialData(operationArgs.DataXPath.GetFirstElement());
               PriceHistory priceHistory = _metadataDTOFactory.Create<PriceHistory>(operationArgs, true);

               // Fetch parameters
               operationArgs.OperationParams.TryGetValue("productId", out object objProductId);
               operationArgs.OperationParams.TryGetValue("priceListId", out object objPriceListId);

               List<PriceHistoryEntity> priceHistoriesFromRepository = new List<PriceHistoryEntity>();

               // A missing or zero productId skips both the product header and the product history
               // query.
               if (objProductId != null && (int)objProductId != 0)
               {
                    AssignProductValues(priceHistory, (int)objProductId);
                    priceHistoriesFromRepository = _priceHistoryRepository.GetProductPriceHistories((int)objProductId);
               }

               // If both ids are non-zero, the price list query runs second and replaces the
               // product rows, so productId 5 with priceListId 3 lists only price list 3's
               // history. With neither id, the list stays empty and an empty row set is added.
               if (objPriceListId != null && (int)objPriceListId != 0)
               {
                    operationArgs.OperationParams.TryGetValue("priceListName", out object objPriceListName);
                    operationArgs.OperationParams.TryGetValue("priceListDescription", out object objPriceListDescription);

                    priceHistory.PriceListId.Value = (int)objPriceListId;
                    priceHistory.PriceListName.Value = objPriceListName.ToString();
                    priceHistory.PriceListDescription.Value = objPriceListDescription.ToString();

                    priceHistoriesFromRepository = _priceHistoryRepository.GetPriceListPriceHistories((int)objPriceListId);
               }

               AssignPriceHistoryRows(priceHistory, priceHistoriesFromRepository);

               System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                                                                       new Action(() => { wc.Dispose(); }));

               // The returned XML is the DTO's Xml after the header values and rows have been
               // written into it.
               return new OperationResult(operationArgs, priceHistory.Xml);
          }

          /// <summary>
          /// Copies each entity field by field into a PriceHistoryRowLight, keeping the
          /// repository's order, then adds all rows in one AddItems call that is passed
          /// PriceHistoryRowLight.Props.
          /// </summary>
          private static void AssignPriceHistoryRows(PriceHistory priceHistory, List<PriceHistoryEntity> priceHistoriesFromRepository)
          {
               List<PriceHistoryRowLight> priceHistoryRows = new List<PriceHistoryRowLight>();

               // Add rows
               foreach (PriceHistoryEntity item in priceHistoriesFromRepository)
               {
                    PriceHistoryRowLight priceHistoryRow = new PriceHistoryRowLight();

                    priceHistoryRow.PriceListName = item.PriceListName;
                    priceHistoryRow.PriceType = item.PriceType;
                    priceHistoryRow.PriceName = item.PriceName;
                    priceHistoryRow.Currency = item.Currency;
                    priceHistoryRow.Brutto = item.Brutto;
                    priceHistoryRow.Price = item.Price;
                    priceHistoryRow.UserName = item.UserName;
                    priceHistoryRow.Date = item.Date;
                    priceHistoryRow.Time = item.Time;
                    priceHistoryRow.IsMistake = item.IsMistake;
                    priceHistoryRow.ProductShortcut = item.ProductShortcut;
                    priceHistoryRow.ProductName = item.ProductName;

                    priceHistoryRows.Add(priceHistoryRow);
               }

               priceHistory.PriceHistoryRows.AddItems(priceHistoryRows, PriceHistoryRowLight.Props);
          }

          /// <summary>
          /// Reads the product by id through a DTO obtained from the factory, then copies its name,
          /// shortcut, both measure units, VAT value and type into the history header.
          /// </summary>
          private void AssignProductValues(PriceHistory priceHistory, int productId)
          {
               Product product = _metadataDTOFactory.Create<Product>("Product");
               product.Read(productId);
               priceHistory.ProductId.Value = productId;
               priceHistory.ProductName.Value = product.Name.Value;
               priceHistory.ProductShortcut.Value = product.Shortcut.Value;
               priceHistory.ProductCustomMeasureUnit.Value = product.CustomMeasureUnit.Value;
               priceHistory.ProductTypeMeasureUnit.Value = product.TypeMeasureUnit.Value;
               priceHistory.ProductValueVAT.Value = product.ValueVAT.Value;
               priceHistory.ProductType.Value = product.Type.Value;
          }
          #endregion

          #region IDataPathsService Members
          /// <summary>
          /// Looks the name up in the list from GetOperations, so Read is the only operation that
          /// can be found here.
          /// </summary>
          public DataOperation GetOperation(string dataXPath, string operationName)
          {
               return GetOperations(dataXPath).GetOperationByName(operationName);
          }

          public IList<DataOperation> GetOperations(string dataXPath)
          {
               List<DataOperation> operations = new List<DataOperation>();
               // Read is offered with both the BuildIn and WithUI types.
               string[] types = new string[] { "BuildIn", "WithUI" };
               operations.Add(new DataOperation(dataXPath, "Read", types));

               return operations;
          }
          #endregion

          #region static

          /// <summary>
          /// A new single-element array is created on each get, holding the PriceHistory path
          /// joined with the root.
          /// </summary>
          public static IList<string> DataXPaths
          {
               get
               {
                    return new[] { "PriceHistory".JoinWithRoot() };
               }
          }
          #endregion static


     }
}
