/*
 * Builds label data for the production order held in the order repository and prints it through
 * DevExpress report layouts. A print request starts from selected inventory documents, deliveries
 * or serial numbers. After a confirmation or a quantity dialog, AskForChoiceOfLabel settles the
 * template, and each label becomes one anonymous data object from SetProductLabelData, repeated
 * once per copy. PrintProductLabel then picks a printer, wraps the data in a RepxItem for the
 * label id, and PrintRepx loads the stored layout and prints. SelectedDocument and SelectedNumber
 * are set before a quantity dialog opens and are read back by the callbacks that dialog invokes,
 * so they must be assigned first.
 */
using CommunityToolkit.Mvvm.Input;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.XtraReports.UI;
using PrilaDex.Manufacturing.Core.Business;
using Symfonia.MF.Reports.Interface.IDialogBox;
using IKeyboardServices = PrilaDex.Reports.Services.Interfaces.IKeyboardServices;
using PrilaDex.Reports.Services.Interfaces.Keyboards;
using PrilaDex.Reports.Services.Interfaces.Printing;
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Common.Language.MainManager;
using Symfonia.MF.Reports.Common.Navigation;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Entities;
using ProductionProductLabel = Symfonia.MF.Reports.Entities.ProductionProductLabel;
using Symfonia.MF.Reports.Interface.IDialogBox;
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using Symfonia.MF.Reports.Interface.ILocator;
using Symfonia.MF.Reports.Interface.IServices;
using Symfonia.MF.Reports.Models.Document;
using Symfonia.MF.Reports.Models.Attachment;
using Symfonia.MF.Reports.Models.Delivery;
using Symfonia.MF.Reports.Models.DialogBox;
using Symfonia.MF.Reports.Models.Order;
using Symfonia.MF.Reports.Models.Plan;
using Symfonia.MF.Reports.Models.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;

namespace PrilaDex.Reports.Services.Services.Printing
{
    /// <summary>
    /// Each public member runs its body through Executor, tagged with its own
    /// ProductLabelPrintingServiceMethod value and its arguments. Database reads open a short-lived
    /// ProductionDbContext per call. The production order object comes from a separate XPO session,
    /// and contractor and external codes come from raw SQL.
    /// </summary>
    public class ProductLabelPrintingService : IProductLabelPrintingService
    {

        #region Fields

        private readonly IDatabaseRepository _databaseRepository;
        /// <summary>
        /// Its SelectedOrder supplies the product, plan, document number and additional fields of
        /// every label, whatever order object is passed alongside.
        /// </summary>
        private readonly IOrderRepository _orderRepository;
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Receives the report list built by LoadProductLabels.
        /// </summary>
        private readonly IDocumentService _documentService;
        private readonly ILanguageManager _languageManager;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Its show command is handed to the quantity dialogs, and its close command is run once a
        /// quantity callback or a direct print finishes.
        /// </summary>
        private readonly INumericKeyboardServices _numericKeyboardServices;
        /// <summary>
        /// Supplies the views that selection screens return to and that printing navigates to
        /// afterwards.
        /// </summary>
        private readonly IViewsLocator _views;
        /// <summary>
        /// Used only to load an income document and its deliveries in PrintLableForDocument.
        /// </summary>
        private readonly IBomService _bomService;
        /// <summary>
        /// Consulted only for whether the printer selection dialog is shown before printing.
        /// </summary>
        private readonly ISettingsService _settingsService;
        private readonly IKeyboardServices _keyboardServices;

        /// <summary>
        /// Written just before the single-document quantity dialog opens, and also by
        /// PrintLableForDocument. PrintLabelForDocument reads it back, together with its first
        /// delivery, when the dialog's command runs.
        /// </summary>
        public InventoryDocumentDTO SelectedDocument { get; set; }

        /// <summary>
        /// Written when exactly one serial number is selected. PrintLabelForSerialNumber reads it
        /// back after the quantity dialog returns.
        /// </summary>
        public NumberSerial SelectedNumber { get; set; }

        public MethodExecutor<ProductLabelPrintingServiceMethod> Executor { get; } = new();

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the dependencies. No database or UI work happens until a method is called.
        /// </summary>
        public ProductLabelPrintingService(IDatabaseRepository databaseRepository, IOrderRepository orderRepository, IBomService bomService, INavigationService navigationService, IDocumentService documentService, ILanguageManager languageManager, IDialogService dialogService, INumericKeyboardServices numericKeyboardServices, IViewsLocator views, ISettingsService settingsService, IKeyboardServices keyboardServices)
        {
            _databaseRepository = databaseRepository;
            _orderRepository = orderRepository;
            _bomService = bomService;
            _navigationService = navigationService;
            _documentService = documentService;
            _languageManager = languageManager;
            _dialogService = dialogService;
            _numericKeyboardServices = numericKeyboardServices;
            _views = views;
            _settingsService = settingsService;
            _keyboardServices = keyboardServices;
        }
        #endregion

        #region Public Methods


        /// <summary>
        /// Returns (EnableSerialNumbers, EnableLotNumbers) for the order, with a null flag read as
        /// false. An order with serials true and lots null gives (true, false), and an unknown id
        /// gives (false, false).
        /// </summary>
        public Tuple<bool, bool> GetInfoAboutProduct(int orderId)
        {
            return Executor.ExecuteMethod(() =>
            {
                using var dbContext = new ProductionDbContext();
                // Projects only the three needed columns before the id filter, so the whole order
                // row is not loaded.
                var productionOrder = dbContext.ProductionOrders
                    .Select(x => new { x.Id, x.EnableSerialNumbers, x.EnableLotNumbers })
                    .FirstOrDefault(x => x.Id == orderId);
                if (productionOrder == null)
                    return new(false, false);

                return new Tuple<bool, bool>(productionOrder.EnableSerialNumbers ?? false, productionOrder.EnableLotNumbers ?? false);

            }, ProductLabelPrintingServiceMethod.GetInfoAboutProduct, orderId);
        }

        /// <summary>
        /// IsActive is applied in the database. filter is a Func rather than an expression, so
        /// Where(filter) binds to the in-memory LINQ operator and runs over the active rows after
        /// they are fetched. ToList materialises the result before the context is disposed.
        /// </summary>
        public ICollection<ProductionProductLabel> GetProductLabels(Func<ProductionProductLabel, bool> filter)
        {
            return Executor.ExecuteMethod(() =>
            {
                using var dbContext = new ProductionDbContext();
                return dbContext.ProductionProductLabels.Where(c => c.IsActive).Where(filter).ToList();
            }, ProductLabelPrintingServiceMethod.GetProductLabels, filter);
        }

