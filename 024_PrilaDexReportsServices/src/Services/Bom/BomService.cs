using static PrilaDex.Manufacturing.Common.GlobalIntegration;
using PrilaDex.Manufacturing.Integration.Macros;
using PrilaDex.Manufacturing.Integration.Model;
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Common.Language.MainManager;
using Symfonia.MF.Reports.Data;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Data.Repositories;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Interface.IData;
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using Symfonia.MF.Reports.Interface.IServices;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Employee;
using Symfonia.MF.Reports.Models.Order;
using Symfonia.MF.Reports.Models.Settings;
using Symfonia.MF.Reports.Models.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Migrations;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;

namespace PrilaDex.Reports.Services.Services.Bom
{
    public partial class BomService : IBomService
    {
        private readonly IBomRepository _bomRepository;
        private readonly IInventoryService _inventoryService;
        private readonly IOrderRepository _orderRepository;
        private readonly IUserRepository _userRepository;
        private readonly ISettingsService _settingsService;
        private readonly ILanguageManager _languageManager;
        private readonly PrilaDex.Reports.Services.Interfaces.User.IUserPermissionService _permissionService;
        private readonly IOrderService _orderService;
        private readonly IDocumentService _documentsService;
        private readonly IUnitOfWork _unitOfWork;
        /// <summary>
        /// Every public method runs through this executor together with its method tag and
        /// arguments.
        /// </summary>
        public MethodExecutor<BomServiceMethod> Executor { get; } = new MethodExecutor<BomServiceMethod>();

        public BomService(IBomRepository bomRepository, IInventoryService inventoryService, IOrderRepository orderRepository, IUserRepository userRepository, ISettingsService settingsService, ILanguageManager languageManager, PrilaDex.Reports.Services.Interfaces.User.IUserPermissionService permissionService, IOrderService orderService, IDocumentService documentsService, IUnitOfWork unitOfWork)
        {
            _permissionService = permissionService;
            _orderService = orderService;
            _documentsService = documentsService;
            _userRepository = userRepository;
            _settingsService = settingsService;
            _languageManager = languageManager;
            _bomRepository = bomRepository;
            _orderRepository = orderRepository;
            _inventoryService = inventoryService;
            _unitOfWork = unitOfWork;
        }

        /// <summary>
        /// True only when the order has an issue document or issue correction in Calculated status.
        /// Other statuses and document kinds are not counted.
        /// </summary>
        public bool AreIssueDocumentsExists(Order selectedOrder)
        {
            return Executor.ExecuteMethod(() =>
             {
                 using ProductionDbContext ctx = new ProductionDbContext();

                 var pochlodnia = ctx.ProductionInventorys.Any(c =>
                      c.Status == (int)StockStatus.Calculated && (
                         c.StockDocKind == (int)StockDocKind.IssueDocument || c.StockDocKind == (int)StockDocKind.IssueDocumentCorrection
                         ) && c.OrderID == selectedOrder.ID);
                  

                return pochlodnia;

             }, BomServiceMethod.AreIssueDocumentsExists, selectedOrder);
        }

