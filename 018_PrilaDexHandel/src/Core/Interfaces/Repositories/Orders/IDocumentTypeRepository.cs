/*
 * Declares lookups of document types by id, code, character enum or base type, plus an IQueryable
 * bound to a WorkingContext.
 */
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.Core.Interfaces.Repositories.Orders
{
    public interface IDocumentTypeRepository
    {
        IQueryable<DocumentType> GetQueryable(WorkingContext ctx);
        List<DocumentType> GetAll();
        List<DocumentType> GetByCharacter(DocumentTypeEnum character);
        DocumentType GetById(int id);
        DocumentType GetByDocumentCode(string documemtCode);
        string GetCodeById(int id);
        /// <summary>
        /// serverFilterParams is a name-to-value dictionary passed along to narrow the target types
        /// found for the given base type.
        /// </summary>
        IEnumerable<DocumentType> GetTargetTypes(DocumentBaseTypeEnum baseType, Dictionary<string, object> serverFilterParams);
        IEnumerable<DocumentType> GetAllAllowedTypes(DocumentBaseTypeEnum baseType);
    }
}