        /// <summary>
        /// The runtime type of arg chooses the path. A collection of InventoryDocumentDTO prints
        /// per document, and a collection of DeliveryDTO prints that document's selected
        /// deliveries. Any other argument does nothing.
        /// </summary>
        public async Task PrintProductsForSelectedItems(object arg)
        {
            await Executor.ExecuteMethodAsync(async () =>
            {
                if (arg is ObservableCollection<InventoryDocumentDTO> selectedItems)
                {
                    // Only rows that are both enabled and selected count toward the one-or-many
                    // decision below.
                    var inventoryDocumentDtos =
                        selectedItems.Where(c => c.IsEnabled && c.IsSelected);
                    var documentDtos = inventoryDocumentDtos.ToList();
                    var count = documentDtos.Count();

                    if (count > 0)
                    {
                        // With exactly one document, printing does not happen here. The document
                        // is stored, and the quantity dialog's command calls PrintLabelForDocument
                        // with the typed count.
                        if (count == 1)
                        {
                            SelectedDocument = documentDtos.FirstOrDefault();

                            // TextLength 0 and a visible label give a numeric entry field. Its
                            // text comes back as ReturnParameters.TextValue and is parsed as the
                            // number of copies.
                            _dialogService.ShowDialogForProperty(new DialogParams()
                            {
                                DialogButtons = DialogButtons.YesNo,
                                LabelText = _languageManager.CommonManager.QuantityLabelsToPrint,
                                YesButtonText = _languageManager.CommonManager.Print,
                                NoButtonText = _languageManager.CommonManager.Cancel,
                                TextLength = 0,
                                Resolution = default,
                                LabelVisibility = Visibility.Visible
                            }, new AsyncRelayCommand<object>(PrintLabelForDocument),
                        _numericKeyboardServices.ShowNumericKeyboardCommand,
                        _keyboardServices.SetFocusedControlCommand);
                        }
                        else
                        {
                            // With several documents there is no per-document quantity prompt. One
                            // confirmation and one template choice cover the whole batch.
                            var dialogResult = _dialogService.ShowDialog(new DialogParams
                            {
                                Text = _languageManager.CommonManager.DoYouWantToPrintLabelsForSelectedDocuments,
                                DialogButtons = DialogButtons.YesNo
                            });

                            if (dialogResult == DialogResult.Yes)
                            {
                                var defaultLabel = GetDefaultProductLabel();
                                var label = await AskForChoiceOfLabel();

                                if (label == null)
                                {
                                    return;
                                }

                                var productLabels = new List<object>();
                                // The order is loaded once from the repository's selected order
                                // and shared by every document's labels.
                                var order = GetProductionOrderById(_orderRepository.SelectedOrder.ID);
                                foreach (var inventoryDocumentDto in documentDtos)
                                {

                                    // The repeat count is QtyAfterCorrection when it is set,
                                    // otherwise QTY. For example, QtyAfterCorrection 3 on a
                                    // document with two deliveries runs the loop three times and
                                    // adds 2 entries each time, for 6 labels.
                                    if (inventoryDocumentDto.QtyAfterCorrection != null)
                                    {
                                        for (int i = 0; i < inventoryDocumentDto.QtyAfterCorrection; i++)
                                        {

                                            // The always-true filter includes every delivery of
                                            // the document, and Concat plus ToList rebuilds the
                                            // accumulated list on each pass.
                                            var productLabelDatas = GetLabelForDocument(order, _orderRepository.SelectedOrder.ID, inventoryDocumentDto, dto => true);
                                            productLabels = productLabels.Concat(productLabelDatas).ToList();
                                        }
                                    }
                                    else
                                    {
                                        for (int i = 0; i < inventoryDocumentDto.QTY; i++)
                                        {

                                            var productLabelDatas = GetLabelForDocument(order, _orderRepository.SelectedOrder.ID, inventoryDocumentDto, dto => true);
                                            productLabels = productLabels.Concat(productLabelDatas).ToList();
                                        }
                                    }


                                }

                                // All collected data goes to a single report print. A printer
                                // selection view returns to the income document selection view.
                                var printProductLabel = await PrintProductLabel(productLabels, label,  _ => _views.IncomeDocumentToPrintSelection);
                                _navigationService.SelectedView = _views.IncomeDocumentToPrintSelection;
                            }

                        }
                    }
                    else
                    {
                        // Shown when no enabled and selected document exists.
                        _dialogService.ShowMessage(new DialogParams()
                        {
                            Text = _languageManager.CommonManager.SelectDocument,
                            YesButtonText = "Ok",
                        });
                    }
                }

                // Only the first item's Document is used. The labels come from that document's own
                // Deliveries list filtered by IsSelected, one label each with no repetition by
                // quantity.
                if (arg is ObservableCollection<DeliveryDTO> deliveries)
                {
                    var dialogResult = _dialogService.ShowDialog(new DialogParams
                    {
                        Text = _languageManager.CommonManager.DoYouWantToPrintLabelsForSelectedDocuments,
                        DialogButtons = DialogButtons.YesNo
                    });
                    if (dialogResult == DialogResult.Yes)
                    {
                        var defaultLabel = GetDefaultProductLabel();
                        var label = await AskForChoiceOfLabel();

                        if (label == null)
                        {
                            return;
                        }

                        // An empty collection or a delivery without a document ends here, after
                        // the template has already been chosen, and nothing is printed.
                        var document = deliveries.FirstOrDefault()?.Document;

                        if (document != null)
                        {
                            var order = GetProductionOrderById(_orderRepository.SelectedOrder.ID);
                            var productLabelDatas = GetLabelForDocument(order, _orderRepository.SelectedOrder.ID, document, dto => dto.IsSelected);

                            await PrintProductLabel(productLabelDatas, label,  _ => _views.IncomeDocumentToPrintSelection);
                        }
                    }
                }
            }, ProductLabelPrintingServiceMethod.PrintProductsForSelectedItems, arg);
        }

