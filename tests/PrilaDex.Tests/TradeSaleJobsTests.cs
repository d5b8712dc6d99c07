/*
 * Runs the sale-document operations of the trade module through the metadata engine held in a
 * headless shell's Unity container, with one xUnit fact or theory per behaviour. Helpers build the
 * XML documents and ExecuteOperationArgs that a form would send. They pass them to the engine's
 * ExecuteOperation or CanExecuteOperation and read back the OperationResult's data, its messages
 * and its named values. Calls that are expected to reach the company database fail there, and the
 * tests match that failure by exception type and by frames in its stack trace, which shows how far
 * the call got. All tests share one lazily started shell, so anything held in its container lives
 * for the whole run.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Handel.ApplicationLayer.Documents.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Services;
using Prism.Unity;
using Symfonia.Common.DAL;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// Part 001's sale document jobs as the Shell joins them: the metadata engine of the Shell's container
    /// (ShellContainer.RegisterTradeDataOperations) on the forms' data paths, and the services it hands on to.
    /// </summary>
    public class TradeSaleJobsTests
    {
        /// <summary>
        /// The shell is built and run once, on first use, and every test then resolves from the
        /// same container; Lazy's default mode also keeps parallel test classes from starting a
        /// second shell.
        /// </summary>
        static readonly Lazy<IUnityContainer> Shell = new Lazy<IUnityContainer>(() =>
        {
            // Run performs the shell's launch flow, which registers the trade data operations the
            // engine dispatches to.
            var shell = new HeadlessShell();
            shell.Run();
            // GetContainer exposes the underlying Unity container, so services can be resolved by
            // interface or, as some tests do, by a registration name.
            return shell.Container.GetContainer();
        });

        /// <summary>
        /// Resolved on every access rather than cached, so each call goes through whatever the
        /// container holds at that moment.
        /// </summary>
        static IMainDataOperationsService Engine => Shell.Value.Resolve<IMainDataOperationsService>();

        /// <summary>
        /// Wraps a form path, an operation name and an optional XML document into engine arguments.
        /// A null xml gives no document at all, which the "New" operations rely on. IsEdited is
        /// always added, false by default, because most CanExecute rules in these tests depend on
        /// edit mode. Extra named parameters such as SelectedItems, EventParams or FocusedItem
        /// follow in the order given.
        /// </summary>
        static ExecuteOperationArgs Args(string path, string operation, string xml, bool edited = false, params (string name, object value)[] parameters)
        {
            var args = new ExecuteOperationArgs(path, operation, xml == null ? null : XDocument.Parse(xml));
            args.AddParam("IsEdited", edited);
            foreach (var (name, value) in parameters)
                args.AddParam(name, value);
            return args;
        }

        /// <summary>
        /// Runs an operation and returns the engine's result directly; an exception thrown inside
        /// the engine propagates to the caller, which is why several tests wrap this in
        /// Record.Exception.
        /// </summary>
        static OperationResult Execute(string path, string operation, string xml, bool edited = false, params (string, object)[] parameters)
            => Engine.ExecuteOperation(Args(path, operation, xml, edited, parameters));

        /// <summary>
        /// Only the CanExecute flag of the engine's answer is used; extra parameters are never
        /// passed on this path.
        /// </summary>
        static bool CanExecute(string path, string operation, string xml, bool edited = false)
            => Engine.CanExecuteOperation(Args(path, operation, xml, edited)).CanExecute;

        static string Sale(string fields) => "<SaleDocument>" + fields + "</SaleDocument>";

        /// <summary>
        /// Builds the status flags that most availability rules read: a fixed Id of 5 (a saved
        /// document), issued, cancelled and imported. For example, Flags(true) yields issued true
        /// with cancelled and imported both false.
        /// </summary>
        static string Flags(bool issued, bool canceled = false, bool imported = false)
            => $"<Id>5</Id><IsIssued>{B(issued)}</IsIssued><Canceled>{B(canceled)}</Canceled><HmImported>{B(imported)}</HmImported>";

        /// <summary>
        /// Writes lowercase literals because XML booleans are read as "true"/"false"; bool.ToString
        /// would give "True".
        /// </summary>
        static string B(bool value) => value ? "true" : "false";

        /// <summary>
        /// Builds the ValueChanged event payload. FieldName is the last path segment with any index
        /// stripped, so ".../AdvanceInvoiceSettlementPosition[1]/SettlementAmount" gives
        /// "SettlementAmount", and "/BonusCorrectionParams/CorrectionPeriodTo" gives
        /// "CorrectionPeriodTo".
        /// </summary>
        static ExecuteEventOperationParams Changed(string path, object oldValue, object newValue)
            => new ExecuteEventOperationParams { FieldPath = path, FieldName = path.Split('/').Last().Split('[')[0], OldValue = oldValue, NewValue = newValue };

        /// <summary>
        /// Fails the test unless the operation returned an XDocument, then hands it back typed.
        /// </summary>
        static XDocument Data(OperationResult result) => Assert.IsType<XDocument>(result.ResultData);

        /// <summary>
        /// Parses with the invariant culture so a value such as "33.34" reads the same whatever the
        /// machine's locale.
        /// </summary>
        static decimal Dec(XElement e) => decimal.Parse(e.Value, CultureInfo.InvariantCulture);

        /// <summary>
        /// A job in a session of the trade program: a user logged on to a company whose database (on this machine,
        /// where no SQL Server runs) the launch flow has set for the data access. The session is closed afterwards.
        /// </summary>
        static Exception InTheCompany(Action job)
        {
            // The concrete LoginService is needed because LogOn and LogOff are called on it
            // directly.
            var login = (LoginService)Shell.Value.Resolve<ILoginService>();
            // Both connection strings are kept so that the finally block can put back exactly what
            // the shell had before, since the container and these statics outlive the test.
            string dal = DALFInitialization.ConnectionString, supplied = ConnectionStringSupplier.ConnectionString;
            // Both suppliers are pointed at the same target so that any data-access path reads the
            // same database, and the one-second connect timeout makes the expected connection
            // failure arrive quickly.
            DALFInitialization.ConnectionString = ConnectionStringSupplier.ConnectionString
                = "Data Source=localhost;Initial Catalog=FIRMA;User ID=handel;Password=haslo;Connect Timeout=1";
            // A logged-on user is needed by services that check rights or stamp the operator
            // before they open the database.
            login.LogOn(new User { Id = 7, Login = "jan" });
            // Record.Exception turns the job's failure into a return value (null when it
            // succeeds), so the finally block always runs before the caller inspects it.
            try { return Record.Exception(job); }
            finally
            {
                // Logging off comes first so the session ends while the company connection strings
                // are still the ones it was opened with.
                login.LogOff();
                DALFInitialization.ConnectionString = dal;
                ConnectionStringSupplier.ConnectionString = supplied;
            }
        }

        /// <summary>
        /// SQL Server's own error; under Mono EF stops before it, as it lists the program's types (its WPF types
        /// do not load) for the trade database context.
        /// </summary>
        static bool FromTheCompanyDatabase(Exception x) => x?.GetBaseException() is SqlException
            || x is TypeInitializationException t && t.TypeName == typeof(TradeDbContext).FullName;

        /// <summary>The Shell's message box, a WPF window, which Mono does not load.</summary>
        static bool FromTheMessageBox(Exception x) => x is FileNotFoundException f && f.FileName.StartsWith("PresentationFramework");

        // ---- 1. Sale document edit / issue ----

        [Fact]
        public void IssuingAnInvoiceSavesItFirstAndTheSaveReachesTheCompanyDatabase()
        {
            // Issuing an edited document first saves it from its XML, and that save needs the
            // company database.
            var x = InTheCompany(() => Execute("/SaleDocument", "Issue",
                Sale("<Id>12</Id><DocumentTypeShortcut>FVS</DocumentTypeShortcut><DocumentNumber>FVS 1/2026</DocumentNumber>"), edited: true));

            // Saved without the checks first: the document buffer of the company database.
            Assert.True(FromTheCompanyDatabase(x), x?.ToString());
            // The two frames prove that the classic issue path ran and that it had already reached
            // the XML-to-SQL save when the database refused.
            Assert.Contains("ExecuteClassicIssueDocument", x.StackTrace);
            Assert.Contains("DocumentToXMLToSQLRepository.SaveDocumentFromXML", x.StackTrace);
        }

        /// <summary>
        /// Issue needs all three at once: edit mode, not yet issued, and not imported.
        /// </summary>
        [Theory]
        [InlineData(true, false, false, true)]   // a buffer document being edited
        [InlineData(false, false, false, false)] // not in edit mode
        [InlineData(true, true, false, false)]   // already issued
        [InlineData(true, false, true, false)]   // imported from the trade program
        public void IssueIsOfferedForAnEditedBufferDocumentOnly(bool edited, bool issued, bool imported, bool offered)
        {
            // Cancellation is left false here because the Issue rule reads only the issued and
            // imported flags.
            Assert.Equal(offered, CanExecute("/SaleDocument", "Issue", Sale(Flags(issued, imported: imported)), edited));
        }

        /// <summary>
        /// Only the related orders take part; a related sale document produces no lock request.
        /// </summary>
        [Theory]
        [InlineData(Tables.ZO, true)]
        [InlineData(Tables.ZE, true)]
        [InlineData(Tables.DK, false)] // another sale document does not hold the edit
        public void EditingWaitsForTheRelatedOrdersThatAreBeingEdited(Tables related, bool locked)
        {
            // QueryLock runs without a database: it reads the related documents straight from the
            // XML, each with its id and its table given as the enum's integer.
            var result = Execute("/SaleDocument", "QueryLock", Sale("<Id>5</Id><DocumentNumber>FVS 3/2026</DocumentNumber><RelatedDocuments>"
                + $"<RelatedDocument><Id>9</Id><DocumentTypeId>{(int)related}</DocumentTypeId></RelatedDocument></RelatedDocuments>"));

            Assert.False(result.HasErrors);
            // The engine returns the lock list under a named key. A missing key gives null, which
            // the test takes to mean that no lock is requested.
            var resources = result["#LockedResources"] as IEnumerable<LockDefinition>;
            Assert.Equal(locked, resources != null);
            if (locked)
            {
                var resource = Assert.Single(resources);
                // The lock names the related record's id, 9, and uses the table's integer value as
                // its lock type.
                Assert.Equal((9, (int)related), (resource.RecordId, resource.LockType));
                // The error text names the document being edited, so the user can see which
                // document waits for the lock.
                Assert.Contains("FVS 3/2026", (string)result["LockResourcesErrorMessage"]);
            }
        }

        [Fact]
        public void AskingForAPropertyWithoutItsNameIsRefused()
        {
            // No property-name parameter is passed, so the engine reports an error instead of
            // throwing.
            var result = Execute("/SaleDocument", "GetPropertyValue", Sale("<Id>5</Id>"));

            Assert.True(result.HasErrors);
            Assert.Equal("Pobranie wartości nie powiodło się.", result.Messages.Single().Message);
        }

        // ---- 2. Fiscal receipt ----

        [Theory]
        [InlineData("FVS 1/2026", 5)]
        [InlineData("PAR 7/2026", 6)]
        public void FiscalizingHandsTheDocumentToTheTradeProgramWhichIsNotHere(string number, int id)
        {
            // Both an invoice and a receipt number are tried to show that fiscalization does not
            // branch on the document kind before handing over.
            var x = Record.Exception(() => Execute("/SaleDocument", "PrintFiscalReceipt",
                Sale($"<Id>{id}</Id><DocumentNumber>{number}</DocumentNumber><IsIssued>true</IsIssued><FiscalizationState>1</FiscalizationState>")));

            Assert.IsType<NotSupportedException>(x);
            // The frame confirms the NotSupportedException comes from the navigator's
            // fiscalization call and not from an earlier check.
            Assert.Contains(nameof(PrilaDex.Handel.Interfaces.HmfInterop.IHmfNavigator.OpenDocumentFiscalization), x.StackTrace);
        }

        [Theory]
        [InlineData(false, true, 1, "", true)]
        [InlineData(true, true, 1, "", false)]                        // in edit mode
        [InlineData(false, false, 1, "", false)]                      // a buffer document
        [InlineData(false, true, 2, "", false)]                       // already fiscalized
        [InlineData(false, true, 1, "<Canceled>true</Canceled>", false)]
        [InlineData(false, true, 1, "<HmImported>true</HmImported>", false)]
        [InlineData(false, true, 1, "<IsCorrection>true</IsCorrection>", false)]
        [InlineData(false, true, 1, "<IsBonusCorrection>true</IsBonusCorrection>", false)]
        public void AReceiptIsOfferedForAnIssuedDocumentNotYetFiscalized(bool edited, bool issued, int state, string more, bool offered)
        {
            // The optional extra element is spliced into the document unchanged, so each row flips
            // exactly one more condition against the single row that is offered.
            var doc = Sale($"<Id>5</Id><IsIssued>{B(issued)}</IsIssued><FiscalizationState>{state}</FiscalizationState>{more}");

            Assert.Equal(offered, CanExecute("/SaleDocument", "PrintFiscalReceipt", doc, edited));
        }

        // ---- 3. Corrections and returns ----

        [Fact]
        public void CorrectingAnInvoiceChecksTheUsersRightInTheCompanyDatabase()
        {
            // Correcting an issued invoice first asks the rights manager, which reads the user's
            // rights from the company database.
            var x = InTheCompany(() => Execute("/SaleDocument", "DocCorrection", Sale(Flags(issued: true))));

            Assert.True(FromTheCompanyDatabase(x), x?.ToString());
            // Only the type name is matched, so a failure in any PermissionsManager method along
            // the way satisfies the check.
            Assert.Contains(nameof(PermissionsManager), x.StackTrace);
        }

        [Theory]
        [InlineData(false, true, false, true)]
        [InlineData(true, true, false, false)]  // in edit mode
        [InlineData(false, false, false, false)] // a buffer document
        [InlineData(false, true, true, false)]  // cancelled
        public void ACorrectionIsOfferedForAnIssuedDocumentOutsideEditing(bool edited, bool issued, bool canceled, bool offered)
        {
            // Both rows that are left out differ from the offered row in just one flag.
            Assert.Equal(offered, CanExecute("/SaleDocument", "DocCorrection", Sale(Flags(issued, canceled)), edited));
        }

        /// <summary>
        /// The first row is a saved position (Id 40) with a VAT rate id; the second has Id 0,
        /// quantity 0 and is a document position, that is, a row added on the correction itself.
        /// SelectedItems indexes into this list from zero.
        /// </summary>
        const string CorrectionPositions = "<DocumentPositions>"
            + "<SalePosition><Id>40</Id><NodeId>1</NodeId><OrdinalNumber>1</OrdinalNumber><Quantity>2</Quantity><VatRateId>1</VatRateId></SalePosition>"
            + "<SalePosition><Id>0</Id><NodeId>2</NodeId><OrdinalNumber>2</OrdinalNumber><Quantity>0</Quantity><IsDocumentPosition>true</IsDocumentPosition></SalePosition>"
            + "</DocumentPositions>";

        [Fact]
        public void CorrectingAPositionTakesItsVatRegisterFromTheCompanyDatabaseAndARowAddedOnTheCorrectionIsNotCorrected()
        {
            var doc = Sale("<Id>5</Id><IsCorrection>true</IsCorrection>" + CorrectionPositions);

            // Selecting index 0 corrects the saved position, which needs its VAT register from the
            // database.
            var x = Record.Exception(() => Execute("/SaleDocument/DocumentPositions", "PositionCorrection", doc, true, ("SelectedItems", new List<int> { 0 })));
            // Selecting index 1 reaches the row added on the correction; it is skipped, so nothing
            // fails and no row is focused.
            var result = Execute("/SaleDocument/DocumentPositions", "PositionCorrection", doc, true, ("SelectedItems", new List<int> { 1 }));

            Assert.True(FromTheCompanyDatabase(x), x?.ToString());
            Assert.Contains(nameof(SaleDocumentCorrectionService.CreateCorrectionPosition), x.StackTrace);
            Assert.False(result.HasErrors);
            // The indexer returns null for a key the operation never set.
            Assert.Null(result["FocusedRowIndex"]);
        }

        [Theory]
        [InlineData("TotalReturn", true, false, DocumentTypeEnum.cInvoice_KOR_ZBY, true)]
        [InlineData("PartialReturn", true, false, DocumentTypeEnum.cSalesReceipt_KOR, true)]
        [InlineData("TotalReturn", false, false, DocumentTypeEnum.cInvoice_KOR_ZBY, false)] // not in edit mode
        [InlineData("TotalReturn", true, true, DocumentTypeEnum.cInvoice_KOR_ZBY, false)]   // the correction is issued
        [InlineData("PartialReturn", true, false, DocumentTypeEnum.Invoice, false)]         // not a correction
        public void ReturnsAreOfferedOnAnEditedCorrectionInTheBuffer(string operation, bool edited, bool issued, DocumentTypeEnum type, bool offered)
        {
            // BaseType carries the enum's integer value, which is how the rule tells a correction
            // from a plain invoice.
            var doc = Sale($"<Id>5</Id><IsIssued>{B(issued)}</IsIssued><BaseType>{(int)type}</BaseType>");

            Assert.Equal(offered, CanExecute("/SaleDocument/DocumentPositions", operation, doc, edited));
        }

        [Fact]
        public void ATotalReturnOfAPositionWithNothingLeftCorrectsNothing()
        {
            // Index 1 is selected twice; the duplicate must not create or correct anything twice.
            var result = Execute("/SaleDocument/DocumentPositions", "TotalReturn",
                Sale("<Id>5</Id><IsCorrection>true</IsCorrection>" + CorrectionPositions), true, ("SelectedItems", new List<int> { 1, 1 }));

            Assert.False(result.HasErrors);
            // The result asks the form to take the data without running validation again.
            Assert.Equal(true, result["UpdateWithoutValidation"]);
            // The position count stays at two and no row is marked as a correction position, so
            // the row with nothing left is passed through untouched.
            Assert.Equal(2, Data(result).Descendants("SalePosition").Count());
            Assert.Empty(Data(result).Descendants("IsCorrectionPosition"));
        }

        // ---- 4. Advance invoices ----

        static string Advance(int node, decimal valueGross, decimal forSettlement, decimal settlement = 0, bool settled = false, string more = "")
            => "<AdvanceInvoiceSettlementPosition>" + $"<SalePositionNodeId>{node}</SalePositionNodeId><SalePositionValueGross>{valueGross.ToString(CultureInfo.InvariantCulture)}</SalePositionValueGross>"
                + $"<ForSettlementAmount>{forSettlement.ToString(CultureInfo.InvariantCulture)}</ForSettlementAmount><SettlementAmount>{settlement.ToString(CultureInfo.InvariantCulture)}</SettlementAmount>"
                + $"<RemainingAmount>{(forSettlement - settlement).ToString(CultureInfo.InvariantCulture)}</RemainingAmount><IsSettled>{B(settled)}</IsSettled>{more}</AdvanceInvoiceSettlementPosition>";

        /// <summary>
        /// Wraps the positions in a settlement with a fixed gross value of 1000; the root's own
        /// totals are left for the operation to compute.
        /// </summary>
        static string Settlement(params string[] positions) => "<AdvanceInvoiceSettlement><ValueGross>1000</ValueGross><AdvancePositions>" + string.Concat(positions) + "</AdvancePositions></AdvanceInvoiceSettlement>";

        [Theory]
        // a sale position of 100 shares its value among its advances of 70 and 50; one of 40 takes 40 of its 60;
        // a settled advance keeps its amount
        [InlineData("AdvanceInvoiceTotalSettlement", new[] { "70", "30", "40", "5" }, "145", "40")]
        [InlineData("AdvanceInvoiceClearSettlement", new[] { "0", "0", "0", "5" }, "5", "180")]
        public void SettlingAllOrNoneOfTheAdvances(string operation, string[] settlements, string total, string remaining)
        {
            // Four advances: two on sale position 1 (gross 100) offering 70 and 50, one on
            // position 2 (gross 40) offering 60, and one on position 3 already settled at 5. A
            // total settlement gives 70, then 100−70=30, then min(60, 40)=40, and keeps 5, so the
            // total is 145. The remaining amount is 185 offered minus 145, which is 40. Clearing
            // keeps only the settled 5, so 180 remains.
            var data = Settlement(Advance(1, 100, 70, 10), Advance(1, 100, 50), Advance(2, 40, 60), Advance(3, 80, 5, 5, settled: true));

            var result = Execute("/AdvanceInvoiceSettlement/AdvancePositions", operation, data, true);

            Assert.False(result.HasErrors);
            // Amounts are compared in document order, so the order of positions in the result must
            // match the order given here.
            Assert.Equal(settlements.Select(decimal.Parse), Data(result).Descendants("AdvanceInvoiceSettlementPosition").Select(p => Dec(p.Element("SettlementAmount"))));
            Assert.Equal(decimal.Parse(total), Dec(Data(result).Root.Element("SettlementAmount")));
            Assert.Equal(decimal.Parse(remaining), Dec(Data(result).Root.Element("RemainingAmount")));
        }

        [Fact]
        public void ASetsSettlementIsSharedByItsElementsInProportion()
        {
            var data = Settlement(
                Advance(1, 400, 400, more: "<IsSet>true</IsSet>"),
                Advance(2, 100, 100, more: "<IsElementOfSet>true</IsElementOfSet><ParentId>1</ParentId>"),
                Advance(3, 300, 300, more: "<IsElementOfSet>true</IsElementOfSet><ParentId>1</ParentId>"));
            // The set's settlement is set directly in the XML, so the operation sees the data as
            // the grid holds it after the edit.
            var doc = XDocument.Parse(data);
            doc.Descendants("SettlementAmount").First().Value = "200";
            const string field = "/AdvanceInvoiceSettlement/AdvancePositions/AdvanceInvoiceSettlementPosition[1]/SettlementAmount";

            // The event names the set's first position: the set of 400 now settles 200, and its
            // elements of 100 and 300 get 200×100/400=50 and 200×300/400=150.
            var result = Execute("/AdvanceInvoiceSettlement/AdvancePositions", "ValueChanged", doc.ToString(), true, ("EventParams", Changed(field, 0m, 200m)));

            Assert.Equal(new[] { 200m, 50m, 150m }, Data(result).Descendants("AdvanceInvoiceSettlementPosition").Select(p => Dec(p.Element("SettlementAmount"))));
            // Each remaining amount is the offered amount minus the new settlement (400−200,
            // 100−50, 300−150), which happens to equal the settlement here.
            Assert.Equal(new[] { 200m, 50m, 150m }, Data(result).Descendants("AdvanceInvoiceSettlementPosition").Select(p => Dec(p.Element("RemainingAmount"))));
            // The document total is 200, not 400, so the elements are not counted again on top of
            // their set.
            Assert.Equal(200m, Dec(Data(result).Root.Element("SettlementAmount")));
        }

        [Theory]
        [InlineData(150, 1000, true, 0)] // more than is left to settle on the advance
        [InlineData(80, 50, false, 1)]   // more than the sale position's value: a warning
        public void TheSettlementWindowChecksEachAdvanceThroughTheShellsEngine(int amount, int saleGross, bool error, int warnings)
        {
            // The advance offers 100. A settlement of 150 exceeds it and is an error, while 80
            // against a sale position of only 50 is merely a warning.
            var data = Settlement(Advance(1, saleGross, 100, amount));

            var result = Execute("/AdvanceInvoiceSettlement", "Validation", data, true);

            Assert.Equal(error, result.HasErrors);
            Assert.Equal(warnings, result.Messages.Count(m => m.Severity == MessageSeverity.Warning));
        }

        [Fact]
        public void TheSettlementOfASavedInvoiceIsChangedInTheSettlementWindow()
        {
            // One saved invoice line of 1000 gross carries an advance position with Id 11 offering
            // 300, of which nothing is settled yet.
            var invoice = Sale("<Id>5</Id><DocumentNumber>FVS 1/2026</DocumentNumber><DocumentPositions><SalePosition><Id>1</Id><NodeId>1</NodeId><OrdinalNumber>1</OrdinalNumber>"
                + "<IsDocumentPosition>true</IsDocumentPosition><ValueGross>1000</ValueGross><AdvanceInvoiceSettlementPositions><AdvanceInvoiceSettlementPosition><Id>11</Id>"
                + "<ForSettlementAmount>300</ForSettlementAmount><SettlementAmount>0</SettlementAmount></AdvanceInvoiceSettlementPosition></AdvanceInvoiceSettlementPositions>"
                + "</SalePosition></DocumentPositions>");
            // The user settles 200 of the advance on the line and confirms.
            using (FormUser.Answering(form => { form.Lists.Single().Rows[0].Single(f => f.Name == "SettlementAmount").Value = "200"; return MessageResult.OK; }))
            {
                // The window opens for the saved document being edited, the answer is applied and
                // the changed XML comes back.
                var saved = Execute("/SaleDocument", "ShowAdvanceInvoiceSettlement", invoice, edited: true);
                // Id 0 marks a document that was never saved, so no window opens and the result is
                // false.
                var unsaved = Execute("/SaleDocument", "ShowAdvanceInvoiceSettlement", Sale("<Id>0</Id>"), edited: true);
                var viewed = Execute("/SaleDocument", "ShowAdvanceInvoiceSettlement", invoice);

                // Two titles are recorded for three calls, because the unsaved document never
                // opens the window.
                Assert.Equal(new[] { "Rozliczenie zaliczek ze sprzedażą", "Rozliczenie zaliczek ze sprzedażą" }, FormUser.Shown);
                Assert.Equal(true, saved["UpdateWithoutValidation"]);
                Assert.Equal(200m, Dec(Data(saved).Descendants("AdvanceInvoiceSettlementPosition").Single().Element("SettlementAmount")));
                // A document not saved yet has no settlement; a document not being edited only shows it.
                Assert.Equal(false, unsaved.ResultData);
                Assert.Equal(false, viewed.ResultData);
            }
        }

        /// <summary>
        /// Format slots in order: {0} unsettled amount, {1} declared amount, {2} percent of the
        /// order, {3} advance amount; the payment amount is fixed at 4.
        /// </summary>
        const string Parameters = "<AdvanceInvoiceParameters><UnsettledAmount>{0}</UnsettledAmount><DeclaredAmount>{1}</DeclaredAmount>"
            + "<OrderValuePercent>{2}</OrderValuePercent><AdvanceInvoicePaymentAmount>4</AdvanceInvoicePaymentAmount><AdvanceInvoiceAmount>{3}</AdvanceInvoiceAmount></AdvanceInvoiceParameters>";

        [Theory]
        [InlineData("DeclaredAmount", "1000", "250", "0", "25", "250")]     // the amount gives the share of the order
        [InlineData("OrderValuePercent", "100", "0", "33.335", "33.34", "33.34")] // the share gives the amount, rounded
        [InlineData("DeclaredAmount", "0", "250", "40", "0", "250")]        // nothing left to settle: no share
        public void TheAdvanceAndTheShareOfTheOrderFollowEachOther(string field, string unsettled, string declared, string percent, string expectedPercentOrAmount, string advance)
        {
            // The advance amount starts at 0 so that the value expected after the change can only
            // come from the recalculation.
            var data = string.Format(Parameters, unsettled, declared, percent, 0);

            // The event values 0 and 1 only mark which field changed; the operation reads the new
            // figures from the document.
            var result = Execute("/AdvanceInvoiceParameters", "ValueChanged", data, true, ("EventParams", Changed("/AdvanceInvoiceParameters/" + field, 0m, 1m)));

            var root = Data(result).Root;
            // The field that was not edited is the one recalculated: 250 of an unsettled 1000
            // gives 25 percent, and 33.335 percent of 100 gives 33.335, rounded to 33.34. With
            // nothing left to settle the share is 0, yet the advance still follows the declared
            // 250.
            var other = field == "DeclaredAmount" ? "OrderValuePercent" : "DeclaredAmount";
            Assert.Equal(decimal.Parse(expectedPercentOrAmount, CultureInfo.InvariantCulture), Dec(root.Element(other)));
            Assert.Equal(decimal.Parse(advance, CultureInfo.InvariantCulture), Dec(root.Element("AdvanceInvoiceAmount")));
        }

        [Theory]
        [InlineData("100", "50", null)]
        [InlineData("0", "50", "AdvanceInvoiceAmount")]    // no advance
        [InlineData("100", "120", "OrderValuePercent")]    // more than the order
        [InlineData("-5", "120", "AdvanceInvoiceAmount")]  // one fault at a time: the amount first
        public void AnAdvanceMustBePositiveAndWithinTheOrder(string amount, string percent, string faultyField)
        {
            // The unsettled amount is fixed at 1000 with nothing declared; only the advance amount
            // and the percent change between rows.
            var result = Execute("/AdvanceInvoiceParameters", "Validation", string.Format(Parameters, 1000, 0, percent, amount), true);

            // Error messages are reduced to the last segment of their XPath and compared in order,
            // so one extra or reordered error fails the row.
            Assert.Equal(faultyField == null ? new string[0] : new[] { faultyField },
                result.Messages.Where(m => OperationResult.IsErrorSeverity(m.Severity)).Select(m => m.XPath.Split('/').Last()));
        }

        // ---- 5. VAT invoice <-> receipt ----

        [Theory]
        [InlineData("ChangeVatToPar")]
        [InlineData("ChangeParToVat")]
        public void ChangingBetweenInvoiceAndReceiptLooksForTheTargetTypesInTheCompanyDatabase(string operation)
        {
            // The same invoice is used for both directions; each fails once it looks up the target
            // document type by its character.
            var doc = Sale("<Id>5</Id><DocumentTypeShortcut>FVS</DocumentTypeShortcut>");

            var x = Record.Exception(() => Execute("/SaleDocument", operation, doc, edited: true));

            // Availability is decided from the document alone, without the database.
            Assert.True(CanExecute("/SaleDocument", operation, doc, edited: true));
            Assert.True(FromTheCompanyDatabase(x), x?.ToString());
            Assert.Contains("GetByCharacter", x.StackTrace);
        }

        // ---- 6. Cancel / bonus correction ----

        [Fact]
        public void CancellingAnIssuedInvoiceChecksTheUsersRightInTheCompanyDatabase()
        {
            // Cancelling an issued invoice passes through the cancel service, which checks the
            // user's right in the company database.
            var x = InTheCompany(() => Execute("/SaleDocument", "CancelDocument", Sale(Flags(issued: true))));

            Assert.True(FromTheCompanyDatabase(x), x?.ToString());
            Assert.Contains(nameof(CancelTradeDocumentService), x.StackTrace);
        }

        [Fact]
        public void CancellingAnInvoiceSettledWithAdvancesAsksTheUserFirst()
        {
            // An invoice created from a foreign order, with compatible currencies and an advance
            // settlement of 10 on one line, makes cancelling stop to ask the user.
            var doc = Sale(Flags(issued: true) + "<IsCreatedFromForeignOrder>true</IsCreatedFromForeignOrder><CompatibleCurrencies>true</CompatibleCurrencies>"
                + "<DocumentPositions><SalePosition><AdvanceInvoiceSettlementPositions><AdvanceInvoiceSettlementPosition><SettlementAmount>10</SettlementAmount>"
                + "</AdvanceInvoiceSettlementPosition></AdvanceInvoiceSettlementPositions></SalePosition></DocumentPositions>");

            var x = Record.Exception(() => Execute("/SaleDocument", "CancelDocument", doc));

            // The question is the shell's message box, so the load failure of the WPF assembly
            // shows the question was reached before any database work.
            Assert.True(FromTheMessageBox(x), x?.ToString());
        }

        [Theory]
        [InlineData(false, true, false, DocumentTypeEnum.Invoice, false, true)]
        [InlineData(true, true, false, DocumentTypeEnum.Invoice, false, false)]           // in edit mode
        [InlineData(false, false, false, DocumentTypeEnum.Invoice, false, false)]         // a buffer document
        [InlineData(false, true, true, DocumentTypeEnum.Invoice, false, false)]           // already cancelled
        [InlineData(false, true, false, DocumentTypeEnum.cInvoice_KOR_ZBY, false, false)] // a correction
        [InlineData(false, true, false, DocumentTypeEnum.Invoice, true, false)]           // imported
        public void CancellingIsOfferedForAnIssuedDocumentThatCorrectsNothing(bool edited, bool issued, bool canceled, DocumentTypeEnum type, bool imported, bool offered)
        {
            // The correction row sets BaseType to a correction type, while its flags are those of
            // a document that could otherwise be cancelled.
            var doc = Sale(Flags(issued, canceled, imported) + $"<BaseType>{(int)type}</BaseType>");

            Assert.Equal(offered, CanExecute("/SaleDocument", "CancelDocument", doc, edited));
        }

        [Fact]
        public void TheBonusCorrectionWindowChecksTheChosenInvoicesInTheCompanyDatabaseAndNeedsSome()
        {
            // The correction viewer is called directly with two chosen documents; it validates
            // them in the company database before any window opens.
            var x = Record.Exception(() => Shell.Value.Resolve<CorrectionViewerService>().ShowCorrectionWindow(new List<int> { 5, 8 }, "BonusCorrection"));
            // Starting the parameters form with no chosen documents is refused with an error
            // message instead of an exception.
            var none = Execute("/BonusCorrectionParams", "New", null);

            Assert.True(FromTheCompanyDatabase(x), x?.ToString());
            Assert.Contains("ValidateDocumentsForCorrection", x.StackTrace);
            Assert.True(none.HasErrors);
            Assert.StartsWith("Nie można utworzyć korekty bonusowej", none.Messages.Single().Message);
        }

        [Theory]
        [InlineData("2024-01-01", "2024-03-31", "Korekta bonusowa za I kwartał 2024")]
        [InlineData("2024-10-01", "2024-12-31", "Korekta bonusowa za IV kwartał 2024")]
        [InlineData("2024-06-01", "2024-06-30", "Korekta bonusowa za miesiąc czerwiec 2024")]
        [InlineData("2024-02-10", "2024-05-20", "Korekta bonusowa za rok 2024")]
        [InlineData("2022-01-01", "2023-12-31", "Korekta bonusowa za lata 2022 i 2023")]
        [InlineData("2021-05-01", "2024-02-29", "Korekta bonusowa za lata 2021, 2022, 2023 i 2024")]
        [InlineData("2024-05-01", "2024-04-30", "")] // a period that ends before it starts
        public void TheBonusCorrectionsCauseNamesItsPeriod(string from, string to, string cause)
        {
            // Only the two period bounds are given, as dates at midnight.
            var data = $"<BonusCorrectionParams><CorrectionPeriodFrom>{from}T00:00:00</CorrectionPeriodFrom><CorrectionPeriodTo>{to}T00:00:00</CorrectionPeriodTo></BonusCorrectionParams>";

            // The event is fired for the end date: a whole quarter is named as that quarter, a
            // whole month by its name, other spans inside one year by the year, and spans across
            // years list every year. A period that ends before it starts gives an empty cause.
            var result = Execute("/BonusCorrectionParams", "ValueChanged", data, true, ("EventParams", Changed("/BonusCorrectionParams/CorrectionPeriodTo", null, DateTime.Parse(to))));

            Assert.Equal(cause, Data(result).Root.Element("CorrectionCause").Value);
        }

        [Theory]
        [InlineData("FKS", "FKS", "10", "2024-01-01", "2024-01-31", new string[0])]
        [InlineData("", "", "10", "2024-01-01", "2024-01-31", new[] { "DocumentTypeShortcut", "DocumentNumerationShortcut" })]
        [InlineData("FKS", "FKS", "0", "2024-01-01", "2024-01-31", new[] { "Discount" })]
        [InlineData("FKS", "FKS", "-100", "2024-02-01", "2024-01-31", new[] { "CorrectionPeriodTo" })]
        public void ABonusCorrectionNeedsATypeASeriesADiscountAndAPeriod(string type, string series, string discount, string from, string to, string[] faultyFields)
        {
            // DiscountKind is fixed at 1 for every row, so the discount rule checked here is the
            // one for that kind.
            var data = $"<BonusCorrectionParams><DocumentTypeShortcut>{type}</DocumentTypeShortcut><DocumentNumerationShortcut>{series}</DocumentNumerationShortcut>"
                + $"<DiscountKind>1</DiscountKind><Discount>{discount}</Discount><CorrectionPeriodFrom>{from}T00:00:00</CorrectionPeriodFrom><CorrectionPeriodTo>{to}T00:00:00</CorrectionPeriodTo></BonusCorrectionParams>";

            var result = Execute("/BonusCorrectionParams", "Validation", data, true);

            // With a reversed period and a discount of −100, only the end date is reported, so a
            // negative discount of this kind is not an error. Empty type and series are both
            // reported, in that order.
            Assert.Equal(faultyFields, result.Messages.Where(m => OperationResult.IsErrorSeverity(m.Severity)).Select(m => m.XPath.Split('/').Last()));
        }

        // ---- 7. Recurring invoices ----

        /// <summary>
        /// The pattern's form service as registered with the engine; it declares no data path of its own (the trade
        /// program opens its form), so the engine does not route "/CreateInvoiceTemplate" to it.
        /// </summary>
        static IDataOperationsService InvoiceTemplates
            => Shell.Value.Resolve<IDataOperationsService>(typeof(CreateInvoiceTemplateDataOperationsService).FullName);

        /// <summary>
        /// Builds a pattern with Interval 1 and IdDk 12. The sale-date type defaults to 1, and the
        /// default sale date is the minimum date, which stands for no date chosen.
        /// </summary>
        static string Template(int id, string start, string end, int saleDateType = 1, string saleDate = "0001-01-01")
            => $"<CreateInvoiceTemplate><Id>{id}</Id><IdDk>12</IdDk><StartDate>{start}T00:00:00</StartDate><EndDate>{end}T00:00:00</EndDate>"
               + $"<Interval>1</Interval><SaleDateType>{saleDateType}</SaleDateType><SaleDate>{saleDate}T00:00:00</SaleDate></CreateInvoiceTemplate>";

        [Fact]
        public void ARecurringInvoicesPatternStartsTodayForAMonthAndIsKeptInTheCompanyDatabase()
        {
            // Passing documentId 0 asks for a fresh pattern, which is built in memory and returned
            // as an XML string, not an XDocument.
            var fresh = InvoiceTemplates.ExecuteOperation(Args("/CreateInvoiceTemplate", "New", null, true, ("documentId", 0)));
            // A non-zero documentId loads that pattern, and an Update saves one; both need the
            // company database.
            var stored = Record.Exception(() => InvoiceTemplates.ExecuteOperation(Args("/CreateInvoiceTemplate", "New", null, true, ("documentId", 12))));
            var saved = Record.Exception(() => InvoiceTemplates.ExecuteOperation(Args("/CreateInvoiceTemplate", "Update", Template(0, "2026-01-01", "2026-04-01"), true)));

            var root = XElement.Parse(Assert.IsType<string>(fresh.ResultData));
            Assert.Equal(DateTime.Today, DateTime.Parse(root.Element("StartDate").Value));
            // A fresh pattern runs from today for one month.
            Assert.Equal(DateTime.Today.AddMonths(1), DateTime.Parse(root.Element("EndDate").Value));
            Assert.Equal("1", root.Element("Interval").Value);
            Assert.True(FromTheCompanyDatabase(stored), stored?.ToString());
            Assert.True(FromTheCompanyDatabase(saved), saved?.ToString());
        }

        [Theory]
        [InlineData("2026-01-01", "2026-04-01", 1, "0001-01-01", null)]
        [InlineData("2026-04-01", "2026-04-01", 1, "0001-01-01", "EndDate")] // at least a day
        [InlineData("2026-05-01", "2026-04-01", 1, "0001-01-01", "EndDate")]
        [InlineData("2026-01-01", "2026-04-01", 3, "0001-01-01", "SaleDate")] // "another" sale date needs one
        [InlineData("2026-01-01", "2026-04-01", 3, "2026-01-15", null)]
        public void ARecurringInvoicesPatternNeedsAPeriodAndItsOwnSaleDate(string start, string end, int saleDateType, string saleDate, string faultyField)
        {
            // The pattern service is called directly rather than through the engine, since the
            // engine does not route this path to it.
            var result = InvoiceTemplates.ExecuteOperation(Args("/CreateInvoiceTemplate", "Validation", Template(0, start, end, saleDateType, saleDate), true));

            Assert.Equal(faultyField == null ? new string[0] : new[] { faultyField },
                result.Messages.Where(m => OperationResult.IsErrorSeverity(m.Severity)).Select(m => m.XPath.Split('/').Last()));
        }

        [Theory]
        [InlineData(0, false)] // never saved
        [InlineData(3, true)]
        public void OnlyASavedPatternCanBeDeleted(int id, bool offered)
        {
            // Only the Id differs between rows: 0 is never offered deletion, while a stored id is.
            Assert.Equal(offered, InvoiceTemplates.CanExecuteOperation(Args("/CreateInvoiceTemplate", "Delete", Template(id, "2026-01-01", "2026-04-01"), true)).CanExecute);
        }

        [Fact]
        public void InvoicesFromTheSchedulerAreReadFromTheCompanyDatabaseAndNeedAChoice()
        {
            // The scheduler service works outside the engine and takes the chosen pattern ids.
            var scheduler = Shell.Value.Resolve<IInvoiceFromSchedulerService>();

            // An empty choice stops at the shell's message box before any database read.
            var none = Record.Exception(() => scheduler.IssueInvoice(new List<int>()));
            var chosen = Record.Exception(() => scheduler.IssueInvoice(new List<int> { 3, 4 }));

            Assert.True(FromTheMessageBox(none), none?.ToString());
            Assert.True(FromTheCompanyDatabase(chosen), chosen?.ToString());
        }

        // ---- 8. Payments and limits ----

        [Theory]
        [InlineData("AddPayment")]
        [InlineData("ShowSettlement")]
        public void PaymentsAndSettlementsAreTheTradeProgramsWhichIsNotHere(string operation)
        {
            // Both operations hand off to a component that throws NotSupportedException in this
            // setup.
            var x = Record.Exception(() => Execute("/SaleDocument/Payments", operation, Sale(Flags(issued: true))));

            Assert.IsType<NotSupportedException>(x);
        }

        [Theory]
        [InlineData("AddPayment", false, true, false, true)]
        [InlineData("AddPayment", true, true, false, false)]     // in edit mode
        [InlineData("AddPayment", false, false, false, false)]   // a buffer document
        [InlineData("AddPayment", false, true, true, false)]     // cancelled
        [InlineData("ShowSettlement", false, true, true, true)]  // a cancelled document keeps its settlement
        [InlineData("ShowSettlement", false, false, false, false)]
        public void APaymentIsAddedToAnIssuedDocumentOutsideEditing(string operation, bool edited, bool issued, bool canceled, bool offered)
        {
            // AddPayment needs an issued, uncancelled document outside edit mode, while
            // ShowSettlement needs only an issued one.
            Assert.Equal(offered, CanExecute("/SaleDocument/Payments", operation, Sale(Flags(issued, canceled)), edited));
        }

        [Fact]
        public void ShowingAPaymentNeedsAChosenRow()
        {
            // FocusedItem −1 means that no row of the payments grid is chosen, so the operation
            // returns a message instead of opening a payment.
            var result = Execute("/SaleDocument/Payments/Payment/DocumentNumber", "ShowPayment", Sale(Flags(issued: true)), false, ("FocusedItem", -1));

            Assert.Equal("Brak aktywnego wiersza", result.Messages.Single().Message);
        }

        /// <summary>
        /// The limit's own registration with the engine: through the engine a sale document's Validation reaches the
        /// company database in the services that run before this one.
        /// </summary>
        [Fact]
        public void TheContractorsCreditLimitIsCheckedAgainstItsSettlementsInTheCompanyDatabase()
        {
            // The limit service is resolved by its registration name and called directly, so no
            // other Validation services run before it.
            var limits = Shell.Value.Resolve<IDataOperationsService>(typeof(SaleDocumentContractorLimitDataOperationsService).FullName);
            var doc = Sale("<Id>5</Id><ContractorId>3</ContractorId><ContractorLimitFlag>true</ContractorLimitFlag><ContractorLimitValue>1000</ContractorLimitValue>");

            var x = Record.Exception(() => limits.ExecuteOperation(Args("/SaleDocument", "Validation", doc, true)));
            // The same document marked as an advance invoice skips the limit check and returns
            // without touching the database.
            var advance = limits.ExecuteOperation(Args("/SaleDocument", "Validation", doc.Replace("<Id>5</Id>", $"<Id>5</Id><BaseType>{(int)DocumentTypeEnum.AdvanceInvoice}</BaseType>"), true));

            Assert.True(FromTheCompanyDatabase(x), x?.ToString());
            Assert.Contains("GetContractorSettlements", x.StackTrace);
            Assert.False(advance.HasErrors); // an advance invoice is not checked
        }

        [Theory]
        [InlineData("2019-10-31", 0, false)] // before split payment began
        [InlineData("2024-10-01", 0, false)] // no positions
        [InlineData("2024-10-01", 1, true)]  // the contractor and the products are the company's
        public void SplitPaymentIsDecidedFromTheDocumentThenFromTheCompanyDatabase(string issued, int positions, bool asksTheDatabase)
        {
            // The DTO factory is given null and turns the XML into the typed sale document the
            // service expects; Enumerable.Repeat adds the requested number of identical product
            // lines.
            var doc = new MetadataDTOFactory(null).CreateFromData<PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument>(XDocument.Parse(Sale(
                $"<IssueDate>{issued}T00:00:00</IssueDate><ContractorId>3</ContractorId><ValueGrossPLN>20000</ValueGrossPLN><DocumentPositions>"
                + string.Concat(Enumerable.Repeat("<SalePosition><ProductId>4</ProductId></SalePosition>", positions)) + "</DocumentPositions>")));
            // Starts as true so that, when the service returns without the database, the assertion
            // below proves it actually answered false.
            bool split = true;

            var x = InTheCompany(() => split = Shell.Value.Resolve<ISplitPaymentService>().ShouldBeSplitPayment(doc));

            // The database is reached only when the date is late enough and the document has
            // positions; otherwise the service decides from the document alone.
            Assert.True(asksTheDatabase == FromTheCompanyDatabase(x), x?.ToString());
            if (!asksTheDatabase)
                Assert.False(split);
        }

        // ---- 9. VAT / KAS / VIES / GUS checks ----

        [Theory]
        [InlineData("CheckStatusInVat", "Błąd pobierania danych z serwisu.\nRejestr KAS")]
        [InlineData("CheckStatusInVatVies", null)] // the checker's error is not shown: the contractor's data comes back
        [InlineData("CheckStatusInKas", null)]
        public void ARegistryThatCannotBeAskedGivesNoStatus(string operation, string error)
        {
            // A contractor with a tax number, so each registry is actually asked.
            var doc = Sale("<Id>5</Id><ContractorId>3</ContractorId><ContractorData><NIP>5260250274</NIP><Name>Kowalski</Name></ContractorData>");

            var result = Execute("/SaleDocument", operation, doc, true);
            // An empty tax number is refused with a message before any registry is asked, for all
            // three operations.
            var noNip = Execute("/SaleDocument", operation, Sale("<Id>5</Id><ContractorData><NIP></NIP></ContractorData>"), true);

            // The first check reports the failed query as an error; the other two swallow it and
            // return the document with the contractor's data unchanged.
            Assert.Equal(error != null, result.HasErrors);
            if (error != null)
                Assert.StartsWith(error, result.Messages.Single().Message);
            else
                Assert.Equal("Kowalski", Data(result).Descendants("Name").Single().Value);
            Assert.Equal("Brak NIP.", noNip.Messages.Single().Message);
        }

        [Fact]
        public void WhichTaxpayerRegistryIsOfferedIsAWorkParameterOfTheCompany()
        {
            // Even the availability check reads a company work parameter, so CanExecute itself
            // throws.
            var x = Record.Exception(() => CanExecute("/SaleDocument", "CheckStatusInKas", Sale("<Id>5</Id>"), true));

            Assert.True(FromTheCompanyDatabase(x), x?.ToString());
        }

        [Theory]
        [InlineData("SearchDataInGUS", "Rejestr GUS")]
        [InlineData("SearchDataInKAS", "Rejestr KAS")]
        public void TheContractorsDataIsLookedUpInTheRegistryWhileEditing(string operation, string registry)
        {
            const string data = "<DocumentContractorData><NIP>5260250274</NIP><Name>Kowalski</Name></DocumentContractorData>";

            // While editing, the lookup reaches the registry and fails with a message that begins
            // with the registry's name.
            var result = Execute("/DocumentContractorData", operation, data, true);
            // Outside edit mode the operation returns false without asking the registry.
            var notEdited = Execute("/DocumentContractorData", operation, data);
            // Without a tax number the data comes back unchanged and without an error.
            var noNip = Execute("/DocumentContractorData", operation, "<DocumentContractorData><Name>Kowalski</Name></DocumentContractorData>", true);

            Assert.True(result.HasErrors);
            Assert.StartsWith(registry, result.Messages.Single().Message);
            Assert.Equal(false, notEdited.ResultData);
            Assert.False(noNip.HasErrors);
            Assert.Equal("Kowalski", Data(noNip).Root.Element("Name").Value);
        }
    }
}