        public Tuple<FeedbackMessage, List<object>> MakeInventoryDocument(object param)
        {
            return Executor.ExecuteMethod(() =>
              {
                  try
                  {
                      // Checks run in order: a selected order, a selected user with an ERP user,
                      // then the order-status check. The contractor code is looked up only after
                      // all three pass.
                      if (_orderRepository.SelectedOrder == null) return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.OperationError), null);
                      if (!_userRepository.SelectedUser.ERPUserID.HasValue) return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.TheEmployeeDoesNotHaveAnAssignedsystemUser), null);
                      var checkStatus = _orderService.CheckOrderStatus(_orderRepository.SelectedOrder.ID);
                      if (!checkStatus.Item1) return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, checkStatus.Item2), null);

                      if (param is MakeInventoryDocumentParam makeInventoryDocumentParameter)
                      {
                          // The contractor code is overwritten here from the sales orders,
                          // whatever the caller set.
                          makeInventoryDocumentParameter.ContractorCode = GetContractorCode(_orderRepository.SelectedOrder.ID);

                          switch (makeInventoryDocumentParameter.StockDocKind)
                          {

                              case StockDocKind.IssueDocument:
                                  return CreateIssueDocument(makeInventoryDocumentParameter);
                              case StockDocKind.IssueDocumentCorrection:
                                  return CreateIssueCorrectionDocument(makeInventoryDocumentParameter);
                              case StockDocKind.IncomeDocument:
                                  // Only plain income requires a quantity above zero. Income
                                  // corrections skip this check.
                                  if (makeInventoryDocumentParameter.IncomeQuantity <= 0) return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.QuantityToIncomeMustBeGreaterThanZero), null);
                                  if (makeInventoryDocumentParameter.IsTrashIncome) return CreateTrashIncomeDocument(makeInventoryDocumentParameter);
                                  return CreateIncomeDocument(makeInventoryDocumentParameter);
                              case StockDocKind.IncomeDocumentCorrection:
                                  if (makeInventoryDocumentParameter.IsTrashIncome) return CreateTrashIncomeCorrection(makeInventoryDocumentParameter);
                                  return CreateIncomeCorrection(makeInventoryDocumentParameter);
                              default:
                                  return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.OperationError), null);
                          }
                      }
                  }
                  catch (Exception ex)
                  {
                      return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.OperationError, $"{ex}", true), null);
                  }
                  // Reached when param is not a MakeInventoryDocumentParam.
                  return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.OperationError), null);

              }, BomServiceMethod.MakeInventoryDocument, param);
        }

        public string GetContractorCode(int orderId)
        {
            return Executor.ExecuteMethod(() =>
            {
                return IntegrationService.GetContractorCodeFromSalesOrders(DatabaseConnectionSupplier.SAConnectionString, orderId);
            }, BomServiceMethod.GetContractorCode, orderId);
        }

        public string GetExternalCode(int? idtw, string ContractorCode)
        {
            return Executor.ExecuteMethod(() =>
            {
                string externalCode = "";
                try
                {
                    // Unmatched contractor and product rows fall out through the WHERE clause, so
                    // the outer joins act as inner joins for the result.
                    var query = $@"SELECT HM.UZ.kodobcy 
                    FROM HM.UZ LEFT JOIN 
                    HM.TW ON HM.TW.id = HM.UZ.iduz LEFT OUTER JOIN
                    SSCommon.STContractors ON SSCommon.STContractors.Id = HM.UZ.idkh
                    WHERE SSCommon.STContractors.Shortcut = @contractorCode AND HM.TW.id = @idtw AND HM.UZ.typ = 32";

                    using (var ctx = new ProductionDbContext())
                    {
                        // A null contractor code is sent as "" and a null idtw as 0. When no row
                        // matches, the result is null, not "".
                        externalCode = ctx.Database.SqlQuery<string>(query,
                            new SqlParameter("@contractorCode", (object)ContractorCode ?? string.Empty),
                            new SqlParameter("@idtw", (object)(idtw ?? 0))).FirstOrDefault();
                    }
                }
                catch {  }

                return externalCode;


            }, BomServiceMethod.GetExternalCode, idtw, ContractorCode);
        }

        public Tuple<FeedbackMessage, List<object>> CreateIssueCorrectionDocument(MakeInventoryDocumentParam makeInventoryDocumentParam)
        {
            return Executor.ExecuteMethod(() =>
            {
                try
                {
                    var xmlDocument = new XmlDocument();
                    var xmlNode = xmlDocument.CreateElement("Documents");
                    xmlDocument.AppendChild(xmlNode);
                    // When the selected user has an ERP user, the flags are ignored and the
                    // parameter is always "ZEROALLD=1". That is always the case when called
                    // through MakeInventoryDocument, which rejects users without one. Otherwise
                    // the flags are joined with spaces. string.Join turns each null into an empty
                    // string but keeps its separator, so IgnoreZero plus UpdatePrice gives
                    // "IgnoreZero" and "UpdatePrice" with four spaces between them. With no flags
                    // set the result is "".
                    var commandParams = _userRepository.SelectedUser.ERPUserID.HasValue ? "ZEROALLD=1" : (!(_bomRepository.IgnoreZeroAmount || _bomRepository.ZeroAmountPrice ||
                            _bomRepository.IgnoreProductsWithLessSorceThan || _bomRepository.UpdatePriceDependingBreakDown || _bomRepository.UpdatePriceOnOt) ? "" : string.Join(" ",
                            _bomRepository.IgnoreZeroAmount ? "IgnoreZero" : null,
                            _bomRepository.ZeroAmountPrice ? "ZEROALLD=1" : null,
                            _bomRepository.IgnoreProductsWithLessSorceThan ? $"IgnoreLess={_bomRepository.IgnoreProductsLevel}" : null,
                            _bomRepository.UpdatePriceDependingBreakDown ? "CompareBreakDown" : null,
                            _bomRepository.UpdatePriceOnOt ? "UpdatePrice" : null)); 

                    

                    using (var ctx = new ProductionDbContext())
                    {
                        // If no BOM document exists for the order, reading TWID on the next lines
                        // throws. The catch then turns that into OperationError.
                        var productionDocumentEntity = ctx.ProductionBomDocs.FirstOrDefault(c => c.OrderID == makeInventoryDocumentParam.OrderId);
                        var command = new SqlCommand(
                            "SELECT p.Cykl_technol,p.Cykl_technolAltern FROM dbo.cdn_Produkty p WHERE p.Produkt_PK = @productId", ctx.Database.Connection as SqlConnection);
                        command.Parameters.AddWithValue("@productId", productionDocumentEntity.TWID);

                        var cykl_technol = 0;
                        var cykl_technolalt = 0;
                        // SqlCommand needs the EF connection open. It is opened only if not
                        // already open and is closed once the reader is done.
                        if (ctx.Database.Connection.State != ConnectionState.Open)
                            ctx.Database.Connection.Open();

                        using (var reader = command.ExecuteReader())
                        {
                            if (reader.HasRows)
                            {
                                // If several rows come back, the last row's values win. With no
                                // rows both stay 0.
                                foreach (var file in (IEnumerable)reader)
                                {
                                    var row = file as IDataRecord;
                                    if (row == null) continue;
                                    cykl_technol = Convert.ToInt32(row[0]);
                                    cykl_technolalt = Convert.ToInt32(row[1]);
                                }
                            }
                        }
                        ctx.Database.Connection.Close();
                    }

                    var sEntityGuid = Symfonia.MF.Reports.Data.DatabaseConnectionSupplier.SAConnectionString;
                    // This pass uses Parametr "0" and fills xmlDocument by ref before the main
                    // pass below writes into the same document, so the two calls must stay in this
                    // order. It runs when CreateState is off, or when any of the four price/ignore
                    // flags is on. ZeroAmountPrice alone does not trigger it.
                    if (!_bomRepository.CreateState || (_bomRepository.IgnoreZeroAmount || _bomRepository.IgnoreProductsWithLessSorceThan ||
                                          _bomRepository.UpdatePriceDependingBreakDown || _bomRepository.UpdatePriceOnOt))
                    {
                        IntegrationService.BomToXML(
                            sEntityGuid: sEntityGuid,
                            BomID: makeInventoryDocumentParam.OrderId,
                            returnDocument: ref xmlDocument,
                            nrec: 0,
                            Parametr: "0",
                            omNag: false,
                            pathSpare: "",
                            spareProduct: false,
                            Telemetria: true,
                            onlyFirst: false,
                            CFIN: true,
                            DocType: 1,
                            SklNag: 1);
                    }

                    LogIntegrationType logIntegrationType;
                    if (_bomRepository.CreateState)
                    {
                        // CreateState selects the BOM-to-XML path. The other branch builds the
                        // document from the selected BOM and magazine quantities.
                        logIntegrationType = IntegrationService.BomToXML(
                            sEntityGuid: sEntityGuid,
                            BomID: makeInventoryDocumentParam.OrderId,
                            returnDocument: ref xmlDocument,
                            nrec: 0,
                            Parametr: commandParams,
                            omNag: false,
                            pathSpare: "",
                            spareProduct: false,
                            Telemetria: true,
                            onlyFirst: false,
                            CFIN: true,
                            DocType: 1,
                            SklNag: 1);

                        // The main window's DataContext type name is used to detect the Forte
                        // host. There a missing contractor code stops the operation after the
                        // document XML has been built.
                        var appname = System.Windows.Application.Current.MainWindow.DataContext;
                        if (makeInventoryDocumentParam.ContractorCode == null && appname.ToString().Contains("Forte"))
                        {
                            return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, $"Brak wymaganego powiązania z kontrahentem"), null);
                        }
                    }
                    else
                    {
                        var selectedMagazineUnits = _orderRepository.SelectedMagazine?.Quantity ?? 1;
                        var selectedBom = _bomRepository.SelectedBom;
                        // The null-conditional makes the whole division null when SelectedBom is
                        // null, and ?? then gives 1. Otherwise it is magazine quantity / BOM
                        // quantity, e.g. 10 / 4 = 2.5. The (int) cast below drops any fraction, so
                        // that example becomes 2. A missing magazine counts as 1.
                        var quantity = selectedMagazineUnits / selectedBom?.Quantity ?? 1;

                        logIntegrationType = IntegrationService.BomToCreateDocumentXML(
                            sEntityGuid: sEntityGuid,
                            BomID: makeInventoryDocumentParam.OrderId,
                            OrderID: makeInventoryDocumentParam.OrderId,
                            quantity: selectedBom?.Quantity ?? 1,
                            DocEntryID: -1,
                            returnDocument: ref xmlDocument,
                            BomHeaderID: selectedBom?.TWId ?? 0,
                            parentPlannedQuantity: (int)quantity,
                            nrecRelated: selectedBom?.Id ?? 0,
                            Parametr: commandParams,
                            grno: static _ => { },
                            errorFile: "",
                            substitute: false,
                            pathSpare: "",
                            spareProduct: false,
                            Telemetria: true,
                            onlyFirst: false,
                            CFIN: true,
                            Unique: false,
                            SklNag: 1);

                    }

                    var appName = System.Windows.Application.Current.MainWindow.DataContext;
                    

                    // Both branches fire when any products were reported without a production
                    // card. The Forte host gets a generic message, and other hosts get the first
                    // card name. Either way nothing is opened or logged.
                    if (appName.ToString().Contains("Forte") && logIntegrationType?.EntryParameters.LocalEntryTasksProdukty?.Count() > 0)
                    {
                        return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, $"Wykryto problemy z danymi. Zgłoś ten błąd do pracowników Lorvomex."), null);
                    }
                    else if (logIntegrationType?.EntryParameters.LocalEntryTasksProdukty?.Count() > 0)
                    {
                        return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, string.Format("Nazwa {0} nie jest zdefiniowane w tabeli [cdn.ProdukcjaKarty] !", logIntegrationType.EntryParameters.LocalEntryTasksProdukty.FirstOrDefault().Cdn_ProdukcjaKarty.Nazwa)), null);
                    }
                    var documentNumbers = new List<string>();
                    var windowViewModelName = System.Windows.Application.Current.MainWindow.DataContext.ToString();
                    // Documents are opened and logged only when the integration reports Loaded or
                    // Existing. Any other status still ends in the success message with an empty
                    // number list.
                    if (logIntegrationType?.LoadDocumentDataStatus == LoadResultType.Loaded || logIntegrationType?.LoadDocumentDataStatus == LoadResultType.Existing)
                    {
                        // An empty (null) list is registered under the main view model's name
                        // before the documents are opened. Whatever opens them can then store its
                        // results under that key. The key is read back below. If it is still null,
                        // no document numbers are returned.
                        Symfonia.PL.Logic.Reports.ServicesContainer.RegisterInstance<List<object>>(key: windowViewModelName, instance: null, lifetime: Symfonia.PL.Logic.Reports.ServiceLifetime.Transient);

                        // The "RW" service is used only for the Forte host. Without it, or for
                        // other hosts, the local document service opens the documents.
                        var serviceApplication = Symfonia.PL.Logic.Reports.ServicesContainer.GetInstance<IService>("RW");
                        if (serviceApplication == null)
                        {
                            _documentsService.OpenDocumentsForEdit(logIntegrationType);
                        }
                        else
                        {
                            if (windowViewModelName.ToString().Contains("Forte"))
                            {
                                serviceApplication.ExecuteMethod(data: logIntegrationType, methodName: "OpenDocumentsForEdit");
                            }
                            else
                            {
                                _documentsService.OpenDocumentsForEdit(logIntegrationType);
                            }
                        }

                        var documentListInstance =
                            Symfonia.PL.Logic.Reports.ServicesContainer.GetInstance<List<object>>(key: windowViewModelName);
                        if (documentListInstance != null)
                        {
                            documentNumbers = documentListInstance.Cast<InventoryDLEntityInfo>()
                                .Select(c => c.DocFullNumber)
                                .ToList();
                        }
                        _documentsService.AddLogIntegrationType(logIntegrationType);
                    }

                    return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(true, _languageManager.CommonManager.DocumentCreatedSuccessfully), documentNumbers.Cast<object>().ToList());
                }
                catch (Exception e)
                {
                    // Every failure in this method, including a missing BOM document or null main
                    // window, ends here without exception details.
                    return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.OperationError), null);
                }

            }, BomServiceMethod.CreateIssueCorrectionDocument, makeInventoryDocumentParam);
        }

        public Tuple<FeedbackMessage, List<object>> CreateTrashIncomeDocument(MakeInventoryDocumentParam makeInventoryDocumentParam)
        {
            return Executor.ExecuteMethod(() =>
            {
                try
                {
                    var ProductionBomDoc = _bomRepository.ProductionBomDocuments.FirstOrDefault(c => c.OrderID == makeInventoryDocumentParam.OrderId);
                    if (ProductionBomDoc is null) return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.OperationError), null);
                    // An existing waste receipt is looked up only when OldDocument is given. A
                    // blank value always creates a new one.
                    var trashIncomeDocument =
                        string.IsNullOrWhiteSpace(makeInventoryDocumentParam.OldDocument) ? null
                        : _bomRepository.GetTrashIncomeDocument(ProductionBomDoc.ID, makeInventoryDocumentParam.OldDocument);

                    if (trashIncomeDocument is null)
                    {
                        ProductionInventory trashIncome = new ProductionInventory(
                                forcedID: 0,
                                ikKs: null,
                                bomDocumentID: ProductionBomDoc.ID,
                                documentFullNumber: null,
                                documentDate: makeInventoryDocumentParam.DocumentDate.Value,
                                serialNumber: makeInventoryDocumentParam.DocumentSerial,
                                serialNumberPrefix: makeInventoryDocumentParam.DocumentPrefix,
                                twID: ProductionBomDoc.TWID,
                                defaultConfigID: _inventoryService.GetDefaultConfig(),
                                symbol: ProductionBomDoc.Symbol,
                                description: ProductionBomDoc.Description,
                                quantity: makeInventoryDocumentParam.IncomeQuantity,
                                quantityToAccept: makeInventoryDocumentParam.IncomeQuantity,
                                quantityAccepted: makeInventoryDocumentParam.IncomeQuantity,
                                assemblyQuantity: 0,
                                assemblyQuantityToAccept: 0,
                                assemblyQuantityAccepted: 0,
                                status: (short)StockStatus.Calculated,
                                stockDocKind: (short)StockDocKind.IncomeDocument,
                                receivingEmployee: _userRepository.SelectedUser?.ERPUserID,
                                approvingEmployee: _userRepository.SelectedUser?.ERPUserID,
                                receivingWarehouse: ProductionBomDoc.Warehouse,
                                executingWarehouse: null,
                                takingEmployee: _userRepository.SelectedUser?.ERPUserID,
                                executingEmployee: _userRepository.SelectedUser?.ERPUserID,
                                assemblyInstruction: makeInventoryDocumentParam.MakeAssemblyInstruction,
                                assemblyInstructionExists: false,
                                orderID: makeInventoryDocumentParam.OrderId,
                                cprodID: _orderRepository.SelectedMagazine?.ID,
                                cprodPriority: _orderRepository.SelectedBom?.Priority ?? (short)0,
                                description2: null,
                                mpsNoteHeaderID: null
                                );
                        trashIncome.Config = _inventoryService.GetDefaultConfig();
                        trashIncome.DocumentEmployee = _userRepository.SelectedUser?.ERPUserID;
                        _bomRepository.Storage.ProductionInventorys.Add(trashIncome);
                        // This save must come first so trashIncome.ID is assigned before the
                        // component entry below refers to it as its parent.
                        _bomRepository.Storage.SaveChanges();

                        ProductionInventoryComponentEntry trashIncomeCopm =
                           new ProductionInventoryComponentEntry(
                               forcedID: 0,
                               parentInventoryID: trashIncome.ID,
                               twId: ProductionBomDoc.TWID,
                               warehouse: ProductionBomDoc.Warehouse,
                               parentPlannedQuantity: 0,
                               parentQuantityToAccept: 0,
                               parentQuantityAccepted: makeInventoryDocumentParam.IncomeQuantity,
                               componentPlannedQuantity: 0,
                               componentQuantityToAccept: 0,
                               componentQuantityAccepted: makeInventoryDocumentParam.IncomeQuantity,
                               value: 0,
                               orderID: makeInventoryDocumentParam.OrderId,
                               orderCyklID: _orderRepository.SelectedMagazine?.Cykl ?? 0,
                               cyklNumber: _orderRepository.SelectedBom?.Cykl ?? 0,
                               cyklID: _orderRepository.SelectedBom?.CyklID ?? 0);

                        _bomRepository.Storage.ProductionInventoryComponentEntrys.Add(trashIncomeCopm);
                        _bomRepository.Storage.SaveChanges();
                        return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(true, _languageManager.CommonManager.DocumentCreatedSuccessfully), new List<object>() { trashIncome.DocumentFullNumber });
                    }
                    else
                    {
                        // jeżeli istnieje zarejestruj rozchód lub updatuj ilości na dokumentach pz i prz 
                        var trashIncomeComp = _bomRepository.GetTrashIncomeComponentEntry(trashIncomeDocument.ID);
                        if (trashIncomeComp is null) return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.OperationError), null);
                        // For an existing receipt the new quantity is added to both the header and
                        // its component entry, and nothing new is created. Without a component
                        // entry nothing is changed.
                        trashIncomeDocument.RegisterIssueDocument(makeInventoryDocumentParam.IncomeQuantity);
                        trashIncomeDocument.AssemblyQuantity += makeInventoryDocumentParam.IncomeQuantity;
                        trashIncomeComp.RegisterIssueDocument(makeInventoryDocumentParam.IncomeQuantity);
                        _bomRepository.Storage.SaveChanges();
                        return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(true, _languageManager.CommonManager.DocumentCreatedSuccessfully), new List<object>() { trashIncomeDocument.DocumentFullNumber });
                    }
                }
                catch (Exception ex)
                {
                    return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.OperationError, $"{ex}", true), null);

                }
            }, BomServiceMethod.CreateTrashIncomeDocument, makeInventoryDocumentParam);
        }

        public Tuple<FeedbackMessage, List<object>> CreateIncomeDocument(MakeInventoryDocumentParam makeInventoryDocumentParam)
        {
            return Executor.ExecuteMethod(() =>
            {
                try
                {
                    // Returns 0 when the counter is missing, unparsable or unreadable. Zero, or no
                    // selected magazine, sends the request down the macro path instead of the
                    // delivery-note path.
                    var lastNumber = GetLastDeliveryNumber("NumerOstatniegoWPZPochodzacegoZProdukcji", 2);
                    if (lastNumber > 0 && _orderRepository.SelectedMagazine != null)
                    {
                        var resultFinish = PrilaDex.Manufacturing.Common.DelivaryNoteService.RegisterDeliveryForproductionDL(makeInventoryDocumentParam.OrderId, lastNumber, _orderRepository.SelectedMagazine.ID.ToString());

                        if (resultFinish != null)
                        {
                            // Item2 is the document number just registered, and it is stored as
                            // the new last number so numbering continues from it. This runs before
                            // the document is opened.
                            SetLastDeliveryNumber(resultFinish.Item2, "NumerOstatniegoWPZPochodzacegoZProdukcji", 2);

                            _documentsService.OpenDocumentForEdit(new InventoryDLEntityInfo { DocumentNumber = resultFinish.Item2, DocFullNumber = resultFinish.Item1, Nrec = resultFinish.Item4, StockDocKind = DocumentType.In, VendorCode = makeInventoryDocumentParam.ContractorCode }, true);

                            var LogIntegrationType = new LogIntegrationType
                            {
                                DocumentKind = StockDocKind.IncomeDocument,
                                EntryParameters = new EntryParameters()
                            };
                            LogIntegrationType.EntryParameters.LocalEntryTasks = new List<ProdukcjaKarty>() { new ProdukcjaKarty() { Nazwa = _orderRepository.SelectedMagazine.Symbol }, }.ToArray();
                            LogIntegrationType.EntryParameters.Sourcepath = " ";
                            LogIntegrationType.EntryParameters.DocNumber = resultFinish.Item2;
                            LogIntegrationType.EntryParameters.Cdn_DokumentJ = new Symfonia.MF.Reports.Entities.cdn_DokumentyJ() { NRec = resultFinish.Item4 };
                            LogIntegrationType.EntryParameters.AddProdukcjaDokumentyId = new Int32[] { resultFinish.Item3 };
                            // Only the first production-document entity found for Item3 is
                            // attached, or null if none.
                            LogIntegrationType.EntryParameters.AddProdukcjaDokumentyEntity = PrilaDex.Manufacturing.Common.GlobalIntegration.IntegrationService.GetCdn_ProdukcjaDokumentyByIDs(DatabaseConnectionSupplier.SAConnectionString, resultFinish.Item3.ToString()).FirstOrDefault();

                            _documentsService.AddLogIntegrationType(LogIntegrationType);

                            return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(true, _languageManager.CommonManager.DocumentCreatedSuccessfully), new List<object>() { resultFinish.Item1 });
                        }
                        return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.OperationError), null);
                    }
                    else
                    {
                        // The license check runs before any macro is prepared and can throw, which
                        // is reported through the outer catch.
                        var macros = new MacrosProdukcjaKartyIntegracja(new MacrosManager());
                        macros.LicenseCheck();

                        string vendorCode = String.Empty;
                        int cprodpriority = 0;

                        var programasTechnologia = PrilaDex.Manufacturing.Common.SystemTasksService.SymbolInformAboutProduction;

                        // Without the configured symbol no macro can run, so the method stops
                        // before touching the magazine.
                        if (programasTechnologia == null)
                            return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, "Brak wymaganego powiązania z kontrahentem lub nie znaleziono dokumentu IRW o podanym symbolu"), null);

                        var parametrsArgs = new List<PrilaDex.Manufacturing.Integration.Macros.Model.Args>
                    {
                        new PrilaDex.Manufacturing.Integration.Macros.Model.Args
                        {
                            isTask = true,
                            Parameters = new List<PrilaDex.Manufacturing.Integration.Macros.Typing.Parameter>
                            {
                                new PrilaDex.Manufacturing.Integration.Macros.Typing.Parameter(new PrilaDex.Manufacturing.Integration.Macros.Typing.ClientTasks
                                {
                                    AddDollarPrefix = true,
                                    Args = new List<dynamic> { vendorCode, 20, 2, "", _orderRepository.SelectedMagazine.ID },
                                }),
                            }
                        },
                        new PrilaDex.Manufacturing.Integration.Macros.Model.Args
                        {
                            isTask = false,
                            Parameters = new List<PrilaDex.Manufacturing.Integration.Macros.Typing.Parameter>
                            {
                                new PrilaDex.Manufacturing.Integration.Macros.Typing.Parameter(new PrilaDex.Manufacturing.Integration.Macros.Typing.PlanSprzedazy
                                {
                                    AddDollarPrefix = true,
                                    Args = new List<dynamic> { vendorCode, 20, 2, "", _orderRepository.SelectedMagazine.ID, cprodpriority },
                                }),
                            }
                        }
                    };
                        LogIntegrationType logIntegrationType = macros.RunOutputMagazine(programasTechnologia, parametrsArgs, nrEwidencji: Convert.ToString((_orderRepository.SelectedMagazine?.ID ?? 0)));

                        if (logIntegrationType.LoadDocumentDataStatus == LoadResultType.Loaded || logIntegrationType.LoadDocumentDataStatus == LoadResultType.Existing)
                        {
                            _documentsService.OpenDocumentsForEdit(logIntegrationType, true);
                            // An already existing document is still logged, as an issue-document
                            // entry built from the first result. A newly loaded one is only
                            // opened.
                            if (logIntegrationType.LoadDocumentDataStatus == LoadResultType.Existing)
                            {
                                LogIntegrationType LogIntegrationType = new LogIntegrationType
                                {
                                    DocumentKind = StockDocKind.IssueDocument,
                                    EntryParameters = new EntryParameters()
                                };
                                LogIntegrationType.EntryParameters.LocalEntryTasks = new List<ProdukcjaKarty>() { new ProdukcjaKarty() { Nazwa = _orderRepository.SelectedMagazine.Symbol?.Trim() }, }.ToArray();
                                LogIntegrationType.EntryParameters.Sourcepath = " ";
                                // Assumes the integration returned at least one document whenever
                                // the status is Loaded or Existing.
                                LogIntegrationType.EntryParameters.DocNumber = logIntegrationType.DocumentsResult[0].DocumentNumber;
                                LogIntegrationType.EntryParameters.Cdn_DokumentJ = new Symfonia.MF.Reports.Entities.cdn_DokumentyJ() { NRec = logIntegrationType.DocumentsResult[0].Nrec };
                                LogIntegrationType.EntryParameters.AddProdukcjaDokumentyId = logIntegrationType.EntryParameters.AddProdukcjaDokumentyId;
                                LogIntegrationType.EntryParameters.AddProdukcjaDokumentyEntity = logIntegrationType.EntryParameters.AddProdukcjaDokumentyEntity;

                                _documentsService.AddLogIntegrationType(LogIntegrationType);
                            }
                            return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(true, _languageManager.CommonManager.DocumentCreatedSuccessfully), new List<object>() { logIntegrationType.DocumentsResult[0].DocumentFullNumber });
                        }
                        else
                        {
                            return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.OperationError), null);
                        }
                    }
                }
                catch (Exception ex)
                {
                    return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.OperationError, $"{ex}", true), null);
                }
            }, BomServiceMethod.CreateIncomeDocument, makeInventoryDocumentParam);
        }


        public void SetLastDeliveryNumber(int obj, string key, int receiptGroup)
        {
            Executor.ExecuteMethod(() =>
            {
                try
                {
                    using (var ctx = new ProductionDbContext())
                    {

                        var blokada = _settingsService.GetProductionSetting(Symfonia.MF.Reports.Common.Defs.ParametersContinuousNumberingOfDeliveries);

                        var blokada2 = _settingsService.GetProductionSetting(Symfonia.MF.Reports.Common.Defs.ParametersContinuousNumberingOfDeliveriesIntermediate);


                        // Group 1 and group 2 use their own "szablonPZF" entries only when the
                        // matching continuous-numbering setting is "1". Every other case writes
                        // the "szablony" entry named by key.
                        if (receiptGroup == 1 && blokada2?.Value == "1")
                        {
                            var ini = ctx.INIFILEs.FirstOrDefault(x => x.Section == "szablonPZF" && x.Key == "Semifinishedproduct" && x.File == "firma.hm");
                            if (ini != null)
                            {
                                ini.Info = Convert.ToString(obj);
                                ctx.INIFILEs.AddOrUpdate(ini);
                            }
                            else
                            {
                                // A missing entry is created with "0", not with obj, so the value
                                // passed in is not stored on that call. The next Get then returns
                                // 0.
                                ctx.INIFILEs.Add(new INIFILE() { File = "firma.hm", Section = "szablonPZF", Key = "Semifinishedproduct", Info = "0" });
                            }
                            ctx.SaveChanges();
                        }
                        else
                            if (receiptGroup == 2 && blokada?.Value == "1")
                        {
                            var ini = ctx.INIFILEs.FirstOrDefault(x => x.Section == "szablonPZF" && x.Key == "Product" && x.File == "firma.hm");
                            if (ini != null)
                            {
                                ini.Info = Convert.ToString(obj);
                                ctx.INIFILEs.AddOrUpdate(ini);
                            }
                            else
                            {
                                ctx.INIFILEs.Add(new INIFILE() { File = "firma.hm", Section = "szablonPZF", Key = "Product", Info = "0" });
                            }
                            ctx.SaveChanges();
                        }
                        else
                        {
                            var ini = ctx.INIFILEs.FirstOrDefault(x => x.Section == "szablony" && x.Key == key && x.File == "firma.hm");
                            if (ini != null)
                            {
                                ini.Info = Convert.ToString(obj);
                                ctx.INIFILEs.AddOrUpdate(ini);
                            }
                            else
                            {
                                // Unlike the grouped entries, a missing key entry is created with
                                // obj itself.
                                ctx.INIFILEs.Add(new INIFILE() { File = "firma.hm", Section = "szablony", Key = key, Info = Convert.ToString(obj) });
                            }
                            ctx.SaveChanges();
                        }
                    }
                }
                catch { }

            }, BomServiceMethod.SetLastDeliveryNumber, obj, key, receiptGroup);
        }


        public Int32 GetLastDeliveryNumber(string key, int receiptGroup)
        {
            return Executor.ExecuteMethod(() =>
            {
                try
                {

                    using (var ctx = new ProductionDbContext())
                    {
                        string data = null;

                        var productionSetting = _settingsService.GetProductionSetting(Symfonia.MF.Reports.Common.Defs.ParametersContinuousNumberingOfDeliveries);
                        var productionSettingIntermediate = _settingsService.GetProductionSetting(Symfonia.MF.Reports.Common.Defs.ParametersContinuousNumberingOfDeliveriesIntermediate);

                        // Uses the same section and key choice as SetLastDeliveryNumber, so Get
                        // and Set for one group always touch the same entry.
                        if (receiptGroup == 1 && productionSettingIntermediate?.Value == "1")
                        {
                            data = ctx.INIFILEs.FirstOrDefault(x => x.Section == "szablonPZF" && x.Key == "Semifinishedproduct" && x.File == "firma.hm")?.Info;
                            if (data == null)
                            {
                                // A missing counter is seeded with "0" and saved, so later calls
                                // find it and return 0.
                                ctx.INIFILEs.Add(new INIFILE() { File = "firma.hm", Key = "Semifinishedproduct", Section = "szablonPZF", Info = "0" });
                                ctx.SaveChanges();
                                data = "0";
                            }
                        }
                        else
                            if (receiptGroup == 2 && productionSetting?.Value == "1")
                        {
                            data = ctx.INIFILEs.FirstOrDefault(x => x.Section == "szablonPZF" && x.Key == "Product" && x.File == "firma.hm")?.Info;
                            if (data == null)
                            {
                                ctx.INIFILEs.Add(new INIFILE() { File = "firma.hm", Key = "Product", Section = "szablonPZF", Info = "0" });
                                ctx.SaveChanges();
                                data = "0";
                            }
                        }
                        else
                        {
                            data = ctx.INIFILEs.FirstOrDefault(x => x.Section == "szablony" && x.Key == key && x.File == "firma.hm")?.Info;
                            if (data == null)
                            {
                                ctx.INIFILEs.Add(new INIFILE() { File = "firma.hm", Key = key, Section = "szablony", Info = "0" });
                                ctx.SaveChanges();
                                data = "0";
                            }

                        }

                        if (data != null)
                        {
                            // A non-numeric value throws here and the catch turns it into 0, the
                            // same as a fresh counter.
                            var wynik = Int32.Parse(data);
                            return wynik;
                        }
                    }
                }
                catch { }
                return 0;

            }, BomServiceMethod.GetLastDeliveryNumber, key, receiptGroup);
        }
    }
}
