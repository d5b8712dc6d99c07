/*
 * Tests which external releases KsefRelatedDocumentsOwnFieldsService lists for an e-invoice, and
 * in what order. An in-memory issue-order repository supplies the order rows and records the
 * document type of each query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.ApplicationLayer.Services.EArchive;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>001's list of the external releases (WZ) that a sale's e-invoice names.</summary>
    public class KsefRelatedDocumentsTests
    {
        /// <summary>The issue-order rows of documents, kept in memory.</summary>
        private class IssueOrders : IOrderOfIssuedDocumentsRepository
        {
            public readonly List<OrderOfIssuedDocument> Rows = new List<OrderOfIssuedDocument>();
            /// <summary>
            /// Records the type passed to each GetByDocumentIdList call, so the test sees which
            /// types reached the repository.
            /// </summary>
            public readonly List<short> AskedTypes = new List<short>();

            public OrderOfIssuedDocument GetById(int id) => Rows.FirstOrDefault(r => r.Id == id);

            public List<OrderOfIssuedDocument> GetByDocumentIdList(List<int> list, short typdk)
            {
                AskedTypes.Add(typdk);
                // Matches rows on both document id (Iddk) and type (Typdk).
                return Rows.Where(r => list.Contains(r.Iddk) && r.Typdk == typdk).ToList();
            }

            public List<OrderOfIssuedDocument> GetAll() => Rows;
        }

        [Fact]
        public void ExternalReleasesOutOfTheBufferAreListedByDateThenIssueOrder()
        {
            var orders = new IssueOrders();
            // Each row links a document by Iddk. Its Id is what orders same-day releases in this
            // test.
            orders.Rows.Add(new OrderOfIssuedDocument { Id = 7, Iddk = 1, Typdk = 33 });
            orders.Rows.Add(new OrderOfIssuedDocument { Id = 3, Iddk = 2, Typdk = 33 });
            orders.Rows.Add(new OrderOfIssuedDocument { Id = 1, Iddk = 3, Typdk = 33 });
            orders.Rows.Add(new OrderOfIssuedDocument { Id = 2, Iddk = 4, Typdk = 45 });
            var day = new DateTime(2026, 3, 2);
            var related = new List<RelatedDocumentLight>
            {
                new RelatedDocumentLight { Id = 1, DocumentTypeId = 33, Number = "WZ 1", Date = day },
                new RelatedDocumentLight { Id = 2, DocumentTypeId = 33, Number = "WZ 2", Date = day },
                new RelatedDocumentLight { Id = 3, DocumentTypeId = 33, Number = "WZ 3", Date = day, InBuffer = true },
                new RelatedDocumentLight { Id = 4, DocumentTypeId = 45, Number = "ZO 4", Date = day.AddDays(-1) },
                new RelatedDocumentLight { Id = 5, DocumentTypeId = 33, Number = "WZ 5", Date = day.AddDays(-1) },
            };

            // AskedTypes holds a single 33, so the type-45 document is filtered out before the
            // repository is queried.
            var list = new KsefRelatedDocumentsOwnFieldsService(null, null, orders).GetOrderedWZListFromRelatedDocuments(related);

            // The buffered release, the order and the release with no issue-order row are left out; the same day's
            // releases follow their issue order.
            Assert.Equal(new short[] { 33 }, orders.AskedTypes);
            // WZ 1 and WZ 2 share a date. WZ 2's row has Id 3 and WZ 1's has Id 7, so WZ 2 comes
            // first.
            Assert.Equal(new[] { "WZ 2", "WZ 1" }, list.Select(x => x.Number));
        }
    }
}
