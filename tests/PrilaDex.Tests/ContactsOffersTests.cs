/*
 * Drives the Contact Manager's offers card index source and its module permission manager with
 * in-memory fakes of the dynamic data layer, log-on, departments and permissions. The data fake
 * hands out a new Db on each GetDynamicDb call and records it, so a test can read the filter query
 * the source set on the latest one. Every Db shares the row list the test filled, so each query
 * sees the same offers. Permission outcomes are steered by flipping public flags between
 * assertions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Contacts.ApplicationLayer.Managers;
using Contacts.Interfaces.DTO;
using Contacts.Module;
using Contacts.Module.Sources;
using Microsoft.Practices.Unity;
using PrilaDex.App.Interfaces.DynamicDataAccess;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories.Departments;
using PrilaDex.OnlineLicencing.Interfaces.Entities;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Services;
using Xunit;

namespace PrilaDex.Tests
{
    public class ContactsOffersTests
    {
        /// <summary>
        /// Offer row served by the fake data; with user 7 in department 2 only, the row with
        /// DeprtmentId 2 is the one the card index shows.
        /// </summary>
        public class OfferRow { public int Id { get; set; } public int DeprtmentId { get; set; } }

        class Db : IDynamicDbBase
        {
            /// <summary>
            /// Assigned from Data.Rows in GetDynamicDb, so every Db made reads the same list.
            /// </summary>
            public List<OfferRow> Rows = new List<OfferRow>();
            /// <summary>
            /// Set when an article filter is active and null when the filter is Empty, as the first
            /// test asserts.
            /// </summary>
            public string IdsFilterQuery { get; set; }
            public IQueryable GetIQuerable() => Rows.AsQueryable();
        }

        class Data : IDynamicDataRepository, IColumnDescriptionNavigator
        {
            /// <summary>
            /// Every Db handed out, in order; Made.Last() is the one built for the latest query
            /// change.
            /// </summary>
            public List<Db> Made = new List<Db>();
            public List<OfferRow> Rows = new List<OfferRow>();
            public string DataClassName { get; set; }
            public void Initialize(GridDescriptionDTO gridDescription) { }
            public IDynamicDbBase GetDynamicDb() { var db = new Db { Rows = Rows }; Made.Add(db); return db; }
            public GridDescriptionDTO GetDescription(string gridName) => new GridDescriptionDTO { TableName = gridName };
        }

        class Login : ILoginService
        {
            public User CurrentUser { get; set; }
            /// <summary>
            /// Log-on state follows CurrentUser alone; the permission test sets it later to turn
            /// HasOperationPermission from refused to granted.
            /// </summary>
            public bool IsUserLoggedOn() => CurrentUser != null;
            /// <summary>
            /// Subscriptions are accepted and dropped, so these events are never raised.
            /// </summary>
            public event EventHandler UserLoggedOn { add { } remove { } }
            public event EventHandler UserLoggingOff { add { } remove { } }
            public event EventHandler UserLoggedOff { add { } remove { } }
        }

        class Departments : IDepartmentRepository
        {
            public Department GetById(int id) => null;
            public List<Department> GetAll() => null;
            /// <summary>
            /// Only user 7 has a department, with Id 2; any other user gets an empty list.
            /// </summary>
            public List<Department> GetAllUserDepartments(int userId) => userId == 7 ? new List<Department> { new Department { Id = 2 } } : new List<Department>();
        }

        class Permissions : IPermissionsManager, IFunctionalitiesUseManager
        {
            /// <summary>
            /// Licensed answers every VerifyAccess and SafeVerifyAccess taking only permissions,
            /// UserMay answers the user-and-permission check, InUse feeds
            /// IsModuleFunctionalityInUse.
            /// </summary>
            public bool Licensed, InUse, UserMay;
            public bool VerifyAccess(string permission) => Licensed;
            public bool VerifyAccess(IEnumerable<string> permissions) => Licensed;
            public bool VerifyAccess(IEnumerable<OperationId> operations) => Licensed;
            public bool VerifyAccess(User user, string permission) => UserMay;
            public bool SafeVerifyAccess(string permission) => Licensed;
            public bool SafeVerifyAccess(IEnumerable<string> permissions) => Licensed;
            public IList<OperationId> VerifyAccess2(string permission) => new List<OperationId>();
            public bool IsAdminUser(User user) => false;
            public void RegisterModuleFunctionalityUse(string moduleCode, string functionalityCode) { }
            /// <summary>
            /// True only for module CMF and functionality Main; HasModulePermission turning true
            /// below shows the manager asks with these codes.
            /// </summary>
            public bool IsModuleFunctionalityInUse(string moduleCode, string functionalityCode) => InUse && moduleCode == "CMF" && functionalityCode == "Main";
        }

        [Fact]
        public void OffersCardIndex_ShowsTheUsersDepartments_AndTheArticleFilterNarrowsToOffersHoldingIt()
        {
            var data = new Data();
            data.Rows.AddRange(new[] { new OfferRow { Id = 1, DeprtmentId = 2 }, new OfferRow { Id = 2, DeprtmentId = 3 } });
            var filters = new OffersCardIndexCustomFiltersService();
            var source = new OffersCardIndexQueryableSource(data, data, new Login { CurrentUser = new User { Id = 7 } }, null, filters, new Departments());
            var changes = 0;
            source.QueryChanged += (s, e) => changes++;

            // Before any filter: user 7 maps to department 2, so only offer 1 is in the query and
            // offer 2 in department 3 is left out.
            Assert.Equal(new[] { 1 }, source.Query.Cast<OfferRow>().Select(r => r.Id).ToArray());

            // Setting a filter raises QueryChanged once and makes a new Db carrying the article's
            // id query against CM.OfferArticles.
            filters.ActiveFilter = new OfferProductFilter { ArticleId = 42 };
            Assert.Equal(1, changes);
            Assert.Equal("Select distinct OfferId AS Id  From CM.OfferArticles where ArticleId = 42", data.Made.Last().IdsFilterQuery);

            // The Empty filter leaves the next Db made without an id query.
            filters.ActiveFilter = OfferProductFilter.Empty;
            Assert.Null(data.Made.Last().IdsFilterQuery);

            filters.ActiveFilter = new OfferProductFilter { ArticleId = 5 };
            // Disposing the source resets the shared filters service to Empty, so a filter left
            // active does not outlive the card index.
            source.Dispose();
            Assert.Same(OfferProductFilter.Empty, filters.ActiveFilter);
        }

        [Fact]
        public void ModulePermission_IsRefusedWithoutTheLicence_OrWhenTheModuleIsNotInUse_OrWithNoUser()
        {
            var permissions = new Permissions { Licensed = false, InUse = true, UserMay = true };
            var container = new UnityContainer();
            container.RegisterInstance<IFunctionalitiesUseManager>(permissions);
            var login = new Login();
            var manager = new ModulePermissionManager(container, permissions, login);

            // Not licensed: refused even though the module is in use.
            Assert.False(manager.HasModulePermission());
            permissions.Licensed = true;
            // Licensed but CMF/Main not in use: still refused; both must hold.
            permissions.InUse = false;
            Assert.False(manager.HasModulePermission());
            permissions.InUse = true;
            Assert.True(manager.HasModulePermission());

            // With no logged-on user the operation check is refused even though UserMay is true;
            // once user 7 is logged on it passes.
            Assert.False(manager.HasOperationPermission("{'Symfonia':'1000','SymfoniaERP':'CMF1000'}"));
            login.CurrentUser = new User { Id = 7 };
            Assert.True(manager.HasOperationPermission("{'Symfonia':'1000','SymfoniaERP':'CMF1000'}"));
        }
    }
}