        /// <summary>
        /// Follows the same shape as PrintProductsForSelectedItems for NumberSerial items. A
        /// delivery collection is handled exactly as in that method.
        /// </summary>
        public async Task PrintSerialNumbersLabel(object arg)
        {
            await Executor.ExecuteMethodAsync(async () =>
            {
                if (arg is IEnumerable<NumberSerial> serialNumbers)
                {
                    // This is a deferred query, so every Count, FirstOrDefault and foreach below
                    // re-evaluates IsSelected against the source collection.
                    var numberSerialToPrint = serialNumbers.Where(c => c.IsSelected);
                    if (numberSerialToPrint.Count() > 0)
                    {

                        if (numberSerialToPrint.Count() == 1)
                        {
                            // With one serial number, the count typed into the quantity dialog
                            // drives PrintLabelForSerialNumber, which reads this property.
                            SelectedNumber = numberSerialToPrint.FirstOrDefault();
                            _dialogService.ShowDialogForProperty(new DialogParams()
                            {
                                DialogButtons = DialogButtons.YesNo,
                                LabelText = _languageManager.CommonManager.QuantityLabelsToPrint,
                                YesButtonText = _languageManager.CommonManager.Print,
                                NoButtonText = _languageManager.CommonManager.Cancel,
                                TextLength = 0,
                                Resolution = default,
                                LabelVisibility = Visibility.Visible
                            }, new AsyncRelayCommand<object>(PrintLabelForSerialNumber),
                        _numericKeyboardServices.ShowNumericKeyboardCommand,
                        _keyboardServices.SetFocusedControlCommand);
                            return;
                        }
                        else
                        {
                            var dialogResult = _dialogService.ShowDialog(new DialogParams
                            {
                                Text = $"{_languageManager.CommonManager.ForSelectedSerialNumbersLabelsWillBePrinted}. {_languageManager.CommonManager.DoYouWantToContinue}",
                                DialogButtons = DialogButtons.YesNo
                            });

                            if (dialogResult == DialogResult.Yes)
                            {
                                var defaultLabel = GetDefaultProductLabel();
                                var label = await AskForChoiceOfLabel();

                                if (label == null)
                                {
                                    return;
                                }

                                var productLabels = new List<object>();
                                // Every label in the batch shares the order of the first selected
                                // serial. The key falls back to -1 when there is none.
                                var order = GetProductionOrderById(numberSerialToPrint.FirstOrDefault()?.IdOrder ?? -1);
                                // Queried once for the whole batch, instead of once per label as
                                // in the document paths.
                                string contractorCode = GetContractorCode();
                                foreach (var numberSerial in numberSerialToPrint)
                                {

                                    // Each serial contributes QtyPlanned copies. Every copy shows
                                    // QtyMaked as the quantity, the serial Number as both delivery
                                    // number and delivery name, and the selected order's DocNumber
                                    // as the document number. Serials with QtyPlanned 2 and 3 give
                                    // 5 labels.
                                    for (int i = 0; i < numberSerial.QtyPlanned; i++)
                                    {

                                        var productLabelDatas = SetProductLabelData(order, DateTime.Now, contractorCode, numberSerial.QtyMaked.ToString(), numberSerial.Number, _orderRepository.SelectedOrder.DocNumber, numberSerial.Number, numberSerial.IdNumber);
                                        productLabels.Add(productLabelDatas);
                                    }
                                }

                                var printProductLabel = await PrintProductLabel(productLabels, label,  _ => _views.SerialNumberToPrintSelection);
                                _navigationService.SelectedView = _views.SerialNumberToPrintSelection;
                            }

                        }
                    }
                    else
                    {
                        _dialogService.ShowMessage(new DialogParams()
                        {
                            Text = _languageManager.CommonManager.SelectSerialNumbersToPrint,
                            YesButtonText = "Ok",
                        });
                    }
                }

                // Same delivery handling as in PrintProductsForSelectedItems. It returns to the
                // income document selection view, not the serial number view.
                if (arg is ObservableCollection<DeliveryDTO> deliveries)
                {
                    var dialogResult = _dialogService.ShowDialog(new DialogParams
                    {
                        Text = _languageManager.CommonManager.DoYouWantToPrintLabelsForSelectedDocuments,
                        DialogButtons = DialogButtons.YesNo
                    });
                    if (dialogResult == DialogResult.Yes)
                    {
                        var defaultLabel = GetDefaultProductLabel();
                        var label = await AskForChoiceOfLabel();

                        if (label == null)
                        {
                            return;
                        }

                        var document = deliveries.FirstOrDefault()?.Document;

                        if (document != null)
                        {
                            var order = GetProductionOrderById(_orderRepository.SelectedOrder.ID);
                            var productLabelDatas = GetLabelForDocument(order, _orderRepository.SelectedOrder.ID, document, dto => dto.IsSelected);

                            await PrintProductLabel(productLabelDatas, label,  _ => _views.IncomeDocumentToPrintSelection);
                        }
                    }
                }
            }, ProductLabelPrintingServiceMethod.PrintSerialNumbersLabel, arg);

        }


        /// <summary>
        /// Finds the income document whose StockDockId equals the inventory row's StockDocumentID,
        /// attaches its deliveries, and stores it as SelectedDocument. When typeSerialNumbers is 1,
        /// it prints one label per delivery. Otherwise it calls PrintLabelForDocument as if the
        /// quantity dialog had returned Yes with QTY typed in, giving QTY copies of the first
        /// delivery's label.
        /// </summary>
        public async Task PrintLableForDocument(ProductionInventory incomeDocumentInfo, int orderId, int typeSerialNumbers)
        {
            await Executor.ExecuteMethodAsync(async () =>
            {
                var documentTW = _bomService.GetIncomeDocumentToCorrection(orderId);
                var incomeDocument = documentTW.FirstOrDefault(x =>
                                        x.StockDockId == incomeDocumentInfo.StockDocumentID);
                // Deliveries are looked up by the document's line id, not by the document id.
                var deliveries = _bomService.GetDeliveriesByRwDocumentPosition(incomeDocument.StockDocLineID);
                // Attaching them makes SelectedDocument.Deliveries[0] available to
                // PrintLabelForDocument in the other branch.
                incomeDocument.Deliveries = deliveries.ToObservableCollection();
                SelectedDocument = incomeDocument;
                if (typeSerialNumbers == 1)
                {
                    var label = await AskForChoiceOfLabel();
                    if (label == null)
                    {
                        return;
                    }

                    var productLabels = new List<object>();
                    var order = GetProductionOrderById(orderId);
                    // One entry per delivery, using the order loaded from the orderId argument.
                    foreach (var delivery in deliveries)
                    {
                        var productLabelDatas = GetProductLabelData(order, orderId, incomeDocument, delivery);
                        productLabels.Add(productLabelDatas);
                    }
                    var printProductLabel = await PrintProductLabel(productLabels, label,  _ => _views.IncomeDocumentToPrintSelection);
                    _navigationService.SelectedView = _views.IncomeDocumentToPrintSelection;
                }
                else
                {
                    // PrintLabelForDocument loads its order from the repository's selected order
                    // rather than from orderId.
                    await PrintLabelForDocument(new ReturnParameters() { DialogResult = DialogResult.Yes, TextValue = incomeDocumentInfo.QTY.ToString() });
                    _navigationService.SelectedView = _views.IncomeDocumentToPrintSelection;
                }



            }, ProductLabelPrintingServiceMethod.PrintLabelForDocument, incomeDocumentInfo, orderId, typeSerialNumbers);
        }

