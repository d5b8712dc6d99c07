using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using PrilaDex.Manufacturing.Core.SystemObjects;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>Manufacturing's persistent classes kept through XPO, queried as 008 and 020 query them.</summary>
    public class ManufacturingDataTests
    {
        public ManufacturingDataTests()
        {
            // As ConnectionHelper.Connect does; each test gets a database of its own.
            XpoDefault.DataLayer = XpoDefault.GetDataLayer(
                "XpoProvider=MSSqlServer;data source=localhost;initial catalog=MF_" + Guid.NewGuid().ToString("N") + ";integrated security=true",
                AutoCreateOption.SchemaAlreadyExists);
            XpoDefault.Session = null;
        }

        static UnitOfWork NewUnitOfWork() => new UnitOfWork(XpoDefault.DataLayer);

        static void AddLock(UnitOfWork uow, string workstation, int user, string objectName, string keyValue)
        {
            // As Globals.Lock: the composite key's fields are set in place.
            var l = new ProductionSysDataLock(uow) { WorkstationID = workstation, UserID = user };
            l.SysLocksKey.ObjectName = objectName;
            l.SysLocksKey.KeyValue = keyValue;
        }

        [Theory]
        [InlineData(null, null, "ProductionOrder/13")]
        [InlineData("ProductionOrder", null, "ProductionOrder/13 ProductionReceipt/5")]
        [InlineData("ProductionOrder", "12", "ProductionOrder/13 ProductionOrder/14 ProductionReceipt/5")]
        public void UnLockFilterDeletesOnlyThisWorkstationsLocks(string objectname, string keyvalue, string expectedLeft)
        {
            using (var uow = NewUnitOfWork())
            {
                AddLock(uow, "H1", 7, "ProductionOrder", "12");
                AddLock(uow, "H1", 7, "ProductionOrder", "14");
                AddLock(uow, "H1", 7, "ProductionReceipt", "5");
                AddLock(uow, "H2", 8, "ProductionOrder", "13");
                uow.CommitChanges();
            }
            using (var uow = NewUnitOfWork())
            {
                // Globals.Lock finds a lock by its composite key.
                var key = new ProductionSysDataLock.SysLocksKeyStruct { ObjectName = "ProductionOrder", KeyValue = "13" };
                Assert.Equal("H2", ((ProductionSysDataLock)uow.GetObjectByKey(typeof(ProductionSysDataLock), key, true)).WorkstationID);

                // Globals.UnLock's filter, built the same way.
                var filterParameters = new List<object> { "H1", 7 };
                string strFilter = "WorkstationID=? AND UserID = ? ";
                if (objectname != null) { strFilter = string.Format("{0} AND SysLocksKey.ObjectName=? ", strFilter); filterParameters.Add(objectname); }
                if (keyvalue != null) { strFilter = string.Format("{0} AND SysLocksKey.KeyValue=? ", strFilter); filterParameters.Add(keyvalue); }
                using (var opc = new XPCollection<ProductionSysDataLock>(uow, CriteriaOperator.Parse(strFilter, filterParameters.ToArray())))
                {
                    uow.Delete(opc);
                    uow.CommitChanges();
                }
            }
            using (var uow = NewUnitOfWork())
            {
                var left = new XPCollection<ProductionSysDataLock>(uow).Select(l => l.SysLocksKey.ObjectName + "/" + l.SysLocksKey.KeyValue).OrderBy(s => s);
                Assert.Equal(expectedLeft, string.Join(" ", left));
            }
        }

        [Fact]
        public void ReportsListShowsVisibleReportsOfTheMenuBySequence()
        {
            using (var uow = NewUnitOfWork())
            {
                var menu = new ProductionSysMenu(uow) { ID = 3, Name = "Zlecenia" };
                var other = new ProductionSysMenu(uow) { ID = 4, Name = "Plany" };
                new ProductionSysReport(uow) { Menu = menu, ReportName = "B", Sequence = 2, Visible = true };
                new ProductionSysReport(uow) { Menu = menu, ReportName = "A", Sequence = 1, Visible = true };
                new ProductionSysReport(uow) { Menu = menu, ReportName = "Hidden", Sequence = 0, Visible = false };
                var foreign = new ProductionSysReport(uow) { ReportName = "Other", Sequence = 0, Visible = true };
                other.ProductionSysReports.Add(foreign);
                Assert.Same(other, foreign.Menu);
                uow.CommitChanges();
            }
            using (var uow = NewUnitOfWork())
            {
                // frmReportsList.DoLoadObject
                int menuID = 3;
                CriteriaOperator criteria = GroupOperator.Combine(GroupOperatorType.And, new BinaryOperator("Menu", menuID), new OperandProperty("Visible") == new OperandValue(true));
                var xcReports = new XPCollection<ProductionSysReport>(uow, criteria);
                xcReports.Sorting.Add(new SortProperty("Sequence", SortingDirection.Ascending));
                Assert.Equal(new[] { "A", "B" }, xcReports.Select(r => r.ReportName));

                var menu = (ProductionSysMenu)uow.GetObjectByKey(typeof(ProductionSysMenu), menuID);
                Assert.Equal(3, menu.ProductionSysReports.Count);
                Assert.All(menu.ProductionSysReports, r => Assert.Same(menu, r.Menu));
            }
        }

        [Fact]
        public void DeletingAReportDeletesItsQueriesAndCriteria()
        {
            int kept;
            using (var uow = NewUnitOfWork())
            {
                var report = new ProductionSysReport(uow) { ReportName = "Gone" };
                report.ProductionSysReportQueries.Add(new ProductionSysReportQuery(uow) { TableName = "T1" });
                report.ProductionSysReportCriterias.Add(new ProductionSysReportCriteria(uow) { Field = "DateFrom" });
                var other = new ProductionSysReport(uow) { ReportName = "Kept" };
                other.ProductionSysReportQueries.Add(new ProductionSysReportQuery(uow) { TableName = "T2" });
                uow.CommitChanges();
                kept = other.ID;
                uow.Delete(report);
                uow.CommitChanges();
            }
            using (var uow = NewUnitOfWork())
            {
                Assert.Equal(new[] { "Kept" }, new XPCollection<ProductionSysReport>(uow).Select(r => r.ReportName));
                Assert.Equal(new[] { "T2" }, new XPCollection<ProductionSysReportQuery>(uow).Select(q => q.TableName));
                Assert.Empty(new XPCollection<ProductionSysReportCriteria>(uow));
                Assert.Single(uow.GetObjectByKey<ProductionSysReport>(kept).ProductionSysReportQueries);
            }
        }

        [Fact]
        public void DropChangesKeepsTheStoredSettings()
        {
            using (var uow = NewUnitOfWork())
            {
                new ProductionSysSettings(uow) { SettingID = "DEFAULT_SITE", SettingValue = "1" };
                uow.CommitChanges();
            }
            using (var uow = NewUnitOfWork())
            {
                // ApplicationParameters.SetParameterValue: an update and an insert, then dropped as ProductionOrder does.
                ((ProductionSysSettings)uow.GetObjectByKey(typeof(ProductionSysSettings), "DEFAULT_SITE")).SettingValue = "2";
                new ProductionSysSettings(uow) { SettingID = "DEFAULT_UOM", SettingValue = "szt" };
                uow.DropChanges();
                Assert.Equal("1", uow.Query<ProductionSysSettings>().FirstOrDefault(x => x.SettingID == "DEFAULT_SITE").SettingValue);
                uow.CommitChanges();
            }
            using (var uow = NewUnitOfWork())
            {
                Assert.Equal(new[] { "1" }, uow.Query<ProductionSysSettings>().Select(s => s.SettingValue).ToList());
                Assert.Null(uow.GetObjectByKey<ProductionSysSettings>("DEFAULT_UOM"));
            }
        }
    }
}
