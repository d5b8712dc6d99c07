/*
 * Resolves the FK services from the container of a headless shell run with its modules, and checks
 * each job either up to its result or up to the point where it reaches the company database. xUnit
 * builds a new instance for each test, so each test gets its own shell and container; static state
 * is not renewed this way. Calls that must reach the database go through AtTheServer, which runs
 * them with no company server and requires a SqlException at the root. Checks that must fail or
 * finish before any database access are asserted directly, on their messages or results. Some
 * tests subscribe to the change publications, the notification plug-ins or the trace listeners to
 * observe what a change sets off.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Events;
using PrilaDex.Common.Metadata.API.Metadata;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Filtering;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.CIT8E.v4;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Exceptions;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Enums;
using PrilaDex.FK.Api.Interfaces.Services;
using Prism.Ioc;
using Prism.Unity;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// 006's FK services as the Shell's container serves them, on the FK data layer it registers
    /// (ShellContainer.RegisterFKDataLayer): each job runs to its result or to the company database's server, which is
    /// not here.
    /// </summary>
    public class FKApiServicesTests
    {
        /// <summary>
        /// Unity container behind the shell's Prism container; every service below is resolved from
        /// the registrations the shell and its modules made.
        /// </summary>
        readonly IUnityContainer container;

        public FKApiServicesTests()
        {
            // The shell is run before its container is read, because the tests resolve services
            // that the run registers.
            var shell = new HeadlessShell(withModules: true);
            shell.Run();
            container = shell.Container.GetContainer();
        }

        /// <summary>
        /// OnAnAbsentCompanyServer returns the exception the job ended with, or null.
        /// GetBaseException unwraps it to the innermost one, which must be a SqlException. A job
        /// that finishes without throwing gives null, and IsType then fails, so passing proves the
        /// job got as far as the database.
        /// </summary>
        static void AtTheServer(Action job) => Assert.IsType<SqlException>(ShellCommonContractsTests.OnAnAbsentCompanyServer(job)?.GetBaseException());

        /// <summary>Job 1: a declaration's key gives its model (one provider for the program) and its data plug-in, which reads the FK database.</summary>
        [Fact]
        public void EDeclarationXml_TheKeysPluginFillsItsModelFromTheFKDatabase_AKeyWithoutOneIsRefused()
        {
            var service = container.Resolve<IDeclarationSerializerService>();
            var models = container.Resolve<IDeclarationModelProvider>();

            // Resolving twice gives the same instance, so the model provider is a single instance
            // in this container.
            Assert.Same(models, container.Resolve<IDeclarationModelProvider>());
            Assert.IsType<CIT8E_4_Declaration>(models.GetDeclarationModel("CIT-8E_4"));
            // A versioned key with an empty Guid and another key with a new Guid both pass the
            // argument checks and reach the database.
            AtTheServer(() => service.SerializeDeclarationToXml("CIT-8E_4", 1, Guid.Empty, "out.xml"));
            AtTheServer(() => service.SerializeDeclarationToXml("VIU-DO_2", 1, Guid.NewGuid(), "out.xml"));

            // An id of 0 is refused before the database; IsType requires exactly
            // InvalidArgumentException, not a subclass.
            Assert.IsType<InvalidArgumentException>(Assert.ThrowsAny<Exception>(() => service.SerializeDeclarationToXml("CIT-8E_4", 0, Guid.Empty, "out.xml")));
            // A path of only a space counts as empty and gets the message asserted here, so the
            // check trims or tests for white space, not just for null.
            Assert.Equal("Pusta ścieżka zapisu e-Deklaracji.", Assert.ThrowsAny<Exception>(() => service.SerializeDeclarationToXml("CIT-8E_4", 1, Guid.Empty, " ")).Message);
            // A key without the version suffix has no data plug-in; the exception's message quotes
            // that key.
            var noPlugin = Assert.IsType<PluginForEDeclarationException>(Assert.ThrowsAny<Exception>(() => service.SerializeDeclarationToXml("CIT-8E", 1, Guid.Empty, "out.xml")));
            Assert.Contains("'CIT-8E'", noPlugin.Message);
            // The provider answers an unknown key with null instead of throwing.
            Assert.Null(models.GetDeclarationModel("CIT-8E"));
        }

        [Fact]
        public void DeclarationForms_TheMetadataEngineSumsTheTickedRowsOfEachPartOfCITWZ()
        {
            var engine = container.Resolve<IMainDataOperationsService>();
            // Part B holds three rows whose WZ values are 20, 30 and 40, with in-year values 5, 6
            // and 7; part D holds two rows, (1, 2) and (3, 4).
            var data = XDocument.Parse("<CIT_WZ_Declaration>"
                + "<PartB>" + Rows("CIT_WZ_DeclarationPartB", "SettlementValueInYear", (20, 5), (30, 6), (40, 7)) + "</PartB>"
                + "<PartD>" + Rows("CIT_WZ_DeclarationPartD", "SettlementValueAfterYear", (1, 2), (3, 4)) + "</PartD>"
                + "</CIT_WZ_Declaration>");

            // Each call works on a fresh copy of the document, so one tick never sees the sums
            // written by another. The row numbers are zero-based indexes into the part's rows.
            XElement Tick(string part, params int[] rows)
            {
                var args = new ExecuteOperationArgs("/CIT_WZ_Declaration/" + part, "CustomSelectionChanged", new XDocument(data));
                args.OperationParams["SelectedItems"] = rows.ToList();
                var result = engine.ExecuteOperation(args);
                Assert.False(result.HasErrors);
                return ((XDocument)result.ResultData).Root;
            }

            // Ticking rows 0 and 2 of part B gives a count of 2, a WZ sum of 20 + 40 = 60 and an
            // in-year sum of 5 + 7 = 12.
            var b = Tick("PartB", 0, 2);
            Assert.Equal(new[] { "2", "60", "12" }, new[] { "SumSelectedB", "SumSelectedWZB", "SumSelectedYearB" }.Select(n => (string)b.Element(n)));
            // Ticking row 1 of part D gives a count of 1, a WZ sum of 3 and an after-year sum of
            // 4.
            var d = Tick("PartD", 1);
            Assert.Equal(new[] { "1", "3", "4" }, new[] { "SumSelectedD", "SumSelectedWZD", "SumSelectedYearD" }.Select(n => (string)d.Element(n)));
            // Part B's sums are absent because this tick started from the untouched document; only
            // the ticked part gets its sums.
            Assert.Null(d.Element("SumSelectedB"));

            // Delete on a part is not served here: it comes back as a result with errors rather
            // than an exception.
            var delete = engine.ExecuteOperation(new ExecuteOperationArgs("/CIT_WZ_Declaration/PartB", "Delete", new XDocument(data)));
            Assert.True(delete.HasErrors);
        }

        /// <summary>
        /// Turns each tuple into one row element; for example, (20, 5) gives an item with WzValue
        /// 20 and the named second field 5.
        /// </summary>
        static string Rows(string item, string second, params (int Wz, int Second)[] rows) =>
            string.Concat(rows.Select(r => $"<{item}><WzValue>{r.Wz}</WzValue><{second}>{r.Second}</{second}></{item}>"));

        /// <summary>
        /// Job 2: the engine hands the CIT-ST import from the last confirmed declaration, the VAT-UE part F restored as saved and the
        /// declaration parameters to their services, which read the FK database; a VAT-UE form without part F is refused before.
        /// While the form is edited, its part F grid moves by cell and shows only the corrected rows when asked.
        /// </summary>
        [Fact]
        public void DeclarationForms_CITSTImportVATUEPartFAndTheParametersReadTheFKDatabase()
        {
            var engine = container.Resolve<IMainDataOperationsService>();
            // Every operation receives Id (7 unless given) and IncludeCITA set to true as its
            // parameters.
            OperationResult Run(string path, string operation, string xml, int id = 7) =>
                engine.ExecuteOperation(new ExecuteOperationArgs(path, operation, XDocument.Parse(xml), new Dictionary<string, object> { { "Id", id }, { "IncludeCITA", true } }));

            AtTheServer(() => Run("/CIT_ST_Declaration", "CopyFromLastDeclaration", "<CIT_ST_Declaration><Id>7</Id><PartB/><PartE/></CIT_ST_Declaration>"));
            AtTheServer(() => Run("/VAT_UEK_Declaration/PartF", "RestoreSectionF", "<VAT_UEK_Declaration><PartF/></VAT_UEK_Declaration>"));
            AtTheServer(() => Run("/DeclarationParameters", "New", "<DeclarationParameters/>"));

            // Validation reports the missing part F as a single message in the result rather than
            // throwing, and it does so without the database.
            var noPartF = Run("/VAT_UEK_Declaration", "Validation", "<VAT_UEK_Declaration/>");
            Assert.Equal(new[] { "Brak danych sekcji F deklaracji" }, noPartF.Messages.Select(m => m.Message));

            // With IsEdited and ShowOnlyCorrected set, the metadata for the Edit operation is
            // rewritten for the part F grid it names.
            var form = container.Resolve<IMainUIMetadataService>().GetUIMetadata(new ExecuteUIOperationArgs("/VAT_UEK_Declaration", "Edit", "<UIMetadata><Grid Name=\"PartFGrid\" /></UIMetadata>",
                XDocument.Parse("<VAT_UEK_Declaration/>"), null, new Dictionary<string, object> { { "IsEdited", true }, { "ShowOnlyCorrected", true } })).UIMetadata;
            var partF = XDocument.Parse(form).Root.Element("Grid");
            // Cell navigation and a filter on the Corrected column are added as attributes on the
            // grid element itself.
            Assert.Equal(("Cell", "[Corrected] = true"), ((string)partF.Attribute("NavigationStyle"), (string)partF.Attribute("FilterString")));
        }

        /// <summary>Job 5: the CIT-WZ sums read the declaration; the non-tax accounts are read with their turnovers and summed by kind.</summary>
        [Fact]
        public void CITChecksAndNonTaxAccounts_ReadTheFKDatabase_TheSumsGoByKind()
        {
            AtTheServer(() => container.Resolve<ICIT8ValidatorService>().ValidateCITWZSums(7));
            var service = container.Resolve<INonTaxAccountsSettingsService>();
            AtTheServer(() => service.GetNonTaxAccounts(1, false, false, false, new DateTime(2025, 1, 31), 1));
            AtTheServer(() => service.SaveNonTaxAccounts(new[] { Account("400", NonTaxAccountsTypes.Costs, 0, 0) }, 1));

            // Costs accounts: debits 500 + 11 = 511 and credits 200 + 30 = 230, so the non-tax
            // costs come to 511 − 230 = 281. The profits account gives 70 − 10 = 60. The
            // unspecified account counts toward the four accounts but toward no sum.
            var sums = service.CalculateSummaries(new[] { Account("400", NonTaxAccountsTypes.Costs, 500, 200), Account("401", NonTaxAccountsTypes.Costs, 11, 30),
                Account("700", NonTaxAccountsTypes.Profits, 10, 70), Account("999", NonTaxAccountsTypes.NotSpecified, 5, 5) });
            Assert.Equal((511m, 230m, 281m, 60m, 4), (sums.CostDebits, sums.CostCredits, sums.NonTaxCosts, sums.NonTaxProfits, sums.Count));
        }

        /// <summary>
        /// Builds an account with only the fields the summaries and the save read.
        /// </summary>
        static NonTaxAccountDTO Account(string account, NonTaxAccountsTypes kind, decimal debit, decimal credit) =>
            new NonTaxAccountDTO { Account = account, Kind = kind, DebitBalance = debit, CreditBalance = credit };

        /// <summary>Job 6: an EDP entry's own rules need no database, its declaration field is read from the patterns; saving writes it before its change is told.</summary>
        [Fact]
        public void EDPEntries_TheirRulesTheirDeclarationFieldAndTheirSavingGoToTheFKDatabase()
        {
            var service = container.Resolve<IEDPEntriesService>();
            var published = new List<string>();
            // Records the table name of every published change to TABEXC, so the test can see
            // whether a save announced itself.
            container.Resolve<IBasUpdateSubscription>().Subscribe(i => published.Add(i.TableName), "TABEXC");

            // A 257-character description with a declaration but no category, period or field
            // fails on the entry's own rules. All four messages come back in this order, the first
            // quoting the limit and the length given.
            var missing = service.Validate(new EDPEntryDTO { Description = new string('a', 257), DeclarationId = 5 });
            Assert.Equal(new[] { "Opis może mieć najwyżej 256 znaków (podano 257).", "Należy wskazać kategorię.", "Należy podać okres.", "Należy wskazać pole deklaracji." }, missing.Errors);
            // This entry satisfies the entry's own rules, so validation goes on to read the
            // declaration field, and that needs the database.
            var entry = new EDPEntryDTO { CategoryId = EDPCategory.Section_B, PeriodDate = new DateTime(2025, 3, 31), CreationDate = DateTime.Today, DeclarationId = 5, DeclarationField = 1110 };
            AtTheServer(() => service.Validate(entry));
            AtTheServer(() => service.Update(entry));
            // The update failed at the server, so no change was published: the write comes before
            // the announcement.
            Assert.Empty(published);
            Assert.Throws<ArgumentNullException>(() => service.Validate(null));
            AtTheServer(() => container.Resolve<IEDPEntriesFromAccountingRecordsService>().PrepareEDPEntriesBasedOnAccountingRecords(new List<int> { 3 }, 1, 12));
            // Ids of 0 and −1 give an empty list without a database read.
            Assert.Empty(container.Resolve<IEDPEntriesFromAccountingRecordsService>().PrepareEDPEntriesBasedOnAccountingRecords(new List<int> { 0, -1 }, 1, 12));
        }

        /// <summary>Job 4: the choice of accounts is checked first; copying down the branches and saving go to the chart and its markers.</summary>
        [Fact]
        public void AccountMarkers_TheChoiceIsCheckedBeforeTheChartAndTheMarkersAreRead()
        {
            var service = container.Resolve<IAccountsMarkersService>();
            // Builds an operation carrying only the year, account id, account number and KR1
            // marker that the checks look at.
            AccountMarkersOperationDTO Op(short year, int id, string account, string kr1) => new AccountMarkersOperationDTO { YearId = year, AccountId = id, Account = account, JpkMarkerKR1 = kr1 };

            Assert.Equal("Nie wybrano kont.", Assert.Throws<ArgumentException>(() => service.CopyMarkersKRToAccountsInBranches(new AccountMarkersOperationDTO[0], 3, 4)).Message);
            // Two accounts from different years, neither with a KR marker, collect both errors,
            // the years' error first, without throwing.
            var mixed = service.CanCopyMarkersKRToAccountsInBranches(new[] { Op(1, 20, "201", null), Op(2, 5, "5", null) });
            Assert.Equal(new[] { "Wybrano konta z różnych lat obrachunkowych.", "Nie wybrano kont posiadających znacznik KR." }, mixed.Errors);
            AtTheServer(() => service.CopyMarkersKRToAccountsInBranches(new[] { Op(1, 20, "201", "KR-A") }, 3, 4));
            // An empty string for one marker and null for the other still pass the argument checks
            // here.
            AtTheServer(() => service.SaveAccountsMarkers(new[] { 10, 11 }, 1, "KR1", "", null));
            // An empty id list is refused with ArgumentException before the database.
            Assert.Throws<ArgumentException>(() => service.SaveAccountsMarkers(new int[0], 1, "KR1", null, null));
        }

        /// <summary>
        /// Job 9: the FK dictionaries tell of their tables' changes and of another year; the enumerations' dictionaries need no database,
        /// the markers' and the arrangements' are read from it (an unreadable one is empty); the engine reads a dictionary by a filter on it.
        /// </summary>
        [Fact]
        public void FKDictionaries_TellOfTheirTablesChangesAndOfAnotherYear_ServeTheirElements()
        {
            // The FK dictionaries' plug-in is a named registration, resolved by the full name of
            // its class.
            var plugin = container.Resolve<IDataNotificationsServicePlugin>(typeof(PrilaDex.FK.Api.ApplicationLayer.Server.Services.FKDictionaryDataNotificationsServicePlugin).FullName);
            var told = new List<(string, DataChangeType)>();
            // The plug-in passes the changed Dictionary as related data; only its shortcut and the
            // kind of change are kept.
            plugin.DataChanged += e => told.Add((((Dictionary)e.RelatedData).Shortcut, e.ChangeType));
            var dictionaries = container.Resolve<IFKDictionaryElementsService>();
            var changes = container.Resolve<IBasUpdateSubscription>();
            var date = container.Resolve<IDateProvider>();
            // Setting the posting date can itself raise notifications, so the list is cleared
            // afterwards and counts only what follows.
            date.SetCurrentPostingDate(new DateTime(2025, 3, 1));
            told.Clear();

            // The same insert into the markers table goes to a different dictionary depending on
            // its super value: a numeric one and "x" give the two shortcuts asserted below.
            changes.Publish(new BasUpdateInfo { TableName = "AMXTFK", Operation = OperationType.Insert }, new BasUpdateData { { "super", "110" } });
            changes.Publish(new BasUpdateInfo { TableName = "AMXTFK", Operation = OperationType.Insert }, new BasUpdateData { { "super", "x" } });
            changes.Publish(new BasUpdateInfo { TableName = "defRej", Operation = OperationType.Delete }, new BasUpdateData { { "id", "4" } });
            Assert.Equal(new[] { ("Znaczniki: kontrahenci", DataChangeType.Added), ("Znaczniki: kontrahenci (z pustym)", DataChangeType.Added), ("Rejestry", DataChangeType.Deleted) }, told);
            told.Clear();
            // A date later in the same year raises nothing.
            date.SetCurrentPostingDate(new DateTime(2025, 12, 31));
            Assert.Empty(told);
            // Moving into the next year marks both arrangement dictionaries as updated, in the
            // order asserted.
            date.SetCurrentPostingDate(new DateTime(2026, 1, 1));
            Assert.Equal(new[] { ("Układy RZiS", DataChangeType.Updated), ("Układy Bilansów", DataChangeType.Updated) }, told);

            // An enumeration's dictionary is served from code, so it answers without the database.
            Assert.Equal(new[] { "VATRC" }, dictionaries.GetElements("CharakteryDokumentu").Select(e => e.Shortcut));
            var engine = container.Resolve<IMainDataOperationsService>();
            // The engine's Read finds the dictionary through a RelatedDataFilter on its Shortcut
            // and returns the same elements as the service.
            var read = new ExecuteOperationArgs("/FKDictionaryElement", "Read", null, new Dictionary<string, object>
                { { "Filters", new Filter[] { new RelatedDataFilter { DataType = "Dictionary", Value = "Shortcut eq 'CharakteryDokumentu'" } } } });
            Assert.Equal(new[] { "VATRC" }, ((IEnumerable<DictionaryElement>)engine.ExecuteOperation(read).ResultData).Select(e => e.Shortcut));
            Assert.Equal("DictionaryElement", engine.ExecuteOperation(new ExecuteOperationArgs("/FKDictionaryElement", "New")).ResultData.GetType().Name);
            // Read without a Filters parameter is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => engine.ExecuteOperation(new ExecuteOperationArgs("/FKDictionaryElement", "Read")));
            // A markers dictionary that cannot be read comes back empty; no exception escapes, so
            // OnAnAbsentCompanyServer returns null.
            Assert.Null(ShellCommonContractsTests.OnAnAbsentCompanyServer(() => Assert.Empty(dictionaries.GetElements("Znaczniki: kontrahenci"))));
            Assert.Empty(dictionaries.GetElements("Nieznany"));
        }

        /// <summary>
        /// The five notification plug-ins of 001, 006 and 011 reach the handlers registered with the Shell's one IDataNotificationsService:
        /// the work parameters' (a change of parameter 1246), the FK dictionaries' (a table's change) and the classification definitions'.
        /// </summary>
        [Fact]
        public void DataNotifications_TheFivePluginsChangesReachTheHandlers()
        {
            var heard = new List<(string, object)>();
            // The handler keeps the data name and either the dictionary's shortcut or the related
            // data as given.
            container.Resolve<IDataNotificationsService>().RegisterForDataNotifications(new[] { "WorkParameter", "FKDictionaryElement", "ClasificationDefinition" },
                e => heard.Add((e.DataName, e.RelatedData is Dictionary d ? d.Shortcut : e.RelatedData)), null);
            var changes = container.Resolve<IBasUpdateSubscription>();

            // This work-parameter record, with id 1246 and type 32, produces two WorkParameter
            // notifications, one per kind of data it concerns.
            changes.Publish(new BasUpdateInfo { TableName = "ZZ", RecordId = 1246 },
                new BasUpdateData { { "typ", "32" }, { "baza1", "20" }, { "id2", "1246" }, { "cena", "2" }, { "termin", "2024-01-01" }, { "opis", "" } });
            // A change to the arrangements table produces two FKDictionaryElement notifications,
            // one for each arrangement dictionary.
            changes.Publish(new BasUpdateInfo { TableName = "uklady", Operation = OperationType.Insert });
            // A definition's change as FClasifications tells it once saved: the products' (001's plug-in) and the contractors' (011's).
            var changed = (MulticastDelegate)typeof(Symfonia.Common.StructTree.Struct.FClasifications).GetField("ChangedClasificationDef", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
            foreach (var definition in new[] { PrilaDex.Handel.Interfaces.Consts.Clasifications.ProductsAdditonalFieldsClasificationDefinitionGuid, PrilaDex.Handel.Interfaces.Consts.Clasifications.ContractorsAdditonalFieldsClasificationDefinitionGuid })
                foreach (var handler in changed.GetInvocationList().Where(h => h.Target is IDataNotificationsServicePlugin))
                    handler.DynamicInvoke(null, new Symfonia.Common.StructTree.Struct.FClasifications.ChangedClasificationDefEventArgs(new Symfonia.Common.Defs.CIdentifier(1, definition)));

            Assert.Equal(new[] { "WorkParameter", "WorkParameter", "FKDictionaryElement", "FKDictionaryElement", "ClasificationDefinition", "ClasificationDefinition" }, heard.Select(h => h.Item1));
            // For the non-dictionary notifications the related data is a list of names; the last
            // one for each is, in order, the two work-parameter kinds, then the products' and
            // contractors' definitions.
            Assert.Equal(new[] { "PurchaseDocument", "Contractor", "Product", "Contractor" }, heard.Where(h => h.Item1 != "FKDictionaryElement").Select(h => ((IEnumerable<string>)h.Item2).Last()));
            // In this path the balances' arrangement is told before the other one, the reverse of
            // the year-change order above.
            Assert.Equal(new object[] { "Układy Bilansów", "Układy RZiS" }, heard.Where(h => h.Item1 == "FKDictionaryElement").Select(h => h.Item2));
        }

        /// <summary>Job 8: a currency without a rate stops the OSS calculation before the database; the calculation and the stored rows are the FK database's.</summary>
        [Fact]
        public void OSSProcedure_ACurrencyWithoutARateStopsTheCalculation_TheRowsAreTheFKDatabases()
        {
            // The service is cast to its concrete class because the string overload called last is
            // used on that class.
            var service = (PrilaDex.FK.Api.ApplicationLayer.Server.Services.OSSProcedureDataService)container.Resolve<IOSSProcedureDataService>();
            var guid = Guid.NewGuid();

            // A zero rate for one currency makes the save return false without any exception, so
            // it stops before the database.
            Assert.Null(ShellCommonContractsTests.OnAnAbsentCompanyServer(() => Assert.False(service.SaveOssDetailedData(2, 2025, true, new Dictionary<string, double> { { "EUR", 4.3 }, { "CZK", 0.0 } }, guid))));
            AtTheServer(() => service.SaveOssDetailedData(2, 2025, true, new Dictionary<string, double> { { "EUR", 4.3 } }, guid));
            AtTheServer(() => service.GetOSSDetailedData(guid));
            AtTheServer(() => service.GetCurrenciesInQuarterlyPeriod(2, 2025));
            AtTheServer(() => service.GetAllYears());
            // A null key returns a single row whose delivery shortcut is null, without the
            // database.
            Assert.Null(service.GetOSSDetailedData((string)null).Single().skrotDostawy);
        }

        [Fact]
        public void QuarterOfTheYear_GivesTheQuarterOfADateWithItsCalendarEnd()
        {
            var quarters = container.Resolve<IQuarterOfTheYearService>();

            // Month 2 falls in quarter 1, so the range runs from the 1st of month 1 to the 31st of
            // month 3, whatever the leap day.
            Assert.Equal((new DateTime(2024, 1, 1), new DateTime(2024, 3, 31)), quarters.GetQuarterDateRange(new DateTime(2024, 2, 29)));
            // Month 11 is in quarter 4, which ends on the 31st of month 12.
            Assert.Equal((new DateTime(2025, 10, 1), new DateTime(2025, 12, 31)), quarters.GetQuarterDateRange(new DateTime(2025, 11, 5)));
            // The time of day is dropped; month 8 gives the 1st of month 7.
            Assert.Equal(new DateTime(2024, 7, 1), quarters.GetQuarterBeginDate(new DateTime(2024, 8, 15, 14, 30, 0)));
        }

        /// <summary>
        /// Job 3: the JPK_KR_PD settings of a year are read through the engine from the users' settings; 006's arrangement watch, which the
        /// Shell starts, takes a changed arrangement to them.
        /// </summary>
        [Fact]
        public void JPKKRPDSettings_AreReadThroughTheEngine_AChangedArrangementIsTakenToThem()
        {
            // Cast to the concrete service so its year check can be called directly.
            var jpk = (PrilaDex.FK.Api.ApplicationLayer.Server.Services.JPK_KR_PD_Service)container.Resolve<IJPK_KR_PD_Service>();
            AtTheServer(() => jpk.IsBalanceArrangementSet(2025));

            // The change log hands each change to every subscriber and notes one that fails on it.
            var notes = new Notes();
            // The listener is added to the process-wide trace listeners to catch the line written
            // when a subscriber fails.
            System.Diagnostics.Trace.Listeners.Add(notes);
            try
            {
                // With no server, the arrangement watch fails while handling this update; the
                // failure is traced and not thrown to the publisher.
                ShellCommonContractsTests.OnAnAbsentCompanyServer(() => container.Resolve<IBasUpdateSubscription>().Publish(
                    new BasUpdateInfo { TableName = "uklady", Operation = OperationType.Update, YearId = 2025, RecordId = 3 }));
            }
            finally
            {
                // Removed in finally so that the listener does not stay in the global list and
                // collect other tests' lines.
                System.Diagnostics.Trace.Listeners.Remove(notes);
            }
            // Exactly one failure line names the table.
            Assert.Single(notes.Lines, l => l.Contains("Change of uklady not handled"));
        }

        /// <summary>
        /// Keeps only WriteLine messages; Write is ignored, so only whole lines are checked.
        /// </summary>
        class Notes : System.Diagnostics.TraceListener
        {
            public readonly List<string> Lines = new List<string>();
            public override void Write(string message) { }
            public override void WriteLine(string message) => Lines.Add(message);
        }

        /// <summary>Jobs 7, 10 and the telemetry: the copy's year and one-time contractor checks and the documents' counts by register read the FK database, the export's documents come from the FK program's COM server; the export's XML goes to the file.</summary>
        [Fact]
        public void DocumentsCopyExportAndStatistics_ReadTheFKDatabase_TheExportIsWritten()
        {
            AtTheServer(() => container.Resolve<IYearDefinitionValidationService>().YearDefinitionExistsValidation(PrilaDex.FK.Api.BusinessLayer.Enums.YearIterator.MoveToNextYear, out _));
            var oneTime = container.Resolve<IOneTimeContractorValidationService>();
            // A contractor with this id and a tax number is looked up in the next year's data,
            // which needs the database.
            AtTheServer(() => oneTime.OneTimeContractorExsistingValidation(new PrilaDex.FK.Api.BusinessLayer.DTO.DocumentDTO { YearId = 1, ContractorId = 1000001, Nip = "1" }, PrilaDex.FK.Api.BusinessLayer.Enums.YearIterator.MoveToNextYear, "2026"));
            // The same check with contractor id 5 and no tax number returns no messages without
            // reading the database.
            Assert.Empty(oneTime.OneTimeContractorExsistingValidation(new PrilaDex.FK.Api.BusinessLayer.DTO.DocumentDTO { YearId = 1, ContractorId = 5 }, PrilaDex.FK.Api.BusinessLayer.Enums.YearIterator.MoveToNextYear, "2026"));
            AtTheServer(() => container.Resolve<ITelemetryStatisticsService>().GetDocumentsTransactionKindsCountFromLast12MonthsFiltered());
            // The copy itself is refused to a user without the right to enter documents into the buffer (nobody logged on here).
            var copy = container.Resolve<ICopyDocumentToAnotherYearService>().CopyDocumentToAnotherYear(5, 1, (short)PrilaDex.FK.Api.BusinessLayer.Enums.YearIterator.MoveToNextYear);
            // The refusal is returned as a single message instead of thrown, and the copy stops
            // there.
            Assert.StartsWith("Nie masz nadanych praw zezwalających na wprowadzanie do bufora.", Assert.Single(copy).Message);
            var export = container.Resolve<IAccountingDocumentExportImportService>();
            // Serializing has to create the FK program's COM document object, and the exception
            // text names that class.
            var atTheComServer = Assert.ThrowsAny<Exception>(() => export.SerializeDocumentsToXML(1, new[] { 5 }));
            Assert.Contains("MXDokSage50.PDokument", atTheComServer.ToString());
            // A unique name in the temp folder keeps runs from overwriting each other's files.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                // The XML string is written to the file as given, so reading it back finds the
                // same element and attribute.
                export.ExportDocumentsToXMLFile("<Root><Dokument id=\"1\"/></Root>", file);
                Assert.Equal("1", (string)XDocument.Load(file).Root.Element("Dokument").Attribute("id"));
            }
            finally
            {
                // Deleted in finally so that a failed assertion does not leave the file behind.
                File.Delete(file);
            }
        }
    }
}
