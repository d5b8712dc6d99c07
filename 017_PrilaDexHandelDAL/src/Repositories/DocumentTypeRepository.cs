/*
 * Serves document types from two caches built with RepositoryCache. The first holds only the types
 * the current user has permission for, with their numerations loaded. The second holds id and code
 * pairs for all types. Both caches clear on log off and track the "TD" and "SD" tables. Lookups
 * read the first cache and GetCodeById reads the second. GetTargetTypes and GetAllAllowedTypes
 * pick a strategy by base type, ask the templates repository which type characters are available,
 * and collect the cached types of each character.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Data.SqlClient;

using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Application;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Dal.Strategies;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class DocumentTypeRepository : IDocumentTypeRepository
    {
        #region Private fields

        /// <summary>
        /// Holds only the types the current user has a permission row for.
        /// </summary>
        private readonly RepositoryCache<DocumentType> cachedDocumentTypes;

        /// <summary>
        /// Holds every document type regardless of permission, reduced to id and code.
        /// </summary>
        private readonly RepositoryCache<DocumentCode> cachedAllDocumentTypeCodes = null;

        private readonly IDocumentTransformationTemplatesRepository _documentTransformationTemplatesRepository;

        #endregion

        #region Constructor

        /// <summary>
        /// Each cache gets its own helper: the first goes to the permitted-types cache and the
        /// second to the all-codes cache.
        /// </summary>
        public DocumentTypeRepository(ILoginService loginService, BasUpdateHelper basUpdateHelper, BasUpdateHelper basUpdateHelper2, IDocumentTransformationTemplatesRepository documentTransformationTemplatesRepository)
        {
            cachedDocumentTypes = new RepositoryCache<DocumentType>(loginService, basUpdateHelper)
            {
                CachingFunc = () =>
                {
                    using (TradeDbContext ctx = new TradeDbContext())
                    {
                        // The join keeps only the types that have a permission row for the current
                        // user.
                        var temp = from dt in ctx.DocumentTypes
                                    join dtp in ctx.DocumentTypePermissions
                                    on dt.Code equals dtp.DocumentTypeCode
                                    where dtp.UserId == loginService.CurrentUser.Id
                                    select new { dt, dtp };

                        // Projects back to the type entity so that Include can load numerations on
                        // the result.
                        var temp2 = from x in temp
                                    select x.dt;
                        // ToList runs the query while the context is open, so numerations are
                        // already loaded when the context is disposed.
                        var documentTypes = temp2.Include(c => c.DocumentNumerations).ToList();
                        return documentTypes;
                    }
                },
                ClearOnUserLogOff = true,
                TrackedTables = new List<RepositoryCache<DocumentType>.TrackedTable>
                {
                    new RepositoryCache<DocumentType>.TrackedTable("TD"),
                    new RepositoryCache<DocumentType>.TrackedTable("SD")
                }
            };

            cachedAllDocumentTypeCodes = new RepositoryCache<DocumentCode>(loginService, basUpdateHelper2)
            {
                CachingFunc = () =>
                {
                    using (var ctx = new TradeDbContext())
                    {
                        // Loads every type in full, then keeps only the id and code of each.
                        var list = ctx.DocumentTypes.ToList();
                        List<DocumentCode> codes = new List<DocumentCode>();
                        list.ForEach(x => codes.Add(new DocumentCode { Id = x.Id, Code = x.Code }));
                        return codes;
                    }
                },
                ClearOnUserLogOff = true,
                TrackedTables = new List<RepositoryCache<DocumentCode>.TrackedTable>
                {
                    new RepositoryCache<DocumentCode>.TrackedTable("TD"),
                    new RepositoryCache<DocumentCode>.TrackedTable("SD")
                }
            };
            _documentTransformationTemplatesRepository = documentTransformationTemplatesRepository;
        }

        #endregion

        #region IDocumentTypeRepository Members

        struct DocumentCode
        {
            public int Id { get; set; }
            public string Code { get; set; }
        }

        /// <summary>
        /// Skips both caches and returns a non-tracked query over the context resolved from the
        /// working context.
        /// </summary>
        public IQueryable<DocumentType> GetQueryable(WorkingContext ctx)
        {
           var resultG =  ctx.Resolve(() => new TradeDbContext()).DocumentTypes.AsNoTracking();
            return resultG;
            
        }

        public List<DocumentType> GetAll()
        {
            // Returns a new list, so callers may change it without changing the cache's contents.
            return cachedDocumentTypes.Values.ToList();
        }

        public List<DocumentType> GetByCharacter(DocumentTypeEnum character)
        {
            return cachedDocumentTypes.Values.Where(dt => dt.Type == character).ToList();
        }

        public DocumentType GetById(int id)
        {
            // Returns null when the id is not among the user's permitted types.
            return cachedDocumentTypes.Values
                    .FirstOrDefault(dt => dt.Id == id);
        }

        public DocumentType GetByDocumentCode(string documemtCode)
        {

            // A null or empty code returns null without searching the cache.
            if (string.IsNullOrEmpty(documemtCode))
            {
                return null;
            }
            return cachedDocumentTypes.Values
                .FirstOrDefault(dt => dt.Code == documemtCode);
        }
        public string GetCodeById(int id)
        {
            // DocumentCode is a struct, so an unknown id gives its default value and the method
            // returns null instead of throwing.
            return cachedAllDocumentTypeCodes.Values.FirstOrDefault(dt => dt.Id == id).Code;
        }

        public IEnumerable<DocumentType> GetTargetTypes(DocumentBaseTypeEnum baseType, Dictionary<string, object> serverFilterParams)
        {
           return  GetTypes(GetStrategy(baseType), serverFilterParams);
        }

        public IEnumerable<DocumentType> GetAllAllowedTypes(DocumentBaseTypeEnum baseType)
        {
             // Same collection as GetTargetTypes without filter parameters, keeping only active
             // types.
             return GetTypes(GetStrategy(baseType)).Where(dt => dt.Active);
        }

        #endregion

        #region Private

        /// <summary>
        /// Each call builds a new strategy. A base type not listed here throws ArgumentException.
        /// </summary>
        private IDocumentTypeStrategy GetStrategy(DocumentBaseTypeEnum baseType)
        {
            switch (baseType)
            {
                case DocumentBaseTypeEnum.InventoryDocument:
                    return new InventoryDocumentTypeStrategy();
                case DocumentBaseTypeEnum.ForeignOrderDocument:
                    return new ForeignOrderDocumentTypeStrategy();
                case DocumentBaseTypeEnum.SaleDocument:
                    return new SaleDocumentTypeStrategy();
                case DocumentBaseTypeEnum.PurchaseDocument:
                    return new PurchaseDocumentTypeStrategy();
                case DocumentBaseTypeEnum.OfferDocument:
                    return new OfferDocumentTypeStrategy();
                default:
                    throw new ArgumentException("Nieznany typ dokumentu: {0}", "baseType");
            }
        }

        /// <summary>
        /// Output follows the order of the characters returned by the templates repository, and
        /// types are sorted by code within each character.
        /// </summary>
        private IEnumerable<DocumentType> GetTypes(IDocumentTypeStrategy documentTypeStartegy, Dictionary<string, object> serverFilterParams = null)
        {
            
            var types = new List<DocumentType>();
            var availableTypes = _documentTransformationTemplatesRepository.GetAvailableTypeChanges(documentTypeStartegy, serverFilterParams);
            foreach (var type in availableTypes)
            {
                // For example, if the available characters are A then B, all cached A types come
                // first, sorted by code, followed by all B types.
                types.AddRange(GetByCharacter(type).OrderBy(dt => dt.Code));
            }
            return types;
        }

        #endregion
    }
}
