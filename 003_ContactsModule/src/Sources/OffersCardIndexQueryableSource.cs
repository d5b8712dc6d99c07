/*
 * Feeds the offers card index with a queryable over the "OffersCardIndexView" view. Results are
 * limited to offers in the departments of the user who was logged in when the source was built.
 * The source subscribes to the custom filters service. Each change of the active filter replaces
 * the dynamic database with a fresh one carrying an article-based id filter, then tells listeners
 * to requery. The Query getter uses that custom database once it exists and applies the department
 * restriction on top. Dispose detaches the handler and resets the filter service.
 */
namespace Contacts.Module.Sources
{
    using PrilaDex.App.Interfaces.DynamicDataAccess;
    using PrilaDex.App.Interfaces.Repositories;
    using PrilaDex.Common.Interfaces.CardIndex;
    using PrilaDex.Common.SQL.DAL;
    using PrilaDex.Handel.Interfaces.Providers;
    using PrilaDex.Users.Interfaces.Services;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Contacts.Interfaces.DTO;
    using System.Linq.Expressions;
    using Contacts.Interfaces.Managers;
    using PrilaDex.Handel.Interfaces.Repositories.Departments;
    using System.Reflection;
    using Consts = PrilaDex.Handel.Interfaces.Consts.Clasifications;

    public class OffersCardIndexQueryableSource : CardIndexQueryableSource<OfferCardIndexDTO>
    {
        #region private fields

        private readonly ILoginService loginService;
        private readonly IOffersCardIndexCustomFiltersService filtersService;
        private readonly IDepartmentRepository departmentRepository;
        private readonly List<int> departmentIds;
        private IDynamicDbBase customContext;

        #endregion

        #region public constructor

        public OffersCardIndexQueryableSource(
            IDynamicDataRepository dynamicDataRepository,
            IColumnDescriptionNavigator columnDescriptionNavigator,
            ILoginService loginService,
            IHMFCardIndexFeaturesSwitch cardIndexFeaturesSwitch,
            IOffersCardIndexCustomFiltersService filtersService,
            IDepartmentRepository departmentRepository)
            : base(dynamicDataRepository, columnDescriptionNavigator, cardIndexFeaturesSwitch, "OffersCardIndexView", new Guid("{EE404B8A-9B48-4A8F-8DA7-AA744A5EAAD8}"), Consts.OfferAdditionalFieldsClasificationGuid)
        {
            this.loginService = loginService;
            this.filtersService = filtersService;
            this.departmentRepository = departmentRepository;

            // Subscribed here and removed in Dispose; until then the filter service holds a
            // reference to this source through the handler.
            filtersService.ActiveFilterChanged += OnCustomFilterChnaged;

            // Department ids are captured once, so departments assigned to the user after
            // construction are not seen by this source.
            this.departmentIds = departmentRepository.GetAllUserDepartments(loginService.CurrentUser.Id).Select(x => x.Id).ToList();
        }

        private void OnCustomFilterChnaged(object sender, EventArgs e)
        {
            // A new database object is taken on each change, so an id filter set by an earlier
            // filter never carries over.
            customContext = dynamicDataRepository.GetDynamicDb();

            if (!filtersService.ActiveFilter.ArticleId.HasValue)
            {
                customContext.IdsFilterQuery = null;
            }
            else
            {
                // With ArticleId 42 this becomes a query for the distinct ids of offers containing
                // article 42, stored in IdsFilterQuery of the new database.
                string sqlQuery = "Select distinct OfferId AS Id  From CM.OfferArticles where ArticleId = {0}";
                customContext.IdsFilterQuery = String.Format(sqlQuery, filtersService.ActiveFilter.ArticleId);
            }
            // Fired after the new database and its filter are in place, so anyone requerying reads
            // the updated state.
            this.FireQueryChanged();
        }

        #endregion

        #region protected methods

        protected override void PrepareColumnsDescriptions()
        {
            
        }

        #endregion

        #region public properties

        public override IQueryable Query
        {
            get
            {
                IQueryable query = base.Query;

                // Once any filter change has happened, the custom database replaces the base query
                // entirely, although base.Query is still evaluated first.
                if (customContext != null)
                {
                    query = customContext.GetIQuerable();
                }

                // Builds query.Where(x => departmentIds.Contains(x.DeprtmentId)); with departments
                // [3, 5] only rows in department 3 or 5 remain, and an empty list leaves no rows.
                var parameter = Expression.Parameter(query.ElementType);
                var member = Expression.Property(parameter, "DeprtmentId");
                var method = typeof(List<int>).GetMethod("Contains", new[] { typeof(int) });
                var containsCall = Expression.Call(Expression.Constant(departmentIds), method, member);
                var exp = Expression.Call(typeof(Queryable), "Where", new Type[] { query.ElementType }, query.Expression, Expression.Lambda(containsCall, parameter));
                query = query.Provider.CreateQuery(exp);

                return query;
            }
        }

        #endregion

        #region protected methods

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // The handler is removed before ResetFilter, so any change event raised by the
                // reset does not reach this disposed source.
                filtersService.ActiveFilterChanged -= OnCustomFilterChnaged;
                filtersService.ResetFilter();
            }
        }

        #endregion
    }
}
