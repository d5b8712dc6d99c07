/*
 * Runs the Shell's trade document services through its metadata engine and container. Each test
 * starts a headless Shell, logs a user on, may register fake company-database repositories, and
 * then drives either the engine or one resolved service with small XML documents. When a job
 * reaches SQL Server, the host trade program or a WPF window, the test records the exception and
 * classifies it with one of the FromThe… predicates, so passing means the job got as far as that
 * boundary. Tests without fakes share one lazily built container. Tests that register fakes build
 * their own, so those registrations stay out of the shared one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Contacts.BusinessLayer.DTOs.NewOffer.Report;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.App.Interfaces.Links;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Database.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Documents.Services;
using PrilaDex.Handel.ApplicationLayer.Metadata;
using PrilaDex.Handel.ApplicationLayer.Services;
using PrilaDex.Handel.ApplicationLayer.Services.History;
using PrilaDex.Handel.ApplicationLayer.Services.Reports;
using PrilaDex.Handel.BusinessLayer.DTO.Report;
using PrilaDex.Handel.BusinessLayer.Entities.History;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO.Telemetry;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Providers;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Repositories.Telemetry;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.AccountingDecree;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.History;
using PrilaDex.LockService.Interfaces;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Services;
using Prism.Unity;
using Symfonia.PL.Common.eArchive.API.Interfaces;
using Unity;
using Unity.Resolution;
using Xunit;
using ChangeHistory = PrilaDex.Handel.BusinessLayer.Entities.History.ChangeHistory;
using ChangeHistoryDetail = PrilaDex.Handel.BusinessLayer.Entities.History.ChangeHistoryDetail;
using DocumentType = PrilaDex.Handel.BusinessLayer.Entities.DocumentType;
using IDocumentTypeRepository = PrilaDex.Handel.Core.Interfaces.Repositories.Orders.IDocumentTypeRepository;
using WorkParameter = PrilaDex.Handel.BusinessLayer.Entities.WorkParameter;
using static PrilaDex.Tests.Fakes;

namespace PrilaDex.Tests
{
    /// <summary>
    /// 001's document services of print, accounting, dimensions, the AMBasic bridge, generation, related
    /// elements, notes, history, debt collection and infrastructure, reached through the Shell's metadata
    /// engine and container. The company database's repositories are answered by fakes where the job's
    /// own logic lies above them, SQL Server not being here; the trade program (HMF, its XFactory) is the
    /// host that is not here.
    /// </summary>
    public class TradeDocumentServicesJobsTests
    {
        /// <summary>
        /// Built on first use and then reused by every test that needs no fakes. One test logs off
        /// and back on with the same user on this container, so the session stays open for the
        /// tests that follow.
        /// </summary>
        private static readonly Lazy<IUnityContainer> Shared = new Lazy<IUnityContainer>(() => Shell());

        /// <summary>
        /// The Shell's container with the user's session the launch flow opens after the log-on to the
        /// company database (not here), and the given company-database repositories.
        /// </summary>
        private static IUnityContainer Shell(params (Type contract, object fake)[] repositories)
        {
            // Each call starts a full Shell of its own, so registrations made by one test never
            // reach another test's container.
            var shell = new HeadlessShell();
            shell.Run();
            var c = shell.Container.GetContainer();
            ((LoginService)c.Resolve<ILoginService>()).LogOn(new User { Id = 1, Login = "ADMIN" });
            // The fakes are registered after the Shell's own registrations, so in Unity they
            // replace its mapping for that contract in this container only.
            foreach (var (contract, fake) in repositories)
                c.RegisterInstance(contract, fake);
            return c;
        }

        /// <summary>
        /// With no container given, the shared one is used.
        /// </summary>
        private static IMainDataOperationsService Engine(IUnityContainer c = null) => (c ?? Shared.Value).Resolve<IMainDataOperationsService>();

        /// <summary>
        /// Data operation handlers are resolved as named IDataOperationsService registrations keyed
        /// by the handler's full type name. The cast throws if that name maps to some other type.
        /// </summary>
        private static T Handler<T>(IUnityContainer c) where T : IDataOperationsService => (T)c.Resolve<IDataOperationsService>(typeof(T).FullName);

        private static ExecuteOperationArgs Args(string path, string operation, string data, bool edited = false, params (string name, object value)[] parameters)
        {
            // Every set of arguments carries IsEdited, so whether the document counts as being
            // edited is always explicit. A null data string gives operation arguments with no XML
            // at all.
            var args = new ExecuteOperationArgs(path, operation, data == null ? null : XDocument.Parse(data)).AddParam("IsEdited", edited);
            // Extra parameters are added after IsEdited, in the order given.
            foreach (var (name, value) in parameters)
                args.AddParam(name, value);
            return args;
        }

        /// <summary>
        /// Document("SaleDocument") gives
        /// &lt;SaleDocument&gt;&lt;Id&gt;5&lt;/Id&gt;&lt;IsIssued&gt;false&lt;/IsIssued&gt;&lt;DocumentNumber&gt;FV
        /// 1/2026&lt;/DocumentNumber&gt;&lt;DepartmentId&gt;1&lt;/DepartmentId&gt;&lt;/SaleDocument&gt;.
        /// The bool is lowercased because bool.ToString gives "False", which is not an XML boolean.
        /// Tests pass id 0 to stand for a document that has not been saved yet.
        /// </summary>
        private static string Document(string name, int id = 5, bool issued = false, string more = "") =>
            $"<{name}><Id>{id}</Id><IsIssued>{issued.ToString().ToLower()}</IsIssued><DocumentNumber>FV 1/2026</DocumentNumber><DepartmentId>1</DepartmentId>{more}</{name}>";

        /// <summary>
        /// The company database: SQL Server's own error, or under Mono EF's, which stops before connecting as
        /// it lists the types of the program's assembly (its WPF types do not load) for the context's configuration.
        /// </summary>
        private static bool FromTheCompanyDatabase(Exception x) => x?.GetBaseException() is SqlException
            || x is TypeInitializationException t && t.TypeName.StartsWith("PrilaDex.Handel.Dal.")
            || x?.GetBaseException().Message.Contains("Nie wskazano bazy danych") == true;

        /// <summary>
        /// A null exception (the job did not throw) fails this check, so the assertion also fails
        /// and shows the null text.
        /// </summary>
        private static bool FromTheTradeProgram(Exception x) => x is NotSupportedException && x.Message.Contains("program");

        /// <summary>The Shell's message boxes are WPF windows, which Mono does not load.</summary>
        private static bool FromAWpfWindow(Exception x) => x is FileNotFoundException && x.Message.Contains("PresentationFramework");

        /// <summary>The company database's connection as the launch flow sets it, on this machine, where no SQL Server runs.</summary>
        private static void OnTheCompanyDatabase(Action action)
        {
            // The connection string is a static shared by every test, so it is saved here and
            // restored in the finally block even when the action throws.
            var loggedOn = ConnectionStringSupplier.ConnectionString;
            // The address points at a local server with a two-second timeout, so the attempt fails
            // quickly.
            ConnectionStringSupplier.ConnectionString = "Data Source=localhost;Initial Catalog=FIRMA;User ID=sa;Password=x;Connect Timeout=2";
            try { action(); }
            finally { ConnectionStringSupplier.ConnectionString = loggedOn; }
        }

        // 24 Print

        [Theory]
        [InlineData("SaleDocument")]
        [InlineData("InventoryDocument")]
        public void PrintingADocumentOpensTheTradeProgramsClassicPrintMenu(string document)
        {
            // Uses the shared container, because this test registers no fakes.
            var engine = Engine();

            // Record.Exception returns null when nothing is thrown, and the predicate then fails
            // the test.
            var print = Record.Exception(() => engine.ExecuteOperation(Args("/" + document, "PrintDocumentSubMenuClassic", Document(document), false)));
            Assert.True(FromTheTradeProgram(print), print?.ToString());

            // The other print entry is listed and checked, but its service runs only the classic one.
            var listed = engine.ExecuteOperation(Args("/" + document, "PrintDocument", Document(document)));
            // Exactly one message is expected, and it must be a warning rather than an error.
            Assert.Equal(MessageSeverity.Warning, Assert.Single(listed.Messages).Severity);

            // Whether a document being edited may be printed depends on the work parameter that saves it to the buffer.
            var check = Record.Exception(() => engine.CanExecuteOperation(Args("/" + document, "PrintDocument", Document(document), true)));
            // With IsEdited set to true, the check has to read the work parameter, and that read
            // stops at the company database.
            Assert.True(FromTheCompanyDatabase(check), check?.ToString());

            // The lines of a document have no print.
            Assert.True(engine.ExecuteOperation(Args("/" + document + "/DocumentPositions", "PrintDocumentSubMenuClassic", Document(document))).HasErrors);
        }

        /// <summary>
        /// The generator builds report types at run time from report field lists. The test checks
        /// property types, display names, the positions list, and that the built types are kept
        /// after the first call.
        /// </summary>
        [Fact]
        public void TheOfferReportsDataSourceHasTheReportFieldsAsPropertiesBuiltOnce()
        {
            // As 003's NewOfferSQLModule registers it for the offer's printout.
            var generator = Shared.Value.Resolve<PrintReportObjectsGenerator<OfferRootDtoForReport, PositionDtoForReport>>();
            // Two fields are named "Rabat". The assertions below show the first one, a decimal
            // with its display name, is the one that becomes the property.
            var discount = new ReportField { FieldName = "Rabat", FieldType = typeof(decimal), DisplayName = "Rabat klienta" };

            // The first setter writes 5 into the document's Rabat. The second receives the list of
            // two positions and writes only into the second one.
            var source = (IList)generator.GetDocumentDataSource(new[] { discount, new ReportField { FieldName = "Rabat", FieldType = typeof(string) } },
                new[] { new ReportField { FieldName = "Uwagi", FieldType = typeof(string) } },
                d => d.GetType().GetProperty("Rabat").SetValue(d, 5m),
                p => { var second = ((IList)p)[1]; second.GetType().GetProperty("Uwagi").SetValue(second, "pilne"); },
                positionsNumber: 2);

            // A single root object comes back, of a type assignable to the offer DTO.
            var offer = Assert.IsAssignableFrom<OfferRootDtoForReport>(Assert.Single(source.Cast<object>()));
            var rabat = offer.GetType().GetProperty("Rabat");
            Assert.Equal(typeof(decimal), rabat.PropertyType);
            Assert.Equal(5m, rabat.GetValue(offer));
            Assert.Equal("Rabat klienta", rabat.GetCustomAttribute<DisplayNameAttribute>().DisplayName);
            var positions = ((IList)offer.GetType().GetProperty("Positions").GetValue(offer)).Cast<PositionDtoForReport>().ToList();
            // The first position was never set, so its Uwagi stays null.
            Assert.Equal(new object[] { null, "pilne" }, positions.Select(p => p.GetType().GetProperty("Uwagi").GetValue(p)));

            // The types are built on the first source: fields asked for later are not added.
            var again = (IList)generator.GetDocumentDataSource(new[] { new ReportField { FieldName = "Termin", FieldType = typeof(DateTime) } }, null, positionsNumber: 0);
            // A second call with a different field list returns an object of the same type as
            // before, so the built types were reused.
            Assert.Same(offer.GetType(), again[0].GetType());
            // Termin was asked for only after the types were built, so it is not a property.
            Assert.Null(again[0].GetType().GetProperty("Termin"));
            // positionsNumber 0 gives an empty positions list.
            Assert.Empty((IList)again[0].GetType().GetProperty("Positions").GetValue(again[0]));
        }

        [Fact]
        public void RepXPrintingNeedsTheRepXModuleWhichNoPartRegisters()
        {
            // Resolved as a concrete class, with no interface in between.
            var repX = Shared.Value.Resolve<RepXPrintService>();

            // The service reports itself unavailable in this Shell.
            Assert.False(repX.IsAvailable());
            // No service of the engine prints a sale document's report.
            Assert.False(repX.PrintDocument<SaleDocument>(5));
            // With no contractor person id (null), the offer print returns false without reading
            // anything.
            Assert.False(repX.PrintOffer(4, "ADMIN", null, "OF 1/2026"));
            // The receiver of an offer is its contractor's person, read first from the company database.
            var offer = Record.Exception(() => repX.PrintOffer(4, "ADMIN", 3, "OF 1/2026"));
            // Given a person id (3), the service first reads that person from the company
            // database, and that read is where it stops.
            Assert.True(FromTheCompanyDatabase(offer), offer?.ToString());
        }

        [Fact]
        public void AmBasicProceduresOfADocumentRunInTheTradeProgramWhenItsProfileTurnsThemOn()
        {
            // Without the profile (the company database) the engine's edit of a document stops there.
            var edit = Record.Exception(() => Engine().ExecuteOperation(Args("/SaleDocument", "Edit", Document("SaleDocument"), false, ("ExecutionPriority", 10000))));
            Assert.True(FromTheCompanyDatabase(edit), edit?.ToString());

            // Each key is "section::procedure". The value "1" turns a procedure on, and any other
            // value leaves it off.
            var section = new Dictionary<string, string>
            {
                ["Procedury dokumentu sprzedaży::OnKhChanged"] = "1",
                ["Procedury dokumentu sprzedaży::OnBeforeInsert"] = "0",
                ["Procedury dokumentu magazynowego::OnTwChanged"] = "1",
            };
            // Records every profile section that is read, as its two arguments joined by "/".
            var asked = new List<string>();
            // The company's customization switches (none: no design mode).
            var c = Shell((typeof(IProfileRepository), Fake<IProfileRepository>(("GetProfileSection", a => { asked.Add(a[0] + "/" + a[1]); return section; }))),
                (typeof(PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories.ICustomizationParamsRepository), Fake<PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories.ICustomizationParamsRepository>()));
            // Both services come from the container that holds the fakes.
            var service = c.Resolve<IAmBasicDocumentService>();
            var factory = c.Resolve<IMetadataDTOFactory>();
            var sale = factory.CreateFromData<SaleDocument>(Document("SaleDocument"));

            // The sale document's section holds OnKhChanged=1, so the procedure is on.
            Assert.True(service.IsReportProcEnabled("OnKhChanged", sale));
            Assert.False(service.IsReportProcEnabled("OnBeforeInsert", sale));   // "0" turns it off
            Assert.False(service.IsReportProcEnabled("OnTwChanged", sale));      // another document kind's procedure
            // Only one read is recorded below. So the three sale checks share one read, and the
            // offer check reads no profile at all.
            Assert.False(service.IsReportProcEnabled("OnKhChanged", factory.CreateFromData<OfferDocument>(Document("OfferDocument"))));
            // The section is read once per document kind.
            Assert.Equal(new[] { "FIRMA.HM/NA: kastomizacje AmBasic" }, asked);

            // A procedure that is on runs in the trade program, which is not here: nothing runs, the document stays.
            var run = service.RunReportProc("OnKhChanged", Args("/SaleDocument", "ValueChanged", Document("SaleDocument"), true), sale, false);
            // Running the procedure reports no error.
            Assert.False(run.HasErrors);
            // No new document data comes back, so the caller keeps the document it has.
            Assert.Null(run.ResultData);
        }

        [Theory]
        [InlineData(1, "1", true)]
        [InlineData(0, "1", false)]  // the work parameter of the document kind turns automatic reports off
        [InlineData(1, "0", false)]  // the program's ini file in the user's application data turns them off
        public void AutomaticReportsFollowTheWorkParameterAndTheProgramsIniFile(double parameter, string ini, bool expected)
        {
            // A fresh, uniquely named temporary folder keeps runs apart, and the finally block
            // removes it.
            var config = Path.Combine(Path.GetTempPath(), "h63-" + Guid.NewGuid().ToString("N"));
            // The ini file takes the running executable's name with an .ini extension, inside a
            // Config folder under the redirected application data folder.
            var file = Path.Combine(config, "Sage", "Config", Path.GetFileName(Path.ChangeExtension(Process.GetCurrentProcess().MainModule.FileName, ".ini")));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // The ini value "0" turns automatic reports off even when the work parameter allows
            // them.
            File.WriteAllLines(file, new[] { "[Ustawienia]", "raportyAutoDk=" + ini });
            var xdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // Under Mono, the user's application data folder follows XDG_CONFIG_HOME. Pointing it
            // at the temporary folder makes the service read the ini file written above.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            try
            {
                var ids = new List<int>();
                // The fake records each work parameter id that is asked for and answers with the
                // given numeric value.
                var c = Shell((typeof(IWorkParametersRepository), Fake<IWorkParametersRepository>(("GetParameterById", a => { ids.Add((int)a[0]); return new WorkParameter { NumericValue = parameter }; }))));
                var service = c.Resolve<IAmBasicDocumentService>();
                var order = c.Resolve<IMetadataDTOFactory>().CreateFromData<ForeignOrderDocument>(Document("ForeignOrderDocument"));

                // Both switches must be on. In the cases (0,"1") and (1,"0"), either one being off
                // gives false.
                Assert.Equal(expected, service.IsAutoReportProcEnabled(order));
                // Exactly one parameter, 1216, is read in every case, whatever value it holds.
                Assert.Equal(new[] { 1216 }, ids);
                // Without the trade program's XFactory no report runs.
                Assert.Equal(0, service.RunAutoReports(order));
            }
            finally
            {
                // The environment variable and the folder are restored in the finally block, so
                // later tests see the real application data.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", xdg);
                Directory.Delete(config, true);
            }
        }

        // 25 FK / JPK

        [Fact]
        public void TheDocumentInFinanceAndAccountingAndItsJpkMarkingsGoToTheTradeProgramAndTheCompanyDatabase()
        {
            // Uses the shared container, as no fakes are needed.
            var engine = Engine();
            foreach (var document in new[] { "SaleDocument", "PurchaseDocument" })
            {
                // The document is marked as issued, because only an issued document can be sent to
                // FK.
                var fk = Record.Exception(() => engine.ExecuteOperation(Args("/" + document, "DocumentInFK", Document(document, issued: true))));
                Assert.True(FromTheTradeProgram(fk), fk?.ToString());
            }
            // A stock document has no link to FK.
            Assert.True(engine.ExecuteOperation(Args("/InventoryDocument", "DocumentInFK", Document("InventoryDocument"))).HasErrors);

            // Changing the JPK_V7 markings needs the user's right HMF2377, kept in the company database.
            var jpk = Record.Exception(() => engine.ExecuteOperation(Args("/SaleDocument/JPK_V7", "ChangeJPK_V7", Document("SaleDocument", more: "<JPK_V7>GTU_01</JPK_V7>"), true)));
            // Reading the user's right from the company database is where this change stops.
            Assert.True(FromTheCompanyDatabase(jpk), jpk?.ToString());
        }

        /// <summary>
        /// Each case is a marking list, one marking to look for, and the expected result.
        /// </summary>
        [Theory]
        [InlineData("GTU_01, GTU_12", "GTU_12", true)]
        [InlineData("GTU_01,TP", " TP ", true)]
        [InlineData("GTU_01", "GTU_1", false)]
        [InlineData(null, "TP", false)]
        public void JpkMarkingsAreACommaSeparatedList(string markings, string marking, bool expected)
        {
            // Traced cases: "GTU_01, GTU_12" contains "GTU_12" once the space is trimmed, and " TP
            // " matches "TP". "GTU_1" is not found in "GTU_01", so the match is on whole items,
            // not prefixes. A null list contains nothing.
            Assert.Equal(expected, Shared.Value.Resolve<IJPK_V7ServiceWithGui>().ContainsAttribute(markings, marking));
        }

        [Fact]
        public void AccountingEntriesOfADocumentComeFromTheTradeProgramsDecree()
        {
            var c = Shared.Value;
            // Without an XFactory override, the service's dynamic calls fail at run-time binding.
            var none = Record.Exception(() => c.Resolve<IAccountingDecreeService>().GetEntriesForSaleDocument(5));
            // Only the exception type is checked here, not its message.
            Assert.IsType<Microsoft.CSharp.RuntimeBinder.RuntimeBinderException>(none);

            // The trade program's automation object, as it hands the decree of a document out.
            dynamic entry = new ExpandoObject();
            // Each entry member is read through dynamic binding. The integer flags 1 and 0 are
            // turned into bools, and the date strings into DateTime values.
            entry.ma = 1; entry.kwota = 123.0; entry.kwotaPLN = 123.0; entry.konto = "201-2-1"; entry.numerDokDlaRK = "FV 1/2026";
            entry.guid = "g-1"; entry.idDlaRozliczen = 7; entry.opis = "Sprzedaż"; entry.rownolegly = 0; entry.lp = (short)1;
            entry.typKh = (short)1; entry.kontoKh = 1; entry.czyMag = 0; entry.kurs = 1.0; entry.waluta = "PLN";
            entry.dataKPKW = "2026-03-02"; entry.epStatus = (short)0; entry.lpWektor = (short)1; entry.rachunek = "12 1020"; entry.termin = "2026-03-31";
            dynamic records = new ExpandoObject();
            // Count and item are stored as delegates, so a dynamic call such as records.Count()
            // invokes them.
            records.Count = (Func<int>)(() => 1);
            records.item = (Func<int, object>)(i => entry);
            var decreed = new List<object>();
            dynamic decree = new ExpandoObject();
            decree.Params = (Func<object>)(() => new ExpandoObject());
            // Dekret gets the params object; by then the service has set its id member to the
            // document id, and that id is recorded.
            decree.Dekret = (Action<object>)(h => decreed.Add(((dynamic)h).id));
            decree.Zapisy = records;
            // Both spellings are set because member lookup on an ExpandoObject is case-sensitive.
            decree.zapisy = records;
            var objects = new List<string>();
            dynamic xFactory = new ExpandoObject();
            // Records every automation object the service asks for by name, and returns the decree
            // for each.
            xFactory.NewObject = (Func<string, object>)(name => { objects.Add(name); return decree; });

            // The override replaces the XFactory resolver for this one resolve only, so the shared
            // container keeps its own resolver.
            var entries = c.Resolve<IAccountingDecreeService>(new DependencyOverride<IXFactoryResolver>(new TradeProgram(xFactory))).GetEntriesForPurchaseDocument(9);

            // A purchase document asks only for its own decree object.
            Assert.Equal(new[] { "BDekretacjeZk" }, objects);
            // The purchase document id 9 reaches the decree through the params object.
            Assert.Equal(new object[] { 9 }, decreed);
            var e = Assert.Single(entries);
            Assert.True(e.Ma);
            Assert.True(e.KontoKh);
            Assert.False(e.CzyMag);
            Assert.Equal("201-2-1", e.Konto);
            // The string "2026-03-02" is parsed into the entry's date.
            Assert.Equal(new DateTime(2026, 3, 2), e.DataKPKW);
            Assert.Equal(new DateTime(2026, 3, 31), e.Termin);
        }

        // 26 Dimensions

        [Fact]
        public void ShowingTheDimensionsOfADocumentRunsTheDimensionWorkflowInTheCompanyDatabase()
        {
            // The connection string points at a server that is not running, so the failure comes
            // from SQL Server.
            OnTheCompanyDatabase(() =>
            {
                foreach (var document in new[] { "SaleDocument", "OfferDocument" })
                {
                    // Each document kind goes through the engine against the shared container.
                    var show = Record.Exception(() => Engine().ExecuteOperation(Args("/" + document, "ShowPositionsDimensions", Document(document))));
                    Assert.True(FromTheCompanyDatabase(show), show?.ToString());
                    // The stack trace shows the job got as far as copying dimensions from the base
                    // document.
                    Assert.Contains("DimensioningHMService.CopyDimensionsFromBaseDocument", show.StackTrace);
                }
            });
        }

        [Theory]
        [InlineData("Update", true, true)]
        [InlineData("LeaveInBuffer", false, false)]   // saving and validation only for a document being edited
        [InlineData("ShowPositionsDimensions", false, true)]
        public void DimensionsAreUpdatedOnlyForADocumentBeingEdited(string operation, bool edited, bool allowed)
        {
            // No fakes are needed, so the shared container is used.
            var c = Shared.Value;
            // The handler with GUI and the one without must give the same answer.
            foreach (var handler in new IDataOperationsService[] { Handler<DimensioningDataOperationsService>(c), Handler<DimensioningDataOperationsServiceWithGUI>(c) })
                Assert.Equal(allowed, handler.CanExecuteOperation(Args("/SaleDocument", operation, Document("SaleDocument"), edited)).CanExecute);
        }

        [Theory]
        [InlineData("/SaleDocument", "SP")]
        [InlineData("/ForeignOrderDocument", "ZO")]
        [InlineData("/InventoryDocument", "MZ")]
        [InlineData("/PurchaseDocument", "ZK")]
        [InlineData("/OfferDocument", "OF")]
        [InlineData("/SaleDocument/DocumentPositions", null)]
        public void EachDocumentKindHasItsDimensionWorkflowKeptForTheUser(string path, string kind)
        {
            // Uses the shared container; the log-off and log-on below restore the same user on it.
            var c = Shared.Value;
            var service = c.Resolve<IDimensioningService>();

            var workflow = service.GetDimensioningHMService(path);
            // Document lines have no dimension workflow of their own (null). Each document kind
            // has its two-letter kind.
            Assert.Equal(kind, workflow?.DocumentKind);
            // A path with no workflow has nothing more to check.
            if (workflow == null)
                return;
            // Within one session, the same path gives the same workflow instance.
            Assert.Same(workflow, service.GetDimensioningHMService(path));
            var login = (LoginService)c.Resolve<ILoginService>();
            var user = login.CurrentUser;
            // Logging off and back on as the same user starts a new session, and a new session
            // gets a new workflow.
            login.LogOff();
            login.LogOn(user);
            Assert.NotSame(workflow, service.GetDimensioningHMService(path));
        }

        // 27 AMBasic / IORec bridge

        [Theory]
        [InlineData("Edit", false, true)]
        [InlineData("ValueChanged", false, true)]
        [InlineData("ValueChanged", true, false)]   // the fields of an issued document change no more
        [InlineData("Update", false, false)]        // a buffer document is saved by LeaveInBuffer
        [InlineData("Update", true, true)]
        public void AmBasicProceduresFollowTheDocumentsState(string operation, bool issued, bool allowed)
        {
            // The handler is resolved directly, so only its own check decides the result.
            var handler = Handler<AmBasicDocumentOperationsService>(Shared.Value);

            // IsEdited is true in every case. Only the operation and whether the document is
            // issued change.
            var can = handler.CanExecuteOperation(Args("/SaleDocument", operation, Document("SaleDocument", issued: issued), true));

            // A refusal can also come as a message while CanExecute stays true, so both are
            // checked.
            Assert.Equal(allowed, can.CanExecute && !can.Messages.Any());
        }

        [Theory]
        [InlineData("SaveViaBIORec", "xFunkcja.ImportSP(FillIORec())", "WystawDokument")]
        [InlineData("SaveAndIssueDocumentViaBIORec", "xFunkcja.WystawDokument(", null)]
        public void SavingASaleDocumentThroughTheIORecScriptNeedsTheTradeProgram(string operation, string expected, string absent)
        {
            var c = Shared.Value;
            // The preview of the data as a script is off in the Shell's settings (UseDataMetadataXMLPreview).
            Assert.DoesNotContain(Engine().GetOperations("/SaleDocument"), o => o.OperationName == operation);
            // Through the engine, the unlisted operation ends with errors.
            Assert.True(Engine().ExecuteOperation(Args("/SaleDocument", operation, Document("SaleDocument"))).HasErrors);

            // The document is passed as XML text inside XMLDataMetadata, not as child elements.
            var invoice = new XElement("SaleDocument", new XElement("Id", 0), new XElement("DocumentNumber", "FV 2/2026"));
            var data = new XDocument(new XElement("TranslationXMLDataMetadataToBIORec", new XElement("XMLDataMetadata", invoice.ToString()), new XElement("AmBasic", "")));
            // Calling the handler directly skips the engine's listing check.
            var handler = Handler<BaseDocumentDataOperationsServiceWithGUI>(c);
            var args = new ExecuteOperationArgs("/TranslationXMLDataMetadataToBIORec", operation, data);

            OperationResult result;
            // The listener is removed when the using block ends, so it captures only the lines
            // traced during this call.
            using (var traced = new Traced())
            {
                // Each case calls the handler method that has the same name as its operation.
                result = operation == "SaveViaBIORec" ? handler.SaveViaBIORec(args) : handler.SaveAndIssueDocumentViaBIORec(args);
                // The script is saved and run as a report of the trade program (its XFactory), which is not here.
                Assert.Contains(traced.Lines, l => l.Contains("zapis nie powiódł się"));
            }

            // The result is indexed by the path of the AmBasic element and holds the generated
            // script.
            var script = (string)result["/TranslationXMLDataMetadataToBIORec/AmBasic"];
            Assert.StartsWith("Dispatch Sub FillIORec()", script);
            Assert.Contains($"long Sub {operation}(Dispatch xParams)", script);
            Assert.Contains(expected, script);
            // A plain save must not issue the document, so the issuing call is absent from its
            // script.
            if (absent != null)
                Assert.DoesNotContain(absent, script);
            // The script is also written back into the input document's AmBasic element.
            Assert.Equal(script, data.Root.Element("AmBasic").Value);
        }

        [Fact]
        public void TheIORecRecordOfASaleDocumentIsWrittenByTheTradeProgramAfterItsAdvanceSettlements()
        {
            var c = Shared.Value;
            var ioRec = c.Resolve<IIORecService>();
            // Id 0 with an empty list of lines gives an unsaved document with nothing on it.
            var sale = c.Resolve<IMetadataDTOFactory>().CreateFromData<SaleDocument>(Document("SaleDocument", 0, more: "<DocumentPositions/>"));

            // The record is made by the trade program's document factory, which is not here: the user is told so
            // in a message box (a WPF window) and nothing is saved.
            var buffer = Record.Exception(() => ioRec.Save_SaleDocumentBuffor(sale));
            // The message box is a WPF window, and loading it is where this save fails.
            Assert.True(FromAWpfWindow(buffer), buffer?.ToString());
            // The stack trace shows the failure happened inside the sale document's IORec save.
            Assert.Contains("IORecService.SaveIoRec_SaleDocument", buffer.StackTrace);
            // A full save first matches the advance invoice settlements of the lines in the company database.
            var save = Record.Exception(() => ioRec.Save_SaleDocument(sale, Args("/SaleDocument", "Update", Document("SaleDocument", 0), true)));
            // The full save stops at the company database, before any IORec record is written.
            Assert.True(FromTheCompanyDatabase(save), save?.ToString());
        }

        // 28 XSLT generation

        [Fact]
        public void AForeignOrderIsGeneratedFromAnIssuedOfferOfATypeWithAnAssociatedType()
        {
            // Only type "OF" has an associated type (9); "OFX" has none.
            var types = new Dictionary<string, DocumentType> { ["OF"] = new DocumentType { Id = 4, Code = "OF", AssociatedDocId = 9 }, ["OFX"] = new DocumentType { Id = 5, Code = "OFX" } };
            // A null code is replaced by an empty string, because Dictionary.TryGetValue throws on
            // a null key. Every id is answered with the code "ZO".
            var engine = Engine(Shell((typeof(IDocumentTypeRepository), Fake<IDocumentTypeRepository>(
                ("GetByDocumentCode", a => types.TryGetValue((string)a[0] ?? "", out var type) ? type : null),
                ("GetCodeById", a => "ZO")))));
            // Each offer is issued, has id 4 and carries the given type code.
            string Offer(string type) => Document("OfferDocument", 4, true, $"<DocumentTypeShortcut>{type}</DocumentTypeShortcut>");
            ExecuteOperationArgs Create(string type, bool edited = false) => Args("/OfferDocument", "CreateForeignOrderDocumentForAllPos", Offer(type), edited, ("DataName", "OfferDocument"));

            // An issued offer that is not being edited may be used.
            Assert.True(engine.CanExecuteOperation(Create("OF")).CanExecute);
            Assert.False(engine.CanExecuteOperation(Create("OF", true)).CanExecute);   // not from an offer being edited

            // The user's right to the associated type is read from the company database before anything is generated.
            var create = Record.Exception(() => engine.ExecuteOperation(Create("OF")));
            // The container here has the fake types, so the only company-database read left is the
            // permission check.
            Assert.True(FromTheCompanyDatabase(create), create?.ToString());
            // The stack trace shows the permission read is where it stopped.
            Assert.Contains("DocumentTypePermissionRepository.HasPermission", create.StackTrace);

            // An offer of a type without an associated type gives no order.
            Assert.Contains("typ dokumentu skojarzonego", Assert.Single(engine.ExecuteOperation(Create("OFX")).Messages).Message);
        }

        /// <summary>
        /// The template writes a Result element. Its attributes come from the stylesheet parameters
        /// and from fields of the target type. d:SetValue writes into the target document, and
        /// g:IsPositionSelected filters the offer's lines by id.
        /// </summary>
        private const string OfferToOrder = @"<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'
    xmlns:d='urn:hmf-document-extensions' xmlns:g='urn:hmf-document-generation-extensions' exclude-result-prefixes='d g'>
  <xsl:param name='d:Type'/>
  <xsl:param name='d:SourceTypeCode'/>
  <xsl:template match='/'>
    <Result source='{$d:SourceTypeCode}' flag='{$d:Type/FiscalizationState}' advance='{$d:Type/UseAdvanceInvoice}'>
      <xsl:value-of select=""d:SetValue('/ForeignOrderDocument/Description', concat(d:GetSourceValue('/OfferDocument/Description'), ' / ', d:GetValue('/ForeignOrderDocument/DocumentNumber')), false())""/>
      <xsl:for-each select='/OfferDocument/DocumentPositions/*[g:IsPositionSelected(number(Id))]'>
        <Copied><xsl:value-of select='Id'/></Copied>
      </xsl:for-each>
    </Result>
  </xsl:template>
</xsl:stylesheet>";

        [Fact]
        public void TheGenerationTemplateReadsTheSourceWritesTheTargetAndSeesTheSelectedLines()
        {
            // The shared container is enough, as every input is built here.
            var c = Shared.Value;
            var factory = c.Resolve<IMetadataDTOFactory>();
            var services = c.Resolve<IServiceFactory>();
            var offer = factory.CreateFromData<OfferDocument>(Document("OfferDocument", 4, true,
                "<Description>Oferta dla Nowaka</Description><DocumentPositions><OfferPosition><Id>11</Id></OfferPosition><OfferPosition><Id>12</Id></OfferPosition><OfferPosition><Id>13</Id></OfferPosition></DocumentPositions>"));
            // The target order takes the number "ZO 7/2026", which the template then appends to
            // the description.
            var order = factory.CreateFromData<ForeignOrderDocument>(Document("ForeignOrderDocument", 0, more: "<Description/>").Replace("FV 1/2026", "ZO 7/2026"));
            // As DocumentGenerationService hands them to the transformation.
            var document = (XsltDocumentExtension)services.ConstructService(typeof(XsltDocumentExtension));
            document.SourceDocument = offer;
            document.TargetDocument = order;
            document.SourceType = DocumentTypeEnum.DocumentSalesBidOrderZO;
            // Flag 65 is 64 + 1, so bit 0 and bit 6 are both set. The assertions below read them
            // as "1" and "true".
            document.TargetType = new DocumentType { Id = 9, Type = DocumentTypeEnum.Order, Flag = 65 };
            // The operation arguments give the extension the target document's XML, marked as
            // being edited.
            document.OperationArgs = new ExecuteOperationArgs("/ForeignOrderDocument", "Create", order.MetadataService.GetXmlData(), new Dictionary<string, object> { ["IsEdited"] = true });
            var selection = (XsltDocumentGenerationExtension)services.ConstructService(typeof(XsltDocumentGenerationExtension));
            selection.SelectedPositions = new[] { 11, 13 };
            var xsl = c.Resolve<IXslTransformService>();

            // The name is the key under which the compiled transform is kept.
            var result = xsl.Execute("OfferDocument-ForeignOrderDocument-h63", () => OfferToOrder, document, selection);

            // The result is "Oferta dla Nowaka" + " / " + "ZO 7/2026", written straight into the
            // order object.
            Assert.Equal("Oferta dla Nowaka / ZO 7/2026", order.Description.Value);
            // Only the selected lines are copied, in document order.
            Assert.Equal(new[] { "11", "13" }, result.Root.Elements("Copied").Select(e => e.Value));
            Assert.Equal("DocumentSalesBidOrderZO", (string)result.Root.Attribute("source"));
            Assert.Equal("1", (string)result.Root.Attribute("flag"));          // bit 0 of the type's flag
            Assert.Equal("true", (string)result.Root.Attribute("advance"));    // bit 6
            // The documents are let go after the transformation.
            Assert.Null(document.SourceDocument);

            // A transformation is compiled once for its name.
            var again = (XsltDocumentExtension)services.ConstructService(typeof(XsltDocumentExtension));
            again.SourceDocument = offer;
            again.TargetDocument = factory.CreateFromData<ForeignOrderDocument>(Document("ForeignOrderDocument", 0, more: "<Description/>"));
            again.TargetType = new DocumentType { Flag = 0 };
            // The factory throws if it is called, so a passing run proves the transform was reused
            // under its name.
            var second = xsl.Execute("OfferDocument-ForeignOrderDocument-h63", () => throw new InvalidOperationException("not read again"), again,
                (XsltDocumentGenerationExtension)services.ConstructService(typeof(XsltDocumentGenerationExtension)));
            // A new selection extension with no positions set lets no line through.
            Assert.Empty(second.Root.Elements("Copied"));   // no selection given
            // Flag 0 leaves bit 0 unset, so the attribute reads "0".
            Assert.Equal("0", (string)second.Root.Attribute("flag"));
        }

        // 29 Related elements, notes, history

        [Fact]
        public void RelatedElementsAreChosenInTheTradeProgramAndKeptInTheCompanyDatabase()
        {
            // Uses the shared container, where company-database reads fail.
            var engine = Engine();
            const string path = "/SaleDocument/RelatedElements";
            var data = Document("SaleDocument", more: "<RelatedElements><RelatedElement><DocumentId>7</DocumentId><Type>20</Type></RelatedElement><RelatedElement><DocumentId>8</DocumentId><Type>22</Type></RelatedElement></RelatedElements>");

            // An empty selection is refused with a message before anything is read.
            Assert.Equal("Nie zaznaczono powiązań do usunięcia", Assert.Single(engine.ExecuteOperation(Args(path, "RemoveRelatedElements", data, true, ("SelectedItems", new List<int>()), ("DataName", "SaleDocument"))).Messages).Message);
            // A DataName the service does not handle is refused in the same way.
            Assert.Equal("Nieobsługiwany typ dokumentu", Assert.Single(engine.ExecuteOperation(Args(path, "RemoveRelatedElements", data, true, ("SelectedItems", new List<int> { 0 }), ("DataName", "Contractor"))).Messages).Message);
            // A valid selection and document kind go on to the company database.
            var remove = Record.Exception(() => engine.ExecuteOperation(Args(path, "RemoveRelatedElements", data, true, ("SelectedItems", new List<int> { 0 }), ("DataName", "SaleDocument"))));
            Assert.True(FromTheCompanyDatabase(remove), remove?.ToString());

            // FocusedItem -1 means no row is active, so the operation ends with a message.
            Assert.Equal("Brak aktywnego wiersza", Assert.Single(engine.ExecuteOperation(Args(path + "/RelatedElement/Details", "ShowRelatedElement", data, false, ("FocusedItem", -1))).Messages).Message);
            var open = Record.Exception(() => engine.ExecuteOperation(Args(path + "/RelatedElement/Details", "ShowRelatedElement", data, false, ("FocusedItem", 1))));
            // Opening a focused element throws NotSupportedException; this check requires only
            // that type.
            Assert.IsType<NotSupportedException>(open);

            // Without a link client no chooser opens and nothing is added.
            Assert.False(engine.ExecuteOperation(Args(path, "AddRelatedContractor", data, true, ("DataName", "SaleDocument"))).HasErrors);
            // A fake link client lets the job go on to the chooser, which belongs to the trade
            // program.
            var choose = Record.Exception(() => engine.ExecuteOperation(Args(path, "AddRelatedContractor", data, true, ("DataName", "SaleDocument"), ("LinkClient", Fake<ILinkClient>()))));
            Assert.True(FromTheTradeProgram(choose), choose?.ToString());
            var system = Record.Exception(() => engine.ExecuteOperation(Args(path, "AddSystemRelatedElementToList", data, true, ("TableName", "DK"))));
            Assert.True(FromTheTradeProgram(system), system?.ToString());
        }

        [Fact]
        public void RemovedRelatedElementsLeaveTheListAndTheRepositoryLastRowFirst()
        {
            // Each entry records the arguments of one repository call: owner id, parent type and
            // the elements removed.
            var removed = new List<(int id, RelatedElementType parent, IEnumerable<RelatedElementDTO> elements)>();
            var c = Shell((typeof(IRelatedElementsRepository), Fake<IRelatedElementsRepository>(("RemoveRelatedElements", a => { removed.Add(((int)a[0], (RelatedElementType)a[1], (IEnumerable<RelatedElementDTO>)a[2])); return null; }))));
            // The related elements are (7, type 20), (8, type 22) and (9, type 16) under offer 4.
            var data = Document("OfferDocument", 4, more: "<RelatedElements>" + string.Concat(new[] { (7, 20), (8, 22), (9, 16) }.Select(r => $"<RelatedElement><DocumentId>{r.Item1}</DocumentId><Type>{r.Item2}</Type></RelatedElement>")) + "</RelatedElements>");

            // Indexes 0 and 2 are selected: elements 7 and 9.
            var result = Engine(c).ExecuteOperation(Args("/OfferDocument/RelatedElements", "RemoveRelatedElements", data, true, ("SelectedItems", new List<int> { 0, 2 }), ("DataName", "OfferDocument")));

            // Exactly one repository call is made for the whole selection.
            var (id, parent, elements) = Assert.Single(removed);
            Assert.Equal((4, RelatedElementType.Offer), (id, parent));
            // The removed elements come last row first: index 2 (9, type 16 read as SaleDocument),
            // then index 0 (7, type 20 read as Contractor).
            Assert.Equal(new[] { (9, RelatedElementType.SaleDocument), (7, RelatedElementType.Contractor) }, elements.Select(e => (e.DocumentId, e.Type)));
            // The returned data keeps only the unselected element 8.
            Assert.Equal(new[] { "8" }, ((XDocument)result.ResultData).Descendants("RelatedElement").Select(e => e.Element("DocumentId").Value));
        }

        [Fact]
        public void ANoteIsKeptForASavedDocumentAProductOrAContractorByItsTable()
        {
            var engine = Engine();
            // A saved document, id 5, may have a note.
            Assert.True(engine.CanExecuteOperation(Args("/SaleDocument", "OperationNote", Document("SaleDocument"))).CanExecute);
            Assert.False(engine.CanExecuteOperation(Args("/SaleDocument", "OperationNote", Document("SaleDocument", 0))).CanExecute); // not saved yet
            // Reading the note for the shared container reaches the company database.
            var read = Record.Exception(() => engine.ExecuteOperation(Args("/SaleDocument", "OperationNote", Document("SaleDocument"))));
            Assert.True(FromTheCompanyDatabase(read), read?.ToString());

            var asked = new List<(int, Tables)>();
            var saved = new List<string>();
            // Only id 5 reports having a note. Saves are recorded, so the test can prove none
            // happens.
            var c = Shell((typeof(INotesRepository), Fake<INotesRepository>(
                ("HasNotes", a => { asked.Add(((int)a[0], (Tables)a[1])); return (int)a[0] == 5; }),
                ("GetElementTextNote", a => "Dzwonić przed dostawą"),
                ("GetElementKindTextNote", a => null),
                ("SaveElementTextNote", a => { saved.Add((string)a[2]); return null; }),
                ("SaveElementRtfNote", a => { saved.Add((string)a[2]); return null; }))));
            var notes = Handler<NoteDataOperationsServiceWithGui>(c);

            // A purchase document with id 5 is looked up in table ZK and has a note.
            Assert.Equal(true, notes.ExecuteOperation(Args("/PurchaseDocument", "ReadExt", Document("PurchaseDocument")))["HasNote"]);
            // A product is looked up by id in table TW; id 6 has no note.
            Assert.Equal(false, notes.ExecuteOperation(Args("/Product", "ReadExt", "<Product><Id>6</Id><Kind>2</Kind></Product>"))["HasNote"]);
            Assert.Equal(false, notes.ExecuteOperation(Args("/Contractor", "ReadExt", "<Contractor><Id>3</Id></Contractor>"))["HasNote"]);
            // The note's window is closed without confirming (the form renderer is not here): nothing is saved.
            Assert.Equal(true, Engine(c).ExecuteOperation(Args("/OfferDocument", "OperationNote", Document("OfferDocument")))["HasNote"]);
            // The lookups happen in call order, each with its id and table.
            Assert.Equal(new[] { (5, Tables.ZK), (6, Tables.TW), (3, Tables.KH), (5, Tables.OF) }, asked);
            Assert.Empty(saved);
        }

        [Fact]
        public void TheChangeHistoryOfADocumentIsReadFromTheCompanyDatabaseAndShownInAWindow()
        {
            // With no fakes, reading the history reaches the company database.
            var history = Record.Exception(() => Engine().ExecuteOperation(Args("/SaleDocument", "ChangeHistory", Document("SaleDocument"))));
            Assert.True(FromTheCompanyDatabase(history), history?.ToString());

            var asked = new List<(int, string)>();
            var entries = new List<ChangeHistory>
            {
                new ChangeHistory { Id = 2, EntityId = 5, DataName = "SaleDocument", EntityName = "FV 1/2026", ModificationType = (short)ChangeHistoryModificationType.Update, CreatedByUser = "ADMIN" },
                new ChangeHistory { Id = 1, EntityId = 5, DataName = "SaleDocument", EntityName = "FV 1/2026", ModificationType = (short)ChangeHistoryModificationType.Create, CreatedByUser = "ADMIN" },
            };
            // Only entity 5 has entries. Every entry has the same detail of three changes.
            var c = Shell((typeof(IChangeHistoryRepository), Fake<IChangeHistoryRepository>(
                ("GetByEntityId", a => { asked.Add(((int)a[0], (string)a[1])); return (int)a[0] == 5 ? entries : new List<ChangeHistory>(); }),
                ("GetHistoryDetails", a => new List<ChangeHistoryDetail> { new ChangeHistoryDetail { DetailData = "<ChangesXML><A/><B/><C/></ChangesXML>" } }))));

            // With entries the window opens (the form renderer is not here: it closes); without, a message box says so.
            Assert.False(Engine(c).ExecuteOperation(Args("/SaleDocument", "ChangeHistory", Document("SaleDocument", 5))).HasErrors);
            // Entity 6 has no entries, so the service shows a message box instead of a window.
            var none = Record.Exception(() => Engine(c).ExecuteOperation(Args("/SaleDocument", "ChangeHistory", Document("SaleDocument", 6))));
            Assert.True(FromAWpfWindow(none), none?.ToString());
            // Each call reads history by entity id and data name.
            Assert.Equal(new[] { (5, "SaleDocument"), (6, "SaleDocument") }, asked);

            // The entries are passed in ascending Id order, so the row with Id 2 comes last.
            var list = ((EntityHistoryService)c.Resolve<IEntityHistoryService>()).CreateHistoryDto(entries.OrderBy(e => e.Id).ToList(), 2);
            var rows = ((XDocument)list.MetadataService.GetXmlData()).Descendants("HistoryDetails").Elements().ToList();
            // The second row counts 3 changes, one for each child of ChangesXML. The first row
            // shows the "no information" text.
            Assert.Equal(new[] { "brak informacji", "3" }, rows.Select(r => (string)r.Element("TotalChanges")));
            // The entry with Id 2, the same number as the second argument, is the one marked as
            // the main element.
            Assert.Equal(new[] { "false", "true" }, rows.Select(r => (string)r.Element("IsMainElement")));
        }

        [Theory]
        [InlineData(ChangeHistoryModificationType.Update, new[] { ChangeHistoryDetailType.Complete, ChangeHistoryDetailType.Changes })]
        [InlineData(ChangeHistoryModificationType.Delete, new[] { ChangeHistoryDetailType.Complete })]
        [InlineData(ChangeHistoryModificationType.Create, new ChangeHistoryDetailType[0])]
        public void AChangeIsWrittenToTheHistoryWithTheStateBeforeItAndItsDifferences(ChangeHistoryModificationType type, ChangeHistoryDetailType[] details)
        {
            var added = new List<ChangeHistory>();
            // The fake records each history entry that is added.
            var c = Shell((typeof(IChangeHistoryRepository), Fake<IChangeHistoryRepository>(("AddHistory", a => { added.Add((ChangeHistory)a[0]); return null; }))));
            var before = XDocument.Parse("<SaleDocument><Id>5</Id><Description>stary</Description><DocumentPositions><P><Id>1</Id></P></DocumentPositions></SaleDocument>");
            // The new state changes the description and adds a second line.
            var after = XDocument.Parse("<SaleDocument><Id>5</Id><Description>nowy</Description><DocumentPositions><P><Id>1</Id></P><P><Id>2</Id></P></DocumentPositions></SaleDocument>");

            // The last argument is null, which the service accepts here.
            c.Resolve<IEntityHistoryService>().UpdateHistory(5, "SaleDocument", "FV 1/2026", before, after, type, null);

            var entry = Assert.Single(added);
            // The entry takes the logged-on user's login, set when the Shell was started.
            Assert.Equal(("SaleDocument", 5, "ADMIN", (short)type), (entry.DataName, entry.EntityId, entry.CreatedByUser, entry.ModificationType));
            // Update keeps the full earlier state and the differences, delete keeps only the
            // earlier state, and create keeps no details.
            Assert.Equal(details.Select(d => (int)d), entry.Details.Select(d => d.DetailType));
            if (type == ChangeHistoryModificationType.Update)
            {
                // The Complete detail is the earlier document, word for word.
                Assert.Equal(before.ToString(), entry.Details.First().DetailData);
                var changes = XElement.Parse(entry.Details.Last().DetailData).Elements().Select(e => ((string)e.Attribute("XPath"), (string)e.Attribute("XmlElementChangeType"))).ToList();
                // The changed description is reported as Updated, and the new second line as Added
                // at its position P[2].
                Assert.Equal(new[] { ("/SaleDocument/Description", "Updated"), ("/SaleDocument/DocumentPositions/P[2]", "Added") }, changes);
            }
        }

        [Fact]
        public void TheDetailsOfAHistoryEntryShowOnlyInsertsDeletionsUpdatesAndMovesThatAreStillKept()
        {
            var kept = new ChangeHistory { Id = 4, EntityId = 5, DataName = "SaleDocument", EntityName = "FV 1/2026", ModificationType = (short)ChangeHistoryModificationType.Update };
            // The repository returns only entry 4 for the entity, so any other entry counts as
            // removed.
            var c = Shell((typeof(IChangeHistoryRepository), Fake<IChangeHistoryRepository>(("GetByEntityId", a => new List<ChangeHistory> { kept }))));
            var viewer = c.Resolve<IEntityHistoryDetailsViewer>();

            // An IssueDocument entry is refused with a message saying it is not supported in the
            // preview.
            var issued = Record.Exception(() => viewer.Show(new ChangeHistory { Id = 3, EntityId = 5, DataName = "SaleDocument", ModificationType = (short)ChangeHistoryModificationType.IssueDocument }, true));
            Assert.Contains("nie jest wspierany w podglądzie", issued.Message);
            // Entry 3 is no longer in the repository, so the message names the document as
            // removed.
            var gone = Record.Exception(() => viewer.Show(new ChangeHistory { Id = 3, EntityId = 5, DataName = "SaleDocument", EntityName = "FV 1/2026", ModificationType = (short)ChangeHistoryModificationType.Update }, true));
            Assert.Equal("Element historii dla 'FV 1/2026' został usunięty.", gone.Message);
            // The history form is built from the document form's data metadata, which the first commit does not hold.
            var shown = Record.Exception(() => viewer.Show(kept, true));
            // A NullReferenceException is expected from the history form's data metadata step.
            Assert.IsType<NullReferenceException>(shown);
            Assert.Contains("GetHistoryDataMetadata", shown.StackTrace);
        }

        // 30 Debt collection

        [Fact]
        public void ASaleDocumentIsHandedToDebtCollectionByTheVendorsServiceWhichIsNotHere()
        {
            // Uses the shared container.
            var engine = Engine();
            var sale = Document("SaleDocument", issued: true);
            // The check refuses the operation for this document.
            Assert.False(engine.CanExecuteOperation(Args("/SaleDocument", "EvictionCommand", sale)).CanExecute);
            // The engine still runs the operation when asked, and it throws NotSupportedException.
            var send = Record.Exception(() => engine.ExecuteOperation(Args("/SaleDocument", "EvictionCommand", sale)));
            Assert.IsType<NotSupportedException>(send);

            // Reading the status reaches the company database.
            var status = Record.Exception(() => Shared.Value.Resolve<IVindicationDocumentService>().GetDocumentStatus(Guid.NewGuid().ToString()));
            Assert.True(FromTheCompanyDatabase(status), status?.ToString());
        }

        [Theory]
        [InlineData("6f9619ff-8b86-d011-b42d-00cf4fc964ff", "6f9619ff-8b86-d011-b42d-00cf4fc964ff")]
        [InlineData("FV 1/2026", "00000000-0000-0000-0000-000000000000")]  // not a guid: the empty one is asked for
        public void TheDebtCollectionStatusOfADocumentIsFoundByItsGuid(string text, string asked)
        {
            // Records the guid each repository call receives.
            var guids = new List<Guid>();
            var c = Shell((typeof(IVindicationSaleDocumentRepository), Fake<IVindicationSaleDocumentRepository>(
                ("GetDocumentStatus", a => { guids.Add((Guid)a[0]); return "Wysłany"; }),
                ("UpdateDocumentsStatusByDocumentGuid", a => { guids.Add((Guid)a[0]); return null; }))));
            var service = c.Resolve<IVindicationDocumentService>();

            // The status text comes straight from the repository.
            Assert.Equal("Wysłany", service.GetDocumentStatus(text));
            service.UpdateDocumentsStatusByDocumentGuid(text, "Odrzucony", "brak NIP", new DateTime(2026, 3, 1));

            // Both the status read and the update receive the same parsed guid. A text that is not
            // a guid is sent as Guid.Empty to both.
            Assert.Equal(new[] { Guid.Parse(asked), Guid.Parse(asked) }, guids);
        }

        // 31 Infrastructure

        [Fact]
        public void CustomizationsOfKsefXmlAreCompiledOnceAndAnyOfThemChangesTheInvoice()
        {
            // No part holds the store of the customization definitions (ICustomizationDefinitionsRepository).
            var none = Record.Exception(() => Shared.Value.Resolve<ICustomizationExecutionService>().Execute(CustomizationType.KSeFXmlGeneration, null, 5, DocumentBaseTypeEnum.SaleDocument));
            Assert.StartsWith("Błąd uruchomienia kastomizacji", none.Message);

            // Definition "b" always returns false. Definition "a" returns true only for document
            // 5, using the constant from its shared code.
            var definitions = new List<CustomizationDefinition>
            {
                new CustomizationDefinition { Name = "b", Functions = { new CustomizationFunction { Code = "return false;" } } },
                new CustomizationDefinition { Name = "a", Functions = { new CustomizationFunction { Code = "return docId == Marked;" } }, SharedCode = "const int Marked = 5;" },
            };
            var read = 0;
            // The definitions and the database access the scripts get are the company database's.
            var c = Shell((typeof(ICustomizationDefinitionsRepository), Fake<ICustomizationDefinitionsRepository>(("GetCustomizationDefinitions", a => { read++; return definitions; }))),
                (typeof(PrilaDex.Common.Metadata.API.Interfaces.IDatabaseService), Fake<PrilaDex.Common.Metadata.API.Interfaces.IDatabaseService>()));
            var service = c.Resolve<ICustomizationExecutionService>();

            // Document 5 makes "a" return true, and one true from any definition gives true.
            Assert.Equal(true, service.Execute(CustomizationType.KSeFXmlGeneration, null, 5, DocumentBaseTypeEnum.SaleDocument));
            // For document 6, both definitions return false.
            Assert.Equal(false, service.Execute(CustomizationType.KSeFXmlGeneration, null, 6, DocumentBaseTypeEnum.SaleDocument));
            // The definitions are read and compiled once for the two runs.
            Assert.Equal(1, read);

            // A definition that does not compile stops its kind until it is cleared.
            definitions[1].Functions[0].Code = "return docId == ;";
            // Clear drops the compiled kind, so the next run reads and compiles the broken code
            // again.
            service.Clear(CustomizationType.KSeFXmlGeneration);
            // The first run after Clear fails to compile and reports the start error.
            Assert.StartsWith("Błąd uruchomienia kastomizacji", Record.Exception(() => service.Execute(CustomizationType.KSeFXmlGeneration, null, 5, DocumentBaseTypeEnum.SaleDocument)).Message);
            // Later runs report the definition error without compiling again, until the kind is
            // cleared.
            Assert.Equal("Błąd definicji kastomizacji.", Record.Exception(() => service.Execute(CustomizationType.KSeFXmlGeneration, null, 5, DocumentBaseTypeEnum.SaleDocument)).Message);
        }

        [Fact]
        public void TelemetrySendsTheTasksOfTheMostUrgentTrackUnderTheCompanyDatabasesLock()
        {
            // With no fakes and a local server that is not running, collecting telemetry fails at
            // the company database.
            var collect = Record.Exception(() => OnTheCompanyDatabase(() => Shared.Value.Resolve<IHMFTelemetryService>().CollectAndSendTelemetry()));
            Assert.True(FromTheCompanyDatabase(collect), collect?.ToString());

            // Two tracks are offered: "Kartoteki" with one task, and "Dokumenty" with tasks 1 and
            // 2.
            var tasks = new List<TelemetryTask>
            {
                new TelemetryTask { Id = 3, TelemetryTrackName = "Kartoteki", ExecutionIntervalDays = 30, ExecutionCount = 0 },
                new TelemetryTask { Id = 1, TelemetryTrackName = "Dokumenty", ExecutionIntervalDays = 7, ExecutionCount = 2 },
                new TelemetryTask { Id = 2, TelemetryTrackName = "Dokumenty", ExecutionIntervalDays = 7, ExecutionCount = 3 },
            };
            // The data is keyed by task id. Only tasks 1 and 2 have data, so picking task 3 would
            // fail the lookup.
            var data = new Dictionary<int, Dictionary<string, string>>
            {
                [1] = new Dictionary<string, string> { ["Faktury"] = "2", ["Waluty"] = "PLN" },
                [2] = new Dictionary<string, string> { ["Faktury"] = "3", ["Waluty"] = "EUR" },
            };
            var stamped = new List<int>();
            // Changing this flag decides whether the fake lock is granted.
            var locked = true;
            // Counts the releases of the lock.
            var released = 0;
            var c = Shell(
                (typeof(ILockService), Fake<ILockService>(("Lock", a => locked), ("Release", a => { released++; return null; }))),
                (typeof(ITelemetryTasksRepository), Fake<ITelemetryTasksRepository>(("GetActive", a => tasks), ("Update", a => { stamped.AddRange((IList<int>)a[0]); return null; }))),
                (typeof(ITelemetryDataRepository), Fake<ITelemetryDataRepository>(("CollectTaskData", a => data[((TelemetryTask)a[0]).Id]))));
            // Captures the telemetry event lines traced during both runs.
            using (var traced = new Traced())
            {
                // With the lock granted, the run sends and returns true.
                Assert.True(c.Resolve<IHMFTelemetryService>().CollectAndSendTelemetry());
                locked = false;
                // With the lock refused, the run returns false and sends nothing more.
                Assert.False(c.Resolve<IHMFTelemetryService>().CollectAndSendTelemetry());

                // The two tasks are merged into one event: Faktury 2 + 3 = 5, and Waluty joined as
                // "PLN,EUR".
                Assert.Equal(new[] { "Telemetry: Event: Dokumenty Faktury=5, Waluty=PLN,EUR" }, traced.Lines.Where(l => l.StartsWith("Telemetry: Event")));
            }
            // Only the tasks sent in the first run are stamped, 1 and 2.
            Assert.Equal(new[] { 1, 2 }, stamped);
            // Release is called in both runs, including the one that did not get the lock.
            Assert.Equal(2, released);
        }

        [Fact]
        public void TheCardIndexFeaturesOfAnUnlicensedProgramAreOff()
        {
            // Uses the shared container.
            var features = Shared.Value.Resolve<IHMFCardIndexFeaturesSwitch>();

            Assert.False(features.AdditionalFieldsAvailable);
            Assert.False(features.IsKSefIntegrationAvailable);
            Assert.False(features.VisibilityPrintTemplates);
            // The view of the card index follows the work parameter of the GUK view.
            var view = Record.Exception(() => features.UseAlternativeView);
            // Reading the view setting is where the shared container reaches the company database.
            Assert.True(FromTheCompanyDatabase(view), view?.ToString());
        }

        [Theory]
        [InlineData(false, true, true, "Dokument o numerze 'FV 7/2026' (id=5) już istnieje w buforze.")]
        [InlineData(true, true, true, null)]     // an issued document may take a number a buffer document holds
        [InlineData(true, true, false, "Dokument o numerze 'FV 7/2026' (id=5) już istnieje.")]
        [InlineData(false, false, false, null)]
        public void ANumberGivenByHandMustNotBeTakenByAnotherDocument(bool issued, bool exists, bool inBuffer, string error)
        {
            // IsDocumentNo answers the same existence for any number. GetDocAndSerieNo builds the
            // number from its eleventh argument, the number in series.
            var c = Shell(
                (typeof(IDocumentNumberRepository), Fake<IDocumentNumberRepository>(
                    ("IsDocumentNo", a => new IsDocumentNoResult { Exist = exists, InBuffer = inBuffer }),
                    ("GetDocAndSerieNo", a => new GetDocAndSerieNoResult { DocumentNumber = "FV " + a[10] + "/2026", SeriesNo = (int)a[10], DepartmentInSeries = 1 }))),
                (typeof(IDocumentTypeRepository), Fake<IDocumentTypeRepository>()));
            // The sale document is issued or in the buffer, as the case sets.
            var sale = c.Resolve<IMetadataDTOFactory>().CreateFromData<SaleDocument>(Document("SaleDocument", issued: issued));
            // As the document's "change number" window gets its service.
            var numbers = (DocumentNumberDataOperationsService)c.Resolve<IServiceFactory>().ConstructService(typeof(DocumentNumberDataOperationsService));
            // The parameters are built from the sale document, as the window does before any
            // change.
            numbers.DocAndSerieNoParameters = numbers.CreateDocAndSerieParametersClass(sale, Args("/SaleDocument/DocumentNumber", "ChangeDocumentNumber", Document("SaleDocument")));
            var number = $"<DocumentNumber><NumberInSeries>7</NumberInSeries><Number>FV 1/2026</Number><IsIssued>{issued.ToString().ToLower()}</IsIssued></DocumentNumber>";

            // The number in series typed in gives the document's number.
            var changed = numbers.ExecuteOperation(Args("/DocumentNumber", "ValueChanged", number, true, ("EventParams", new ExecuteEventOperationParams { FieldName = "NumberInSeries", FieldPath = "/DocumentNumber/NumberInSeries" }))).ResultData;
            // The validated data carries the new number in place of the old one.
            var validated = numbers.ExecuteOperation(Args("/DocumentNumber", "Validation", number.Replace("FV 1/2026", (string)((XDocument)changed).Root.Element("Number")), true));

            // Only the first line of each message counts, and the same line once. No message gives
            // null.
            Assert.Equal(error, validated.Messages.Select(m => m.Message.Split('\n')[0].TrimEnd('\r')).Distinct().SingleOrDefault());
        }

        [Fact]
        public void ACustomizationGetsTheRawSqlOfTheTradeDatabaseFromTheShell()
        {
            var definitions = new List<CustomizationDefinition>
            {
                new CustomizationDefinition
                {
                    // The using line makes IDatabaseWrapper available to the customization's code.
                    Name = "a", UsingsCode = "using PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Entity;",
                    Functions = { new CustomizationFunction { Code = "return ((IDatabaseWrapper)DatabaseService).ExecuteSqlCommand(\"select @p0\", docId) != 0;" } },
                },
            };
            // The repository gives this one definition. The database service is the Shell's own,
            // not a fake.
            var c = Shell((typeof(ICustomizationDefinitionsRepository), Fake<ICustomizationDefinitionsRepository>(("GetCustomizationDefinitions", a => definitions))));

            Exception run = null;
            // The run is recorded inside the redirected connection string, so the SQL command
            // fails against a server that is not running.
            OnTheCompanyDatabase(() => run = Record.Exception(() => c.Resolve<ICustomizationExecutionService>().Execute(CustomizationType.KSeFXmlGeneration, null, 5, DocumentBaseTypeEnum.SaleDocument)));

            // The customization's database access is a new context of the trade database: SQL Server, or under Mono EF's type scan.
            Assert.Matches("SqlException|type initializer for 'PrilaDex.Handel.Dal.TradeDbContext'", run?.Message);
        }

        [Fact]
        public void WhileTheCompanyDatabaseIsOpenItsChangeLogIsPolledFromItsLastRecordAndItsChangesReachTheProgram()
        {
            var asked = new List<int>();
            // Change 8 comes from this terminal. Change 9 comes from another terminal but starts
            // marked as local, so the test can see the service set the mark itself.
            var changes = new List<BasUpdateInfo>
            {
                new BasUpdateInfo { Id = 8, TableName = "DK", TerminalId = TerminalIdSupplier.TerminalId },
                new BasUpdateInfo { Id = 9, TableName = "KH", TerminalId = TerminalIdSupplier.TerminalId + 1, isLocalChange = true },
            };
            // The last id is 7. Each poll records the id it starts from; the lock is needed
            // because polls run on another thread.
            var c = Shell((typeof(PrilaDex.Handel.Interfaces.IBasUpdateRepository), Fake<PrilaDex.Handel.Interfaces.IBasUpdateRepository>(
                ("GetLastId", a => 7), ("GetAllRecordsWithHigherId", a => { lock (asked) asked.Add((int)a[0]); return changes; }))));
            // The one service of the Shell (the start creates it before a company database is opened); the program's change
            // notifications are its plug-in.
            Assert.Same(c.Resolve<BasUpdateService>(), c.Resolve<BasUpdateService>());
            var heard = new List<string>();
            // The handler runs on the polling thread, so the list is locked.
            c.Resolve<IBasUpdateSubscription>().Subscribe(info => { lock (heard) heard.Add(info.TableName); }, "DK", "KH");
            // The manager is resolved as its class, so the test can open and close the database
            // directly.
            var database = (DatabaseManager)c.Resolve<IDatabaseManager>();

            // Opening the database starts the polling.
            database.Open("FIRMA");
            try
            {
                // Every 5 s: the first poll takes the last record's id, the next ones the records after it.
                Assert.True(SpinWait.SpinUntil(() => { lock (heard) return heard.Count >= 2; }, 15000));
                // Each change's local mark has been reset from its terminal id: true for this
                // terminal, false for the other.
                Assert.True(changes[0].isLocalChange && !changes[1].isLocalChange);
            }
            finally
            {
                // Closing the database in the finally block stops the polling even when an
                // assertion fails.
                database.Close();
            }

            // The first poll starts from the last id, 7, given by GetLastId.
            Assert.Equal(7, asked[0]);
        }

        /// <summary>
        /// Hands the accounting decree service the given object as the trade program's XFactory.
        /// </summary>
        private sealed class TradeProgram : IXFactoryResolver
        {
            private readonly object xFactory;

            public TradeProgram(object xFactory) => this.xFactory = xFactory;

            public object GetXFactory() => xFactory;
        }

        /// <summary>The lines the program traces while it is listened to.</summary>
        private sealed class Traced : TraceListener
        {
            /// <summary>
            /// Lines are kept in the order they were traced.
            /// </summary>
            public readonly List<string> Lines = new List<string>();

            /// <summary>
            /// The listener is added to the global trace listeners as soon as it is created, so it
            /// must be disposed.
            /// </summary>
            public Traced() => Trace.Listeners.Add(this);

            /// <summary>
            /// Partial writes are ignored, so only whole lines are kept.
            /// </summary>
            public override void Write(string message) { }

            public override void WriteLine(string message) => Lines.Add(message);

            protected override void Dispose(bool disposing)
            {
                // Removing the listener stops later tests from being recorded into this list.
                Trace.Listeners.Remove(this);
                base.Dispose(disposing);
            }
        }
    }
}
