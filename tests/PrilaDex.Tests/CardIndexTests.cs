using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.Common.Application.ViewModels.CardIndex;
using PrilaDex.Common.Application.ViewModels.SideBars;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Interfaces.Entities;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>The card index view model and its catalogs side bar over in-memory repositories.</summary>
    public class CardIndexTests
    {
        class Catalogs : ICardIndexCatalogRepository<string>, IRepositoryWithCatalogs<string>
        {
            public List<CardIndexCatalog> Rows = new List<CardIndexCatalog>();
            public List<Tuple<int[], int>> Moved = new List<Tuple<int[], int>>();
            int next = 10;
            public IEnumerable<CardIndexCatalog> GetAll() => Rows.Select(r => new CardIndexCatalog { Id = r.Id, ParentId = r.ParentId, Name = r.Name }).ToList();
            public void Save(CardIndexCatalog catalog) { if (catalog.Id <= 0) catalog.Id = ++next; Rows.RemoveAll(r => r.Id == catalog.Id); Rows.Add(catalog); }
            public void Delete(int catalogId) => Rows.RemoveAll(r => r.Id == catalogId || r.ParentId == catalogId);
            public void SetEntitiesCatalog(ICardIndexQueryFilter query, int catalogId) { }
            public void SetEntitiesCatalog(IEnumerable<int> ids, int catalogId) => Moved.Add(Tuple.Create(ids.ToArray(), catalogId));
        }

        [Fact]
        public void CatalogsSideBar_AddsNamedCatalogUnderSelected_DeletesAndSelectsParent_MovesRows()
        {
            var repo = new Catalogs();
            repo.Rows.Add(new CardIndexCatalog { Id = 1, Name = "Hurt" });
            var sideBar = new SideBarCatalogsViewModel<string>(repo, repo);
            sideBar.SelectedCatalog = sideBar.Catalogs.Single();

            var created = sideBar.CreateNewCatalog();
            Assert.Equal(1, created.ParentId);
            Assert.Same(created, sideBar.SelectedCatalog);
            sideBar.SaveSelectedCatalog();
            Assert.Single(repo.Rows);                       // not saved before it has a name
            created.Name = "Detal";
            sideBar.SaveSelectedCatalog();
            Assert.Equal(2, repo.Rows.Count);

            sideBar.SetCatalog(new[] { 5, 6 }, created.Id);
            Assert.Equal(new[] { 5, 6 }, repo.Moved.Single().Item1);

            sideBar.DeleteCatalog(created.Id);
            Assert.Equal(new[] { 1 }, sideBar.Catalogs.Select(c => c.Id));
            Assert.Equal(1, sideBar.SelectedCatalog.Id);
        }

        class Source : ICardIndexQueryableSource
        {
            public event EventHandler QueryChanged;
            public IQueryable Query => new[] { 1, 2 }.AsQueryable();
            public string DescriptionName => "Test";
            public PrilaDex.App.Interfaces.DynamicDataAccess.IColumnDynamicPropertyData[] ColumnDescriptions => null;
            public string FilterString { get; set; }
            public int FilterChanges;
            public void OnFilterStringChanged() => FilterChanges++;
            public DataTable GetDataTable(string[] columns, string where, string[] columnsToSort, bool[] columnsSortedDescending) => new DataTable();
            public void Replace() => QueryChanged?.Invoke(this, EventArgs.Empty);
        }

        class Subscription : IBasUpdateSubscription
        {
            public Action<BasUpdateInfoEx> Handler; public string[] Tables;
            public void Publish(string tableName) { }
            public void Publish(string tableName, int recordId, OperationType operation) { }
            public void Publish(string tableName, IList<int> recordIds, OperationType operation) { }
            public void Publish(BasUpdateInfo info) { }
            public void Publish(BasUpdateInfo info, BasUpdateData data) { }
            public void Publish(BasUpdateInfoEx info) => Handler?.Invoke(info);
            public void Subscribe(Action<BasUpdateInfoEx> handler, params string[] tableNames) { Handler = handler; Tables = tableNames; }
            public void Unsubscribe(Action<BasUpdateInfoEx> handler) { Handler = null; }
        }

        [Fact]
        public void CardIndexViewModel_FollowsGridFilterTableChangesAndSharesTabWithSideBars()
        {
            var source = new Source { FilterString = "[Id] > 0" };
            var basUpdate = new Subscription();
            var vm = new CardIndexViewModel(source, null, null, basUpdate) { DragDropTag = "Offers" };

            vm.SetDefaultFilter();
            Assert.Equal("[Id] > 0", vm.ActiveFilterString);
            vm.OnFilterStringChanged("[Id] = 2");
            Assert.Equal("[Id] = 2", source.FilterString);
            Assert.Equal("[Id] = 2", vm.ActiveFilterString);
            Assert.Equal(1, source.FilterChanges);

            vm.SetParams(new Dictionary<string, object> { ["KindId"] = 3 });
            Assert.Equal(3, vm.GetOpenParam("KindId"));
            Assert.Null(vm.GetOpenParam("Missing"));

            BasUpdateInfoEx changed = null;
            bool? reloaded = null;
            vm.BasUpdateDataChanged += i => changed = i;
            vm.QueryableDataChanged += local => reloaded = local;
            vm.BasUpdateTableName = "HM.OF";
            Assert.Equal(new[] { "HM.OF" }, basUpdate.Tables);
            var info = new BasUpdateInfoEx(new BasUpdateInfo());
            basUpdate.Publish(info);
            Assert.Same(info, changed);
            source.Replace();
            Assert.True(reloaded);

            var sideBar = new SideBarCatalogsViewModel<string>(new Catalogs(), new Catalogs());
            vm.SideBars.Add(sideBar);
            Assert.Same(vm.SignalManager, sideBar.SignalManager);
            Assert.Equal("Offers", sideBar.DragDropTag);

            vm.Dispose();
            Assert.Null(basUpdate.Handler);
        }
    }
}