        /// <summary>
        /// Builds one RepxItem for each active label in the "Etykieta" and "Etykieta zbiorcza"
        /// groups and passes them all to the document service. Every item shares one data list
        /// holding a single sample record.
        /// </summary>
        public async Task LoadProductLabels()
        {
            await Executor.ExecuteMethodAsync(async () =>
            {
                // The group test is the in-memory filter described at GetProductLabels.
                var labels = GetProductLabels(c => c.Group == "Etykieta" || c.Group == "Etykieta zbiorcza");
                var productLabelDataList = new List<object>();
                var contractorCode = "";
                if (_orderRepository?.SelectedOrder == null)
                {
                    await Task.CompletedTask;
                }
                contractorCode = GetContractorCode();
                // No document, delivery or quantity is supplied here. The sample record therefore
                // carries SetProductLabelData's default text arguments in those fields, with
                // deliveryId 0.
                productLabelDataList.Add(SetProductLabelData(GetProductionOrderById(_orderRepository.SelectedOrder.ID), DateTime.Now, contractorCode));


                List<RepxItem> repxItems = new List<RepxItem>();
                foreach (var label in labels)
                {

                    XtraReport repx = new XtraReport();
                    // Each item gets its own XtraReport. LoadStream runs on the thread pool, but
                    // the items are awaited one at a time, so they load sequentially.
                    RepxItem repxItem = new RepxItem(repx, productLabelDataList, label.Name, label.Id, label.File, label.Group);
                    await Task.Run(repxItem.LoadStream);
                    repxItems.Add(repxItem);

                }

                // The whole list is handed over in one call, after every item has loaded.
                _documentService.SetRepxDocuments(repxItems);


            }, ProductLabelPrintingServiceMethod.LoadProductLabels);
        }

        /// <summary>
        /// Returns null both for an unknown id and for an inactive label.
        /// </summary>
        public ProductionProductLabel GetProductLabelById(int documentProductLabelId)
        {
            return Executor.ExecuteMethod(() =>
            {
                using var dbContext = new ProductionDbContext();
                var productLabel = dbContext.ProductionProductLabels.Where(c => c.Id == documentProductLabelId && c.IsActive).FirstOrDefault();
                return productLabel;
            }, ProductLabelPrintingServiceMethod.GetProductLabelById, documentProductLabelId);
        }

        /// <summary>
        /// Returns false on Cancel or when any exception occurs, and true once a print has been
        /// sent. When printer selection is disabled in settings, it goes straight to the default
        /// printer. Otherwise a three-button dialog offers choosing a printer (Yes) or the default
        /// one (No). returnFunction decides which view a printer selection view returns to.
        /// </summary>
        public async Task<bool> PrintProductLabel(object productLabelDataList, ProductionProductLabel productLabel, Func<object, NavigationDataTemplate> returnFunction)
        {
            return await Executor.ExecuteMethodAsync(async () =>
           {
               try
               {

                   Symfonia.MF.Reports.Models.DialogBox.DialogResult result;

                    if (!_settingsService.GetSettingPrinterSelectionEnabled())
                    {
                        // Disabled selection is treated exactly like pressing the default-printer
                        // button.
                        result = Symfonia.MF.Reports.Models.DialogBox.DialogResult.No;
                    }
                    else
                        result = _dialogService.ShowDialog(new DialogParams
                        {
                            DialogButtons = DialogButtons.YesNoCancel,
                            NoButtonText = _languageManager.CommonManager.Default ?? "",
                            YesButtonText = _languageManager.CommonManager.Choose ?? "",
                            Text = _languageManager.CommonManager.SelectPrinter ?? ""
                        });

                   // This is built before the dialog result is acted on. An inactive or missing
                   // label throws here, and the catch below shows the NoActiveLabel text and
                   // returns false.
                   var repxItem = ConvertToRepxItem(productLabelDataList, productLabel.Id);

                   // A new PrinterSettings starts on the system default printer, so its
                   // PrinterName is the default printer's name.
                   var printer = new PrinterSettings();

                   switch (result)
                   {
                       case Symfonia.MF.Reports.Models.DialogBox.DialogResult.Yes:
                           var printers = new List<RepxPrinterOption>();
                           // The default printer is skipped here so it appears once, inserted at
                           // the top below.
                           foreach (string printerName in PrinterSettings.InstalledPrinters)
                           {
                               if (printerName == printer?.PrinterName) continue;

                               printers.Add(new RepxPrinterOption(repxItem, printerName, false));
                           }

                           // Only the first entry carries the IsDefaultPrinter flag, so the
                           // selection view can mark it.
                           printers.Insert(0, new RepxPrinterOption(repxItem, printer.PrinterName, printer.IsDefaultPrinter));

                           var selectionItems = new List<SelectionItem>();
                           foreach (var item in printers)
                           {
                               // The printer name is shown, the RepxPrinterOption is the value
                               // returned on selection, and the flag marks the default entry.
                               var selectionItem = new SelectionItem(item.Printer, item, item.IsDefault);
                               selectionItems.Add(selectionItem);
                           }
                           var printerOption = await _navigationService.ShowSelectionView<RepxPrinterOption>(new SelectionParam(returnFunction)
                           {
                               ItemSource = selectionItems
                           });

                           if (printerOption is RepxPrinterOption option)
                           {
                               PrintRepx(option);
                               return true;
                           }
                           break;
                       case Symfonia.MF.Reports.Models.DialogBox.DialogResult.No:
                           // Prints to the default printer without showing any list.
                           PrintRepx(new RepxPrinterOption(repxItem, printer.PrinterName, false));
                           return true;
                       case Symfonia.MF.Reports.Models.DialogBox.DialogResult.Cancel:
                           return false;
                       default:
                           // Any other dialog result throws. The catch below turns it into a
                           // message and a false result.
                           throw new ArgumentOutOfRangeException();
                   }

                   return true;

               }
               catch (Exception ex)
               {
                   _dialogService.ShowMessage(ex.Message ?? "");
                   return false;
               }

           }, ProductLabelPrintingServiceMethod.PrintProductLabel, productLabelDataList, productLabel, returnFunction);

        }

