/*
 * Supplies the contacts grid with its column descriptions and a queryable of contact rows. The
 * rows are restricted to the current user's own contacts unless the user holds the all-contacts
 * operation permission. The constructor loads the "ContactsList" grid description and initializes
 * the repository with it. The Query getter then opens a dynamic database from that repository once
 * and reuses it. The row filter is rebuilt on every read of Query, so a change of user or
 * permission takes effect on the next read.
 */
namespace Contacts.Module.Sources
{
    using Contacts.Interfaces.ApplicationServices;
    using Contacts.Interfaces.Sources;
    using PrilaDex.App.Interfaces.DynamicDataAccess;
    using PrilaDex.App.Interfaces.Repositories;
    using PrilaDex.Users.Interfaces.Services;

    using System;
    using System.Linq;
    using System.Linq.Expressions;

    public class ContactsListQueryableSource : IContactsListQueryableSource
    {
        private readonly IDynamicDataRepository _dynamicDataRepository;

        private ILoginService _loginService;

        private IModulePermissionManager _modulePermissionManager;

        private readonly GridDescriptionDTO _gridDescription;

        private IDynamicDbBase context;

        public ContactsListQueryableSource(
            IDynamicDataRepository dynamicDataRepository,
            IColumnDescriptionNavigator columnDescriptionNavigator,
            ILoginService loginService,
            IModulePermissionManager modulePermissionManager)
        {
            _dynamicDataRepository = dynamicDataRepository;
            // The description must be loaded before Initialize, which receives it;
            // ColumnDescriptions later returns the columns of this same object.
            _gridDescription = columnDescriptionNavigator.GetDescription("ContactsList");
            dynamicDataRepository.Initialize(_gridDescription);
            _loginService = loginService;
            _modulePermissionManager = modulePermissionManager;
        }

        public IColumnDynamicPropertyData[] ColumnDescriptions
        {
            get { return _gridDescription.ColumnDescriptions; }
        }

        public IQueryable Query
        {
            get
            {
                // The dynamic database is created on first access and cached in context for the
                // lifetime of this source.
                if (context == null)
                {
                    context = _dynamicDataRepository.GetDynamicDb();
                }
                // CurrentUser is read before the permission check, so it must be set even for
                // users with full access.
                var currentUserId = _loginService.CurrentUser.Id;
                var collection = context.GetIQuerable();

                if (HasAccessToAllContacts())
                {
                    return collection;
                }

                // Builds collection.Where(x => x.OwnerId == currentUserId) as an expression tree
                // because the element type is only known at run time; for user 7, only rows whose
                // OwnerId is 7 remain.
                var parameter = Expression.Parameter(collection.ElementType);
                var member = Expression.Property(parameter, "OwnerId");
                // The constant is typed int, so OwnerId must be an int property for
                // Expression.Equal to accept the pair.
                var constant = Expression.Constant(currentUserId, typeof(int));
                var equals = Expression.Equal(member, constant);
                var mc = Expression.Call(typeof(Queryable), "Where", new Type[] { collection.ElementType }, collection.Expression, Expression.Lambda(equals, parameter));

                return collection.Provider.CreateQuery(mc);
            }
        }

        private bool HasAccessToAllContacts()
        {
            return _modulePermissionManager.HasOperationPermission("{'Symfonia':'1000','SymfoniaERP':'CMF1000'}");
        }
    }
}
