/*
 * Gives the document types that a base type can become, depending on its issue state, related
 * documents, advance settlement and receipt origin.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    public interface IDocumentTypeStrategy
    {
        IList<DocumentTypeEnum> GetTargetTypes(DocumentTypeEnum baseType, bool isIssued, bool hasRelatedDocuments, bool isSettlementAdvances, bool createdFromReceipt);
    }
}