        /// <summary>
        /// Makes the given label the only default within its Group. The flag is cleared on every
        /// other label in that group and set on the target, and one SaveChanges commits both
        /// together. An unknown id changes nothing but still reports success. Any exception returns
        /// a failure message with SetLabelDefaultError and the exception text.
        /// </summary>
        public FeedbackMessage SetDefaultPrintLabel(int productionLabelId)
        {
            return Executor.ExecuteMethod(() =>
            {
                try
                {
                    using var dbContext = new ProductionDbContext();
                    var productionLabelToUpdate = dbContext.ProductionProductLabels.FirstOrDefault(x => x.Id == productionLabelId);

                    if (productionLabelToUpdate != null)
                    {
                        // Enumerating this query loads tracked entities, so the flag changes below
                        // are picked up by SaveChanges.
                        var labelsFromSameGroup = dbContext.ProductionProductLabels.Where(x => x.Group == productionLabelToUpdate.Group && x.Id != productionLabelToUpdate.Id);
                        foreach (var label in labelsFromSameGroup)
                        {
                            label.IsDefaultForSelectedGroup = false;
                        }
                        productionLabelToUpdate.IsDefaultForSelectedGroup = true;
                        dbContext.SaveChanges();
                    }

                    return new FeedbackMessage(true, "", "", false);

                }
                catch (Exception e)
                {
                    return new FeedbackMessage(false, _languageManager.CommonManager.SetLabelDefaultError, e.Message, false);
                }


            }, ProductLabelPrintingServiceMethod.SetDefaultPrintLabel, productionLabelId);
        }

        /// <summary>
        /// Resolves the template in this order: null when no order is selected; otherwise the
        /// default label of the product's item group when both exist; otherwise the first label in
        /// group "Etykieta" flagged IsDefaultForSelectedGroup, or null. None of these branches
        /// filters by IsActive.
        /// </summary>
        public ProductionProductLabel GetDefaultProductLabel()
        {
            return Executor.ExecuteMethod(() =>
            {
                using var dbContext = new ProductionDbContext();
                if (_orderRepository.SelectedOrder != null)
                {
                    var itemGroupId = _orderRepository.SelectedOrder.ProductView.ItemGroupId;

                    if (itemGroupId != null)
                    {
                        // Include loads DefaultProductLabel in the same query, so it stays usable
                        // after the context is disposed.
                        var itemGroup = dbContext.ProductionInventoryItemGroups.Where(group => group.Id == itemGroupId)
                            .Include(c => c.DefaultProductLabel).FirstOrDefault();

                        if (itemGroup != null && itemGroup.DefaultProductLabel != null)
                            return itemGroup.DefaultProductLabel;
                    }
                }
                else
                {
                    return null;
                }

                return dbContext.ProductionProductLabels.Where(c => c.IsDefaultForSelectedGroup && (c.Group == "Etykieta"))
                    .FirstOrDefault();
            }, ProductLabelPrintingServiceMethod.GetDefaultProductLabel);
        }

        public ProductionInventory GetInventoryDocumentByStockDockId(int id)
        {
            return Executor.ExecuteMethod(() =>
            {
                using var dbContext = new ProductionDbContext();
                // Returns the first inventory row with that StockDocumentID, or null when there is
                // none.
                var productionInventory = dbContext.ProductionInventorys.FirstOrDefault(x => x.StockDocumentID == id);
                return productionInventory;
            }, ProductLabelPrintingServiceMethod.GetInventoryDocumentByStockDockId, id);
        }

        /// <summary>
        /// Being async void, it gives callers no task to await or observe. The label data is built
        /// once with qty as text and blank delivery fields. "Etykieta zbiorcza" labels print
        /// copiesLabel copies and other labels print qty copies, so qty 12 with copiesLabel 2 gives
        /// 2 labels or 12 labels. It then navigates to the documentation view and closes the
        /// numeric keyboard.
        /// </summary>
        public async void LoadAanPrintProductLabelRepix(int orderId, short qty, int productLabelId, int copiesLabel = 1)
        {
            await Executor.ExecuteMethodAsync(async () =>
            {
                var orderData = GetProductionOrderById(orderId);
                var contractorCode = GetContractorCode();
                var productLabelData = SetProductLabelData(orderData, DateTime.Now, contractorCode,
                                        qty.ToString(), "", "", "", 0);
                var productLabel = GetProductLabelById(productLabelId);
                var productLabelDataList = new List<object>();
                if (productLabel.Group == "Etykieta zbiorcza")
                {
                    for (int i = 0; i < copiesLabel; i++)
                    {
                        productLabelDataList.Add(productLabelData);
                    }
                }
                else
                {
                    for (int i = 0; i < qty; i++)
                    {
                        productLabelDataList.Add(productLabelData);
                    }
                }
                // The printer selection view, if shown, returns to the documentation view.
                var result = await PrintProductLabel(productLabelDataList, productLabel, _ => _views.Documentation);
                _navigationService.SelectedView = _views.Documentation;
                _numericKeyboardServices.CloseNumericKeyboardCommand.Execute(null);
            }, ProductLabelPrintingServiceMethod.LoadAanPrintProductLabelRepix, orderId, qty, productLabelId, copiesLabel);
        }

        /// <summary>
        /// Pairs the data list with the active label's name, layout file and group in a RepxItem
        /// over a fresh XtraReport. A missing or inactive label throws with the NoActiveLabel text,
        /// which PrintProductLabel catches and displays.
        /// </summary>
        public RepxItem ConvertToRepxItem(object dataList, int productLabelId)
        {
            return Executor.ExecuteMethod(() =>
            {
                XtraReport repx = new XtraReport();
                var productLabel = GetProductLabelById(productLabelId);
                if (productLabel != null)
                {
                    RepxItem repxItem = new RepxItem(repx, dataList, productLabel.Name, productLabelId, productLabel.File, productLabel.Group);
                    return repxItem;
                }
                else
                {
                    throw new NullReferenceException(_languageManager.CommonManager.NoActiveLabel);
                }
            }, ProductLabelPrintingServiceMethod.ConvertToRepxItem, dataList, productLabelId);

        }

        /// <summary>
        /// Loads the DevExpress XPO ProductionOrder for the id and returns it as a plain object.
        /// Any exception returns null, and XPO's GetObjectByKey returns null when no row matches.
        /// Each call replaces the process-wide XpoDefault.DataLayer and clears XpoDefault.Session,
        /// which affects every other XPO user in the process.
        /// </summary>
        public object GetProductionOrderById(int OrderID)
        {
            return Executor.ExecuteMethod(() =>
            {
                try
                {
                    IDbConnection connection;
                    using (var dbContext = new ProductionDbContext())
                    {
                        // Only the connection string is taken from the EF context, which is
                        // disposed straight afterwards. XPO opens its own SqlConnection.
                        connection = new SqlConnection(dbContext.Database.Connection.ConnectionString);

                    }

                    var dbProvider =
                        new MSSqlConnectionProvider(connection, AutoCreateOption.SchemaAlreadyExists)
                        { ObjectsOwner = "MF" };
                    var dataLayer = new SimpleDataLayer(dbProvider);

                    XpoDefault.DataLayer = dataLayer;
                    XpoDefault.Session = null;
                    UnitOfWork unitOfWork = new UnitOfWork(XpoDefault.DataLayer);
                    var currentProductionOrder =
                        unitOfWork.GetObjectByKey(typeof(PrilaDex.Manufacturing.Core.Business.ProductionOrder), OrderID);
                    return currentProductionOrder;

                }
                catch (Exception e)
                {
                    return null;
                }

            }, ProductLabelPrintingServiceMethod.GetProductionOrderById, OrderID);
        }

