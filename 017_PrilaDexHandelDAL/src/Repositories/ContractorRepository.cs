/*
 * Links the business Contractor entity to the Symfonia FContractors API, with the trade database
 * supplying discounts and balances. Save and load convert between the two models through
 * ContractorMap, then write or read the discount and liabilities/receivables rows through
 * TradeDbContext. Lists come from a DAL reader over the contractors table. Card-index queries
 * return untracked IQueryables from a context scoped to a WorkingContext. Catalog assignment first
 * resolves ids through the identifiers repository and then updates each contractor.
 */
using PrilaDex.Handel.Core.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Handel.Dal.Mappings;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO.Contractors;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Interfaces.Navigators;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Contractors;
using static Symfonia.Common.Subjects.DSSubjects;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.Common.Application;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using Symfonia.Common.DAL;
using static Symfonia.Common.Subjects.Contractors.FContractors;
using Contractor = PrilaDex.Handel.BusinessLayer.Entities.Contractor;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class ContractorRepository : IContractorRepository, IContractorsNavigator, IRepositoryWithCatalogs<ContractorsCardIndexDTO>
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly ICardIndexIdentifiersRepository identifiersRepository;
        /// <summary>
        /// Selects which short-contractor view GetContractorsShortIQueryable reads.
        /// </summary>
        private readonly ICardIndexFeaturesSwitch _cardIndexFeaturesSwitch;

        public ContractorRepository(
            ITradeDbContextFactory tradeDbContextFactory,
            ICardIndexIdentifiersRepository identifiersRepository,
            ICardIndexFeaturesSwitch cardIndexFeaturesSwitch)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.identifiersRepository = identifiersRepository;
            _cardIndexFeaturesSwitch = cardIndexFeaturesSwitch;
        }

        public void Save(Contractor contractor)
        {
            Symfonia.Common.Subjects.Contractors.IContractor cmnContractor;
            var isNewContractor = false;
            // An Id of -1 marks an unsaved contractor. The check is made on the business entity
            // before saving, and later steps use the id held by cmnContractor.
            if (contractor.Id == -1)
            {
                isNewContractor = true;
            }
            ContractorMap.MapToCMNContractor(contractor, out cmnContractor);
            // The contractor is stored through FContractors first, and the rights-group call and
            // the discount row below both read the id from cmnContractor after this save.
            FContractors.SaveContractor(cmnContractor);
            using ( TradeDbContext context = new TradeDbContext() )
            {
                if (isNewContractor)
                {
                    // Only new contractors are passed, together with the current login user id, to
                    // the AssignContractorToDefaultRightGroup procedure. ToList is what makes the
                    // deferred SqlQuery actually execute.
                    var contractorID = new SqlParameter("contractorID", cmnContractor.Id.IntId);
                    var userId = new SqlParameter("userId", CurrentLoginData.UserId.IntId);
                    var temp = context.Database.SqlQuery<string>("exec SSCommon.AssignContractorToDefaultRightGroup @contractorID, @userId", contractorID, userId).ToList();
                }

                // Discounts are kept in a separate table keyed by contractor id. An existing row
                // is changed only when the value differs, otherwise a new row is added. The single
                // SaveChanges commits either case.
                ContractorDiscount discount = context.ContractorDiscounts.FirstOrDefault(c => c.ContractorId == cmnContractor.Id.IntId);
                if (discount != null)
                {
                    if (discount.Discount != contractor.Discount)
                    {
                        discount.Discount = contractor.Discount;
                    }
                }
                else
                {
                    discount = new ContractorDiscount
                    {
                        ContractorId = cmnContractor.Id.IntId,
                        Discount = contractor.Discount,
                    };
                    context.ContractorDiscounts.Add(discount);
                }

                context.SaveChanges();
            }
        }

        public Contractor GetContractor(int id)
        {
            Contractor Contractor;
            IContractor cmnContractor;

            FContractors.GetContractor(new CIdentifier(id), out cmnContractor);
            // A null from FContractors returns null without opening the trade database.
            if (cmnContractor == null)
            {
                return null;
            }

            ContractorMap.MapContractor(cmnContractor, out Contractor);

            using (TradeDbContext context = new TradeDbContext())
            {
                // When no liabilities/receivables row exists, those properties keep whatever
                // ContractorMap set.
                var liabilitiesAndReceivables = context.ContractorLiabilitiesAndReceivables.Where(c => c.ContractorId == id).FirstOrDefault();
                if (liabilitiesAndReceivables != null)
                {
                    Contractor.Liabilities = liabilitiesAndReceivables.Liabilities;
                    Contractor.Receivables = liabilitiesAndReceivables.Receivables;

                }

                // The discount follows the same rule: with no ContractorDiscounts row, the mapped
                // discount stays.
                var discount = context.ContractorDiscounts.Where(c => c.ContractorId == id).FirstOrDefault();
                if (discount != null)
                {
                    Contractor.Discount = discount.Discount;
                }
            }

            return Contractor;
        }

        public Contractor GetContractorByShortcut(string shortcut)
        {
            Contractor Contractor = null;
            // Filters the reader on the shortcut column. Only the first row is mapped, so with
            // duplicate shortcuts the first one returned wins, and with no match the result is
            // null.
            ICondition condition = new CCondition(new ContractorsDataTable().ShortcutColumn, shortcut);
            DALDataReader reader;
            GetContractorsReader(out reader, new ICondition[] { condition });
            if (reader != null)
            {
                try
                {
                    if (reader.Read())
                    {
                        CContractor c = new CContractor();
                        // CContractor reads its fields from the current reader row before it is
                        // mapped.
                        c.Read(reader, new Dictionary<string, string>());


                        ContractorMap.MapContractor(c, out Contractor);
                    }
                }
                finally
                {
                    // Closing and disposing in finally releases the reader even if reading or
                    // mapping throws.
                    reader.Close();
                    reader.Dispose();
                }
            }
            return Contractor;
        }


        public List<Contractor> GetContractorsLike(Contractor like)
        {
            throw new NotImplementedException("NotImplemented: GetContractorsLike()");
        }

        public List<Contractor> GetContractors()
        {
            // No conditions are passed here, unlike the shortcut lookup. A null reader gives an
            // empty list.
            ICondition[] condition = null;
            var toReturn = new List<Contractor>();

            DALDataReader reader;
            GetContractorsReader(out reader, condition);
            if (reader != null)
            {
                try
                {
                    // Every row is mapped through ContractorMap. Unlike GetContractor, no discount
                    // or balance data is added.
                    foreach (CContractor c in new DREnumerable<CContractor>(reader, null))
                    {
                        Contractor cont;
                        ContractorMap.MapContractor(c, out cont);
                        toReturn.Add(cont);
                    }
                }
                finally
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
            return toReturn;
        }

        public void Delete(int contractorId)
        {
            throw new NotImplementedException();
        }

        public Contractor NewContractor()
        {
            Contractor Contractor;
            IContractor cmnContractor;

            // FContractors creates an unsaved contractor, and it is mapped without any trade
            // database read.
            FContractors.NewContractor(out cmnContractor);

            ContractorMap.MapContractor(cmnContractor, out Contractor);

            return Contractor;
        }

        public int MaxLengthShortcut()
        {
            // A fixed 80 is returned, with nothing read from the database.
            return 80;
        }

        public IQueryable<ContractorsShort> GetContractorsShortIQueryable(WorkingContext ctx)
        {
            var forteContext = ctx.Resolve<TradeDbContext>(() => new TradeDbContext());

            // The feature switch chooses ContractorsShortWithoutGUK or ContractorsShort. Both use
            // AsNoTracking, so EF does not track the returned entities and changes to them are not
            // seen by SaveChanges.
            if (_cardIndexFeaturesSwitch.UseAlternativeView)
            {
                return forteContext.ContractorsShortWithoutGUK.AsNoTracking().AsQueryable();
            }
            else
            {
                return forteContext.ContractorsShort.AsNoTracking().AsQueryable();
            }
        }

        public ContractorProductsEditPermissionInfo GetContractorProductsEditPermissionInfo(int contractorId)
        {
            IContractor contractor;
            FContractors.GetContractor(new CIdentifier(contractorId), out contractor);
            // Only the id and the Negotiation flag are copied. A missing contractor throws a plain
            // Exception instead of returning null.
            if (contractor != null)
            {
                return new ContractorProductsEditPermissionInfo
                {
                    Id = contractor.Id.IntId,
                    ProductsPriceNegotiationAllowed = contractor.Negotiation
                };

            }
            throw new Exception("Nie odnaleziono kontrahenta");
        }

        public void SetEntitiesCatalog(ICardIndexQueryFilter query, int catalogId)
        {
            // The filter prepares SQL that selects identifiers. A null or empty string leaves all
            // catalogs unchanged.
            string sqlQuery = query.PrepareSqlQueryForIdentifiers();

            if (!string.IsNullOrEmpty(sqlQuery))
            {
                // The identifiers repository runs that SQL to get contractor ids, which the
                // overload below applies.
                List<int> ids = this.identifiersRepository.GetIdentifiers(sqlQuery);
                this.SetEntitiesCatalog(ids, catalogId);
            }
        }

        public void SetEntitiesCatalog(IEnumerable<int> ids, int catalogId)
        {
            IIdentifier catalogIdentifier = new CIdentifier(catalogId);

            foreach(int id in ids)
            {
                // Each contractor gets its own SetKatalogKh call, with the catalog id passed as a
                // string, so 7 becomes "7". An empty ids sequence changes nothing.
                FContractors.SetKatalogKh(new CIdentifier(id), catalogId.ToString());
            }
        }

        public DocumentContractorInfoDBO GetDocumentContractorInfo(int contractorId)
        {
            using (var db = tradeDbContextFactory.Create())
            {
                // Find looks the DBO up by primary key using contractorId and returns null when no
                // row matches.
                return db.Set<DocumentContractorInfoDBO>().Find(contractorId);
            }
        }
    }
}
