/*
 * Declares lookups of documentation for receipts, orders and operations. It also checks whether a
 * document exists and reads and saves the REPX report list.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Linq.Expressions;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Documentation;
using Symfonia.MF.Reports.Models.Documentation.Operations;
using Symfonia.MF.Reports.Models.Utils;
using Symfonia.MF.Reports.Models.Attachment;

namespace PrilaDex.Reports.Services.Interfaces
{
    public interface IDocumentService
    {
        /// <summary>
        /// Ids are nullable, so callers may pass no receipt or order.
        /// </summary>
        ICollection<DocumentBase> GetReceiptDocuments(int? receiptId);
        ICollection<DocumentBase> GetOrderDocuments(int? orderId);
        /// <summary>
        /// These three lookups take expression trees rather than delegates, so a predicate can be
        /// handed on to a LINQ query provider.
        /// </summary>
        ICollection<DocumentBase> GetOperationDocuments(Expression<Func<OperationDocument, bool>> predicate);
        ICollection<DocumentBase> GetOrderOperationDocuments(Expression<Func<OrderOperationDocument, bool>> predicate);
        ICollection<DocumentBase> GetReceiptOperationDocuments(Expression<Func<ReceiptOperationDocument, bool>> predicate);
        GetDocumentationFor GetDocumentationFor { get; set; }
        bool DoesDocumentExists();
        /// <summary>
        /// An EF DbRawSqlQuery runs only when it is enumerated, and it runs again on each
        /// enumeration, so callers should materialize it once if they read it more than once.
        /// </summary>
        DbRawSqlQuery<int> GetReceiptOperationId();
        List<RepxItem> GetRepxDocuments();
        void SetRepxDocuments(List<RepxItem> repxItems);
    }
}