        /// <summary>
        /// Collects the customer code for each plan demand of the selected order that has a sales
        /// order line. It returns a code only when all collected values are the same. [A, A] gives
        /// A, while [A, B], [A, null], [null] and no demands all give an empty string.
        /// </summary>
        public string GetContractorCode()
        {
            return Executor.ExecuteMethod(() =>
            {
                using var dbContext = new ProductionDbContext();
                List<string?> contractorCodes = new List<string?>();
                // When there is no selected order, plan or demand list, the fallback empty list
                // makes the result an empty string.
                var demands = _orderRepository.SelectedOrder?.Plan?.PlanDemands?.Where(c => c.SalesOrderLineId != null) ?? new List<PlanDemand>();

                foreach (var planDemand in demands)
                {
                    // One parameterised query runs per demand, so the number of round trips grows
                    // with the number of demands.
                    var contractorCode = dbContext.Database.SqlQuery<string>(
                         @"SELECT 
                        [CustCode]
                        FROM[MF].[vMFListSalesOrdersAll] where SalesOrderLineID = @salesOrderLineId",
                         new SqlParameter("@salesOrderLineId", planDemand.SalesOrderLineId)
                     ).FirstOrDefault();

                    contractorCodes.Add(contractorCode);
                }

                string? defaultCode = "";
                // Distinct counts null as a value of its own, so a demand whose line has no code
                // prevents a shared code from being used.
                if (contractorCodes.Distinct().Count() == 1)
                {
                    defaultCode = contractorCodes.FirstOrDefault();
                }


                return defaultCode ?? "";
            }, ProductLabelPrintingServiceMethod.GetContractorCode);
        }

        /// <summary>
        /// Reads HM.UZ.kodobcy for the item id and the contractor's Shortcut where HM.UZ.typ is 32.
        /// It returns an empty string when no row matches. A null contractor code is sent as an
        /// empty string and a null item id as 0.
        /// </summary>
        public string GetExternalCode(int? idtw, string ContractorCode)
        {
            return Executor.ExecuteMethod(() =>
            {
                using var dbContext = new ProductionDbContext();
                var sql = @"SELECT HM.UZ.kodobcy 
                    FROM HM.UZ LEFT JOIN 
                    HM.TW ON HM.TW.id = HM.UZ.iduz LEFT OUTER JOIN
                    SSCommon.STContractors ON SSCommon.STContractors.Id = HM.UZ.idkh
                    WHERE SSCommon.STContractors.Shortcut = @contractorCode AND HM.TW.id = @itemId AND HM.UZ.typ = 32";
                return dbContext.Database.SqlQuery<string>(sql,
                    new SqlParameter("@contractorCode", ContractorCode ?? ""),
                    new SqlParameter("@itemId", idtw ?? 0)).FirstOrDefault() ?? "";
            }, ProductLabelPrintingServiceMethod.GetExternalCode, idtw, ContractorCode);


        }

