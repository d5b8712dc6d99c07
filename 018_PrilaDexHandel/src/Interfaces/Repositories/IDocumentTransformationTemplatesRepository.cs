/*
 * Reads and stores document transformation templates of two sorts: type changes between two
 * document type ids, and generation from one base type to another.
 */
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.BusinessLayer.Enums;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories
{
    public interface IDocumentTransformationTemplatesRepository
    {
        /// <summary>
        /// Takes a type strategy and server-side filter values, and lists the DocumentTypeEnum
        /// values a document may be changed to.
        /// </summary>
        IList<DocumentTypeEnum> GetAvailableTypeChanges(IDocumentTypeStrategy documentType, Dictionary<string, object> serverFilterParams);
        DocumentTransformationTemplate GetTransformation(string name);
        DocumentTransformationTemplate GetChangeTypeTransformation(int sourceTypeId, int targetTypeId);
        /// <summary>
        /// Each upsert returns an int. Here the tuples pair a source type with a target type, both
        /// given as strings.
        /// </summary>
        int UpsertChangeTypeTransformation(DocumentTransformationTemplate dto, List<(string sourceType, string targetType)> documentTypeMappings);
        List<DocumentTransformationTemplate> GetAvailableGenerationTransformations(DocumentBaseTypeEnum sourceType, DocumentBaseTypeEnum targetType);
        int UpsertGenerationTransformation(DocumentTransformationTemplate dto, DocumentBaseTypeEnum sourceType, DocumentBaseTypeEnum targetType);
    }
}
