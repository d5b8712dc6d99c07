/*
 * Loads documentation lists for receipts, orders and operations, and answers whether documentation
 * exists for the current selection. Each query opens a short-lived ProductionDbContext,
 * materializes its results and disposes the context. The GetDocumentationFor mode, together with
 * the order repository's selected order and operation, decides which tables DoesDocumentExists
 * checks. SetRepxDocuments switches that mode to Repx and stores a list that GetRepxDocuments
 * later returns unchanged.
 */
using Symfonia.MF.Reports.Common;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Documentation;
using Symfonia.MF.Reports.Models.Documentation.Operations;
using Symfonia.MF.Reports.Models.Utils;
using PrilaDex.Reports.Services.Interfaces;
using PrilaDex.Reports.Services.Interfaces.Orders;
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;
using Symfonia.MF.Reports.Models.Attachment;

namespace PrilaDex.Reports.Services.Services
{
    public partial class DocumentService : NotifyPropertyChanged, IDocumentService
    {
        private readonly IOrderRepository _orderRepository;

        /// <summary>
        /// Null until SetRepxDocuments is called; GetRepxDocuments hands out this same list, not a
        /// copy.
        /// </summary>
        private List<RepxItem> _repxDocuments;

        private GetDocumentationFor _getDocumentationFor;

        public DocumentService(IOrderRepository orderRepository)
        {
            _orderRepository = orderRepository;
        }

        /// <summary>
        /// ToList runs the query before the context is disposed, so the returned items no longer
        /// depend on it; each is typed as DocumentBase.
        /// </summary>
        public ICollection<DocumentBase> GetReceiptDocuments(int? receiptId)
        {
            using (var ctx = new ProductionDbContext())
            {
                return ctx.ReceiptDocumentation.Where(x => x.ReceiptID == receiptId).ToList<DocumentBase>();
            }
        }

        public ICollection<DocumentBase> GetOrderDocuments(int? orderId)
        {
            using (var ctx = new ProductionDbContext())
            {
                return ctx.OrderDocumentation.Where(x => x.OrderID == orderId).ToList<DocumentBase>();
            }
        }

        /// <summary>
        /// The predicate is an expression tree, so the query provider translates it to SQL; it may
        /// use only members the provider can translate.
        /// </summary>
        public ICollection<DocumentBase> GetOperationDocuments(Expression<Func<OperationDocument, bool>> predicate)
        {
            using (var ctx = new ProductionDbContext())
            {
                return ctx.OperationDocuments.Where(predicate).ToList<DocumentBase>();
            }
        }

        public ICollection<DocumentBase> GetOrderOperationDocuments(Expression<Func<OrderOperationDocument, bool>> predicate)
        {
            using (var ctx = new ProductionDbContext())
            {
                return ctx.OrderOperationDocuments.Where(predicate).ToList<DocumentBase>();
            }
        }


        public ICollection<DocumentBase> GetReceiptOperationDocuments(Expression<Func<ReceiptOperationDocument, bool>> predicate)
        {
            using (var ctx = new ProductionDbContext())
            {
                return ctx.ReceiptOperationDocuments.Where(predicate).ToList<DocumentBase>();
            }
        }


        public GetDocumentationFor GetDocumentationFor
        {
            get => _getDocumentationFor;
            // Raises change notification on every assignment, even when the value is unchanged.
            set
            {
                _getDocumentationFor = value;
                OnPropertyChanged("GetDocumentationFor");
            }
        }

        /// <summary>
        /// Returns false when the needed selection is missing, and in Repx mode, because no case
        /// handles it.
        /// </summary>
        public bool DoesDocumentExists()
        {
            bool result = false;
            using (var ctx = new ProductionDbContext())
            {

                switch (GetDocumentationFor)
                {
                    case GetDocumentationFor.Receipt:

                        // An order without a ReceiptID is reported as having no receipt
                        // documentation, and no query is run.
                        if (_orderRepository.SelectedOrder?.ReceiptID != null)
                        {
                            result = ctx.ReceiptDocumentation.Any(x => x.ReceiptID == _orderRepository.SelectedOrder.ReceiptID);
                        }
                        break;
                    case GetDocumentationFor.Order:
                        if (_orderRepository.SelectedOrder?.ID != null)
                        {
                            result = ctx.OrderDocumentation.Any(x => x.OrderID == _orderRepository.SelectedOrder.ID);
                        }
                        break;
                    case GetDocumentationFor.Operation:
                        // Three sources are tried in order, and the first match wins. First come
                        // documents on the operation itself, keyed by
                        // SelectedOperation.Operation.Id. Next come documents on the order
                        // operation, keyed by SelectedOperation.ID. Last come documents on the
                        // receipt operation, found through the order's ReceiptID.
                        if (_orderRepository.SelectedOperation != null && _orderRepository.SelectedOrder != null)
                        {
                            if (ctx.OperationDocuments.Any(x => x.OperationId == _orderRepository.SelectedOperation.Operation.Id))
                            {
                                result = true;
                            }
                            else if (ctx.OrderOperationDocuments.Any(x => x.OrderOperationId == _orderRepository.SelectedOperation.ID))
                            {
                                result = true;
                            }
                            else
                            {
                                DbRawSqlQuery<int> receiptOperationId = null;
                                try
                                {
                                    // The query binds @p0 to the operation Id and @p1 to the
                                    // order's ReceiptID, in that order, and yields at most one ID.
                                    receiptOperationId = ctx.Database.SqlQuery<int>(@"SELECT TOP (1) [ID]
  FROM [MF].[ProductionReceiptOperation] where OperationID = @p0 and ReceiptID = @p1", _orderRepository.SelectedOperation.Operation.Id, _orderRepository.SelectedOrder.ReceiptID);
                                }
                                catch (Exception e) { /*just catch it*/}

                                // If building the query fails, receiptOperationId stays null, the
                                // third source is skipped and result stays false. Any exception
                                // while checking receipt operation documents also leaves result
                                // false.
                                if (receiptOperationId != null)
                                {
                                    try
                                    {
                                        if (ctx.ReceiptOperationDocuments.Any(x =>
                                            x.ReceiptOperationId == receiptOperationId.FirstOrDefault()))
                                        {
                                            result = true;
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        
                                    }
                                }
                            }
                        }
                        break;
                }

            }
            return result;
        }

        /// <summary>
        /// Builds the same single-ID query as DoesDocumentExists for the current selection. It
        /// returns null if building the query throws, for example when no operation or order is
        /// selected.
        /// </summary>
        public DbRawSqlQuery<int> GetReceiptOperationId()
        {
            try
            {
                using (var ctx = new ProductionDbContext())
                {
                    return  ctx.Database.SqlQuery<int>(@"SELECT TOP (1) [ID]
  FROM [MF].[ProductionReceiptOperation] where OperationID = @p0 and ReceiptID = @p1", _orderRepository.SelectedOperation.Operation.Id, _orderRepository.SelectedOrder.ReceiptID);
                }
               
            }
            catch (Exception e)
            {
                return null;
            }
        }

        public List<RepxItem> GetRepxDocuments()
        {
            return _repxDocuments;
        }

        public void SetRepxDocuments(List<RepxItem> repxItems)
        {
            // After this call, DoesDocumentExists returns false until the mode is set to something
            // else.
            GetDocumentationFor = GetDocumentationFor.Repx;
            _repxDocuments = repxItems;
        }
    }
}
