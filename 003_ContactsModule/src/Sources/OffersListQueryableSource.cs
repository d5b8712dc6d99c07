/*
 * Provides the offers list with column descriptions and a queryable of offer rows. Rows are
 * filtered by the user's departments and, for users without the all-contacts permission, by the
 * contacts assigned to them. ArticleId and ArticleCode form an optional article filter: setting
 * either one rebuilds an SQL id-filter query on the cached dynamic database and raises
 * PropertyChanged. RefreshFilter only works once the database exists, so the Query getter creates
 * it lazily and immediately applies any article filter set beforehand. Every read of Query
 * rebuilds the department and contact restrictions from fresh data.
 */
namespace Contacts.Module.Sources
{
    using Contacts.Interfaces.ApplicationServices;
    using Contacts.Interfaces.Sources;
    using PrilaDex.App.Interfaces.DynamicDataAccess;
    using PrilaDex.App.Interfaces.Repositories;
    using PrilaDex.Users.Interfaces.Services;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Text;
    using Contacts.BusinessLayer.Model;
    using PrilaDex.Handel.Interfaces.Repositories.Departments;

    public class OffersListQueryableSource : IOffersListQueryableSource, INotifyPropertyChanged
    {
        private readonly IDynamicDataRepository _dynamicDataRepository;
        private ILoginService _loginService;
        private readonly IModulePermissionManager _modulePermissionManager;
        private readonly IContactsApplicationService _contactsApplicationService;
        private readonly IDepartmentRepository _departmentRepository;

        private readonly GridDescriptionDTO _gridDescription;
        private IDynamicDbBase context;
        private int? articleId;
        private string articleCode;

        public OffersListQueryableSource(
            IDynamicDataRepository dynamicDataRepository,
            IColumnDescriptionNavigator columnDescriptionNavigator,
            ILoginService loginService,
            IModulePermissionManager modulePermissionManager,
            IOfferStatusService offerStatusService,
            IContactsApplicationService contactsApplicationService,
            IDepartmentRepository departmentRepository)
        {
            _dynamicDataRepository = dynamicDataRepository;
            // Loads the "OffersList" description and hands it to the repository before any
            // database is requested from it.
            _gridDescription = columnDescriptionNavigator.GetDescription("OffersList");
            dynamicDataRepository.Initialize(_gridDescription);
            _loginService = loginService;
            _modulePermissionManager = modulePermissionManager;
            _contactsApplicationService = contactsApplicationService;
            _departmentRepository = departmentRepository;
        }

        public IColumnDynamicPropertyData[] ColumnDescriptions
        {
            get { return _gridDescription.ColumnDescriptions; }
        }

        public IQueryable Query
        {
            get
            {
                if (context == null)
                {
                    context = _dynamicDataRepository.GetDynamicDb();
                    // Applies article values that were set while context was still null, when
                    // RefreshFilter could not store them.
                    RefreshFilter();
                }
                var collection = context.GetIQuerable();

                // Departments are fetched on every read, so changes to the user's department
                // assignments show up on the next query.
                var departmentIds = _departmentRepository.GetAllUserDepartments(_loginService.CurrentUser.Id).Select(x => x.Id).ToList();
                // Builds collection.Where(x => departmentIds.Contains(x.DeprtmentId)); an empty
                // department list yields no rows.
                var method = typeof(List<int>).GetMethod("Contains", new[] { typeof(int) });
                var constant = Expression.Constant(departmentIds);
                var parameter = Expression.Parameter(collection.ElementType);
                var member = Expression.Property(parameter, "DeprtmentId");
                var containsCall = Expression.Call(constant, method, member);
                var mc = Expression.Call(typeof(Queryable), "Where", new Type[] { collection.ElementType }, collection.Expression, Expression.Lambda(containsCall, parameter));
                collection = collection.Provider.CreateQuery(mc);

                // The department restriction applies to everyone; only the contact restriction
                // below is skipped for users with full access.
                if (HasAccessToAllContacts())
                {
                    return collection;
                }

                try
                {
                    // Ids are cast to int? because the Contains call is built for List<int?>, so
                    // ContactId has to be int? for Expression.Call to accept it as the argument.
                    var myContacts = _contactsApplicationService.GetMyContacts(_loginService.CurrentUser.Id).Select(x => (int?)x.ContactId).ToList();

                    var constant2 = Expression.Constant(myContacts);
                    var parameter2 = Expression.Parameter(collection.ElementType);

                    var member2 = Expression.Property(parameter2, "ContactId");

                    var method2 = typeof(List<int?>).GetMethod("Contains", new[] { typeof(int?) });
                    var containsCall2 = Expression.Call(constant2, method2, member2);

                    // Narrows the department-filtered query to Where(x =>
                    // myContacts.Contains(x.ContactId)); with contacts [10, 12] only offers for
                    // those two contacts remain.
                    var mc2 = Expression.Call(typeof(Queryable), "Where", new Type[] { collection.ElementType }, collection.Expression, Expression.Lambda(containsCall2, parameter2));

                    return collection.Provider.CreateQuery(mc2);
                }
                catch
                {
                    // If loading contacts or building the expression throws any exception, the
                    // department-filtered query is returned without the contact restriction.
                    return collection;
                }
            }
        }

        public int? ArticleId
        {
            get
            {
                return articleId;
            }
            set
            {
                // Assigning the current value again does nothing, so no filter rebuild and no
                // event take place.
                if (articleId != value)
                {
                    articleId = value;
                    RefreshFilter();

                    // The handler is copied to a local first, so an unsubscribe between the null
                    // check and the call cannot lead to invoking null.
                    PropertyChangedEventHandler handler = PropertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs("ArticleId"));
                    }
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public string ArticleCode
        {
            get { return articleCode; }
            set
            {
                if (articleCode != value)
                {
                    articleCode = value;

                    // The filter is rebuilt before the event, so listeners that requery already
                    // get the new filter.
                    RefreshFilter();

                    if (PropertyChanged != null)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs("ArticleCode"));
                    }
                }
            }
        }

        private void RefreshFilter()
        {
            if (context != null)
            {
                // With neither value set, the id filter is cleared and every offer passes this
                // stage.
                if (!articleId.HasValue && articleCode == null)
                {
                    context.IdsFilterQuery = null;
                    return;
                }
                // With ArticleId 42 and ArticleCode A'B the text ends in "where  ArticleId = 42
                // AND ArticleCode = 'A''B'"; when only one value is set, no AND is added.
                var query = new StringBuilder("Select distinct OfferId AS Id  From CM.OfferArticles where ");
                if (ArticleId.HasValue)
                {
                    query.Append(string.Format(" ArticleId = {0}", articleId.Value));
                }
                if (ArticleCode != null)
                {
                    if (ArticleId.HasValue)
                    {
                        query.Append(" AND");
                    }
                    // Single quotes in the code are doubled to keep them inside the SQL literal;
                    // an empty code still counts as set and matches ArticleCode = ''.
                    query.Append(string.Format(" ArticleCode = '{0}'", articleCode.Replace("'", "''")));
                }
                context.IdsFilterQuery = query.ToString();
            }
        }

        private bool HasAccessToAllContacts()
        {
          // Same operation string as one of those registered for the module in
          // SetupOnlineLicencing.
          return _modulePermissionManager.HasOperationPermission("{'Symfonia':'1000','SymfoniaERP':'CMF1000'}");
        }
    }
}
