// Pieces of BomService written for other versions of the program, moved here so that the rest of the
// class builds: from BomService.cs the flow on another ERP's macro and XML import layer (AreIssueDocumentsExists,
// MakeInventoryDocument, CreateIssueCorrectionDocument, CreateTrashIncomeDocument and CreateIncomeDocument of a
// MakeInventoryDocumentParam); from BomService.2.cs CreateIncomeCorrection and CreateTrashIncomeCorrection, written
// against another version of 019's integration; from BomService.3.cs GetDeliveriesByRwDocumentPosition on
// delivery views that no part maps. This file stays out of the build (build/excluded.txt, README).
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
using Symfonia.MF.Reports.Common.Language;
using Symfonia.MF.Reports.Interface.IRepository;
using Symfonia.MF.Reports.Models.Delivery;
using Symfonia.MF.Reports.Models.Document;
using Symfonia.MF.Reports.Models.Trash;
using static PrilaDex.Manufacturing.Core.ErpTables;
using PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.Integration.Services;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using Symfonia.MF.Reports.Common.Enums;
using Symfonia.MF.Reports.Interface.IRepository.Base;

namespace PrilaDex.Reports.Services.Services.Bom
{
    public partial class BomService
    {
        /// <summary>
        /// Answers whether the order already has an issue or issue-correction inventory row in the
        /// Calculated state. Rows of either kind in any other state do not count. It opens its own
        /// ProductionDbContext for each call and disposes it when the lambda ends. The order's ID
        /// is read inside the query, so a null selectedOrder ends in an exception rather than a
        /// false result.
        /// </summary>
        public bool AreIssueDocumentsExists(Order selectedOrder)
        {
            return Executor.ExecuteMethod(() =>
             {
                 using ProductionDbContext ctx = new ProductionDbContext();

                 // Any is translated into a single existence query, so no rows are loaded. All
                 // three conditions must hold for one and the same row: status Calculated, kind
                 // IssueDocument or IssueDocumentCorrection, and the given order.
                 var pochlodnia = ctx.ProductionInventorys.Any(c =>
                      c.Status == (int)StockStatus.Calculated && (
                         c.StockDocKind == (int)StockDocKind.IssueDocument || c.StockDocKind == (int)StockDocKind.IssueDocumentCorrection
                         ) && c.OrderID == selectedOrder.ID);
                  

                return pochlodnia;

             }, BomServiceMethod.AreIssueDocumentsExists, selectedOrder);
        }

