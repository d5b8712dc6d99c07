/*
 * Records a trash item as received into stock at its destination site. It checks the selected
 * user's inventory permission and the site's validity, then builds a ProductionInventory record
 * and a matching integration InventoryDocument with one position. It asks the global integration
 * service to create the income document. On success, it copies the returned numbers and IDs onto
 * the record and saves it. The method depends on the user and order currently selected in the
 * repositories, and reports back a feedback message paired with the affected records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Symfonia.MF.Reports.Common.Enums;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Interface.IRepository;
using Symfonia.MF.Reports.Interface.IServices;
using Symfonia.MF.Reports.Interface.IRepository.ErpFieldsConfiguration.ErpFieldsConfigMetaDatas;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Trash;
using Symfonia.MF.Reports.Models.Utils;
using Symfonia.MF.Reports.Interface.IRepository.Base;
using static Symfonia.MF.Reports.Common.Defs;
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Models.Operation;
using Symfonia.MF.Reports.Common.Resources;
using static PrilaDex.Manufacturing.Core.ErpTables;
using Symfonia.MF.Reports.Models.Plan;

namespace PrilaDex.Reports.Services.Services.Bom
{
    public partial class BomService : IBomService
    {
        /// <summary>
        /// Returns a success or failure message plus the records involved; the list is null when
        /// nothing was attempted, and it also carries the unsaved record when the integration call
        /// returns an error.
        /// </summary>
        private Tuple<FeedbackMessage, List<object>> MakeTrashIncomeDocument(MakeInventoryDocumentParam makeInventoryDocumentParam)
        {
            var trashItem = makeInventoryDocumentParam.TrashItem;
            // A trash item without a destination site is checked against site 0.
            if (!this._permissionService.HasUserPermissionToInventory(this._userRepository.SelectedUser.ERPUserID.Value, trashItem.DestSiteId ?? 0)) return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, this._languageManager.CommonManager.NoPermissionSystemUserToInventory, "", false), null);

            // An invalid site skips all document work and falls through to the generic operation
            // error at the end.
            if (this._inventoryService.IsInventoryValid(trashItem.DestSiteId))
            {
                var price = trashItem.UnitPrice;
                Guid documentGuid = Guid.NewGuid();

                // The document type is looked up per order type, so each order type needs its own
                // trash income type configured; without one the method stops before anything is
                // created.
                VExtStockDocTypes productionType = this._documentsService.GetInventoryDocumentType(DockType.TRASH_INCOME_DOCUMENT, this._orderRepository.SelectedOrder.OrderType.ID);
                if (productionType == null) return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, this._languageManager.CommonManager.NotConfiguredDefaultTypeInIncomeDocument ?? "", "", false), null);
                // The same GUID string ties the local record to this creation attempt; the record
                // is filled in further after the integration call succeeds.
                var document = this.CreateTrashIncomeDocument(productionType, documentGuid.ToString(), this._orderRepository.SelectedOrder, makeInventoryDocumentParam.IncomeQuantity, price, trashItem);
                var documents = new List<ProductionInventory> { document };

                PrilaDex.Manufacturing.Integration.Model.InventoryDocument inventoryDocument = new PrilaDex.Manufacturing.Integration.Model.InventoryDocument()
                {
                    InventoryCode = this._inventoryService.GetErpSiteCodeById(trashItem.DestSiteId),
                    DocumentType = document.ExternalType,
                    ReceivedBy = this._settingsService.GetSettingShowWorkerCodeOnDocuments() ? this._userRepository.SelectedUser.Code : "",
                    ContractorCode = makeInventoryDocumentParam.ContractorCode,
                };

                // The integration document carries exactly one position, mirroring the single
                // local record; a record without a BOM line sends -1.
                inventoryDocument.DocumentPositions.Add(new PrilaDex.Manufacturing.Integration.Model.InventoryDocumentPosition()
                {
                    Quantity = makeInventoryDocumentParam.IncomeQuantity,
                    Price = price,
                    UnitOfMeasure = trashItem.ItemUoM,
                    ProductCode = trashItem.ProductCode,
                    ProductId = (int)trashItem.ProductId,
                    BOMLineID = document.BOMLineID ?? -1
                });

                using (var context = new ProductionDbContext())
                {
                    var config = new { 
                        EnableLotNumbers = this._orderRepository.SelectedOrder.EnableLotNumbers, 
                        EnableSerialNumbers = this._orderRepository.SelectedOrder.EnableSerialNumbers, 
                        SequencePattern = this._orderRepository.SelectedOrder.SequencePattern };

                    var incomeDocumentNumberInfo = new PrilaDex.Manufacturing.Integration.Utils.DocumentNumberInfo(null, null);

                    // Only the exact setting value "1" sends the document to the buffer; a missing
                    // setting or any other value posts it directly.
                    var buforSetting = this._settingsService.GetProductionSetting(SETTINGS_MANUFACTURE_TRASHTOBUFOR);

                    bool movedToBufor = false;
                    if (buforSetting?.Value == "1")
                    {
                        movedToBufor = true;
                    }

                    // Falls back to receipt group 0 when the order has no receipt ID (looked up as
                    // -1) or no receipt is found.
                    int productGroup = this._unitOfWork.ProductionReceipts.Get(this._orderRepository.SelectedOrder.ReceiptID ?? -1)?.ReceiptGroup ?? 0;

                    var result = PrilaDex.Manufacturing.Common.GlobalIntegration.IntegrationService.CreateIncomeDocument(Symfonia.MF.Reports.Data.DatabaseConnectionSupplier.SAConnectionString, inventoryDocument, this._orderRepository.SelectedOrder.ID, this._orderRepository.SelectedOrder.DocNumber, incomeDocumentNumberInfo, "PMF", movedToBufor, null, 1, "", productGroup, "");

                    // A Success whose return value is not income-document info still produces the
                    // success message, but the local record is neither filled in nor saved.
                    if (result is PrilaDex.Manufacturing.Integration.Utils.Result.Success success)
                    {
                        var resultsOfCreatingIncomeDocument = success.ReturnValue as PrilaDex.Manufacturing.Integration.Utils.Result.DocumentsResultsInfo.IncomeDocumentInfo;
                        if (resultsOfCreatingIncomeDocument != null)
                        {
                            document.DocumentLP = resultsOfCreatingIncomeDocument.DocumentLp;
                            document.DocumentNumber = resultsOfCreatingIncomeDocument.DocumentNumber;
                            // Status 10 marks a directly posted document and 100 one left in the
                            // buffer.
                            if (!movedToBufor)
                                document.Status = 10;
                            else
                                document.Status = 100;
                            document.StockDocLineID = resultsOfCreatingIncomeDocument.StockDocLineId;
                            document.StockDocumentID = resultsOfCreatingIncomeDocument.StockDocumentId;
                            document.DocumentDate = DateTime.Now;

                            // Encodes the order's numbering mode: 0 for none, 1 for serial numbers
                            // only, 2 for lot numbers only. Combinations outside these cases, such
                            // as both enabled or serial true with lots null, stay 0.
                            short finalNumerationTypeSerial = 0;
                            if ((config.EnableSerialNumbers == null && config.EnableLotNumbers == null) || (config.EnableSerialNumbers == false && config.EnableLotNumbers == false))
                            {
                                finalNumerationTypeSerial = 0;
                            }
                            else
                            {
                                if (config.EnableSerialNumbers == true && config.EnableLotNumbers == false)
                                {
                                    finalNumerationTypeSerial = 1;
                                }
                                if (config.EnableSerialNumbers == false && config.EnableLotNumbers == true)
                                {
                                    finalNumerationTypeSerial = 2;
                                }
                            }
                            document.TypeSerialNumbers = finalNumerationTypeSerial;

                            // Saving happens only after the ERP identifiers, number, status and
                            // numbering type are set, so the stored record always reflects the
                            // created document.
                            this._documentsService.AddDocumentToDatabase(documents);
                            // Hands the full integration result back to the caller through the
                            // parameter object.
                            makeInventoryDocumentParam.Result = resultsOfCreatingIncomeDocument;
                        }

                        return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(true, this._languageManager.CommonManager.DocumentAddedCorrectly, "", false), documents.Cast<object>().ToList());
                    }
                    else if (result is PrilaDex.Manufacturing.Integration.Utils.Result.Error error)
                    {
                        // The record returned here was never saved, and its ERP fields remain
                        // unset.
                        return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, error.Message, "", false), documents.Cast<object>().ToList());
                    }
                }
            }
            // Reached when the site is invalid or the integration result is neither Success nor
            // Error.
            return new Tuple<FeedbackMessage, List<object>>(new FeedbackMessage(false, this._languageManager.CommonManager.OperationError, "", false), null);
        }
    }
}
