/*
 * Reads and writes document transformation templates and their document-type mappings in the HM
 * schema with raw SQL, opening a fresh context from the factory for each call. Change-type
 * templates are linked to pairs of document type ids, and generation templates are linked to pairs
 * of base types. Both upsert paths build a Mappings XML document and pass it, with the template
 * fields, to one stored procedure that returns an int. GetAvailableTypeChanges combines the
 * targets offered by a type strategy with the cached type mappings, and only the constructor
 * taking a login service builds that cache.
 */
using PrilaDex.Common.Interfaces.StaticDependenciesWrappers;
using PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Entity;
using PrilaDex.Discounts.BusinessLayer;
using PrilaDex.Common.BusinessLayer;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Users.Business.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class DocumentTransformationTemplatesRepository : IDocumentTransformationTemplatesRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;
        /// <summary>
        /// Holds every row of HM.DocumentTypeMappings, loaded by CachingFunc and dropped when the
        /// user logs off.
        /// </summary>
        private readonly RepositoryCache<DocumentTypeMapping> _cachedDocumentTypeMappings;

        /// <summary>
        /// Leaves the mapping cache unset, while GetAvailableTypeChanges reads it whenever filter
        /// parameters are given.
        /// </summary>
        public DocumentTransformationTemplatesRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }

        public DocumentTransformationTemplatesRepository(ITradeDbContextFactory tradeDbContextFactory, PrilaDex.Users.Interfaces.Services.ILoginService loginService)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
            _cachedDocumentTypeMappings = new RepositoryCache<DocumentTypeMapping>(loginService)
            {
                CachingFunc = () =>
                {
                    using (var context = _tradeDbContextFactory.Create())
                    {
                        var sql = "SELECT [Id],[SourceTypeId],[TargetTypeId],[TransformationTemplateId] FROM [HM].[DocumentTypeMappings]";
                        return context.Database.SqlQuery<DocumentTypeMapping>(sql).ToList();
                    }
                },
                ClearOnUserLogOff = true
            };
        }

        /// <summary>
        /// With no filter parameters, it asks the strategy for targets of Unknown with every flag
        /// false and skips the mapping filter. Otherwise it reads BaseType and the optional flags,
        /// then keeps only the strategy targets that also have a mapping row from that base type.
        /// </summary>
        public IList<DocumentTypeEnum> GetAvailableTypeChanges(IDocumentTypeStrategy typeStrategy, Dictionary<string, object> serverFilterParams = null)
        {
            var isIssued = false;
            var relatedDocuments = false;
            var isSettlementAdvance = false;
            var createdFromReceipt = false;

            if (serverFilterParams == null)
            {
                return typeStrategy.GetTargetTypes(DocumentTypeEnum.Unknown, isIssued, relatedDocuments, isSettlementAdvance, createdFromReceipt);
            }

            // The BaseType key must be present, because the Dictionary indexer throws when it is
            // missing. A null value falls back to 0, which is then cast through short to the enum.
            var baseType = (DocumentTypeEnum)(short)Convert.ToInt32(serverFilterParams?["BaseType"] ?? 0);

            // A base type of Unknown returns a one-element list holding Unknown, without
            // consulting the strategy.
            if (baseType == DocumentTypeEnum.Unknown)
            {
                return new List<DocumentTypeEnum> { baseType };
            }

            if (serverFilterParams.TryGetValue("IsIssued", out var valIsIssued))
            {
                isIssued = Convert.ToBoolean(valIsIssued);
            }

            if (serverFilterParams.TryGetValue("RelatedDocuments", out var valRelatedDocuments))
            {
                // RelatedDocuments holds an XML string, and the flag is true when its root element
                // has child elements.
                var relatedDocumentsRoot = System.Xml.Linq.XDocument.Parse(valRelatedDocuments as string)?.Root;
                relatedDocuments = (bool)relatedDocumentsRoot?.HasElements;
            }

            // This check runs after RelatedDocuments, so a HasPayments entry overrides the value
            // taken from the XML.
            if (serverFilterParams.TryGetValue("HasPayments", out var valHasPayments))
            {
                relatedDocuments = Convert.ToBoolean(valHasPayments);
            }

            if (serverFilterParams.TryGetValue("IsSettlementAdvances", out var valIsSettlementAdvance))
            {
                isSettlementAdvance = Convert.ToBoolean(valIsSettlementAdvance);
            }

            if (serverFilterParams.TryGetValue("CreatedFromReceipt", out var valCreatedFromReceipt))
            {
                createdFromReceipt = Convert.ToBoolean(valCreatedFromReceipt);
            }

            var targetTypesFromStrategy = typeStrategy.GetTargetTypes(baseType, isIssued, relatedDocuments, isSettlementAdvance, createdFromReceipt);
            // Mapping ids are cast to the enum, so the comparison is made on numeric values.
            var targetTypesFromTemplateMappings = _cachedDocumentTypeMappings.Values.Where(x => (DocumentTypeEnum)x.SourceTypeId == baseType).Select(x => (DocumentTypeEnum)x.TargetTypeId).ToList();
            // Intersect keeps the strategy's order and drops duplicates. For example, strategy
            // targets [A, B, C] and mapped targets [C, A] give [A, C].
            return targetTypesFromStrategy.Intersect(targetTypesFromTemplateMappings).ToList();
        }

        /// <summary>
        /// Returns the first template with that exact name, or null when none matches.
        /// </summary>
        public DocumentTransformationTemplate GetTransformation(string name)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                var sql = "SELECT [Id],[Name],[Description],[Version],[Template],[TransformationType] FROM [HM].[DocumentTransformationTemplates] WHERE [Name]=@name";
                return context.Database.SqlQuery<DocumentTransformationTemplate>(sql, new SqlParameter("name", SqlDbType.NVarChar) { Value = name }).FirstOrDefault();
            }
        }

        #region ChangeType

        /// <summary>
        /// Finds a TypeChange template through the mapping row for this source and target pair,
        /// returning null when no such row exists.
        /// </summary>
        public DocumentTransformationTemplate GetChangeTypeTransformation(int sourceTypeId, int targetTypeId)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                var sql = 
                    "SELECT dtt.[Id],[Name],[Description],[Version],[Template],[TransformationType] FROM [HM].[DocumentTransformationTemplates] dtt " +
                    "JOIN [HM].[DocumentTypeMappings] dtm ON dtm.[TransformationTemplateId]=dtt.[Id] " +
                    "WHERE dtt.[TransformationType]=@transformationType AND dtm.[SourceTypeId]=@sourceTypeId AND dtm.[TargetTypeId]=@targetTypeId";

                return context.Database.SqlQuery<DocumentTransformationTemplate>(sql, new SqlParameter("transformationType", SqlDbType.SmallInt) { Value = DocumentTransformationType.TypeChange }, new SqlParameter("sourceTypeId", sourceTypeId), new SqlParameter("targetTypeId", targetTypeId)).FirstOrDefault();
            }
        }
         
        /// <summary>
        /// The mapping pairs are carried as strings and are written into the XML unchanged.
        /// </summary>
        public int UpsertChangeTypeTransformation(DocumentTransformationTemplate dto, List<(string sourceType, string targetType)> documentTypeMappings)
        {
            var mappingsXml = GetMappingsXml(documentTypeMappings);

            return InsertOrUpdataTransformation(dto, mappingsXml);
        }

        /// <summary>
        /// Single requires the stored procedure to return exactly one int row, so it throws if the
        /// result is empty or has more than one row.
        /// </summary>
        private int InsertOrUpdataTransformation(DocumentTransformationTemplate dto, XDocument mappings)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                var sql = "[HM].[UpdateDocumentTransformationTemplate] @name, @description, @version, @template, @transformationType, @mappings";
                // The template and its mappings are sent in one procedure call, so how the insert
                // or update is decided is left to the database.
                return context.Database.SqlQuery<int>(
                    sql,
                    new SqlParameter("name", SqlDbType.NVarChar) { Value = dto.Name },
                    new SqlParameter("description", SqlDbType.NVarChar) { Value = dto.Description },
                    new SqlParameter("version", SqlDbType.NVarChar) { Value = dto.Version },
                    new SqlParameter("template", SqlDbType.NVarChar) { Value = dto.Template },
                    new SqlParameter("transformationType", SqlDbType.SmallInt) { Value = dto.TransformationType },
                    new SqlParameter("mappings", SqlDbType.Xml) { Value = mappings.ToString() }).Single();
            }
        }

        private XDocument GetMappingsXml(List<(string sourceType, string targetType)> documentTypeMappings)
        {
            // Produces Mappings with one Mapping child per pair, carrying SourceType and
            // TargetType attributes. An empty list yields an empty Mappings element.
            var mappings = new XElement("Mappings");
            foreach (var mapping in documentTypeMappings)
            {
                mappings.Add(
                    new XElement("Mapping",
                        new XAttribute("SourceType", mapping.sourceType),
                        new XAttribute("TargetType", mapping.targetType)
                    )
                );
            }
            var xmlDocument = new XDocument(mappings);
            return xmlDocument;
        }

        #endregion

        #region Generation

        /// <summary>
        /// Only Id, Name and Description are selected, so the other properties of the returned
        /// templates keep their defaults.
        /// </summary>
        public List<DocumentTransformationTemplate> GetAvailableGenerationTransformations(DocumentBaseTypeEnum sourceType, DocumentBaseTypeEnum targetType)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                var sql =
                    "SELECT dtt.[Id],[Name],[Description] FROM [HM].[DocumentTransformationTemplates] dtt " +
                    "JOIN [HM].[DocumentGenerationMappings] dgm ON dgm.[TransformationTemplateId]=dtt.[Id] " +
                    "WHERE dtt.[transformationType]=@transformationType AND dgm.[SourceType]=@sourceType AND dgm.[TargetType]=@targetType";

                // The enum values are sent as SmallInt parameters and matched against the
                // SourceType and TargetType columns.
                return context.Database.SqlQuery<DocumentTransformationTemplate>(sql, new SqlParameter("transformationType", SqlDbType.SmallInt) { Value = DocumentTransformationType.DocumentGeneration }, new SqlParameter("sourceType", SqlDbType.SmallInt) { Value = sourceType }, new SqlParameter("targetType", SqlDbType.SmallInt) { Value = targetType }).ToList();
            }
        }

        public int UpsertGenerationTransformation(DocumentTransformationTemplate dto, DocumentBaseTypeEnum sourceType, DocumentBaseTypeEnum targetType)
        {
            var mappingsXml = GetMappingsXml(sourceType, targetType);

            return InsertOrUpdataTransformation(dto, mappingsXml);
        }

        private XDocument GetMappingsXml(DocumentBaseTypeEnum sourceType, DocumentBaseTypeEnum targetType)
        {
            // The base types are written as their short numeric values, unlike the string pairs
            // used by the change-type overload.
            var xmlDocument = new XDocument(
                new XElement("Mappings",
                    new XElement("Mapping",
                        new XAttribute("SourceType", (short)sourceType),
                        new XAttribute("TargetType", (short)targetType)
                    )
                )
            );
            return xmlDocument;
        }


        #endregion



    }
}
