/*
 * Reads order-of-issued-document rows. Each call uses its own short-lived context from the factory
 * and returns fully loaded results.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Dal;

namespace PrilaDex.Handel.Dal.Repositories;

public class OrderOfIssuedDocumentsRepository : IOrderOfIssuedDocumentsRepository {
    private readonly ITradeDbContextFactory tradeDbContextFactory;

    public OrderOfIssuedDocumentsRepository(ITradeDbContextFactory tradeDbContextFactory)
    {
        this.tradeDbContextFactory = tradeDbContextFactory;
    }

    public List<OrderOfIssuedDocument> GetAll()
    {
        using (ITradeDbContext tradeDb = tradeDbContextFactory.Create()) {
            // Sorted by Id so callers always get the same order.
            return tradeDb.OrderOfIssuedDocuments.OrderBy(x=>x.Id).ToList();
        }
    }

    public OrderOfIssuedDocument GetById(int id)
    {
        using (ITradeDbContext tradeDb = tradeDbContextFactory.Create()) {
            // Null when no row has this id.
            return tradeDb.OrderOfIssuedDocuments.Where(x => x.Id == id).FirstOrDefault();
        }
    }

    /// <summary>
    /// Returns rows whose Typdk equals typdk and whose Iddk is in list. An empty list matches
    /// nothing, so the result is an empty list.
    /// </summary>
    public List<OrderOfIssuedDocument> GetByDocumentIdList(List<int> list, short typdk)
    {
        using (ITradeDbContext tradeDb = tradeDbContextFactory.Create()) {
            return tradeDb.OrderOfIssuedDocuments.Where(x => x.Typdk == typdk && list.Contains(x.Iddk)).ToList();
        } 
    }
}
