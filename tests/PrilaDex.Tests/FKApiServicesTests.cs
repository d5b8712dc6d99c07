using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Events;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Exceptions;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Enums;
using PrilaDex.FK.Api.Interfaces.Models;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Services;
using PrilaDex.Shell;
using Prism.Ioc;
using Prism.Unity;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// 006's FK services as the shell's container serves them. The FK database layer (its repositories,
    /// the chart of accounts, the table-change feed) is not in the first commit: one in-memory
    /// stand-in for it is registered beside the shell's registrations.
    /// </summary>
    public class FKApiServicesTests
    {
        readonly FkDatabase db = new FkDatabase();
        readonly IUnityContainer container;

        public FKApiServicesTests()
        {
            var shell = new HeadlessShell(withModules: true);
            shell.Run();
            container = shell.Container.GetContainer();
            foreach (var contract in typeof(FkDatabase).GetInterfaces())
                container.RegisterInstance(contract, db);
        }

        [Fact]
        public void EDeclarationXml_IsRefusedForAZeroIdABlankPathAndAKeyWithoutItsPlugin()
        {
            var service = container.Resolve<IDeclarationSerializerService>();

            Assert.IsType<InvalidArgumentException>(Assert.ThrowsAny<Exception>(() => service.SerializeDeclarationToXml("CIT-8E", 0, Guid.Empty, "out.xml")));
            var blank = Assert.ThrowsAny<Exception>(() => service.SerializeDeclarationToXml("CIT-8E", 1, Guid.Empty, " "));
            Assert.Equal("Pusta ścieżka zapisu e-Deklaracji.", blank.Message);
            var noPlugin = Assert.IsType<PluginForEDeclarationException>(Assert.ThrowsAny<Exception>(() => service.SerializeDeclarationToXml("CIT-8E", 1, Guid.Empty, "out.xml")));
            Assert.Contains("'CIT-8E'", noPlugin.Message);
        }

        [Fact]
        public void DeclarationForms_TheMetadataEngineSumsTheTickedRowsOfEachPartOfCITWZ()
        {
            var engine = container.Resolve<IMainDataOperationsService>();
            var data = XDocument.Parse("<CIT_WZ_Declaration>"
                + "<PartB>" + Rows("CIT_WZ_DeclarationPartB", "SettlementValueInYear", (20, 5), (30, 6), (40, 7)) + "</PartB>"
                + "<PartD>" + Rows("CIT_WZ_DeclarationPartD", "SettlementValueAfterYear", (1, 2), (3, 4)) + "</PartD>"
                + "</CIT_WZ_Declaration>");

            XElement Tick(string part, params int[] rows)
            {
                var args = new ExecuteOperationArgs("/CIT_WZ_Declaration/" + part, "CustomSelectionChanged", new XDocument(data));
                args.OperationParams["SelectedItems"] = rows.ToList();
                var result = engine.ExecuteOperation(args);
                Assert.False(result.HasErrors);
                return ((XDocument)result.ResultData).Root;
            }

            var b = Tick("PartB", 0, 2);
            Assert.Equal(new[] { "2", "60", "12" }, new[] { "SumSelectedB", "SumSelectedWZB", "SumSelectedYearB" }.Select(n => (string)b.Element(n)));
            var d = Tick("PartD", 1);
            Assert.Equal(new[] { "1", "3", "4" }, new[] { "SumSelectedD", "SumSelectedWZD", "SumSelectedYearD" }.Select(n => (string)d.Element(n)));
            Assert.Null(d.Element("SumSelectedB"));

            var delete = engine.ExecuteOperation(new ExecuteOperationArgs("/CIT_WZ_Declaration/PartB", "Delete", new XDocument(data)));
            Assert.True(delete.HasErrors);
        }

        static string Rows(string item, string second, params (int Wz, int Second)[] rows) =>
            string.Concat(rows.Select(r => $"<{item}><WzValue>{r.Wz}</WzValue><{second}>{r.Second}</{second}></{item}>"));

        [Fact]
        public void CITWZSums_FlagEachSummaryFieldThatDisagreesWithTheYearsEntries()
        {
            var validator = container.Resolve<ICIT8ValidatorService>();
            db.Declaration = new DeclarationDTO { Id = 7, Template = "2", Period = new DateTime(2025, 6, 30) };
            db.Entries[EDPCategory.Section_B] = new[] { Entry(1, 500m, 0), Entry(2, 100m, 0) };
            db.Entries[EDPCategory.Section_E1_E2] = new[] { Entry(1, 120m, 1), Entry(3, 30m, 0) };
            db.Entries[EDPCategory.Section_C] = new[] { Entry(4, 80m, 0) };
            db.Entries[EDPCategory.Section_FG_HIJ1] = new[] { Entry(5, 15m, 1) };
            // B less the E1/E2 entries of the same documents: 600 - 120; C: 80; settled after the year: E1/E2 120, FG/HIJ1 15.
            db.Fields = new List<DeclarationDataFieldDTO> { Field(1140, 480m), Field(1210, 80m), Field(1300, 120m), Field(1390, 15m) };

            Assert.Equal(0, validator.ValidateCITWZSums(7));
            Assert.Equal((new DateTime(2025, 1, 1), new DateTime(2025, 12, 31)), db.EntriesRead);

            db.Declaration.Template = "3";
            Assert.Equal((int)(CITWZSections.Section_C_and_E1_E2_old | CITWZSections.Section_Z_and_FG_HIJ1_old), validator.ValidateCITWZSums(7));
            db.Fields[0].AmountValue = 480.004m;
            db.Fields[1].AmountValue = 81m;
            Assert.Equal((int)(CITWZSections.Section_FG_HIJ1 | CITWZSections.Section_C_and_E1_E2_old | CITWZSections.Section_Z_and_FG_HIJ1_old), validator.ValidateCITWZSums(7));

            db.Declaration.Template = "1";
            Assert.Throws<KeyNotFoundException>(() => validator.ValidateCITWZSums(7));
        }

        static EDPEntryForDeclaration Entry(int document, decimal amount, int settledAfter) =>
            new EDPEntryForDeclaration { DocumentID = document, DocumentYearID = 1, Amount = amount, SettledAfterAccYear = settledAfter };

        static DeclarationDataFieldDTO Field(int number, decimal amount) => new DeclarationDataFieldDTO { FieldNumber = number, AmountValue = amount };

        [Fact]
        public void NonTaxAccounts_AreFlaggedByTheFirstRuleTheyBreakSummedAndSavedAsAccountAndKind()
        {
            var service = container.Resolve<INonTaxAccountsSettingsService>();
            db.ChartOfAccounts = new[] { "400", "400-1", "700", "701", "202" };
            db.NonTax = new List<NonTaxAccountDTO>
            {
                Account("999", NonTaxAccountsTypes.Costs, 1, 0),
                Account("700", NonTaxAccountsTypes.Profits, 0, 50),
                Account("700", NonTaxAccountsTypes.Profits, 0, 10),
                Account("400", NonTaxAccountsTypes.Costs, 500, 200),
                Account("400-1", NonTaxAccountsTypes.Costs, 5, 0),
                Account("202", NonTaxAccountsTypes.Costs, 5, 0),
                Account("701", NonTaxAccountsTypes.Costs, 0, 30),
            };

            var accounts = service.GetNonTaxAccounts(1, false, false, false, new DateTime(2025, 1, 31), 1);

            Assert.Equal(new[] { "EmptyName", "NameDuplication", "NameDuplication", "ExistSubaccounts", "HasParent", "IsntProfitLossAccount", "AmountKindError" },
                accounts.Select(a => a.ValidationFlag.ToString()).ToArray());
            var sums = service.CalculateSummaries(accounts);
            Assert.Equal((511m, 230m, 281m, 60m, 7), (sums.CostDebits, sums.CostCredits, sums.NonTaxCosts, sums.NonTaxProfits, sums.Count));

            service.SaveNonTaxAccounts(accounts, 1);
            Assert.Equal(7, db.SavedNonTax.Accounts.Count);
            Assert.All(db.SavedNonTax.Accounts, a => Assert.Equal((0m, 0m, AccountValidationFlag.None), (a.DebitBalance, a.CreditBalance, a.ValidationFlag)));
        }

        static NonTaxAccountDTO Account(string account, NonTaxAccountsTypes kind, decimal debit, decimal credit) =>
            new NonTaxAccountDTO { Account = account, Kind = kind, DebitBalance = debit, CreditBalance = credit };

        [Fact]
        public void EDPEntries_AreCheckedByTheRulesTheShellRegistersAndSavedWithTheirChangePublished()
        {
            var service = container.Resolve<IEDPEntriesService>();
            db.PatternFields[(5, 110)] = new DeclarationPatternFieldDTO { Type = DeclarationFieldType.Value };
            db.PatternFields[(5, 120)] = new DeclarationPatternFieldDTO { Type = DeclarationFieldType.Value, Attribute = 0x40 };
            db.PatternFields[(5, 130)] = new DeclarationPatternFieldDTO { Type = DeclarationFieldType.Value, Attribute = 0x8000 };
            EDPEntryDTO Dto(int? declaration, int? field) => new EDPEntryDTO { CategoryId = EDPCategory.Section_B, PeriodDate = new DateTime(2025, 3, 31), DeclarationId = declaration, DeclarationField = field, Description = "x" };

            var ok = service.Validate(Dto(5, 110));
            Assert.Empty(ok.Errors.Concat(ok.Warnings));
            var missing = service.Validate(new EDPEntryDTO { Description = new string('a', 257), DeclarationId = 5 });
            Assert.Equal(new[] { "Opis może mieć najwyżej 256 znaków (podano 257).", "Należy wskazać kategorię.", "Należy podać okres.", "Należy wskazać pole deklaracji." }, missing.Errors);
            var warned = service.Validate(Dto(5, 120));
            Assert.Equal(new[] { "Wskazane pole deklaracji jest wyliczane automatycznie." }, warned.Warnings);
            Assert.Empty(warned.Errors);
            Assert.Equal(new[] { "Do wskazanego pola deklaracji nie można dodawać wpisów." }, service.Validate(Dto(5, 130)).Errors);

            var entry = Dto(5, 110);
            service.Update(entry);
            entry.Amount = 10;
            service.Update(entry);
            Assert.Equal(new[] { ("TABEXC", 1, OperationType.Insert), ("TABEXC", 1, OperationType.Update) }, db.Published);
            Assert.Throws<ArgumentNullException>(() => service.Validate(null));
        }

        [Fact]
        public void AccountMarkers_KRMarkersGoDownEachChosenBranchAndSavingKeepsWhatANullLeaves()
        {
            var service = container.Resolve<IAccountsMarkersService>();
            db.Markers.Add(new AccountMarkersDTO { YearId = 1, AccountId = 10, JpkMarkerKR2 = "B", JpkMarkerPD = "P" });
            db.Markers.Add(new AccountMarkersDTO { YearId = 1, AccountId = 20, JpkMarkerKR1 = "old" });
            db.Branches[20] = new List<AccountWithArrangementsDTO>
            {
                new AccountWithArrangementsDTO { YearId = 1, AccountId = 20, MarkersExist = true, JpkMarkerPD = "PD-20" },
                new AccountWithArrangementsDTO { YearId = 1, AccountId = 21 },
            };
            AccountMarkersOperationDTO Op(int id, string account, int level, string kr1) => new AccountMarkersOperationDTO { YearId = 1, AccountId = id, Account = account, Level = level, JpkMarkerKR1 = kr1 };

            var copied = service.CopyMarkersKRToAccountsInBranches(new[] { Op(20, "201", 0, "KR-A"), Op(21, "201-01", 1, "KR-B"), Op(30, "202-01", 1, null) }, 3, 4);
            Assert.Equal(new[] { (20, "KR-A", (string)null, "PD-20"), (21, "KR-A", null, null) }, copied);
            Assert.Equal(new[] { (10, (string)null), (20, "KR-A"), (21, "KR-A") }, db.Markers.Select(m => (m.AccountId, m.JpkMarkerKR1)));
            Assert.Equal("Nie wybrano kont.", Assert.Throws<ArgumentException>(() => service.CopyMarkersKRToAccountsInBranches(new AccountMarkersOperationDTO[0], 3, 4)).Message);
            var mixed = service.CanCopyMarkersKRToAccountsInBranches(new[] { Op(20, "201", 0, null), new AccountMarkersOperationDTO { YearId = 2, AccountId = 5, Account = "5" } });
            Assert.Equal(new[] { "Wybrano konta z różnych lat obrachunkowych.", "Nie wybrano kont posiadających znacznik KR." }, mixed.Errors);

            var saved = service.SaveAccountsMarkers(new[] { 10, 11 }, 1, "KR1", "", null);
            Assert.Equal(new[] { (10, "KR1", (string)null, "P"), (11, "KR1", null, null) }, saved);
            Assert.Throws<ArgumentException>(() => service.SaveAccountsMarkers(new int[0], 1, "KR1", null, null));
        }

        [Fact]
        public void FKDictionaries_ServeTheFKDatabasesElementsAndTellOfTheirTablesChangesAndOfAnotherYear()
        {
            var plugin = container.Resolve<IDataNotificationsServicePlugin>(typeof(PrilaDex.FK.Api.ApplicationLayer.Server.Services.FKDictionaryDataNotificationsServicePlugin).FullName);
            var told = new List<(string, DataChangeType)>();
            plugin.DataChanged += e => told.Add((((PrilaDex.Common.Metadata.API.DTO.Dictionary)e.RelatedData).Shortcut, e.ChangeType));
            var dictionaries = container.Resolve<IFKDictionaryElementsService>();
            db.ContractorMarkers = new[] { new MarkerDTO { Id = 0, Name = "(brak)" }, new MarkerDTO { Id = 3, Name = "VIP", Active = true } };
            db.Arrangements.AddRange(new[] { Arrangement(1, 2025, AccountingArrangementType.RZiS, "RZiS 2025"), Arrangement(2, 2025, AccountingArrangementType.Balance, "Bilans"), Arrangement(3, 2026, AccountingArrangementType.RZiS, "RZiS 2026") });
            var date = container.Resolve<IDateProvider>();
            date.SetCurrentPostingDate(new DateTime(2025, 3, 1));
            told.Clear();

            Assert.Equal(new[] { "VIP" }, dictionaries.GetElements("Znaczniki: kontrahenci").Select(e => e.Shortcut));
            Assert.Equal(new[] { "(brak)", "VIP" }, dictionaries.GetElements("Znaczniki: kontrahenci (z pustym)").Select(e => e.Shortcut));
            Assert.Equal(new[] { "RZiS 2025" }, dictionaries.GetElements("Układy RZiS").Select(e => e.Shortcut));
            Assert.Empty(dictionaries.GetElements("Nieznany"));

            db.Raise(new BasUpdateInfo { TableName = "AMXTFK", Operation = OperationType.Insert }, ("super", "110"));
            db.Raise(new BasUpdateInfo { TableName = "AMXTFK", Operation = OperationType.Insert }, ("super", "x"));
            db.Raise(new BasUpdateInfo { TableName = "defRej", Operation = OperationType.Delete }, ("id", "4"));
            Assert.Equal(new[] { ("Znaczniki: kontrahenci", DataChangeType.Added), ("Znaczniki: kontrahenci (z pustym)", DataChangeType.Added), ("Rejestry", DataChangeType.Deleted) }, told);

            told.Clear();
            date.SetCurrentPostingDate(new DateTime(2025, 12, 31));
            Assert.Empty(told);
            date.SetCurrentPostingDate(new DateTime(2026, 1, 1));
            Assert.Equal(new[] { ("Układy RZiS", DataChangeType.Updated), ("Układy Bilansów", DataChangeType.Updated) }, told);
            Assert.Equal(new[] { "RZiS 2026" }, dictionaries.GetElements("Układy RZiS").Select(e => e.Shortcut));
        }

        static AccountingArrangementDTO Arrangement(int id, int year, AccountingArrangementType type, string name) =>
            new AccountingArrangementDTO { Id = id, YearId = year, Type = type, Name = name };

        [Fact]
        public void OSSProcedure_ACurrencyWithoutARateStopsTheCalculationAndTheStoredRowsAreReadBackFromJson()
        {
            // Saving and removing are the class's own (the host's OSS window calls them); VIU-DO reads through the interface.
            var service = (PrilaDex.FK.Api.ApplicationLayer.Server.Services.OSSProcedureDataService)container.Resolve<IOSSProcedureDataService>();
            var guid = Guid.NewGuid();

            Assert.False(service.SaveOssDetailedData(2, 2025, true, new Dictionary<string, double> { { "EUR", 4.3 }, { "CZK", 0.0 } }, guid));
            Assert.Empty(db.OssCalculated);
            Assert.True(service.SaveOssDetailedData(2, 2025, true, new Dictionary<string, double> { { "EUR", 4.3 } }, guid));
            Assert.Equal(new[] { (guid, (byte)1, 2, 2025) }, db.OssCalculated);

            var rows = service.GetOSSDetailedData(guid).ToList();
            Assert.Equal(new[] { ("DE", 19.0), ("FR", 20.0) }, rows.Select(r => (r.skrotDostawy, r.stawka.Value)));
            service.RemoveOssDetailedData(guid);
            Assert.Null(service.GetOSSDetailedData(guid).Single().skrotDostawy);
        }

        [Fact]
        public void QuarterOfTheYear_GivesTheQuarterOfADateWithItsCalendarEnd()
        {
            var quarters = container.Resolve<IQuarterOfTheYearService>();

            Assert.Equal((new DateTime(2024, 1, 1), new DateTime(2024, 3, 31)), quarters.GetQuarterDateRange(new DateTime(2024, 2, 29)));
            Assert.Equal((new DateTime(2025, 10, 1), new DateTime(2025, 12, 31)), quarters.GetQuarterDateRange(new DateTime(2025, 11, 5)));
            Assert.Equal(new DateTime(2024, 7, 1), quarters.GetQuarterBeginDate(new DateTime(2024, 8, 15, 14, 30, 0)));
        }

        /// <summary>The FK database, in memory: what the services read and what they write.</summary>
        class FkDatabase : IDeclarationRepository, IDeclarationDataRepository, IEDPEntriesRepository, IPeriodRepository, INonTaxAccountsRepository,
            IBookingAccountValidatorService, IDeclarationPatternsRepository, IEDPCategoriesRepository, IDocumentRepository, IBasUpdateSubscription, IOSSProcedureRepository,
            IAccountsPlanRepository, IGenericRepository<AccountMarkersDTO>, IGenericRepository<AccountingArrangementDTO>, IMarkerRepository, IVatRegisterDefinitionRepository
        {
            public DeclarationDTO Declaration;
            public List<DeclarationDataFieldDTO> Fields = new List<DeclarationDataFieldDTO>();
            public readonly Dictionary<EDPCategory, EDPEntryForDeclaration[]> Entries = new Dictionary<EDPCategory, EDPEntryForDeclaration[]>();
            public (DateTime, DateTime) EntriesRead;
            public string[] ChartOfAccounts = new string[0];
            public List<NonTaxAccountDTO> NonTax = new List<NonTaxAccountDTO>();
            public NonTaxAccountsSettings SavedNonTax;
            public readonly Dictionary<(int, int), DeclarationPatternFieldDTO> PatternFields = new Dictionary<(int, int), DeclarationPatternFieldDTO>();
            public readonly List<EDPEntryDTO> EDPEntries = new List<EDPEntryDTO>();
            public readonly List<(string, int, OperationType)> Published = new List<(string, int, OperationType)>();
            public readonly List<(Guid, byte, int, int)> OssCalculated = new List<(Guid, byte, int, int)>();
            readonly Dictionary<Guid, string> ossData = new Dictionary<Guid, string>();

            public MarkerDTO[] ContractorMarkers = new MarkerDTO[0];
            public readonly List<AccountingArrangementDTO> Arrangements = new List<AccountingArrangementDTO>();
            readonly List<(Action<BasUpdateInfoEx> Handler, string[] Tables)> subscribers = new List<(Action<BasUpdateInfoEx>, string[])>();

            public void Raise(BasUpdateInfo info, params (string Name, string Value)[] fields)
            {
                var change = new BasUpdateInfoEx(info);
                foreach (var (name, value) in fields)
                    change[name] = value;
                foreach (var s in subscribers.Where(s => s.Tables.Contains(info.TableName)).ToList())
                    s.Handler(change);
            }

            public IEnumerable<MarkerDTO> ReadAllContractorMarkers() => ContractorMarkers;
            public IEnumerable<MarkerDTO> ReadAllDocumentMarkers() => new MarkerDTO[0];
            public IEnumerable<MarkerDTO> ReadAllRegisterMarkers() => new MarkerDTO[0];
            public IEnumerable<MarkerDTO> ReadAllSettlementMarkers() => new MarkerDTO[0];
            public IEnumerable<VatRegisterDefinitionDTO> ReadAllNonBlokcingVatRegisterDefinitions() => new VatRegisterDefinitionDTO[0];
            public List<AccountingArrangementDTO> Read(System.Linq.Expressions.Expression<Func<AccountingArrangementDTO, bool>> filter = null, Func<IQueryable<AccountingArrangementDTO>, IOrderedQueryable<AccountingArrangementDTO>> orderBy = null) =>
                Arrangements.AsQueryable().Where(filter ?? (a => true)).ToList();
            AccountingArrangementDTO IGenericRepository<AccountingArrangementDTO>.ReadByPK(params object[] keyValues) =>
                Arrangements.SingleOrDefault(a => a.YearId == Convert.ToInt32(keyValues[0]) && a.Id == Convert.ToInt32(keyValues[1]));
            public void Create(IList<AccountingArrangementDTO> entities) => throw new NotSupportedException();
            public void Update(IList<AccountingArrangementDTO> entities) => throw new NotSupportedException();

            public readonly List<AccountMarkersDTO> Markers = new List<AccountMarkersDTO>();
            public readonly Dictionary<int, List<AccountWithArrangementsDTO>> Branches = new Dictionary<int, List<AccountWithArrangementsDTO>>();

            public List<AccountWithArrangementsDTO> GetAccountsWithBranches(IList<int> accountsIds, int yearId, int balanceArrangementId, int profitAndLossArrangementId) =>
                accountsIds.SelectMany(id => Branches.TryGetValue(id, out var branch) ? branch : new List<AccountWithArrangementsDTO>()).ToList();
            public List<AccountMarkersDTO> Read(System.Linq.Expressions.Expression<Func<AccountMarkersDTO, bool>> filter = null, Func<IQueryable<AccountMarkersDTO>, IOrderedQueryable<AccountMarkersDTO>> orderBy = null)
            {
                var rows = Markers.AsQueryable().Where(filter ?? (m => true));
                return (orderBy != null ? orderBy(rows) : rows).ToList();
            }
            public AccountMarkersDTO ReadByPK(params object[] keyValues) => throw new NotSupportedException();
            public void Create(IList<AccountMarkersDTO> entities) => Markers.AddRange(entities);
            public void Update(IList<AccountMarkersDTO> entities)
            {
                foreach (var row in entities)
                    Markers[Markers.FindIndex(m => m.YearId == row.YearId && m.AccountId == row.AccountId)] = row;
            }

            public DeclarationDTO GetDeclaration(int declarationId) => Declaration?.Id == declarationId ? Declaration : null;
            public IEnumerable<DeclarationDataFieldDTO> ReadDeclarationFields(int declarationId) => Fields;
            public IEnumerable<DeclarationFieldValueDTO> ReadDeclarationFieldsValues(int declarationId) => throw new NotSupportedException();

            public EDPEntryDTO Get(int edpEntryId) => EDPEntries.FirstOrDefault(e => e.Id == edpEntryId);
            public void Create(EDPEntryDTO dto) { dto.Id = EDPEntries.Count + 1; EDPEntries.Add(dto); }
            public void Create(List<EDPEntryDTO> dtos) => dtos.ForEach(Create);
            public void Update(EDPEntryDTO dto) => EDPEntries[EDPEntries.FindIndex(e => e.Id == dto.Id)] = dto;
            public IEnumerable<EDPEntryForDeclaration> ReadEDPEntriesForCategoryInPeriod(EDPCategory category, DateTime dateFrom, DateTime dateTo)
            {
                EntriesRead = (dateFrom, dateTo);
                return Entries.TryGetValue(category, out var entries) ? entries : new EDPEntryForDeclaration[0];
            }

            public FinancialYear ReadFinancialYear(int yearId) => new FinancialYear { Id = yearId, BeginDate = new DateTime(2000 + yearId, 1, 1), EndDate = new DateTime(2000 + yearId, 12, 31) };
            public FinancialYear ReadFinancialYearByDate(DateTime date) => ReadFinancialYear(date.Year - 2000);
            public Tuple<DateTime, DateTime> ReadPeriodsBordersForYear(int yearId) => Tuple.Create(ReadFinancialYear(yearId).BeginDate, ReadFinancialYear(yearId).EndDate);
            public IEnumerable<int> ReadAllCalendarYears() => new[] { 2024, 2025 };

            public IEnumerable<NonTaxAccountDTO> ReadMainAccounts(short yearId, bool includeBuffer, bool includeFinancialResults, bool periodIncreasing, DateTime periodDate, int userId) => NonTax;
            public void UpdateAccountsMainSettings(NonTaxAccountsSettings settings, short yearId) => SavedNonTax = settings;
            public bool ValidateBookingAccount(string account) => ChartOfAccounts.Contains(account);
            public bool CheckIfProfitLossAccount(string account) => account.StartsWith("4") || account.StartsWith("7");

            public DeclarationPatternFieldDTO ReadDeclarationField(int declarationId, int declarationField) =>
                PatternFields.TryGetValue((declarationId, declarationField), out var field) ? field : null;
            public int ReadDeclarationPatternIdForPeriod(string declarationType, string period) => 0;
            public int? ConvertDeclarationField(int declarationField, bool toStored) => declarationField;
            public EDPCategory ReadEDPCategoryFromValue(int categoryId) => (EDPCategory)categoryId;
            public string ReadDeclarationTypeCategory(int categoryId) => "CIT-8";
            public DocumentDTO ReadDocumentByIdAndYearId(short yearId, int documentId) => null;
            public int CreateDocument(DocumentDTO document) => throw new NotSupportedException();
            public int GetMaxRegistrationNumber(short yearId, string shortcut, short period, int registrationNumberKind) => 0;
            public string ReadFullEvidenceNumber(short yearId, int documentId) => null;

            public void Publish(string tableName, int recordId, OperationType operation) => Published.Add((tableName, recordId, operation));
            public void Publish(string tableName) => throw new NotSupportedException();
            public void Publish(string tableName, IList<int> recordIds, OperationType operation) => throw new NotSupportedException();
            public void Publish(BasUpdateInfo info) => throw new NotSupportedException();
            public void Publish(BasUpdateInfo info, BasUpdateData data) => throw new NotSupportedException();
            public void Publish(BasUpdateInfoEx info) => throw new NotSupportedException();
            public void Subscribe(Action<BasUpdateInfoEx> handler, params string[] tableNames) => subscribers.Add((handler, tableNames));
            public void Unsubscribe(Action<BasUpdateInfoEx> handler) => subscribers.RemoveAll(s => s.Handler == handler);

            public IEnumerable<string> ReadCurrenciesInQuarterlyPeriod(int quarter, int year) => new[] { "EUR" };
            public string CalculateOSSDetailedData(byte source, int quarter, int year, Dictionary<string, double> currencies, Guid guid)
            {
                OssCalculated.Add((guid, source, quarter, year));
                return ossData[guid] = "[{\"skrotDostawy\":\"DE\",\"stawka\":19.0},{\"skrotDostawy\":\"FR\",\"stawka\":20.0}]";
            }
            public string ReadOSSDetailedData(Guid guid) => ossData.TryGetValue(guid, out var json) ? json : null;
            public void DeleteOSSDetailData(Guid guid) => ossData.Remove(guid);
            public bool ExistsIncompleteOssProcedureData(byte source, int quarter, int year) => false;
            public void UpdateProcedureOSSIncludeDataFromBufferSetting(bool includeDataFromBuffer) { }
            public bool ReadProcedureOSSIncludeDataFromBuffer() => false;
        }
    }
}