        /// <summary>
        /// Produces one data object per delivery that passes expression, in the order of
        /// documentDto.Deliveries. GetProductLabelData does the per-delivery work, including a
        /// fresh contractor code query, and yields null entries when it fails.
        /// </summary>
        public List<object> GetLabelForDocument(object order, int orderId, InventoryDocumentDTO documentDto, Func<DeliveryDTO, bool> expression)
        {
            return Executor.ExecuteMethod(() =>
            {
                var productLabelDataList = new List<object>();
                foreach (var delivery in documentDto.Deliveries.Where(expression))
                {
                    var productLabelData = GetProductLabelData(order, orderId, documentDto, delivery);
                    productLabelDataList.Add(productLabelData);
                }

                return productLabelDataList;
            }, ProductLabelPrintingServiceMethod.GetLabelForDocument, order, orderId, documentDto, expression);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the template to print with, or null to abort. With no default label, it shows a
        /// message and returns null. Declining to change the label returns the default at once.
        /// Otherwise it loops through the selection view and a three-way confirmation, returning
        /// the current label on No and null on Cancel or on any exception.
        /// </summary>
        public async Task<ProductionProductLabel> AskForChoiceOfLabel()
        {
            return await Executor.ExecuteMethodAsync(async () =>
            {
                var defaultLabel = GetDefaultProductLabel();
                if (defaultLabel == null)
                {
                    _dialogService.ShowMessage(_languageManager.CommonManager
                        .DefaultLabelTemplateNotFoundInProductionManagement);
                    return null;
                }

                var dialogResultAskForLabel = _dialogService.ShowDialog(new DialogParams()
                {
                    Text = _languageManager.CommonManager.PrintLabel + ": " + defaultLabel.Name + ", " +
                           _languageManager.CommonManager.DoYouWantToChangeTheLabel,
                    DialogButtons = DialogButtons.YesNo
                });

                var label = defaultLabel;
                if (dialogResultAskForLabel == DialogResult.No)
                    return label;

                try
                {
                    // Forced to Yes so the selection view opens at least once.
                    dialogResultAskForLabel = DialogResult.Yes;
                    while (dialogResultAskForLabel == DialogResult.Yes)
                    {
                        // Offers the active labels of both label groups. The view returns to the
                        // income document selection view.
                        label = await ShowPrintingLabelsSelectionView(GetProductLabels(c => c.Group == "Etykieta" || c.Group == "Etykieta zbiorcza"),  c => _views.IncomeDocumentToPrintSelection);

                        // Closing the selection without a choice falls back to the default label,
                        // so the confirmation always names a label.
                        if (label == null)
                        {
                            label = defaultLabel;
                        }

                        dialogResultAskForLabel = _dialogService.ShowDialog(new DialogParams()
                        {
                            Text = _languageManager.CommonManager.PrintLabel + ": " + label.Name + ", " +
                                   _languageManager.CommonManager.DoYouWantToPrintLabels,
                            DialogButtons = DialogButtons.YesNoCancel,
                            YesButtonText = _languageManager.CommonManager.Print ?? "",
                            NoButtonText = _languageManager.CommonManager.Change
                        });
                    }

                    // Cancel also navigates back to the income document selection view before
                    // aborting.
                    if (dialogResultAskForLabel == DialogResult.Cancel)
                    {
                        _navigationService.SelectedView = _views.IncomeDocumentToPrintSelection;
                        return null;
                    }
                }
                catch (Exception e)
                {
                    return null;
                }


                return label;
            }, ProductLabelPrintingServiceMethod.AskForChoiceOfLabel);


        }


        /// <summary>
        /// Callback of the single-document quantity dialog. On Yes with a TextValue that parses as
        /// a long, it chooses a template and builds one data object from SelectedDocument's first
        /// delivery. That object is added value times, so "3" gives three identical labels. Text
        /// that does not parse shows a message that fades after FadeTime 2. Whenever arg is
        /// ReturnParameters, the numeric keyboard is closed afterwards, whatever the dialog result.
        /// </summary>
        public async Task PrintLabelForDocument(object arg)
        {
            await Executor.ExecuteMethodAsync(async () =>
            {
                if (arg is ReturnParameters parameters)
                {
                    if (parameters.DialogResult == DialogResult.Yes)
                    {
                        if (parameters.TextValue != null && long.TryParse(parameters.TextValue, out var value))
                        {
                            var label = await AskForChoiceOfLabel();
                            if (label != null)
                            {
                                var document = SelectedDocument;
                                // The stored document must have at least one delivery, because
                                // only the first one is used.
                                var delivery = SelectedDocument.Deliveries[0];
                                var order = GetProductionOrderById(_orderRepository.SelectedOrder.ID);
                                var productLabelData = GetProductLabelData(order, _orderRepository.SelectedOrder.ID, document, delivery);

                                var productLabelDataList = new List<object>();
                                for (var i = 0; i < value; i++)
                                {
                                    productLabelDataList.Add(productLabelData);
                                }

                                var printProductLabel = await PrintProductLabel(productLabelDataList, label, _ => _views.IncomeDocumentToPrintSelection);
                                _navigationService.SelectedView = _views.IncomeDocumentToPrintSelection;
                            }
                        }
                        else
                        {
                            await Task.Factory.StartNew(() =>
                            {
                                _dialogService.ShowMessage(new DialogParams()
                                {
                                    FadeOptions = new FadeOptions() { FadeTime = 2 },
                                    Text = _languageManager.CommonManager.ThereWasAProblemReadingTheNumber ?? "",
                                    YesButtonText = "Ok",
                                });
                            });
                        }

                    }

                    _numericKeyboardServices.CloseNumericKeyboardCommand.Execute(null);
                }
            }, ProductLabelPrintingServiceMethod.PrintLabelForDocument, arg);
        }

        /// <summary>
        /// Callback of the single-serial quantity dialog, with the same parsing and keyboard rules
        /// as PrintLabelForDocument. The data comes from SelectedNumber: its order, QtyMaked as the
        /// quantity and its Number as delivery number and name. The document number is the selected
        /// order's DocNumber.
        /// </summary>
        public async Task PrintLabelForSerialNumber(object arg)
        {
            await Executor.ExecuteMethod(async () =>
            {
                if (arg is ReturnParameters parameters)
                {
                    if (parameters.DialogResult == DialogResult.Yes)
                    {
                        if (parameters.TextValue != null && long.TryParse(parameters.TextValue, out var value))
                        {
                            var label = await AskForChoiceOfLabel();
                            if (label != null)
                            {
                                var selectedNumber = SelectedNumber;

                                string contractorCode = GetContractorCode();
                                var productLabelData = SetProductLabelData(GetProductionOrderById(SelectedNumber.IdOrder), DateTime.Now, contractorCode, SelectedNumber.QtyMaked.ToString(), SelectedNumber.Number,  _orderRepository.SelectedOrder.DocNumber, SelectedNumber.Number, SelectedNumber.IdNumber);

                                var productLabelDataList = new List<object>();
                                for (var i = 0; i < value; i++)
                                {
                                    productLabelDataList.Add(productLabelData);
                                }


                                var printProductLabel = await PrintProductLabel(productLabelDataList, label, _ => _views.SerialNumberToPrintSelection);
                                _navigationService.SelectedView = _views.SerialNumberToPrintSelection;
                            }
                        }
                        else
                        {
                            await Task.Factory.StartNew(() =>
                            {
                                _dialogService.ShowMessage(new DialogParams()
                                {
                                    FadeOptions = new FadeOptions() { FadeTime = 2 },
                                    Text = _languageManager.CommonManager.ThereWasAProblemReadingTheNumber ?? "",
                                    YesButtonText = "Ok",
                                });
                            });
                        }

                    }

                    _numericKeyboardServices.CloseNumericKeyboardCommand.Execute(null);
                }
            }, ProductLabelPrintingServiceMethod.PrintLabelForSerialNumber, arg);
        }


        /// <summary>
        /// The quantity text is QtyAfterCorrection when set, otherwise QTY. The date is the
        /// document date, or the current time when absent. The delivery's Number, Code and Id fill
        /// the delivery fields, with Id falling back to 0. Any exception returns null, which
        /// callers add to their lists unchanged.
        /// </summary>
        public object GetProductLabelData(object order, int orderId, InventoryDocumentDTO doc, DeliveryDTO delivery)
        {
            return Executor.ExecuteMethod(() =>
            {
                try
                {

                    var quantity = "";
                    if (doc.QtyAfterCorrection != null)
                    {
                        quantity = doc.QtyAfterCorrection.ToString();
                    }
                    else
                    {
                        quantity = doc.QTY.ToString();
                    }
                    string contractorCode = GetContractorCode();
                    var productLabelData = SetProductLabelData(order, doc.DocumentDate ?? DateTime.Now, contractorCode,
                        quantity, delivery.Number.ToString(), doc.DocumentNumber, delivery.Code, delivery.Id ?? 0);

                    return productLabelData;
                }
                catch (Exception e)
                {
                    return null;
                }


            }, ProductLabelPrintingServiceMethod.GetProductLabelData, order, orderId, doc, delivery);

        }

        /// <summary>
        /// Each item shows the label Name and is flagged by IsDefaultForSelectedGroup. A selected
        /// ProductionProductLabel is returned as is, and a null result returns null. Any other
        /// non-null result returns the default label, or shows a message and returns null when no
        /// default exists.
        /// </summary>
        public async Task<ProductionProductLabel> ShowPrintingLabelsSelectionView(IEnumerable<ProductionProductLabel> labels, Func<object, NavigationDataTemplate> returnMethod)
        {
            return await Executor.ExecuteMethodAsync(async () =>
            {
                ProductionProductLabel label;
                // Looked up before the view opens, although it is only used in the final fallback.
                var defaultLabel = GetDefaultProductLabel();

                var selectionDialogItems = new List<SelectionItem>();
                foreach (var productLabel in labels)
                {
                    selectionDialogItems.Add(new SelectionItem(productLabel.Name, productLabel, productLabel.IsDefaultForSelectedGroup));
                }

                SelectionParam selectionParam = new SelectionParam(returnMethod)
                {
                    ItemSource = selectionDialogItems
                };



                var result = await _navigationService.ShowSelectionView<ProductionProductLabel>(selectionParam);
                if (result is ProductionProductLabel selectedLabel)
                {
                    label = selectedLabel;
                    return label;
                }

                if (result == null)
                {
                    return null;
                }
                else
                {
                    if (defaultLabel == null)
                    {
                        _dialogService.ShowMessage(_languageManager.CommonManager.DefaultLabelTemplateNotFoundInProductionManagement ?? "");
                        return null;
                    }
                    else
                    {
                        return defaultLabel;
                    }

                }


            }, ProductLabelPrintingServiceMethod.ShowPrintingLabelsSelectionView, labels, returnMethod);
        }

        /// <summary>
        /// Loads the layout bytes held by the RepxItem into its XtraReport and prints to the named
        /// printer. The print tool is created first but prints only after LoadLayout, so the loaded
        /// layout is what gets printed. The memory stream is disposed as soon as the layout is
        /// read.
        /// </summary>
        public void PrintRepx(RepxPrinterOption printerOption)
        {
            Executor.ExecuteMethod(() =>
            {
                using var reportPrintTool = new ReportPrintTool(printerOption.RepxItem.XtraReport);
                using (MemoryStream ms = new MemoryStream(printerOption.RepxItem.Bytes))
                {
                    printerOption.RepxItem.XtraReport.LoadLayout(ms);
                }

                reportPrintTool.Print(printerOption.Printer);
            }, ProductLabelPrintingServiceMethod.PrintRepx, printerOption);
        }

        /// <summary>
        /// Builds the anonymous record that report layouts bind to by property name, so renaming a
        /// property would break the templates. Product, plan and order fields come from the
        /// repository's selected order. The order argument appears only inside CompanyLogo. The
        /// default string arguments are the placeholder text used when no real values are given.
        /// </summary>
        public object SetProductLabelData(object order, DateTime dataDokumentu, string contractorCode, string incomeQuantity = "Ilosc", string deliveryNumber = "Numer dostawy", string documentNumber = "Numer dokumentu", string deliveryName = "Nazwa dostawy", int deliveryId = 0)
        {
            return Executor.ExecuteMethod<object>(() =>
            {
                // Missing dimensions become null, but missing DeliveryDays becomes an empty
                // string. ExternalCode runs one more SQL query each time a record is built.
                return new
                {
                    OrderDate = dataDokumentu,
                    IncomeQuantity = incomeQuantity,
                    DocumentNumber = documentNumber,
                    DeliveryNumber = deliveryNumber,
                    DeliveryNumberRaw = deliveryName,
                    DeliveryId = deliveryId,
                    CompanyName = _databaseRepository.SelectedDatabase?.CompanyName,
                    Barcode = _orderRepository.SelectedOrder.ProductView.Barcode ?? "",
                    Code = _orderRepository.SelectedOrder.ProductView.ItemCode,
                    Name = _orderRepository.SelectedOrder.ProductView.ItemName,
                    Group = _orderRepository.SelectedOrder?.Plan?.Number ?? "",
                    GroupNumber = _orderRepository.SelectedOrder.DocNumber,
                    Length = (_orderRepository.SelectedOrder.ProductView.Length.HasValue
                        ? _orderRepository.SelectedOrder.ProductView.Length.ToString()
                        : null),
                    Width = (_orderRepository.SelectedOrder.ProductView.Width.HasValue
                        ? _orderRepository.SelectedOrder.ProductView.Width.ToString()
                        : null),
                    Weight = (_orderRepository.SelectedOrder.ProductView.Weight.HasValue
                        ? _orderRepository.SelectedOrder.ProductView.Weight.ToString()
                        : null),
                    Volume = (_orderRepository.SelectedOrder.ProductView.Volume.HasValue
                        ? _orderRepository.SelectedOrder.ProductView.Volume.ToString()
                        : null),
                    Height = (_orderRepository.SelectedOrder.ProductView.Height.HasValue
                        ? _orderRepository.SelectedOrder.ProductView.Height.ToString()
                        : null),
                    DeliveryDays = (_orderRepository.SelectedOrder.ProductView.DeliveryDays.HasValue
                        ? _orderRepository.SelectedOrder.ProductView.DeliveryDays.ToString()
                        : ""),
                    GroupCode = _orderRepository.SelectedOrder.ProductView?.ItemGroup?.Code,
                    GroupName = _orderRepository.SelectedOrder.ProductView?.ItemGroup?.Name,
                    Comments = _orderRepository.SelectedOrder?.Receipt?.Comments,
                    AdditionalString1 = _orderRepository.SelectedOrder.AdditionalString1,
                    AdditionalString2 = _orderRepository.SelectedOrder.AdditionalString2,
                    AdditionalNum1 = _orderRepository.SelectedOrder.AdditionalNum1.ToString(),
                    AdditionalNum2 = _orderRepository.SelectedOrder.AdditionalNum2.ToString(),
                    AdditionalDate = _orderRepository.SelectedOrder.AdditionalDate.ToString(),
                    AdditionalDate2 = _orderRepository.SelectedOrder.AdditionalDate2.ToString(),
                    AdditionalBool1 = _orderRepository.SelectedOrder.AdditionalBool1.ToString(),
                    AdditionalBool2 = _orderRepository.SelectedOrder.AdditionalBool2.ToString(),
                    AdditionalCmbValue1 = _orderRepository.SelectedOrder.AdditionalCmbValue1,
                    AdditionalCmbValue2 = _orderRepository.SelectedOrder.AdditionalCmbValue2,
                    AllAdditionalFiels = _orderRepository.SelectedOrder.AllAdditionalFields,
                    ClassificationNames = _orderRepository.SelectedOrder.ProductClassifications,
                    QuantityProduced = _orderRepository.SelectedOrder.QtyProduced.ToString(),
                    QuantityPlanned = _orderRepository.SelectedOrder.QTYPlanned.ToString(),
                    ContractorCode = contractorCode,
                    ExternalCode = GetExternalCode(_orderRepository.SelectedOrder.ProductView.HMID, contractorCode),
                    Remark = _orderRepository.SelectedOrder.Comments,
                    CompanyLogo = new { order },
                };
            }, ProductLabelPrintingServiceMethod.SetProductLabelData, order, dataDokumentu, contractorCode, incomeQuantity,

                deliveryNumber, documentNumber, deliveryName, deliveryId);

        }
        #endregion
    }
}
