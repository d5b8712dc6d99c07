/*
 * Reads issued-document order entities by id, all of them, or for a list of document ids together
 * with a short typdk value.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Contractors
{
    public interface IOrderOfIssuedDocumentsRepository
    {
        OrderOfIssuedDocument GetById(int id);

        List<OrderOfIssuedDocument> GetByDocumentIdList(List<int> list, short typdk);

        List<OrderOfIssuedDocument> GetAll();
    }
}