        /// <summary>
        /// Entry point that routes a document request to the right creator. Three guards run first,
        /// in order: a selected order must exist, the selected user must have an ERP user id, and
        /// the order status check must pass. Only a MakeInventoryDocumentParam gets past these; it
        /// then receives the order's contractor code and is routed by its StockDocKind. Any other
        /// parameter type, or an unlisted kind, ends in the generic operation error. Exceptions
        /// thrown by the creators inside the try come back as a failed FeedbackMessage that carries
        /// the exception text.
        /// </summary>
        public Tuple<FeedbackMessage, List<object>> MakeInventoryDocument(object param)
        {
            return Executor.ExecuteMethod(() =>
              {
                  try
                  {
                      // The selected order is checked first because both the status check and the
                      // contractor lookup below read its ID.
                      if (_orderRepository.SelectedOrder == null) return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.OperationError), null);
                      if (!_userRepository.SelectedUser.ERPUserID.HasValue) return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.TheEmployeeDoesNotHaveAnAssignedsystemUser), null);
                      // Item1 of the status check is the pass flag. Item2 is the message shown to
                      // the user when the check fails.
                      var checkStatus = _orderService.CheckOrderStatus(_orderRepository.SelectedOrder.ID);
                      if (!checkStatus.Item1) return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, checkStatus.Item2), null);

                      if (param is MakeInventoryDocumentParam makeInventoryDocumentParameter)
                      {
                          // Any ContractorCode the caller set is overwritten here.
                          // CreateIssueCorrectionDocument tests it for null and
                          // CreateIncomeDocument passes it on as the vendor code, so this must run
                          // before the switch.
                          makeInventoryDocumentParameter.ContractorCode = GetContractorCode(_orderRepository.SelectedOrder.ID);

                          switch (makeInventoryDocumentParameter.StockDocKind)
                          {

                              case StockDocKind.IssueDocument:
                                  return CreateIssueDocument(makeInventoryDocumentParameter);
                              case StockDocKind.IssueDocumentCorrection:
                                  return CreateIssueCorrectionDocument(makeInventoryDocumentParameter);
                              case StockDocKind.IncomeDocument:
                                  // Only plain income documents check the quantity. Zero or a
                                  // negative IncomeQuantity is rejected before either income
                                  // branch runs. For example, 0 returns the "must be greater than
                                  // zero" message and nothing is written. IsTrashIncome then
                                  // chooses between the trash path and the delivery/macro path.
                                  if (makeInventoryDocumentParameter.IncomeQuantity <= 0) return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.QuantityToIncomeMustBeGreaterThanZero), null);
                                  if (makeInventoryDocumentParameter.IsTrashIncome) return CreateTrashIncomeDocument(makeInventoryDocumentParameter);
                                  return CreateIncomeDocument(makeInventoryDocumentParameter);
                              case StockDocKind.IncomeDocumentCorrection:
                                  // The income-correction creators return Tuple<FeedbackMessage,
                                  // List<dynamic>>. Because dynamic is object at run time, that
                                  // result converts to this method's List<object> return type
                                  // unchanged. Unlike plain income, no quantity check is made
                                  // here.
                                  if (makeInventoryDocumentParameter.IsTrashIncome) return CreateTrashIncomeCorrection(makeInventoryDocumentParameter);
                                  return CreateIncomeCorrection(makeInventoryDocumentParameter);
                              // Kinds other than the four listed, for example ProductionIncome,
                              // end here with the generic operation error and no document created.
                              default:
                                  return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.OperationError), null);
                          }
                      }
                  }
                  catch (Exception ex)
                  {
                      // "$"{ex}"" uses the exception's ToString, so the message carries the type,
                      // message and stack trace. The trailing true flag is passed alongside it,
                      // unlike the plain error results above.
                      return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.OperationError, $"{ex}", true), null);
                  }
                  // Reached only when param is not a MakeInventoryDocumentParam, because every
                  // case of the switch returns.
                  return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.OperationError), null);

              }, BomServiceMethod.MakeInventoryDocument, param);
        }

        /// <summary>
        /// Builds an issue-correction document through the XML integration layer. It starts an XML
        /// document with a "Documents" root and reads two cycle columns of the order's product. It
        /// then fills the XML with BomToXML or BomToCreateDocumentXML, depending on
        /// _bomRepository.CreateState. Problem products reported by the integration stop the method
        /// with a message. On a Loaded or Existing result it opens the documents for editing,
        /// collects their full numbers from the service container, and records the integration log.
        /// </summary>
        public Tuple<FeedbackMessage, List<object>> CreateIssueCorrectionDocument(MakeInventoryDocumentParam makeInventoryDocumentParam)
        {
            return Executor.ExecuteMethod(() =>
            {
                try
                {
                    var xmlDocument = new XmlDocument();
                    var xmlNode = xmlDocument.CreateElement("Documents");
                    xmlDocument.AppendChild(xmlNode);
                    // When the selected user has an ERP user id, the parameter string is
                    // "ZEROALLD=1" alone. Through MakeInventoryDocument this is always the case,
                    // because that method returns earlier without an id. Otherwise the result is
                    // "" when no flag is set, or the tokens joined by single spaces. string.Join
                    // writes null items as empty, yet still places separators around them. For
                    // example, only IgnoreZeroAmount and UpdatePriceOnOt set gives "IgnoreZero"
                    // followed by four spaces and "UpdatePrice".
                    var commandParams = _userRepository.SelectedUser.ERPUserID.HasValue ? "ZEROALLD=1" : (!(_bomRepository.IgnoreZeroAmount || _bomRepository.ZeroAmountPrice ||
                            _bomRepository.IgnoreProductsWithLessSorceThan || _bomRepository.UpdatePriceDependingBreakDown || _bomRepository.UpdatePriceOnOt) ? "" : string.Join(" ",
                            _bomRepository.IgnoreZeroAmount ? "IgnoreZero" : null,
                            _bomRepository.ZeroAmountPrice ? "ZEROALLD=1" : null,
                            _bomRepository.IgnoreProductsWithLessSorceThan ? $"IgnoreLess={_bomRepository.IgnoreProductsLevel}" : null,
                            _bomRepository.UpdatePriceDependingBreakDown ? "CompareBreakDown" : null,
                            _bomRepository.UpdatePriceOnOt ? "UpdatePrice" : null)); 

                    

                    // A short-lived context lends its connection to a plain SqlCommand, so the
                    // product row is read without an entity mapping. The connection is opened by
                    // hand and closed again once the reader has been disposed.
                    using (var ctx = new ProductionDbContext())
                    {
                        // FirstOrDefault yields null when the order has no BOM document. The TWID
                        // read two lines down then throws, and the outer catch turns that into the
                        // generic operation error.
                        var productionDocumentEntity = ctx.ProductionBomDocs.FirstOrDefault(c => c.OrderID == makeInventoryDocumentParam.OrderId);
                        var command = new SqlCommand(
                            "SELECT p.Cykl_technol,p.Cykl_technolAltern FROM dbo.cdn_Produkty p WHERE p.Produkt_PK = @productId", ctx.Database.Connection as SqlConnection);
                        command.Parameters.AddWithValue("@productId", productionDocumentEntity.TWID);

                        var cykl_technol = 0;
                        var cykl_technolalt = 0;
                        // ExecuteReader needs an open connection, and the EF connection is usually
                        // closed between queries, so it is opened only when it is not already
                        // open.
                        if (ctx.Database.Connection.State != ConnectionState.Open)
                            ctx.Database.Connection.Open();

                        using (var reader = command.ExecuteReader())
                        {
                            if (reader.HasRows)
                            {
                                // A SqlDataReader enumerates its rows as IDataRecord. With several
                                // matching rows the values of the last one are kept, and with no
                                // rows both cycles stay 0.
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

                    // The value passed as sEntityGuid below is the SA connection string from
                    // DatabaseConnectionSupplier, not a GUID.
                    var sEntityGuid = Symfonia.MF.Reports.Data.DatabaseConnectionSupplier.SAConnectionString;
                    // This preliminary BomToXML pass runs with Parametr "0" when not in create
                    // state, or when any of four flags is set. ZeroAmountPrice is not among those
                    // four. It writes into the same xmlDocument by ref, so the main call below
                    // starts from the nodes it added. Its LogIntegrationType result is discarded.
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

                    // Create state sends the BOM through BomToXML with the flags built above.
                    // Otherwise BomToCreateDocumentXML builds the document from the selected BOM
                    // and magazine quantities.
                    LogIntegrationType logIntegrationType;
                    if (_bomRepository.CreateState)
                    {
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

                        // The main window's DataContext is read as text to tell the host
                        // application apart. Reading MainWindow requires the application's
                        // dispatcher thread. When the text carries a specific marker and no
                        // contractor code was found, the method returns a fixed message. By then
                        // BomToXML has already filled the XML.
                        var appname = System.Windows.Application.Current.MainWindow.DataContext;
                        if (makeInventoryDocumentParam.ContractorCode == null && appname.ToString().Contains("Forte"))
                        {
                            return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, $"Brak wymaganego powiązania z kontrahentem"), null);
                        }
                    }
                    else
                    {
                        // The "??" operator binds looser than "/", so this reads as (units / BOM
                        // quantity) ?? 1. A null SelectedBom makes the division null, which gives
                        // 1. A null magazine counts as 1 unit. For example, magazine quantity 10
                        // and BOM quantity 4 give 2.5 or 2 depending on the numeric type, and the
                        // (int) cast below passes 2 either way.
                        var selectedMagazineUnits = _orderRepository.SelectedMagazine?.Quantity ?? 1;
                        var selectedBom = _bomRepository.SelectedBom;
                        var quantity = selectedMagazineUnits / selectedBom?.Quantity ?? 1;

                        // The order id is passed as both BomID and OrderID. The BOM's own
                        // quantity, its TWId and its Id fill quantity, header and related record,
                        // each falling back to 1 or 0 without a BOM. DocEntryID is -1 and grno is
                        // a static no-op callback.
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
                    

                    // A non-empty problem-product list stops the method before any document is
                    // opened. With the host marker the user gets a fixed message. Without it, the
                    // message names the first problem product's card. Because "?.Count() > 0" is
                    // false when either the log or the list is null, a missing list skips both
                    // branches.
                    if (appName.ToString().Contains("Forte") && logIntegrationType?.EntryParameters.LocalEntryTasksProdukty?.Count() > 0)
                    {
                        return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, $"Wykryto problemy z danymi. Zgłoś ten błąd do pracowników Lorvomex."), null);
                    }
                    else if (logIntegrationType?.EntryParameters.LocalEntryTasksProdukty?.Count() > 0)
                    {
                        return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, string.Format("Nazwa {0} nie jest zdefiniowane w tabeli [cdn.ProdukcjaKarty] !", logIntegrationType.EntryParameters.LocalEntryTasksProdukty.FirstOrDefault().Cdn_ProdukcjaKarty.Nazwa)), null);
                    }
                    // Only a Loaded or Existing status opens documents and gathers numbers. Any
                    // other status skips this block, and the method still returns the success
                    // message with an empty number list.
                    var documentNumbers = new List<string>();
                    var windowViewModelName = System.Windows.Application.Current.MainWindow.DataContext.ToString();
                    if (logIntegrationType?.LoadDocumentDataStatus == LoadResultType.Loaded || logIntegrationType?.LoadDocumentDataStatus == LoadResultType.Existing)
                    {
                        // A null List<object> is registered under the main window's view-model
                        // name before the documents are opened. The numbers read back afterwards
                        // come from whatever is registered under that key after the opening step.
                        // If the null is still there, no numbers are collected.
                        Symfonia.PL.Logic.Reports.ServicesContainer.RegisterInstance<List<object>>(key: windowViewModelName, instance: null, lifetime: Symfonia.PL.Logic.Reports.ServiceLifetime.Transient);

                        // A service registered as "RW" is used only when it exists and the host
                        // marker is present. It is then invoked by method name with the log. In
                        // every other case the injected documents service opens the documents
                        // directly.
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
                            // Every element of the registered list must be an
                            // InventoryDLEntityInfo. Any other element makes Cast throw, and the
                            // catch below returns the generic error.
                            documentNumbers = documentListInstance.Cast<InventoryDLEntityInfo>()
                                .Select(c => c.DocFullNumber)
                                .ToList();
                        }
                        // The log is recorded only after the documents were opened and their
                        // numbers read.
                        _documentsService.AddLogIntegrationType(logIntegrationType);
                    }

                    return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(true, _languageManager.CommonManager.DocumentCreatedSuccessfully), documentNumbers.Cast<object>().ToList());
                }
                catch (Exception e)
                {
                    // Unlike the other creators, this catch drops the exception text and returns
                    // only the generic operation error.
                    return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.OperationError), null);
                }

            }, BomServiceMethod.CreateIssueCorrectionDocument, makeInventoryDocumentParam);
        }

        /// <summary>
        /// Records trash income for the order against its BOM document. With no earlier document
        /// named, or none found under the name in OldDocument, it creates a new Calculated income
        /// inventory row and then one component entry for it, saving after each. With an existing
        /// document it adds the quantity to that document and its component entry and saves once.
        /// The returned list holds the document's full number.
        /// </summary>
        public Tuple<FeedbackMessage, List<object>> CreateTrashIncomeDocument(MakeInventoryDocumentParam makeInventoryDocumentParam)
        {
            return Executor.ExecuteMethod(() =>
            {
                try
                {
                    var ProductionBomDoc = _bomRepository.ProductionBomDocuments.FirstOrDefault(c => c.OrderID == makeInventoryDocumentParam.OrderId);
                    // Without a BOM document for the order nothing is created, because both the
                    // new row and the component entry take their TWID, warehouse and BOM id from
                    // it.
                    if (ProductionBomDoc is null) return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.OperationError), null);
                    // A blank or whitespace OldDocument skips the lookup, so a new document is
                    // always created. A name that matches nothing also leads to a new document.
                    var trashIncomeDocument =
                        string.IsNullOrWhiteSpace(makeInventoryDocumentParam.OldDocument) ? null
                        : _bomRepository.GetTrashIncomeDocument(ProductionBomDoc.ID, makeInventoryDocumentParam.OldDocument);

                    if (trashIncomeDocument is null)
                    {
                        // Planned, to-accept and accepted quantities all start at IncomeQuantity,
                        // while the three assembly quantities start at 0. The receiving,
                        // approving, taking and executing employees are all the selected user's
                        // ERP id. DocumentDate.Value throws when no date was given, and the catch
                        // turns that into an error before anything is saved.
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
                        // Config and DocumentEmployee are set on the entity after construction, so
                        // they hold these values whatever the constructor did with its arguments.
                        trashIncome.Config = _inventoryService.GetDefaultConfig();
                        trashIncome.DocumentEmployee = _userRepository.SelectedUser?.ERPUserID;
                        // The inventory row is saved before the component entry is built. This
                        // makes the ID assigned on save available as parentInventoryID; without it
                        // the component would point at id 0.
                        _bomRepository.Storage.ProductionInventorys.Add(trashIncome);
                        _bomRepository.Storage.SaveChanges();

                        // Only the accepted quantities carry IncomeQuantity; planned, to-accept
                        // and value are 0. Cycle fields come from the selected magazine and BOM,
                        // and each falls back to 0 when those are absent.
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
                        // An existing document without a component entry returns an error before
                        // any quantity is changed, so the two never diverge here.
                        if (trashIncomeComp is null) return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.OperationError), null);
                        // The same quantity is registered on the document and on its component
                        // entry, and AssemblyQuantity grows by it too. For example, 5 on a
                        // document with AssemblyQuantity 3 gives 8. A single SaveChanges stores
                        // all three changes together.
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

        /// <summary>
        /// Creates a production income document by one of two routes. When a stored last-delivery
        /// number above zero exists and a magazine is selected, a delivery note is registered from
        /// that number, the counter is advanced, the document is opened, and a hand-built
        /// integration log is recorded. Otherwise the macro layer runs the income task for the
        /// selected magazine and opens what it returns.
        /// </summary>
        public Tuple<FeedbackMessage, List<object>> CreateIncomeDocument(MakeInventoryDocumentParam makeInventoryDocumentParam)
        {
            return Executor.ExecuteMethod(() =>
            {
                try
                {
                    // The counter is read under the same key and the same 2 that
                    // SetLastDeliveryNumber writes back below, so both calls must keep matching
                    // values.
                    var lastNumber = GetLastDeliveryNumber("NumerOstatniegoWPZPochodzacegoZProdukcji", 2);
                    if (lastNumber > 0 && _orderRepository.SelectedMagazine != null)
                    {
                        // From how the result is used: Item1 is the full document number, Item2
                        // the document number, Item3 the production document id and Item4 the
                        // record number. A null result leaves the counter unchanged and returns an
                        // error.
                        var resultFinish = PrilaDex.Manufacturing.Common.DelivaryNoteService.RegisterDeliveryForproductionDL(makeInventoryDocumentParam.OrderId, lastNumber, _orderRepository.SelectedMagazine.ID.ToString());

                        if (resultFinish != null)
                        {
                            // The counter is advanced to the new document number before the
                            // document is opened, so the next call starts from it.
                            SetLastDeliveryNumber(resultFinish.Item2, "NumerOstatniegoWPZPochodzacegoZProdukcji", 2);

                            _documentsService.OpenDocumentForEdit(new InventoryDLEntityInfo { DocumentNumber = resultFinish.Item2, DocFullNumber = resultFinish.Item1, Nrec = resultFinish.Item4, StockDocKind = DocumentType.In, VendorCode = makeInventoryDocumentParam.ContractorCode }, true);

                            // The log is built by hand for the integration record. It has one card
                            // named after the magazine symbol, a single-space source path, and the
                            // number, record number and production document id from the
                            // registration. The production document entity is the first one
                            // returned for that id, or null.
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
                            LogIntegrationType.EntryParameters.AddProdukcjaDokumentyEntity = PrilaDex.Manufacturing.Common.GlobalIntegration.IntegrationService.GetCdn_ProdukcjaDokumentyByIDs(DatabaseConnectionSupplier.SAConnectionString, resultFinish.Item3.ToString()).FirstOrDefault();

                            _documentsService.AddLogIntegrationType(LogIntegrationType);

                            return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(true, _languageManager.CommonManager.DocumentCreatedSuccessfully), new List<object>() { resultFinish.Item1 });
                        }
                        return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, _languageManager.CommonManager.OperationError), null);
                    }
                    else
                    {
                        // The macro layer checks its license before any macro runs. A failed check
                        // or any later exception reaches the catch and comes back with the
                        // exception text.
                        var macros = new MacrosProdukcjaKartyIntegracja(new MacrosManager());
                        macros.LicenseCheck();

                        // Vendor code and priority are fixed at empty and 0 on this route and go
                        // into the macro arguments as they are.
                        string vendorCode = String.Empty;
                        int cprodpriority = 0;

                        var programasTechnologia = PrilaDex.Manufacturing.Common.SystemTasksService.SymbolInformAboutProduction;

                        // Without a configured symbol no macro is run, and a fixed message is
                        // returned.
                        if (programasTechnologia == null)
                            return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, "Brak wymaganego powiązania z kontrahentem lub nie znaleziono dokumentu IRW o podanym symbolu"), null);

                        // The first entry is a task carrying the ClientTasks arguments. The second
                        // is a non-task PlanSprzedazy entry with the same arguments plus the
                        // priority. Both read SelectedMagazine.ID directly, so a null magazine on
                        // this route throws and is reported through the catch.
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
                        // The magazine id, or "0" without a magazine, is passed as text for the
                        // register number.
                        LogIntegrationType logIntegrationType = macros.RunOutputMagazine(programasTechnologia, parametrsArgs, nrEwidencji: Convert.ToString((_orderRepository.SelectedMagazine?.ID ?? 0)));

                        // Loaded and Existing both open the result for editing. Only Existing also
                        // records a hand-built log, of kind IssueDocument, that reuses the first
                        // document result and the production document ids from the macro's log.
                        // The returned number is the first result's full number, so at least one
                        // result is expected.
                        if (logIntegrationType.LoadDocumentDataStatus == LoadResultType.Loaded || logIntegrationType.LoadDocumentDataStatus == LoadResultType.Existing)
                        {
                            _documentsService.OpenDocumentsForEdit(logIntegrationType, true);
                            if (logIntegrationType.LoadDocumentDataStatus == LoadResultType.Existing)
                            {
                                LogIntegrationType LogIntegrationType = new LogIntegrationType
                                {
                                    DocumentKind = StockDocKind.IssueDocument,
                                    EntryParameters = new EntryParameters()
                                };
                                LogIntegrationType.EntryParameters.LocalEntryTasks = new List<ProdukcjaKarty>() { new ProdukcjaKarty() { Nazwa = _orderRepository.SelectedMagazine.Symbol?.Trim() }, }.ToArray();
                                LogIntegrationType.EntryParameters.Sourcepath = " ";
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

        /// <summary>
        /// Lists the deliveries behind one document position. It takes non-correction
        /// production-income inventory rows whose document line has the given id and groups them by
        /// order, delivery, document identity, position number and item. Each group is inner-joined
        /// to the delivery view on delivery id and to the master view on item id, so a group
        /// without a match in either view is dropped. For example, two rows of one group with QTY 3
        /// and 4 yield one DTO with QTY 7.
        /// </summary>
        public ICollection<DeliveryDTO> GetDeliveriesByRwDocumentPosition(int? documentRwPositionId) =>
            Executor.ExecuteMethod(() =>
            {
                IList<DeliveryDTO> deliveries;

                using (var context = new ProductionDbContext())
                {
                    // The position number and item are part of the key, so rows that differ only
                    // in them still produce separate DTOs.
                    var production = from od in context.ProductionInventorys
                        where od.DocumentLines.Id == documentRwPositionId && od.IsCorrection == false &&
                              od.StockDocKind == (short)StockDocKind.ProductionIncome
                        group od by new
                        {
                            od.OrderID,
                            od.DeliveryID,
                            od.DocumentLines.DocInfo.ExternalID,
                            od.DocumentLines.DocInfo.DocumentType,
                            od.DocumentLines.DocInfo.DocNumber,
                            od.DocumentLines.DocLP,
                            od.DocumentLines.ItemID
                        };

                    // The query runs at ToList, inside the using block, while the context is still
                    // open. Both ItemCode and ProdOrders are filled from the item's FDXSymbol.
                    deliveries = (from p in production
                        join dv in context.PLDeliveryViews on p.Key.DeliveryID equals dv.DeliveryID
                        join mh in context.vMasterHMs on p.Key.ItemID equals mh.HMID
                        select new DeliveryDTO
                        {
                            DeliveryID = dv.DeliveryID,
                            DocumentNumber = dv.DocumentNumber,
                            OrderType = dv.DocumentTypeID,
                            OrderExtID = dv.ExternalID,
                            OrderDocNumber = dv.OrderDocNumber,
                            IncGroupID = p.Key.DocLP,
                            ItemCode = mh.FDXSymbol,
                            QTY = p.Sum(x => x.QTY),
                            ProdOrders = mh.FDXSymbol
                        }).ToList();
                }

                return deliveries;
            }, BomServiceMethod.GetDeliveriesByRwDocumentPosition, documentRwPositionId);

        /// <summary>
        /// Builds income-correction documents for the selected order. It pairs per-position
        /// quantities with the correction documents the documents service returns, and turns them
        /// into correction rows per BOM item. Zero rows are dropped and the integration must be
        /// running. One issue document is sent per site, with a callback that saves issues and the
        /// correction record in one database transaction. Confirmed rows get their numbers written
        /// back; unconfirmed ones are removed, the rest are saved, and the item selections are
        /// reset.
        /// </summary>
        public Tuple<FeedbackMessage, List<dynamic>> CreateIncomeCorrection(MakeInventoryDocumentParam makeInventoryDocumentParam)
        {
            return Executor.ExecuteMethod(() =>
            {
                var issueCorrectionCreated = false;
                FeedbackMessage issueCorrection = null;

                // Only BOM items with at least one inventory row whose status is not 10 take part.
                // The same status is excluded again when rows are picked per document below.
                var bomItems = _orderRepository.SelectedOrder.BomItems.Where(x => x.ProductionInventory.Any(z => z.Status != 10)).ToList();
                var issueCorrectionDocType = _documentsService.GetInventoryDocumentType(DockType.Issue, _orderRepository.SelectedOrder.OrderType.ID);
                var issueCorrectionDocumentList = new List<ProductionInventory>();

                if (bomItems.Any())
                {
                    // ilosc po odjeciu od zaksiegowanych ponizszych typow dokumentów
                    var quantityToCorrection = bomItems.Sum(c => c.CorrectionQuantity);

                    // Each tuple pairs a position's summed quantity with its stock document id.
                    // The i-th correction document returned below is matched to the i-th tuple by
                    // index, so both lists keep the grouping order.
                    var quantityToCorrectTest = new List<Tuple<double, int?>>();

                    // Rows of all selected items are grouped by DocumentLP, giving one entry per
                    // document position.
                    var productionInventories = bomItems.SelectMany(x => x.ProductionInventory)
                        .GroupBy(c => c.DocumentLP, (p, k) => new
                        {
                            DocumentLP = p,
                            Invs = k,
                        });


                    foreach (var pr in productionInventories)
                    {
                        // The first row with a non-zero line id supplies the stock document id,
                        // and positions with no such row are left out. The sum skips print-wizard
                        // entities and counts a null QTY as 0. For example, rows of 5, 3 and null
                        // give 8.
                        var fistNotCorrected = pr.Invs.FirstOrDefault(x => x.StockDocLineID != 0);
                        if (fistNotCorrected != null)
                        {
                            quantityToCorrectTest.Add(new Tuple<double, int?>(pr.Invs.Where(x => !(x is IPrintWizardEntity && ((IPrintWizardEntity)x).IsPrintWizard)).Sum(c => (double)(c.QTY ?? 0)), fistNotCorrected.StockDocumentID));
                        }
                    }

                    // Positions that sum to zero are not sent. The general setting on correcting
                    // posted documents is passed along to decide how corrections are made.
                    var issueDocsToCorrectionDocumentsTuple = _documentsService.GetCorrectionDocuments(quantityToCorrectTest.Where(c => !c.Item1.Equals(0.0)), _settingsService.AppSettings.GeneralSettings.GeneralSettingAbilityToCorrectPostedDocuments);

                    // Item1 is kept as issueCorrection. Its runtime type later selects the result
                    // message and the fail-reason check, and it is stored as a DocumentCorrection
                    // in the save callback.
                    if (issueDocsToCorrectionDocumentsTuple.Item1 != null && issueDocsToCorrectionDocumentsTuple.Item2.Any())
                    {
                        issueCorrection = issueDocsToCorrectionDocumentsTuple.Item1;

                        for (var i = 0; i < issueDocsToCorrectionDocumentsTuple.Item2.Count; i++)
                        {
                            var issueDoc = issueDocsToCorrectionDocumentsTuple.Item2[i];

                            var bomLinesIds = bomItems.Select(x => x.Id).ToList();

                            // For the i-th correction document, the rows taken are those of the
                            // selected items that are not print-wizard entities, do not have
                            // status 10, and carry the i-th tuple's stock document id.
                            var productionInventoriesToCorrect = bomItems.SelectMany(x => x.ProductionInventory).Where(c => !(c is IPrintWizardEntity && ((IPrintWizardEntity)c).IsPrintWizard) && c.Status != 10 && bomLinesIds.Contains(c.BOMLineID ?? 0) && c.StockDocumentID == quantityToCorrectTest[i].Item2);
                            var issuedBomLines = productionInventoriesToCorrect.ToList();

                            foreach (var bomItem in _orderRepository.SelectedOrder.BomItems.Where(c => issuedBomLines.Any(i => i.BOMLineID == c.Id)))
                            {
                                // The amount to correct is utilized minus available on the issue
                                // document. The cap is the sum of rows whose status is neither 8
                                // nor 9 and whose CorrectionType is 0 or 2. For example, utilized
                                // 10 and available 4 give 6; with a cap of 8, all 6 is taken in
                                // this stage and correctionQty drops to 0.
                                var correctionQty = issueDoc.UtilizedQuantity - issueDoc.AvailableQuantity;
                                var maxQty = bomItem.ProductionInventory.Any() ? bomItem.ProductionInventory.Where(a => a.Status != 8 && a.Status != 9 && (a.CorrectionType == 0 || a.CorrectionType == 2)).Sum(c => (double)(c.QTY ?? 0)) : 0;
                                var addQtyToCorrect = 0.0;
                                if (maxQty >= correctionQty)
                                {
                                    addQtyToCorrect = correctionQty;
                                    correctionQty = 0;
                                }
                                else 
                                {
                                    addQtyToCorrect = maxQty;
                                    correctionQty = addQtyToCorrect - correctionQty;
                                }

                                var maxQtyInventory = bomItem.ProductionInventory.Where(a => a.Status != 8 && a.Status != 9 && (a.CorrectionType == 0 || a.CorrectionType == 2)).Sum(c => (double)(c.QTY ?? 0));
                                if (addQtyToCorrect > 0)
                                {
                                    if (maxQtyInventory >= addQtyToCorrect)
                                    {
                                        // Each eligible row is lowered in turn: a row smaller than
                                        // the remainder is corrected by its whole quantity,
                                        // otherwise by the remainder. For example, a remainder of
                                        // 6 over rows of 4 and 5 gives corrections of -4 and then
                                        // -2.
                                        foreach (var inventoryDocument in bomItem.ProductionInventory.Where(a => a.Status != 8 && a.Status != 9 && (a.CorrectionType == 0 || a.CorrectionType == 2)))
                                        {
                                            var corrected = (double)inventoryDocument.QTY;
                                            // ilosc do skorygowania jest wieksza od zaksiegowanych (podlegajacych korekcie) - ustawienie jako max ilosc do skorygowania
                                            if (corrected < addQtyToCorrect)
                                            {
                                                var tmpIssueCorrectionDoc = CreateIssueCorrectionDocument((double)(inventoryDocument.QTY) * (-1), inventoryDocument,
                                                                            issueCorrectionDocType,
                                                                            _orderRepository.SelectedOrder, bomItem);
                                                issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);
                                                addQtyToCorrect = addQtyToCorrect - corrected;
                                            }
                                            else
                                            {
                                                var tmpIssueCorrectionDoc =
                                                    CreateIssueCorrectionDocument(addQtyToCorrect * (-1), inventoryDocument,
                                                                            issueCorrectionDocType,
                                                                            _orderRepository.SelectedOrder, bomItem);

                                                issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);
                                                addQtyToCorrect = addQtyToCorrect - corrected;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (maxQtyInventory < addQtyToCorrect)
                                        {
                                            foreach (var inventoryDocument in bomItem.ProductionInventory.Where(a => a.Status != 8 && a.Status != 9 && (a.CorrectionType == 0 || a.CorrectionType == 2)))
                                            {
                                                var corrected = (double)inventoryDocument.QTY;
                                                if (corrected < addQtyToCorrect)
                                                {
                                                    var tmpIssueCorrectionDoc = CreateIssueCorrectionDocument((double)(inventoryDocument.QTY) * (-1), inventoryDocument,
                                                                            issueCorrectionDocType,
                                                                            _orderRepository.SelectedOrder, bomItem);
                                                    issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);
                                                    addQtyToCorrect = addQtyToCorrect - corrected;
                                                }
                                                else
                                                {
                                                    //If maxQtyInventory is less then addQtyToCorrect then issue doc is not fully reserved (utilizedQuantity-available>inventoryalllqty) -- eg. there have been adde new document correcting this issue doc
                                                }
                                            }
                                        }
                                    }
                                }

                                // The second stage runs only when a positive amount is left. Its
                                // cap counts every row except those of CorrectionType 1, but it
                                // walks only rows of type 0 or 2, in the same pattern as the first
                                // stage.
                                var maxQtyToUseToUtilized = bomItem.ProductionInventory.Where(a => a.Status != 8 && a.Status != 9 && a.CorrectionType != 1).Sum(c => (double)(c.QTY ?? 0));
                                if (correctionQty > 0)
                                {
                                    if (maxQtyToUseToUtilized >= correctionQty)
                                    {
                                        foreach (var inventoryDocument in bomItem.ProductionInventory.Where(a => a.Status != 8 && a.Status != 9 && (a.CorrectionType == 0 || a.CorrectionType == 2)))
                                        {
                                            var corrected = (double)inventoryDocument.QTY;
                                            if (corrected < correctionQty)
                                            {
                                                var tmpIssueCorrectionDoc = CreateIssueCorrectionDocument((double)(inventoryDocument.QTY) * (-1), inventoryDocument, issueCorrectionDocType,
                                                                            _orderRepository.SelectedOrder, bomItem);
                                                issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);

                                                correctionQty = correctionQty - corrected;
                                            }
                                            else
                                            {
                                                var tmpIssueCorrectionDoc = CreateIssueCorrectionDocument(correctionQty * (-1), inventoryDocument, issueCorrectionDocType,
                                                                            _orderRepository.SelectedOrder, bomItem);
                                                issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);
                                                correctionQty = correctionQty - corrected;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (maxQtyToUseToUtilized < correctionQty)
                                        {
                                            foreach (var inventoryDocument in bomItem.ProductionInventory.Where(a => a.Status != 8 && a.Status != 9 && (a.CorrectionType == 0 || a.CorrectionType == 2)))
                                            {
                                                var corrected = (double)inventoryDocument.QTY;
                                                if (corrected < correctionQty)
                                                {
                                                    var tmpIssueCorrectionDoc = CreateIssueCorrectionDocument((double)(inventoryDocument.QTY) * (-1), inventoryDocument, issueCorrectionDocType,
                                                                            _orderRepository.SelectedOrder, bomItem);
                                                    issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);

                                                    correctionQty = correctionQty - corrected;
                                                }
                                                else
                                                {
                                                    //If maxQtyToUseToUtilized is less then correctionQty then issue doc is not fully reserved (utilizedQuantity-available>inventoryalllqty) -- eg. there have been adde new document correcting this issue doc
                                                }
                                            }
                                        }
                                    }
                                }

                                // A negative amount is handled by positive corrections. These go
                                // on rows that are not corrections themselves, not status 8 or 9,
                                // and of CorrectionType 0 or 1. When the cap exceeds the amount,
                                // rows are filled until it is covered. For example, 3 over rows of
                                // 2 and 5 gives +2 and then +1, and the loop stops.
                                var maxQtyToUseToExtend = bomItem.ProductionInventory.Where(a => a.Status != 8 && a.Status != 9 && a.CorrectionType != 2).Sum(c => (double)(c.QTY ?? 0));
                                if (correctionQty < 0)
                                {
                                    if (maxQtyToUseToExtend > Math.Abs(correctionQty))
                                    {
                                        var remainingQty = Math.Abs(correctionQty);
                                        foreach (var inventoryDocument in bomItem.ProductionInventory.Where(a => a.IsCorrection == false && a.Status != 8 && a.Status != 9 && (a.CorrectionType == 0 || a.CorrectionType == 1)))
                                        {
                                            var corrected = Math.Abs((double)inventoryDocument.QTY);

                                            if (corrected >= remainingQty)
                                            {
                                                correctionQty = correctionQty + (-1) * corrected;

                                                var tmpIssueCorrectionDoc = CreateIssueCorrectionDocument(remainingQty, inventoryDocument, issueCorrectionDocType,
                                                                            _orderRepository.SelectedOrder, bomItem);
                                                issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);
                                                break;
                                            }
                                            else
                                            {
                                                correctionQty = correctionQty + (-1) * corrected;
                                                remainingQty -= corrected;

                                                var tmpIssueCorrectionDoc = CreateIssueCorrectionDocument(corrected, inventoryDocument, issueCorrectionDocType,
                                                                            _orderRepository.SelectedOrder, bomItem);
                                                issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // When the cap does not exceed the amount, every eligible
                                        // row is corrected upward by its full quantity.
                                        if (maxQtyToUseToExtend <= Math.Abs(correctionQty))
                                        {
                                            foreach (var inventoryDocument in bomItem.ProductionInventory.Where(a => a.IsCorrection == false && a.Status != 8 && a.Status != 9 && (a.CorrectionType == 0 || a.CorrectionType == 1)))
                                            {
                                                var tmpIssueCorrectionDoc = CreateIssueCorrectionDocument((double)inventoryDocument.QTY, inventoryDocument, issueCorrectionDocType,
                                                                            _orderRepository.SelectedOrder, bomItem);
                                                issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Rows whose correction came to zero are dropped here, so they produce no
                        // document positions.
                        issueCorrectionDocumentList = issueCorrectionDocumentList.Where(c => c.QTY != 0).ToList();

                        try
                        {
                            // Nothing is sent until the integration reports that it is working. If
                            // reading that flag throws, the no-integration message is returned
                            // instead. In both cases no document has been created yet.
                            if (!GlobalIntegration.IntegrationService.IsIntegrationWorking)
                            {
                                return new Tuple<FeedbackMessage, List<dynamic>>(
                                        new FeedbackMessage(false, _languageManager.CommonManager.IntegrationInitialization, ""), null);
                            }
                        }
                        catch (Exception)
                        {
                            return new Tuple<FeedbackMessage, List<dynamic>>(
                                new FeedbackMessage(false, _languageManager.CommonManager.NoIntegration, ""), null);
                        }

                        // Rows are grouped by InventoryID, and each group becomes one issue
                        // document for that site. A null key turns into site id -1 on the
                        // deliveries.
                        var issueCorrectionDocumentListGrouped = issueCorrectionDocumentList.GroupBy(c => c.InventoryID);

                        foreach (var incCorrection in issueCorrectionDocumentListGrouped)
                        {
                            // ReceiptID must be set on the order, because .Value throws otherwise.
                            // A receipt that is not found gives group 0.
                            var receiptGroup = _unitOfWork.ProductionReceipts.Get(_orderRepository.SelectedOrder.ReceiptID.Value)?.ReceiptGroup ?? 0;
                            // The worker code is written only when the show-worker-code setting is
                            // on. OrderInfo is the order type text followed by the document
                            // number, for example "ZP" and "12" give "ZP12".
                            var inventoryDocument = new Manufacturing.Integration.Model.InventoryDocument
                            {
                                InventoryCode = _inventoryService.GetErpSiteCodeById(incCorrection.Key),
                                DocumentType = issueCorrectionDocType.Code,
                                ReceivedBy = _settingsService.GetSettingShowWorkerCodeOnDocuments()
                                            ? _userRepository.SelectedUser.Code
                                            : "",
                                OrderInfo = $"{_orderRepository.SelectedOrder.OrderType.Type}{_orderRepository.SelectedOrder.DocNumber}",
                            };

                            foreach (var documentPostion in incCorrection)
                            {
                                // The price comes from the first "cena" row in hm.dw for the
                                // position's delivery, read in its own short-lived context. A
                                // position without a delivery, or a delivery with no row, gets
                                // price 0.
                                decimal price = 0;
                                if (documentPostion.DeliveryID != null)
                                {
                                    using var db = new ProductionDbContext();
                                    price = (decimal)db.Database.SqlQuery<double>("select top 1 cena from hm.dw where id=@p0", documentPostion.DeliveryID).FirstOrDefault();
                                }

                                // Code and name come from the first selected BOM item whose
                                // product HMID matches the row's item, and stay null when none
                                // does. The single delivery is also put into the Deliveries list,
                                // so both properties carry the same object.
                                InventoryDocumentPosition inventoryDocumentPosition = new InventoryDocumentPosition()
                                {
                                    Quantity = documentPostion.QTY ?? 0,
                                    Price = price,
                                    ProductCode = bomItems.FirstOrDefault(c => c.Product.HMID == documentPostion.ItemID)?.Product?.ItemCode,
                                    ProductName = bomItems.FirstOrDefault(c => c.Product.HMID == documentPostion.ItemID)?.Product?.ItemName,
                                    ProductId = (int)documentPostion.ItemID,
                                    BOMLineID = (int)(documentPostion.BOMLineID ?? -1),
                                    UnitOfMeasure = documentPostion.UoM,
                                    Delivery = new IntegrationDelivery
                                    {
                                        DeliveryId = (int)(documentPostion.DeliveryID ?? 0),
                                        DeliveryName = documentPostion.Attribute1,
                                        Quantity = documentPostion.QTY ?? 0,
                                        Price = price,
                                        SiteId = (int)(incCorrection.Key ?? -1)
                                    },
                                };

                                inventoryDocumentPosition.Deliveries = new List<IntegrationDelivery>();
                                inventoryDocumentPosition.Deliveries.Add(inventoryDocumentPosition.Delivery);
                                inventoryDocument.DocumentPositions.Add(inventoryDocumentPosition);
                            }


                            // Only storno or correction results are checked for a fail reason. A
                            // non-empty reason sets PzCountKind to "FK" on this document.
                            if (issueCorrection is ExportDocStornoFunc || issueCorrection is ExportDocCorrectionFunc)
                            {
                                var failReason = CorrectionServices.GetCorrectionFailReason(issueCorrection);
                                if (!string.IsNullOrEmpty(failReason))
                                    inventoryDocument.PzCountKind = "FK";
                            }

                            var canBuffor = _settingsService.CanDocBuffor(Symfonia.MF.Reports.Common.Defs.SETTINGS_MANUFACTURE_ISSUECORRECTIONTOBUFOR);

                            // The callback receives the integration's scope. It opens a separate
                            // context with a transaction and hands rollback, close and dispose to
                            // the scope before anything is saved. It then runs SaveIssues, and any
                            // error text in the shared _message field is thrown. Next it stores
                            // the correction record, commits the database transaction and only
                            // then commits the scope.
                            var createResult = GlobalIntegration.IntegrationService.CreateIssueDocument(
                                                    DatabaseConnectionSupplier.SAConnectionString,
                                                    inventoryDocument,
                                                    makeInventoryDocumentParam.Order.ID, makeInventoryDocumentParam.Order.DocNumber, "PMF",
                                                    canBuffor,
                                                    0,
                                                    "",
                                                    receiptGroup,
                                                    null,
                                                    scope =>
                                                    {
                                                        using var db = new ProductionDbContext(configureForSaRequirements: false);
                                                        if (db.Database.Connection.State == System.Data.ConnectionState.Closed)
                                                        {
                                                            db.Database.Connection.Open();
                                                        }
                                                        var transaction = db.Database.Connection.BeginTransaction();
                                                        if (transaction == null)
                                                        {
                                                            throw new Exception("DB Transaction is null.");
                                                        }
                                                        scope.AddAction(() => transaction.Rollback());
                                                        scope.AddAction(() => db.Database.Connection.Close());
                                                        scope.AddAction(() => transaction.Dispose());
                                                        SaveIssues(db, out List<WarehouseAddDocResult> errors);
                                                        _message = errors.ToErrorWarningString();
                                                        if (_message != "")
                                                        {
                                                            throw new Exception(_message);
                                                        }
                                                        ((ISaRepository)_unitOfWork.DocumentCorrections).Add(issueCorrection as DocumentCorrection);
                                                        transaction.Commit();
                                                        scope.Commit();
                                                        db.Database.Connection.Close();
                                                    });

                            // A Success whose value is an IssueDocumentInfo is written back row by
                            // row, matching DocumentLP to each position's first item. Matched rows
                            // get the document number, the current time, their line and document
                            // ids, status Done, price and line value. Rows with no matching
                            // position keep their earlier status.
                            var successfulResult = createResult as Success;

                            if (successfulResult != null)
                            {
                                var issueDocumentInfo = successfulResult.ReturnValue as Manufacturing.Integration.Utils.Result.DocumentsResultsInfo.IssueDocumentInfo;

                                if (issueDocumentInfo != null)
                                {
                                    foreach (var modelFromPackage in incCorrection)
                                    {
                                        var documentPosition = issueDocumentInfo.LpToPositionInfoList.FirstOrDefault(p => ((ProductionInventory)modelFromPackage).DocumentLP == p.Item1);
                                        if (documentPosition != null)
                                        {
                                            modelFromPackage.DocumentNumber = issueDocumentInfo.DocumentNumber;
                                            modelFromPackage.DocumentDate = DateTime.Now;
                                            modelFromPackage.StockDocLineID = documentPosition.Item2.DocumentPositionId;
                                            modelFromPackage.StockDocumentID = issueDocumentInfo.StockDocumentId;
                                            modelFromPackage.Status = (int)DocumentStates.Done;
                                            ((ProductionInventory)modelFromPackage).ItemPrice = documentPosition.Item2.ItemPrice;
                                            ((ProductionInventory)modelFromPackage).DocLineValue = documentPosition.Item2.DocLineValue;
                                        }
                                    }

                                    issueCorrectionCreated = true;
                                }
                                else
                                {
                                    return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                        _languageManager.CommonManager.DocumentCreationError, ""), null);
                                }
                            }
                            else
                            {
                                // An Error result returns its own message at once, and any other
                                // failure returns the generic creation error. In both cases
                                // AddDocumentToDatabase is not reached.
                                var unsuccessfulResult = createResult as Error;

                                if (unsuccessfulResult != null)
                                {
                                    return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                        unsuccessfulResult.Message, ""),
                                        null);
                                }

                                return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                    _languageManager.CommonManager.DocumentCreationError, ""), null);
                            }
                        }

                        // Rows still at status 0 had no confirmed position, so they are removed
                        // and will not be saved.
                        foreach (var deleteModel in issueCorrectionDocumentList.Where(c => c.Status == 0).ToList())
                        {
                            issueCorrectionDocumentList.Remove(deleteModel);
                        }

                        // When no group was confirmed, a present correction result yields a
                        // success message reporting partial creation with the total correction
                        // quantity. Without one the generic error is returned.
                        if (!issueCorrectionCreated)
                        {
                            if (issueCorrection == null)
                            {
                                return new Tuple<FeedbackMessage, List<dynamic>>(
                                    new FeedbackMessage(
                                        false,
                                        _languageManager.CommonManager.OperationError, ""), null);
                            }

                            return new Tuple<FeedbackMessage, List<dynamic>>(
                                new FeedbackMessage(
                                    true,
                                    string.Format(_languageManager.CommonManager.CreatedPartialSelectedCorrectionDocuments,
                                        quantityToCorrection), ""), null);
                        }

                        // After a successful save, every non-erased BOM item gets
                        // QuantityToRelease 0 and is deselected, and its values are refreshed.
                        // Exceptions from that refresh are swallowed, so the success result below
                        // is still returned.
                        if (_documentsService.AddDocumentToDatabase(issueCorrectionDocumentList))
                        {
                            try
                            {
                                foreach (var x in _orderRepository.SelectedOrder.BomItems.Where(x => x != null && x.BomItemState != BomItemState.HMErased))
                                {
                                    x.QuantityToRelease = 0;
                                    x.IsSelected = false;
                                }

                                _bomRepository.GetValuesForItems(_orderRepository.SelectedOrder.BomItems.Where(x => x != null && x.BomItemState != BomItemState.HMErased).ToObservableCollection());
                            }
                            catch (Exception)
                            {
                            }

                            if (issueCorrection == null)
                            {
                                return new Tuple<FeedbackMessage, List<dynamic>>(
                                    new FeedbackMessage(
                                        false,
                                        _languageManager.CommonManager.OperationError, ""), null);
                            }

                            // A joint-correction result selects the joint message; any other
                            // result selects the charge message. Both are formatted with the total
                            // correction quantity, and the saved rows are returned.
                            return new Tuple<FeedbackMessage, List<dynamic>>(
                                new FeedbackMessage(
                                    true,
                                    issueCorrection is ExportDocCorrectionFunc ?
                                        string.Format(_languageManager.CommonManager.CreatedJointSelectedCorrectionDocuments, quantityToCorrection) :
                                        string.Format(_languageManager.CommonManager.CreatedChargeSelectedCorrectionDocuments, quantityToCorrection), ""), issueCorrectionDocumentList.Cast<dynamic>().ToList());
                        }
                    }
                    
                    // Reached when the documents service returned no correction result or no
                    // documents, or when saving the rows failed.
                    return new Tuple<FeedbackMessage, List<dynamic>>(
                        new FeedbackMessage(
                            false,
                            _languageManager.CommonManager.OperationError, ""), null);
                }
                
                // Returned when none of the order's BOM items has a row outside status 10.
                return new Tuple<FeedbackMessage, List<dynamic>>(
                    new FeedbackMessage(
                        false,
                        _languageManager.CommonManager.NoProductsAreIndicated, ""), null);
            }, BomServiceMethod.CreateIncomeCorrection, makeInventoryDocumentParam);
        }

        /// <summary>
        /// Reverses trash income for the selected order. Every positive row of the selected items
        /// whose status is not 8 gets a full negative correction. The corrections are sent as one
        /// issue document per site, without a transaction callback. Confirmed positions are written
        /// back, unconfirmed rows are removed, the rest are saved, and the item selections are
        /// reset.
        /// </summary>
        public Tuple<FeedbackMessage, List<dynamic>> CreateTrashIncomeCorrection(MakeInventoryDocumentParam makeInventoryDocumentParam)
        {
            return Executor.ExecuteMethod(() =>
            {
                var issueCorrectionCreated = false;
                var bomItems = _orderRepository.SelectedOrder.BomItems.Where(x => x.ProductionInventory.Any(z => z.Status != 10)).ToList();
                var issueCorrectionDocType = _documentsService.GetInventoryDocumentType(DockType.Issue, _orderRepository.SelectedOrder.OrderType.ID);
                var issueCorrectionDocumentList = new List<ProductionInventory>();

                if (bomItems.Any())
                {
                    // Items qualify as in CreateIncomeCorrection, but their rows are filtered only
                    // on status 8, so rows with status 10 of a qualifying item are included here.
                    var inventoryNotCorrectedDocument = bomItems.SelectMany(c => c.ProductionInventory.Where(a => a.Status != 8)).ToList();

                    foreach (var inventoryDocument in inventoryNotCorrectedDocument)
                    {
                        // A null QTY fails the "> 0" test, so such rows are skipped like zero or
                        // negative ones.
                        var qtyToUseInTrashCorrection = ((ProductionInventory)inventoryDocument).QTY;

                        if (qtyToUseInTrashCorrection > 0)
                        {
                            // The row is tied to its BOM item through BOMLineID. A row whose item
                            // is not among the selected ones produces no correction.
                            var bomItem = bomItems.FirstOrDefault(i => i.Id == inventoryDocument.BOMLineID);

                            if (bomItem != null)
                            {
                                var tmpIssueCorrectionDoc = CreateIssueCorrectionDocument((double)((ProductionInventory)inventoryDocument).QTY * (-1),
                                                                                  (ProductionInventory)inventoryDocument,
                                                                                  issueCorrectionDocType,
                                                                                  _orderRepository.SelectedOrder, bomItem);
                                issueCorrectionDocumentList.Add(tmpIssueCorrectionDoc);
                            }
                        }
                    }

                    try
                    {
                        if (!GlobalIntegration.IntegrationService.IsIntegrationWorking)
                        {
                            return new Tuple<FeedbackMessage, List<dynamic>>(
                                    new FeedbackMessage(false, _languageManager.CommonManager.IntegrationInitialization, ""), null);
                        }
                    }
                    catch (Exception)
                    {
                        return new Tuple<FeedbackMessage, List<dynamic>>(
                                new FeedbackMessage(false, _languageManager.CommonManager.NoIntegration, ""), null);
                    }

                    // The site grouping, header fields, price lookup and position layout follow
                    // the same rules as in CreateIncomeCorrection.
                    var issueCorrectionDocumentListGrouped = issueCorrectionDocumentList.GroupBy(c => c.InventoryID);

                    foreach (var incCorrection in issueCorrectionDocumentListGrouped)
                    {
                        var receiptGroup = _unitOfWork.ProductionReceipts.Get(_orderRepository.SelectedOrder.ReceiptID.Value)?.ReceiptGroup ?? 0;
                        var inventoryDocument = new Manufacturing.Integration.Model.InventoryDocument
                        {
                            InventoryCode = _inventoryService.GetErpSiteCodeById(incCorrection.Key),
                            DocumentType = issueCorrectionDocType.Code,
                            ReceivedBy = _settingsService.GetSettingShowWorkerCodeOnDocuments()
                                        ? _userRepository.SelectedUser.Code
                                        : "",
                            OrderInfo = $"{_orderRepository.SelectedOrder.OrderType.Type}{_orderRepository.SelectedOrder.DocNumber}",
                        };

                        foreach (var documentPostion in incCorrection)
                        {
                            decimal price = 0;
                            if (documentPostion.DeliveryID != null)
                            {
                                using var db = new ProductionDbContext();
                                price = (decimal)db.Database.SqlQuery<double>("select top 1 cena from hm.dw where id=@p0", documentPostion.DeliveryID).FirstOrDefault();
                            }

                            InventoryDocumentPosition inventoryDocumentPosition = new InventoryDocumentPosition()
                            {
                                Quantity = documentPostion.QTY ?? 0,
                                Price = price,
                                ProductCode = bomItems.FirstOrDefault(c => c.Product.HMID == documentPostion.ItemID)?.Product?.ItemCode,
                                ProductName = bomItems.FirstOrDefault(c => c.Product.HMID == documentPostion.ItemID)?.Product?.ItemName,
                                ProductId = (int)documentPostion.ItemID,
                                BOMLineID = (int)(documentPostion.BOMLineID ?? -1),
                                UnitOfMeasure = documentPostion.UoM,
                                Delivery = new IntegrationDelivery
                                {
                                    DeliveryId = (int)(documentPostion.DeliveryID ?? 0),
                                    DeliveryName = documentPostion.Attribute1,
                                    Quantity = documentPostion.QTY ?? 0,
                                    Price = price,
                                    SiteId = (int)(incCorrection.Key ?? -1)
                                },
                            };

                            inventoryDocumentPosition.Deliveries = new List<IntegrationDelivery>();
                            inventoryDocumentPosition.Deliveries.Add(inventoryDocumentPosition.Delivery);
                            inventoryDocument.DocumentPositions.Add(inventoryDocumentPosition);
                        }

                        var canBuffor = _settingsService.CanDocBuffor(Symfonia.MF.Reports.Common.Defs.SETTINGS_MANUFACTURE_ISSUECORRECTIONTOBUFOR);

                        // Unlike CreateIncomeCorrection, no callback is passed, so this path
                        // neither runs SaveIssues nor stores a correction record.
                        var createResult = GlobalIntegration.IntegrationService.CreateIssueDocument(
                                                DatabaseConnectionSupplier.SAConnectionString,
                                                inventoryDocument,
                                                makeInventoryDocumentParam.Order.ID, makeInventoryDocumentParam.Order.DocNumber, "PMF",
                                                canBuffor,
                                                0,
                                                "",
                                                receiptGroup);

                        var successfulResult = createResult as Success;

                        // Confirmed positions are written back as in CreateIncomeCorrection. An
                        // unconfirmed result returns before anything is saved.
                        if (successfulResult != null)
                        {
                            var issueDocumentInfo = successfulResult.ReturnValue as Manufacturing.Integration.Utils.Result.DocumentsResultsInfo.IssueDocumentInfo;

                            if (issueDocumentInfo != null)
                            {
                                foreach (var modelFromPackage in incCorrection)
                                {
                                    var documentPosition = issueDocumentInfo.LpToPositionInfoList.FirstOrDefault(p => ((ProductionInventory)modelFromPackage).DocumentLP == p.Item1);

                                    if (documentPosition != null)
                                    {
                                        modelFromPackage.DocumentNumber = issueDocumentInfo.DocumentNumber;
                                        modelFromPackage.DocumentDate = DateTime.Now;
                                        modelFromPackage.StockDocLineID = documentPosition.Item2.DocumentPositionId;
                                        modelFromPackage.StockDocumentID = issueDocumentInfo.StockDocumentId;
                                        modelFromPackage.Status = (int)DocumentStates.Done;
                                        ((ProductionInventory)modelFromPackage).ItemPrice = documentPosition.Item2.ItemPrice;
                                        ((ProductionInventory)modelFromPackage).DocLineValue = documentPosition.Item2.DocLineValue;
                                    }
                                }

                                issueCorrectionCreated = true;
                            }
                            else
                            {
                                return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                    _languageManager.CommonManager.DocumentCreationError, ""), null);
                            }
                        }
                        else
                        {
                            var unsuccessfulResult = createResult as Error;

                            if (unsuccessfulResult != null)
                            {
                                return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                    unsuccessfulResult.Message, ""),
                                    null);
                            }

                            return new Tuple<FeedbackMessage, List<dynamic>>(new FeedbackMessage(false,
                                _languageManager.CommonManager.DocumentCreationError, ""), null);
                        }
                    }

                    foreach (var deleteModel in issueCorrectionDocumentList.Where(c => c.Status == 0).ToList())
                    {
                        issueCorrectionDocumentList.Remove(deleteModel);
                    }

                    // If no site document was confirmed, the generic error is returned. Unlike
                    // CreateIncomeCorrection, no partial-success message is given.
                    if (!issueCorrectionCreated)
                    {
                        return new Tuple<FeedbackMessage, List<dynamic>>(
                            new FeedbackMessage(
                                false,
                                _languageManager.CommonManager.OperationError, ""), null);
                    }

                    if (_documentsService.AddDocumentToDatabase(issueCorrectionDocumentList))
                    {
                        try
                        {
                            foreach (var x in _orderRepository.SelectedOrder.BomItems.Where(x => x != null && x.BomItemState != BomItemState.HMErased))
                            {
                                x.QuantityToRelease = 0;
                                x.IsSelected = false;
                            }

                            _bomRepository.GetValuesForItems(_orderRepository.SelectedOrder.BomItems.Where(x => x != null && x.BomItemState != BomItemState.HMErased).ToObservableCollection());

                        }
                        catch (Exception)
                        {
                        }

                        // The charge message is returned as written, without a quantity filled in,
                        // together with the saved rows.
                        return new Tuple<FeedbackMessage, List<dynamic>>(
                            new FeedbackMessage(
                                true,
                                _languageManager.CommonManager.CreatedChargeSelectedCorrectionDocuments, ""), issueCorrectionDocumentList.Cast<dynamic>().ToList());
                    }

                    // Reached when saving the confirmed correction rows fails.
                    return new Tuple<FeedbackMessage, List<dynamic>>(
                        new FeedbackMessage(
                            false,
                            _languageManager.CommonManager.OperationError, ""), null);
                }
                return new Tuple<FeedbackMessage, List<dynamic>>(
                    new FeedbackMessage(
                        false,
                        _languageManager.CommonManager.NoProductsAreIndicated, ""), null);
            }, BomServiceMethod.CreateTrashIncomeCorrection, makeInventoryDocumentParam);
        }
    }
}
