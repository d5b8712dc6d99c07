/*
 * Builds unsaved ProductionInventory records for production income, trash income and quantity
 * corrections, checks proposed corrections, and reads confirmed income and trash records of an
 * order from ProductionDbContext. Every member runs its body through Executor.ExecuteMethod,
 * passing a BomServiceMethod value and its own arguments. The creating methods stamp the current
 * user from _userRepository.SelectedUser, and the plain and trash income builders also take the
 * order number and ID from _orderRepository.SelectedOrder, so both selections must be set first.
 * CanCreateIncomeCorrection and GetQuantityCorrection read QtyAfterCorrection, which
 * GetQuantityAfterCorrection fills on the DTOs; while it is still null they fall back to the
 * document's own QTY.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Common.Language;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Interface.IObsoleteRepository;
using Symfonia.MF.Reports.Interface.IRepository;
using Symfonia.MF.Reports.Interface.IServices;
using Symfonia.MF.Reports.Common.Language.MainManager;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Models.Delivery;
using Symfonia.MF.Reports.Models.Document;
using Symfonia.MF.Reports.Models.Order;
using Symfonia.MF.Reports.Models.Trash;
using Symfonia.MF.Reports.Models.Utils;
using Symfonia.MF.Reports.Models;
using static PrilaDex.Manufacturing.Core.ErpTables;

namespace PrilaDex.Reports.Services.Services.Bom;

public partial class BomService : IBomService
{
    /// <summary>
    /// Returns a new correction record linked to an existing confirmed income document; nothing is
    /// saved here. The quantity is stored as given, so a value from GetQuantityCorrection is the
    /// signed change, not the new total.
    /// </summary>
    public ProductionInventory CreateIncomeCorrectionDocument(VExtStockDocTypes incomeDocCorrectionType, decimal? quantity,
        Order order, InventoryDocumentDTO inventoryDocumentDTO) =>
        Executor.ExecuteMethod(() =>
        {
            // Parent, internal document, number, stock document ID and inventory all come from the
            // corrected document's DTO, while the order ID and number come from the order
            // argument. The record starts in the not-exported status with no document date.
            var incomeCorrectionProductionInventory = new ProductionInventory
            {
                ParentDocId = inventoryDocumentDTO.ID,
                OrderID = order.ID,
                OrderNumber = order.DocNumber,
                Status = (int)ProductStockStatus.ProductionInventoryNotExport,
                ExternalType = incomeDocCorrectionType.Code,
                StockDocKind = (short)StockDocKind.ProductionIncomeCorrection,
                IsCorrection = true,
                InternalDocID = inventoryDocumentDTO.InternalDocId,
                CorrectionToNr = inventoryDocumentDTO.DocumentNumber,
                CorrectionToId = inventoryDocumentDTO.StockDockId,
                CorrectionType = (int)IncomeCorrectionType.CorrectionQuantity,
                DocumentDate = null,
                CreateDate = DateTime.Now
            };
            // A missing user code is stored as an empty string; SelectedUser itself must not be
            // null.
            incomeCorrectionProductionInventory.CreatedBy = _userRepository.SelectedUser.Code ?? "";
            incomeCorrectionProductionInventory.BOMLineID = null;
            incomeCorrectionProductionInventory.TrashLine = null;
            incomeCorrectionProductionInventory.DocumentLP = 0;
            incomeCorrectionProductionInventory.ItemID = order.ProductView.HMID;
            incomeCorrectionProductionInventory.UoM = order.ItemUoM;
            incomeCorrectionProductionInventory.ItemPrice = 0;
            incomeCorrectionProductionInventory.DocLineValue = 0;
            // Example: original QTY 10 with no earlier correction and a requested 8 gives
            // GetQuantityCorrection 8 - 10 = -2, which lands here unchanged.
            incomeCorrectionProductionInventory.QTY = quantity;
            incomeCorrectionProductionInventory.InventoryID = inventoryDocumentDTO.InventoryId;
            incomeCorrectionProductionInventory.StockDocLineID = 0;
            // The line number is fixed at 1 and CorrectionToLineID points at the corrected line.
            incomeCorrectionProductionInventory.CorrectionToLp = 1;
            incomeCorrectionProductionInventory.CorrectionToLineID = inventoryDocumentDTO.StockDocLineID;
            incomeCorrectionProductionInventory.IsTrash = false;
            incomeCorrectionProductionInventory.DeliveryID = null;
            incomeCorrectionProductionInventory.InfoMessage = null;
            incomeCorrectionProductionInventory.Attribute1 = null;
            incomeCorrectionProductionInventory.Attribute2 = null;
            // A new record starts its optimistic lock counter at 1, with price, line value and
            // stock line ID at zero.
            incomeCorrectionProductionInventory.OptimisticLockField = 1;
            return incomeCorrectionProductionInventory;
        }, BomServiceMethod.CreateIncomeCorrectionDocument, incomeDocCorrectionType, quantity, order,
            inventoryDocumentDTO);

    /// <summary>
    /// Builds an unsaved income record for a trash line: site, product and unit come from
    /// trashItem, and TrashLine keeps its ID so GetTrashDocuments(Trash) can find the record later.
    /// Order number and ID are read from _orderRepository.SelectedOrder. CreateDate is today's date
    /// with no time part, unlike DateTime.Now in the correction builder.
    /// </summary>
    public ProductionInventory CreateTrashIncomeDocument(VExtStockDocTypes inventoryDocumentType, string documentGuid,
        Order selectedOrder, decimal incomeQuantity, decimal unitItemPrice, Trash trashItem) =>
        Executor.ExecuteMethod(() => new ProductionInventory
        {
            InternalDocID = documentGuid,
            CreateDate = DateTime.Today,
            CreatedBy = _userRepository.SelectedUser.Code ?? "",
            StockDocKind = (short)StockDocKind.ProductionIncome,
            OrderNumber = _orderRepository.SelectedOrder.DocNumber,
            ExternalType = inventoryDocumentType.Code,
            Status = (int?)ProductStockStatus.ProductionInventoryNotExport,
            InventoryID = trashItem.DestSiteId,
            ItemID = trashItem.ProductId,
            UoM = trashItem.ItemUoM,
            QTY = Convert.ToDecimal(incomeQuantity),
            ItemPrice = unitItemPrice,
            OrderID = _orderRepository.SelectedOrder.ID,
            IsCorrection = false,
            IsTrash = true,
            TrashLine = trashItem.Id
        }, BomServiceMethod.CreateTrashIncomeDocument, inventoryDocumentType, documentGuid, selectedOrder,
            incomeQuantity, unitItemPrice, trashItem);

    /// <summary>
    /// Builds an unsaved production income record for the order's product: the inventory is
    /// selectedOrder.SelectedSite, the item is ProductView.HMID and the unit is ItemUoM. Order
    /// number and ID are taken from _orderRepository.SelectedOrder.
    /// </summary>
    public ProductionInventory CreateIncomeDocument(VExtStockDocTypes inventoryDocumentType, string documentGuid,
        Order selectedOrder, decimal incomeQuantity, decimal unitItemPrice) =>
        Executor.ExecuteMethod(() => new ProductionInventory
        {
            InternalDocID = documentGuid,
            CreateDate = DateTime.Today,
            CreatedBy = _userRepository.SelectedUser.Code ?? "",
            StockDocKind = (short)StockDocKind.ProductionIncome,
            OrderNumber = _orderRepository.SelectedOrder.DocNumber,
            ExternalType = inventoryDocumentType.Code,
            Status = (int?)ProductStockStatus.ProductionInventoryNotExport,
            InventoryID = selectedOrder.SelectedSite.Id,
            ItemID = selectedOrder.ProductView.HMID,
            UoM = selectedOrder.ItemUoM,
            QTY = Convert.ToDecimal(incomeQuantity),
            ItemPrice = unitItemPrice,
            OrderID = _orderRepository.SelectedOrder.ID,
            IsCorrection = false
        }, BomServiceMethod.CreateIncomeDocument, inventoryDocumentType, documentGuid, selectedOrder, incomeQuantity,
            unitItemPrice);

    /// <summary>
    /// Returns true only when every given ID matches an ExtSiteID among the sites from
    /// _inventoryService.GetSites(); an empty sequence yields true.
    /// </summary>
    public bool AreInventoriesValid(IEnumerable<int> inventoriesId) =>
        Executor.ExecuteMethod(() =>
        {
            // Site IDs are loaded once into a list so the loop does not call GetSites for each ID.
            var inventories =
                _inventoryService.GetSites().Select(x => x.ExtSiteID).ToList();

            foreach (var inventoryId in inventoriesId)
            {
                var any = inventories.Any(x => x == inventoryId);
                // Stops at the first ID that is not found.
                if (any is false) return false;
            }

            return true;
        }, BomServiceMethod.AreInventoriesValid, inventoriesId);

    /// <summary>
    /// IncomeQuantity is the quantity the document should have after the correction. A failure
    /// returns a FeedbackMessage with false and a localized message; the rules only allow lowering
    /// the quantity.
    /// </summary>
    public FeedbackMessage CanCreateIncomeCorrection(MakeInventoryDocumentParam documentParam) =>
        Executor.ExecuteMethod(() =>
        {
            // Negative targets are rejected; zero passes this check.
            if (documentParam.IncomeQuantity < 0)
                return new FeedbackMessage(false, _languageManager.CommonManager.QtyAfterCorrectionMustBeGreaterThanZero, "", false);

           // With no correction applied yet, the target must be strictly below the original QTY,
           // e.g. QTY 10: 10 is rejected and 9 passes. QTY.Value throws if QTY is null.
           if (documentParam.InventoryDocumentToCorrection.QtyAfterCorrection == null
               && documentParam.IncomeQuantity >= documentParam.InventoryDocumentToCorrection.QTY.Value)
               return new FeedbackMessage(false, _languageManager.CommonManager.QtyAfterCorrectionMustBeLowerThanDocumentQty, "", false);

            // Once QtyAfterCorrection is known, the target must be strictly below it, e.g. after
            // 7: 7 is rejected and 6 passes.
            if (documentParam.InventoryDocumentToCorrection.QtyAfterCorrection != null
                && documentParam.InventoryDocumentToCorrection.QtyAfterCorrection <= documentParam.IncomeQuantity)
                return new FeedbackMessage(false, _languageManager.CommonManager.QtyAfterCorrectionMustBeLowerThanDocumentQty, "", false);

            // All checks passed.
            return new FeedbackMessage(true, "", "", false);
        }, BomServiceMethod.CanCreateIncomeCorrection, documentParam);

    /// <summary>
    /// Lists the order's confirmed production income records that are neither corrections nor
    /// trash, mapped to DTOs with contractor and external codes. Any exception gives null, not an
    /// empty list, so callers must check for null.
    /// </summary>
    public ICollection<InventoryDocumentDTO> GetIncomeDocumentToCorrection(int orderId)
    {
        return Executor.ExecuteMethod(() =>
        {
            ICollection<InventoryDocumentDTO> documentsDTO;
            try
            {
                using (var context = new ProductionDbContext())
                {
                    // The first ToList loads the filtered rows so the anonymous projection runs in
                    // memory, where GetContractorCode and GetExternalCode can be called.
                    // GetContractorCode(orderId) runs twice per row, once for ContractorCode and
                    // once as input to GetExternalCode.
                    documentsDTO = context.ProductionInventorys.Where(x =>
                            x.OrderID == orderId
                            && x.StockDocKind == (short)StockDocKind.ProductionIncome
                            && x.IsCorrection == false
                            && x.IsTrash == false
                            && x.Status == (int)ProductStockStatus.ProductionInventoryConfirmed)
                        .ToList()
                        .Select(c => new
                        {
                            c.Id,
                            c.DocumentDate,
                            c.InventoryID,
                            c.QTY,
                            c.DocumentNumber,
                            c.InternalDocID,
                            c.CorrectionToNr,
                            c.CorrectionToId,
                            c.StockDocumentID,
                            c.StockDocLineID,
                            ContractorCode = GetContractorCode(orderId),
                            ExternalCode = GetExternalCode(c.ItemID, GetContractorCode(orderId))
                        })
                        .ToList().Select(c => new InventoryDocumentDTO
                        {
                            ID = c.Id,
                            DocumentDate = c.DocumentDate,
                            InventoryId = c.InventoryID,
                            QTY = c.QTY,
                            DocumentNumber = c.DocumentNumber,
                            InternalDocId = c.InternalDocID,
                            CorrectionToNr = c.CorrectionToNr,
                            CorrectionToId = c.CorrectionToId,
                            StockDockId = c.StockDocumentID,
                            StockDocLineID = c.StockDocLineID,
                            ContractorCode = c.ContractorCode,
                            ExternalCode = c.ExternalCode
                        }).ToList();
                }
            }
            catch (Exception)
            {
                // The exception is swallowed here, so Executor never sees it.
                return null;
            }

            return documentsDTO;
        }, BomServiceMethod.GetIncomeDocumentToCorrection, orderId);
    }

    /// <summary>
    /// Runs the same filter and mapping as GetIncomeDocumentToCorrection and also returns null on
    /// any exception.
    /// </summary>
    public IEnumerable<InventoryDocumentDTO> GetIncomeDocumentByTypeSerialNumber(int orderId,
        int typeSerialNumbers) =>
        Executor.ExecuteMethod(() =>
        {
            ICollection<InventoryDocumentDTO> documentsDTO;

            using (var context = new ProductionDbContext())
            {
                // The try sits inside the using block, so the context is disposed even when null
                // is returned.
                try
                {
                    documentsDTO = context.ProductionInventorys.Where(x =>
                            x.OrderID == orderId
                            && x.StockDocKind == (short)StockDocKind.ProductionIncome
                            && x.IsCorrection == false
                            && x.IsTrash == false
                            && x.Status == (int)ProductStockStatus.ProductionInventoryConfirmed)
                        .ToList()
                        .Select(c => new
                        {
                            c.Id,
                            c.DocumentDate,
                            c.InventoryID,
                            c.QTY,
                            c.DocumentNumber,
                            c.InternalDocID,
                            c.CorrectionToNr,
                            c.CorrectionToId,
                            c.StockDocumentID,
                            c.StockDocLineID,
                            ContractorCode = GetContractorCode(orderId),
                            ExternalCode = GetExternalCode(c.ItemID, GetContractorCode(orderId))
                        })
                        .ToList().Select(c => new InventoryDocumentDTO
                        {
                            ID = c.Id,
                            DocumentDate = c.DocumentDate,
                            InventoryId = c.InventoryID,
                            QTY = c.QTY,
                            DocumentNumber = c.DocumentNumber,
                            InternalDocId = c.InternalDocID,
                            CorrectionToNr = c.CorrectionToNr,
                            CorrectionToId = c.CorrectionToId,
                            StockDockId = c.StockDocumentID,
                            StockDocLineID = c.StockDocLineID,
                            ContractorCode = c.ContractorCode,
                            ExternalCode = c.ExternalCode
                        }).ToList();    
                }
                catch (Exception)
                {
                    return null;
                }
            }


            return documentsDTO;
        }, BomServiceMethod.GetIncomeDocumentByTypeSerialNumber, orderId, typeSerialNumbers);

    /// <summary>
    /// Same filter and mapping as GetIncomeDocumentToCorrection, but with no try/catch, so
    /// exceptions reach Executor.ExecuteMethod.
    /// </summary>
    public IEnumerable<InventoryDocumentDTO> GetIncomeDocumentByTypeSerialNumberId(int orderId, int serialNumberId) =>
        Executor.ExecuteMethod(() =>
        {
            using (var context = new ProductionDbContext())
            {
                // The final Select over the loaded list is not materialized, so each enumeration
                // builds fresh DTOs and calls GetContractorCode and GetExternalCode again. Values
                // set on one pass, such as QtyAfterCorrection, are not seen on the next pass. The
                // data is already in memory, so disposing the context does not break enumeration.
                return context.ProductionInventorys.Where(x =>
                        x.OrderID == orderId
                        && x.StockDocKind == (short)StockDocKind.ProductionIncome
                        && x.IsCorrection == false
                        && x.IsTrash == false
                        && x.Status == (int)ProductStockStatus.ProductionInventoryConfirmed)
                    .ToList()
                    .Select(c => new
                    {
                        c.Id,
                        c.DocumentDate,
                        c.InventoryID,
                        c.QTY,
                        c.DocumentNumber,
                        c.InternalDocID,
                        c.CorrectionToNr,
                        c.CorrectionToId,
                        c.StockDocumentID,
                        c.StockDocLineID,
                        ContractorCode = GetContractorCode(orderId),
                        ExternalCode = GetExternalCode(c.ItemID, GetContractorCode(orderId))
                    })
                    .ToList().Select(c => new InventoryDocumentDTO
                    {
                        ID = c.Id,
                        DocumentDate = c.DocumentDate,
                        InventoryId = c.InventoryID,
                        QTY = c.QTY,
                        DocumentNumber = c.DocumentNumber,
                        InternalDocId = c.InternalDocID,
                        CorrectionToNr = c.CorrectionToNr,
                        CorrectionToId = c.CorrectionToId,
                        StockDockId = c.StockDocumentID,
                        StockDocLineID = c.StockDocLineID,
                        ContractorCode = c.ContractorCode,
                        ExternalCode = c.ExternalCode
                    });
            }
        }, BomServiceMethod.GetIncomeDocumentByTypeSerialNumberId, orderId, serialNumberId);

    /// <summary>
    /// Sets QtyAfterCorrection on each DTO in place. It takes the document's QTY minus the summed
    /// QTY of correction records whose CorrectionToId equals the DTO's StockDockId and whose status
    /// is above the not-exported value. Because the DTOs are changed in place, the sequence passed
    /// in must yield the same objects that are later read.
    /// </summary>
    public void GetQuantityAfterCorrection(IEnumerable<InventoryDocumentDTO> documentsDTO)
    {
        Executor.ExecuteMethod(() =>
        {
            foreach (var documentDTO in documentsDTO)
            {
                // A new context is opened and disposed for every document.
                using var context = new ProductionDbContext();

                // Correction rows with a null QTY count as zero, and rows with a null Status fail
                // the comparison. With no matching row the sum is 0.
                var quantity = context.ProductionInventorys.Where(x =>
                        x.CorrectionToId == documentDTO.StockDockId
                        && x.IsCorrection == true
                        && x.Status > (int?)ProductStockStatus.ProductionInventoryNotExport)
                    .Select(x => x.QTY ?? 0).Sum();

                // With no corrections this sets QtyAfterCorrection equal to QTY, not null; if QTY
                // is null the result is null.
                documentDTO.QtyAfterCorrection = documentDTO.QTY - quantity;
            }
        }, BomServiceMethod.GetQuantityAfterCorrection, documentsDTO);
    }

    /// <summary>
    /// Returns the signed change from the current quantity to the requested one. The current
    /// quantity is QtyAfterCorrection when set, otherwise the original QTY.
    /// </summary>
    public decimal? GetQuantityCorrection(MakeInventoryDocumentParam documentParam)
    {
        return Executor.ExecuteMethod(() =>
        {
            decimal? incomeQuantity;

            if (documentParam.InventoryDocumentToCorrection.QtyAfterCorrection == null)
            {
                // Example: QTY 10, no correction yet, IncomeQuantity 8 gives -2. QTY.Value throws
                // if QTY is null.
                incomeQuantity =
                    documentParam.IncomeQuantity - documentParam.InventoryDocumentToCorrection.QTY.Value;
            }
            else
            {
                // Example: QtyAfterCorrection 7, IncomeQuantity 5 gives -2. Once
                // CanCreateIncomeCorrection has passed, the result is always negative.
                incomeQuantity =
                    documentParam.IncomeQuantity - documentParam.InventoryDocumentToCorrection.QtyAfterCorrection.Value;
            }

            // The result is the quantity handed to CreateIncomeCorrectionDocument.
            return incomeQuantity;
        }, BomServiceMethod.GetQuantityCorrection, documentParam);
    }

    /// <summary>
    /// Lists the confirmed trash income records of the trash item's order that point to this trash
    /// line through TrashLine. The filter does not check IsCorrection. Unlike the income queries,
    /// no contractor or external code is filled in, and exceptions are not caught here.
    /// </summary>
    public ICollection<InventoryDocumentDTO> GetTrashDocuments(Trash item) =>
        Executor.ExecuteMethod(() =>
        {
            using (var context = new ProductionDbContext())
            {
                // Rows are loaded first and then projected in memory, in the same two-step shape
                // as the income queries.
                return context.ProductionInventorys.Where(x =>
                        x.OrderID == item.OrderId
                        && x.StockDocKind == (short)StockDocKind.ProductionIncome
                        && x.IsTrash == true
                        && x.TrashLine == item.Id
                        && x.Status == (int)ProductStockStatus.ProductionInventoryConfirmed)
                    .ToList()
                    .Select(c => new
                    {
                        c.Id,
                        c.DocumentDate,
                        c.InventoryID,
                        c.QTY,
                        c.DocumentNumber,
                        c.InternalDocID,
                        c.CorrectionToNr,
                        c.CorrectionToId,
                        c.StockDocumentID,
                        c.StockDocLineID,
                        c.TrashLine,
                    })
                    .ToList().Select(c => new InventoryDocumentDTO
                    {
                        ID = c.Id,
                        DocumentDate = c.DocumentDate,
                        InventoryId = c.InventoryID,
                        QTY = c.QTY,
                        DocumentNumber = c.DocumentNumber,
                        InternalDocId = c.InternalDocID,
                        CorrectionToNr = c.CorrectionToNr,
                        CorrectionToId = c.CorrectionToId,
                        StockDockId = c.StockDocumentID,
                        StockDocLineID = c.StockDocLineID,
                        TrashLine = c.TrashLine
                    }).ToList();
            }
        }, BomServiceMethod.GetTrashDocuments, item);

    /// <summary>
    /// Same as the Trash overload but returns confirmed trash income records for every trash line
    /// of the order, each DTO keeping its TrashLine so callers can group them.
    /// </summary>
    public ICollection<InventoryDocumentDTO> GetTrashDocuments(int orderId) =>
        Executor.ExecuteMethod(() =>
        {
            using (var context = new ProductionDbContext())
            {
                // No TrashLine filter here, only order, income kind, trash flag and confirmed
                // status.
                return context.ProductionInventorys.Where(x =>
                        x.OrderID == orderId
                        && x.StockDocKind == (short)StockDocKind.ProductionIncome
                        && x.IsTrash == true
                        && x.Status == (int)ProductStockStatus.ProductionInventoryConfirmed)
                    .ToList()
                    .Select(c => new
                    {
                        c.Id,
                        c.DocumentDate,
                        c.InventoryID,
                        c.QTY,
                        c.DocumentNumber,
                        c.InternalDocID,
                        c.CorrectionToNr,
                        c.CorrectionToId,
                        c.StockDocumentID,
                        c.StockDocLineID,
                        c.TrashLine,
                    })
                    .ToList().Select(c => new InventoryDocumentDTO
                    {
                        ID = c.Id,
                        DocumentDate = c.DocumentDate,
                        InventoryId = c.InventoryID,
                        QTY = c.QTY,
                        DocumentNumber = c.DocumentNumber,
                        InternalDocId = c.InternalDocID,
                        CorrectionToNr = c.CorrectionToNr,
                        CorrectionToId = c.CorrectionToId,
                        StockDockId = c.StockDocumentID,
                        StockDocLineID = c.StockDocLineID,
                        TrashLine = c.TrashLine
                    }).ToList();
            }
        }, BomServiceMethod.GetTrashDocuments, orderId);
}
