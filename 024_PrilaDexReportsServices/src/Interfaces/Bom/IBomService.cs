/*
 * Declares the bill-of-materials operations used by the views: filling an order's BOM, adding
 * sets, building inventory documents, working with deliveries, and finding income, correction and
 * trash documents. Several members take plain object arguments, so only the implementation fixes
 * what they expect. The InventoryDocumentType and TrashItem aliases name the ERP and model types
 * used in the signatures.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Bom;
using InventoryDocumentType = PrilaDex.Manufacturing.Core.ErpTables.VExtStockDocTypes;
using Symfonia.MF.Reports.Common.Enums;
using Symfonia.MF.Reports.Models.Order;
using Symfonia.MF.Reports.Models.Utils;
using Symfonia.MF.Reports.Models.Document;
using Symfonia.MF.Reports.Models.Delivery;
using TrashItem = Symfonia.MF.Reports.Models.Trash.Trash;

namespace PrilaDex.Reports.Services.Interfaces.Bom
{
    public interface IBomService
    {
        Task AddSet(object arg);
        Task FillBom(object arg);
        /// <summary>
        /// The result pairs a feedback message with a list of untyped objects, and callers read
        /// each part separately.
        /// </summary>
        Tuple<FeedbackMessage, List<object>> MakeInventoryDocument(object param);
        void SetComplement(double countComplement);
        void FillBomItemDeliveries(BomItem selectedItem, bool forSelected = false);
        void ShowAttachProductDialog(int orderId, int productId);
        ObservableCollection<InventoryDocumentDTO> GetIncomeDocumentToCorrection(Symfonia.MF.Reports.Models.Order.Order selectedOrder);
        IEnumerable<InventoryDocumentDTO> GetIncomeDocumentByTypeSerialNumber(Symfonia.MF.Reports.Models.Order.Order selectedOrder, int typeSerialNumbers);
        Task GetQuantityAfterCorrection(ObservableCollection<InventoryDocumentDTO> documentsDTO);
        ObservableCollection<DeliveryDTO> GetDeliveriesByRwDocumentPosition(int? documentRwPositionId);
        InventoryDocumentType GetInventoryDocumentType(DockType docKind, int orderTypeId);
        /// <summary>
        /// Gives two outputs: the bool return and the correction type written back through the ref
        /// parameter. C# requires the caller to assign that variable before the call.
        /// </summary>
        bool GetDocumentCorrectionType(InventoryDocumentType inventoryDocumentType, ref InventoryDocumentType incomeDocCorrectionType);
        bool AreIssueDocumentsExists(Symfonia.MF.Reports.Models.Order.Order selectedOrder);
        /// <summary>
        /// One of two overloads: this one looks up by trash item, the next one by order id.
        /// </summary>
        ObservableCollection<InventoryDocumentDTO> GetTrashDocuments(TrashItem item);
        ObservableCollection<InventoryDocumentDTO> GetTrashDocuments(int orderId);
    }
}
