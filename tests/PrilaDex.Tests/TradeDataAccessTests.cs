using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Handel.Core.Interfaces.DTO.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Dal.Repositories;
using PrilaDex.Users.Interfaces.Services;
using Prism.Ioc;
using Prism.Unity;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// Part 017 (trade data access) as the Shell start joins it. Its EF contexts stop under Mono at
    /// Entity Framework's type scan of PrilaDex.dll (WPF types), so the jobs below run up to the data.
    /// </summary>
    public class TradeDataAccessTests
    {
        static IUnityContainer ShellContainerOf()
        {
            var shell = new HeadlessShell();
            shell.Run();
            return shell.Container.GetContainer();
        }

        [Fact]
        public void TradeRepositories_ResolveFromTheShellRegistrations()
        {
            var container = ShellContainerOf();

            Assert.IsType<TradeDbContextFactory>(container.Resolve<ITradeDbContextFactory>());
            Assert.IsType<PrilaDex.Handel.Dal.Repositories.ProductRepository>(container.Resolve<PrilaDex.Handel.Core.Interfaces.Repositories.Products.IProductRepository>());
            Assert.IsType<ContractorTypeRepository>(container.Resolve<IContractorKindRepository>());
            Assert.Same(container.Resolve<ICardIndexViewSelector>(), container.Resolve<ICardIndexViewSelector>());
            Assert.Same(container.Resolve<IBasUpdateSubscription>(), container.Resolve<IBasUpdateSubscription>());
        }

        /// <summary>The repositories' caches (RepositoryCache, as SellingPriceTypesRepository and RegistryRepository set it up) drop their values on the changes of the tables they track.</summary>
        [Fact]
        public void ChangeBroadcast_ClearsTheCachesOfTheTrackedTables()
        {
            var container = ShellContainerOf();
            int reads = 0;
            var cache = container.Resolve<RepositoryCache<int>>();
            cache.CachingFunc = () => new List<int> { ++reads };
            cache.TrackedTables = new[] { new RepositoryCache<int>.TrackedTable("TC"), new RepositoryCache<int>.TrackedTable("ZZ", info => info.RecordId == 5) };
            var broadcast = container.Resolve<IBasUpdateSubscription>();

            Assert.Equal(new[] { 1 }, cache.Values);
            cache.Values.Add(7);
            broadcast.Publish("KH", 1, OperationType.Update);
            broadcast.Publish("ZZ", 4, OperationType.Update);
            Assert.Equal(new[] { 1 }, cache.Values);

            broadcast.Publish("ZZ", 5, OperationType.Update);
            Assert.Equal(new[] { 2 }, cache.Values);
            broadcast.Publish("tc", new List<int> { 3, 4 }, OperationType.All);
            Assert.Equal(new[] { 3 }, cache.Values);

            cache.ClearOnUserLogOff = true;
            var login = (LoginService)container.Resolve<ILoginService>();
            login.LogOn(new PrilaDex.Users.Interfaces.DTO.User());
            login.LogOff();
            Assert.Equal(new[] { 4 }, cache.Values);

            cache.TrackedTables = new RepositoryCache<int>.TrackedTable[0];
            broadcast.Publish("TC");
            Assert.Equal(new[] { 4 }, cache.Values);
        }

        /// <summary>A change of several records comes as one notification with their identifiers (as ContractorCacheService reads it), to each subscriber even where the cash registries' cache fails on it.</summary>
        [Fact]
        public void ChangeBroadcast_OfSeveralRecordsCarriesTheirIdentifiers()
        {
            var container = ShellContainerOf();
            container.Resolve<PrilaDex.Handel.Core.Interfaces.Repositories.Contractors.ICashRegistryRepository>();
            var helper = container.Resolve<IBasUpdateHelper>();
            var received = new List<BasUpdateInfoEx>();
            helper.Subscribe(received.Add, "KH");

            helper.Publish("KH", new List<int> { 3, 8 }, OperationType.Delete);
            helper.UnSubscribe();
            helper.Publish("KH", 9, OperationType.Delete);

            var change = Assert.Single(received);
            Assert.Equal(new[] { 3, 8 }, change.ListID.Select(id => id.IntId));
            Assert.Equal(OperationType.Delete, change.Operation);
        }

        /// <summary>
        /// Setting the kind of the contractors a card index selects: no selection changes nothing; a
        /// selection is read on the company database (SQL Server's own error here, where there is none).
        /// </summary>
        [Fact]
        public void ContractorKinds_ForACardIndexSelection_ReadTheSelectionOnTheCompanyDatabase()
        {
            var kinds = (ICardIndexKindRepository<ContractorKind>)ShellContainerOf().Resolve<IContractorKindRepository>();
            kinds.SetKinds(new CardIndexQueryFilter("", "HM.KH", "id", 0), 3);

            var saved = ConnectionStringSupplier.ConnectionString;
            ConnectionStringSupplier.ConnectionString = "Server=localhost,1;Database=Firma;User Id=u;Password=p;Connect Timeout=1";
            try
            {
                Assert.Throws<System.Data.SqlClient.SqlException>(() => kinds.SetKinds(new CardIndexQueryFilter("kod LIKE 'A%'", "HM.KH", "id", 2), 3));
            }
            finally
            {
                ConnectionStringSupplier.ConnectionString = saved;
            }
        }

        class RecordingLock : PrilaDex.App.Interfaces.Transactions.ILockBase
        {
            readonly List<string> taken;
            readonly string name;

            public RecordingLock(List<string> taken, string name) { this.taken = taken; this.name = name; }

            public void LockBase() => taken.Add(name + (System.Transactions.Transaction.Current != null ? " in transaction" : ""));
        }

        /// <summary>The data access transactions (006 copies documents in them): the locks are taken in order inside the scope, which commits only when told.</summary>
        [Fact]
        public void Transactions_TakeTheLocksInsideTheScopeAndCommitOnlyWhenTold()
        {
            var factory = ShellContainerOf().Resolve<PrilaDex.App.Interfaces.Transactions.IDbTransactionFactory>();
            var taken = new List<string>();
            var outcomes = new List<string>();

            using (var scope = factory.BeginTransaction(new[] { new RecordingLock(taken, "DK"), new RecordingLock(taken, "MG") }))
            {
                System.Transactions.Transaction.Current.TransactionCompleted += (o, e) => outcomes.Add(e.Transaction.TransactionInformation.Status.ToString());
                scope.Commit();
            }

            using (var scope = factory.BeginTransaction())
            {
                System.Transactions.Transaction.Current.TransactionCompleted += (o, e) => outcomes.Add(e.Transaction.TransactionInformation.Status.ToString());
            }

            Assert.Equal(new[] { "DK in transaction", "MG in transaction" }, taken);
            Assert.Equal(new[] { "Committed", "Aborted" }, outcomes);
            Assert.Null(System.Transactions.Transaction.Current);
        }

        /// <summary>The user's settings (ISettingsRepository) are the logged-on user's: with nobody logged on none exists and none is read, without the database.</summary>
        [Fact]
        public void UserSettings_WithNobodyLoggedOn_AreEmpty()
        {
            var settings = ShellContainerOf().Resolve<ISettingsRepository>();

            settings.ReadSettings("CardIndex.Contractors", out var value);

            Assert.False(settings.IsExist("CardIndex.Contractors"));
            Assert.Equal("", value);
        }

        /// <summary>
        /// The tag pick list of a document kind (017's field lookups on the program's cached tags): the tags of the element
        /// groups registered for the owner, read from the company database; an owner with no group has none.
        /// </summary>
        [Fact]
        public void TagLookups_ReadTheTagsOfTheGroupsRegisteredForTheirOwner()
        {
            var container = ShellContainerOf();
            var lookups = container.Resolve<PrilaDex.Handel.Interfaces.Repositories.IFieldLookupRepository>();

            Assert.Empty(lookups.GetTagLookupByTagOwner(PrilaDex.Handel.Dal.Repositories.Tags.TagOwnerName.Offer));
            container.Resolve<PrilaDex.Common.Business.Interfaces.Tags.Repositories.ICachedTagsRepository>()
                .RegisterTags(PrilaDex.Handel.Dal.Repositories.Tags.TagOwnerName.Offer, new Guid("8D3C2002-08DA-4C43-AE0E-FAAA7B6959BA"));

            var read = ShellCommonContractsTests.OnAnAbsentCompanyServer(() => lookups.GetTagLookupByTagOwner(PrilaDex.Handel.Dal.Repositories.Tags.TagOwnerName.Offer).ToList());
            Assert.IsType<System.Data.SqlClient.SqlException>(read.GetBaseException());
        }
    }
}
