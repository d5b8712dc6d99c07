/*
 * Builds the short id, shortcut and title lists used as lookup choices, drawing on dictionary
 * tables read through a fresh trade database context, cached tags, the three kind repositories and
 * accounting schemes. Each kind lookup puts one fixed kind id first and the rest after it in title
 * order. The tag and scheme lookups keep inactive entries that match the preselected value, and
 * the scheme list also gets a trailing empty choice. The constructor supplies only the context
 * factory; Unity sets the [Dependency] properties afterwards, so the methods that use them work
 * only on an instance resolved from the container.
 */
using PrilaDex.Common.Business.Interfaces.Tags.Repositories;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;


namespace PrilaDex.Handel.Dal.Repositories
{
    public class FieldLookupRepository : IFieldLookupRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        /// <summary>
        /// Fixed kind ids that their lookups place first; each matching method throws if the
        /// repository returns no kind with that id.
        /// </summary>
        private const int staticSaleKindId = 3300;
        private const int staticInventoryKindId = 3500;
        private const int staticOrderKindId = 3700;

        [Dependency]
        public ICachedTagsRepository TagRepository { get; set; }

        [Dependency]
        public IAccountingSchemeRepository AccountingSchemeRepository { get; set; }

        [Dependency]
        public IKindSaleRepository KindSaleRepository { get; set; }
        [Dependency]
        public IKindOrderRepository KindOrderRepository { get; set; }
        [Dependency]
        public IKindInventoryRepository KindInventoryRepository { get; set; }

        public FieldLookupRepository
        (
            ITradeDbContextFactory tradeDbContextFactory
        )
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public IEnumerable<FieldLookup> GetLookupDataFromDictionaryByGuid(Guid elementKindGuid)
        {
            using (var db = this.tradeDbContextFactory.Create())
            {
                // FirstOrDefault gives 0 when no kind has this Guid, so the element query then
                // filters on kind id 0.
                int elementKindId = db.STElementKinds.Where(i => i.Guid == elementKindGuid).Select(i => i.ElementKindId).FirstOrDefault();

                // Ordered by Id and materialised with ToList before the context is disposed at the
                // end of the using block.
                return db.STElements.Where(i => i.ElementKindId == elementKindId).Select(s => new FieldLookup
                {
                    Id = s.ElementId,
                    Shortcut = s.Shortcut,
                    Title = s.Title
                })
                    .OrderBy(l => l.Id).ToList();
            }


        }

        public IEnumerable<FieldLookup> GetTagLookupByTagOwner(string tagOwnerName, string preselectedTagShortcut = null)
        {
            // Inactive tags still pass when their shortcut equals the preselected one, so an
            // existing value stays in the list. With a null preselection, any tag whose Shortcut
            // is null also passes. No ToList is called, so the filter runs again each time the
            // result is enumerated.
            return this.TagRepository.Get(tagOwnerName)
                .Where(t => t.IsActive || t.Shortcut == preselectedTagShortcut)
                .Select(t => new FieldLookup
                {
                    Id = t.Id,
                    Title = t.Name,
                    Shortcut = t.Shortcut,
                }).OrderBy(t => t.Id);
        }

        public IEnumerable<FieldLookup> GetOrderKindLookup(int orderSubType)
        {
            var result = this.KindOrderRepository.GetAll().Select(k => new FieldLookup
            {
                Id = k.Id,
                Shortcut = k.Shortcut,
                Title = k.Title
            }).OrderBy(k => k.Title).ToList();

            // Example: kinds B (3700), A and C are sorted to A, B, C, and the steps below turn
            // them into B, A, C. First throws InvalidOperationException if id 3700 is missing.
            FieldLookup i = result.First(x => x.Id == staticOrderKindId);
            var secondList = result.Where(x => x.Id != staticOrderKindId).OrderBy(k => k.Title).ToList();
            secondList.Insert(0, i);

            return secondList;
        }

        public IEnumerable<FieldLookup> GetSalesDocKindLookup(int salesDocSubType)
        {
            var result = this.KindSaleRepository.GetAll().Select(k => new FieldLookup
            {
                Id = k.Id,
                Shortcut = k.Shortcut,
                Title = k.Title
            }).OrderBy(k => k.Title).ToList();

            FieldLookup i = result.First(x => x.Id == staticSaleKindId);
            var secondList = result.Where(x => x.Id != staticSaleKindId).OrderBy(k => k.Title).ToList();
            secondList.Insert(0, i);

            return secondList;

        }

        public IEnumerable<FieldLookup> GetInventoryDocumentKindLookup(int inventoryDocumentSubType)
        {
            var result = this.KindInventoryRepository.GetAll().Select(k => new FieldLookup
            {
                Id = k.Id,
                Shortcut = k.Shortcut,
                Title = k.Title
            }).OrderBy(k => k.Title).ToList();

            FieldLookup i = result.First(x => x.Id == staticInventoryKindId);
            var secondList = result.Where(x => x.Id != staticInventoryKindId).OrderBy(k => k.Title).ToList();
            secondList.Insert(0, i);

            return secondList;

        }

        public IEnumerable<IAccountingScheme> GetAccountingSchemeLookup(BusinessLayer.Entities.AccountingSchemeOwner.AccountingSchemeOwnerName ownerName, string preselectedSchemeShortcut = null, int? preselectedSchemeId = null)
        {

            var ret = this.AccountingSchemeRepository.GetByOwner(ownerName)

                .Where(t =>
                    t.IsActive || t.Shortcut == (preselectedSchemeShortcut ?? "")
                               || (string.IsNullOrEmpty(preselectedSchemeShortcut) && t.Id == (preselectedSchemeId ?? 0)))
                .Select(t => new IAccountingScheme()
                {
                    AccountingSchemeId = t.Id,
                    DocumentType = t.DocumentType,
                    DocumentTypeId = t.DocumentTypeId,
                    Name = t.Name,
                    AccountingPattern = t.Shortcut
                }).OrderBy(t => t.AccountingSchemeId).ToList();

            // Added after sorting, so this id-0 choice always comes last. It carries the owner
            // enum value as its DocumentTypeId.
            ret.Add(new IAccountingScheme { AccountingSchemeId = 0, DocumentTypeId = (int)ownerName, DocumentType = "", AccountingPattern = "", Name = "<brak>" });
            return ret;
        }

    }
}
