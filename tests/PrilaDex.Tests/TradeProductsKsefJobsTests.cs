/*
 * Tests that resolve services from a headless Shell's Unity container and drive most of them
 * through the metadata engine's ExecuteOperation and CanExecuteOperation on hand-built XML
 * documents. Two containers are built lazily and shared by every test. Shell has the Shell's own
 * registrations. Company has those registrations with some repositories replaced by fakes, whose
 * answers come from static collections (KsefDocuments, KsefReads, KsefSettings, SavedSettings)
 * that tests read, clear or extend. Many tests assert where a job stops rather than its final
 * result. FromTheCompanyDatabase expects the data-access layer's type initializer to fail, and
 * AtTheShellsWindow expects the WPF assembly to fail to load. Because state is static, a test that
 * clears or adds to these collections affects the ones that run after it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Documents.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Shell;
using Prism.Unity;
using Unity;
using Xunit;
using static PrilaDex.Tests.Fakes;

namespace PrilaDex.Tests
{
    /// <summary>
    /// 001's positions, sets and prices, product card and KSeF jobs through the Shell's metadata engine and
    /// container (ShellContainer's registrations). SQL Server is not here: where a job reads the company
    /// database the test stops at that call, or the company database's repository answers as a fake.
    /// </summary>
    public class TradeProductsKsefJobsTests
    {
        /// <summary>
        /// Lazy, so the Shell is run once, on first use, and the same container is shared by all
        /// tests in the class.
        /// </summary>
        static readonly Lazy<IUnityContainer> Shell = new Lazy<IUnityContainer>(() =>
        {
            var shell = new HeadlessShell();
            // Run comes first; the container is read only afterwards.
            shell.Run();
            return shell.Container.GetContainer();
        });

        /// <summary>
        /// Resolved anew from the shared Shell container on each use.
        /// </summary>
        static IMainDataOperationsService Engine => Shell.Value.Resolve<IMainDataOperationsService>();

        /// <summary>
        /// The fake's GetDocumentXml returns this for any id. Only document 4 is expected to come
        /// back with it verbatim.
        /// </summary>
        const string StoredXml = "<Faktura><Fa><P_2>FVS 4</P_2></Fa></Faktura>";
        /// <summary>
        /// Cases by id. 1 is read as FA(2) (GetSchemaVariant gives 2 only for id 1). 2 has no
        /// entry, so GetDocument returns null. 3 already has a KSeF number. 4 has a hash and NIPs.
        /// 5 is a KSeF document without them. 6 is not a KSeF document. The QR-link test adds ids
        /// 41 and 42.
        /// </summary>
        static readonly Dictionary<int, PrilaDex.Handel.Interfaces.DTO.Ksef.KsefDocumentDTO> KsefDocuments = new Dictionary<int, PrilaDex.Handel.Interfaces.DTO.Ksef.KsefDocumentDTO>
        {
            [1] = new PrilaDex.Handel.Interfaces.DTO.Ksef.KsefDocumentDTO { IsSaleDocument = true, IsKsefDocument = true },
            [3] = new PrilaDex.Handel.Interfaces.DTO.Ksef.KsefDocumentDTO { IsSaleDocument = true, IsKsefDocument = true, KsefNumber = "1234-KSEF" },
            [4] = new PrilaDex.Handel.Interfaces.DTO.Ksef.KsefDocumentDTO { IsSaleDocument = true, IsKsefDocument = true, Hash = "h4", SellerNip = "5260000000", ContextNip = "5260000000" },
            [5] = new PrilaDex.Handel.Interfaces.DTO.Ksef.KsefDocumentDTO { IsSaleDocument = true, IsKsefDocument = true },
            [6] = new PrilaDex.Handel.Interfaces.DTO.Ksef.KsefDocumentDTO { IsSaleDocument = true },
        };
        /// <summary>
        /// Ids passed to the fake GetDocument, in call order. A test must clear it before asserting
        /// on it.
        /// </summary>
        static readonly List<int> KsefReads = new List<int>();
        /// <summary>
        /// Filled by the fake GetBySettingType on the first request for a type, so later requests
        /// for that type get the same object back.
        /// </summary>
        static readonly Dictionary<PrilaDex.Handel.BusinessLayer.Enums.KsefAdditionalSettingsEnum, PrilaDex.Handel.BusinessLayer.Entities.KsefAdditionalSetting> KsefSettings
            = new Dictionary<PrilaDex.Handel.BusinessLayer.Enums.KsefAdditionalSettingsEnum, PrilaDex.Handel.BusinessLayer.Entities.KsefAdditionalSetting>();
        /// <summary>
        /// Each setting passed to the fake Update, in order.
        /// </summary>
        static readonly List<PrilaDex.Handel.BusinessLayer.Entities.KsefAdditionalSetting> SavedSettings = new List<PrilaDex.Handel.BusinessLayer.Entities.KsefAdditionalSetting>();

        /// <summary>
        /// The Shell with the company database's repositories that the jobs' own logic reads answered by fakes:
        /// work parameters (codes up to 20 characters, stored KSeF XML kept as it is), the product codes in use
        /// ("DUP"), the sets a product is an element of (9 "Stół"), the documents' KSeF data (KsefDocuments;
        /// document 1 in the FA(2) structure, the others FA(3)), the KSeF settings (kept in KsefSettings), no
        /// KSeF identifier of a sale document, two VAT rates (1 "23", 2 "8"), products by id and product 12 "Noga" (szt).
        /// </summary>
        static readonly Lazy<IUnityContainer> Company = new Lazy<IUnityContainer>(() => ShellWith(
            (typeof(PrilaDex.Handel.Interfaces.Repositories.WorkParameters.IWorkParametersRepository), Fake<PrilaDex.Handel.Interfaces.Repositories.WorkParameters.IWorkParametersRepository>(
                ("MaxProductShortcutLength", a => 20),
                ("GetXmlKsefUpdateMode", a => PrilaDex.Handel.Interfaces.Repositories.WorkParameters.XmlKsefUpdateMode.Protected))),
            (typeof(PrilaDex.Handel.Interfaces.Repositories.IKsefDocumentXmlRepository), Fake<PrilaDex.Handel.Interfaces.Repositories.IKsefDocumentXmlRepository>(
                ("GetDocument", a => { KsefReads.Add((int)a[0]); return KsefDocuments.TryGetValue((int)a[0], out var d) ? d : null; }),
                ("GetDocumentXml", a => StoredXml),
                ("GetDocumentNumber", a => "FVS " + a[0]))),
            (typeof(PrilaDex.Handel.Interfaces.Repositories.IKsefAdditionalSettingsRepository), Fake<PrilaDex.Handel.Interfaces.Repositories.IKsefAdditionalSettingsRepository>(
                ("GetSchemaVariant", a => (int)a[0] == 1 ? 2 : 3),
                ("GetBySettingType", a => KsefSettings.TryGetValue((PrilaDex.Handel.BusinessLayer.Enums.KsefAdditionalSettingsEnum)a[0], out var v) ? v
                    : KsefSettings[(PrilaDex.Handel.BusinessLayer.Enums.KsefAdditionalSettingsEnum)a[0]] = new PrilaDex.Handel.BusinessLayer.Entities.KsefAdditionalSetting { SettingType = (short)(int)a[0] }),
                ("Update", a => { SavedSettings.Add((PrilaDex.Handel.BusinessLayer.Entities.KsefAdditionalSetting)a[0]); return null; }))),
            (typeof(PrilaDex.Handel.Interfaces.Repositories.Sales.ISaleDocumentRepository), Fake<PrilaDex.Handel.Interfaces.Repositories.Sales.ISaleDocumentRepository>()),
            (typeof(PrilaDex.Handel.Core.Interfaces.Repositories.Products.IVatRatesRepository), Fake<PrilaDex.Handel.Core.Interfaces.Repositories.Products.IVatRatesRepository>(
                ("GetAll", a => new List<PrilaDex.Handel.BusinessLayer.Entities.VatRate> { new PrilaDex.Handel.BusinessLayer.Entities.VatRate { Id = 1, Name = "23" }, new PrilaDex.Handel.BusinessLayer.Entities.VatRate { Id = 2, Name = "8" } }))),
            (typeof(PrilaDex.Handel.Core.Interfaces.Repositories.Products.IProductRepository), Fake<PrilaDex.Handel.Core.Interfaces.Repositories.Products.IProductRepository>(
                ("GetProduct", a => (int)a[0] == 12 ? new PrilaDex.Handel.BusinessLayer.Entities.Product { Id = 12, Name = "Noga", UnitOfMeassure = "szt" } : null))),
            (typeof(PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository), Fake<PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository>(
                ("GetProducts", a => ((IList<int>)a[0]).Select(id => new PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product { Id = id, Shortcut = "T" + id, Name = "Towar " + id, VatRateId = id, UnitOfMeassure = "szt" }).ToList()))),
            (typeof(PrilaDex.Handel.Interfaces.Repositories.IProductTradeDataRepository), Fake<PrilaDex.Handel.Interfaces.Repositories.IProductTradeDataRepository>(
                ("IsProductShortcutDuplicated", a => (string)a[1] == "DUP"),
                ("ParentsSet", a => new List<PrilaDex.Handel.Interfaces.Repositories.DbResult<int, string>> { new PrilaDex.Handel.Interfaces.Repositories.DbResult<int, string> { Key = 9, Value = "Stół" } })))));

        /// <summary>The Shell's registrations with the company database's repositories answered by fakes.</summary>
        static IUnityContainer ShellWith(params (Type contract, object fake)[] repositories)
        {
            // A fresh HeadlessShell on each call, so the returned container is separate from the
            // lazy Shell one.
            var shell = new HeadlessShell();
            shell.Run();
            var c = shell.Container.GetContainer();
            // Each fake is registered as an instance after Run, on top of the Shell's own
            // registration for that contract.
            foreach (var (contract, fake) in repositories)
                c.RegisterInstance(contract, fake);
            return c;
        }

        /// <summary>
        /// EF's own error from the company database's context: under Mono it stops before SQL Server, as it lists
        /// the types of the program's assembly (its WPF types do not load) for the context's configuration.
        /// </summary>
        static void FromTheCompanyDatabase(Exception x)
        {
            // Passes only for a TypeInitializationException of a type in the PrilaDex.Handel.Dal
            // namespace. A null x fails because the pattern does not match, and x.ToString()
            // becomes the failure message, so an unexpected exception is shown in full.
            Assert.True(x is TypeInitializationException t && t.TypeName.StartsWith("PrilaDex.Handel.Dal."), x?.ToString());
        }

        /// <summary>A message box or WPF view of the Shell: Mono has no WPF (PresentationFramework).</summary>
        static void AtTheShellsWindow(Exception x)
        {
            // Passes only when the exception is a FileNotFoundException whose message names
            // PresentationFramework.
            Assert.True(x is System.IO.FileNotFoundException f && f.Message.Contains("PresentationFramework"), x?.ToString());
        }

        /// <summary>
        /// Operation parameters by name. A repeated name makes ToDictionary throw.
        /// </summary>
        static Dictionary<string, object> Params(params (string name, object value)[] values) => values.ToDictionary(v => v.name, v => v.value);

        /// <summary>
        /// Position n gets n as Id, OrdinalNumber and NodeId, and 10 + n as ProductId (position 3 →
        /// 13). number is the user's number and is left empty for a set's element. more is placed
        /// inside the element.
        /// </summary>
        static string Position(int n, string number, string more = "") =>
            $"<SalePosition><Id>{n}</Id><OrdinalNumber>{n}</OrdinalNumber><NodeId>{n}</NodeId><UserOrdinalNumber>{number}</UserOrdinalNumber>"
            + $"<ProductId>{10 + n}</ProductId><Quantity>1</Quantity><Price>10</Price><IsDocumentPosition>true</IsDocumentPosition>{more}</SalePosition>";

        /// <summary>
        /// A sale document with Id 5 and type FVS, holding the given positions in order.
        /// </summary>
        static XDocument Sale(params string[] positions) => XDocument.Parse("<SaleDocument><Id>5</Id><DocumentTypeShortcut>FVS</DocumentTypeShortcut><BaseType>79</BaseType>"
            + "<DocumentPositions>" + string.Concat(positions) + "</DocumentPositions></SaleDocument>");

        /// <summary>
        /// Accepts an XDocument or any object whose ToString is the document's XML.
        /// </summary>
        static IEnumerable<XElement> Rows(object data) => (data as XDocument ?? XDocument.Parse(data.ToString())).Root.Element("DocumentPositions").Elements("SalePosition");

        // ---- 16 Positions, sets, prices ----

        [Theory]
        [InlineData(0, null, 2)]   // the set's header: the new element follows its last element
        [InlineData(1, null, 2)]   // one of its elements: the same
        [InlineData(2, "Nie można dodać pozycji kompletu do elementu, który nie jest kompletem.", 0)]
        [InlineData(-1, "Nie zaznaczono żadnego kompletu, do którego można dodać pozycję.", 0)]
        public void AnElementIsAddedToTheSelectedSetOnly(int selected, string error, int newRow)
        {
            // Index 0 is a set, index 1 its element (ParentId 1), index 2 a plain position.
            // selected picks one of these, and -1 stands for an empty selection.
            var doc = Sale(Position(1, "1", "<IsSet>true</IsSet>"), Position(2, "", "<IsElementOfSet>true</IsElementOfSet><ParentId>1</ParentId>"), Position(3, "2"));

            var result = Engine.ExecuteOperation(new ExecuteOperationArgs("/SaleDocument/DocumentPositions", "AddSetPositionToolbarButton", doc,
                Params(("IsEdited", true), ("SelectedItems", selected < 0 ? new List<int>() : new List<int> { selected }))));

            // SingleOrDefault gives null when no Error is present, and throws if there are two.
            Assert.Equal(error, result.Messages.SingleOrDefault(m => m.Severity == MessageSeverity.Error)?.Message);
            if (error != null)
                return;
            // The rows come from the returned ResultData, not from doc.
            var rows = Rows(result.ResultData).ToList();
            Assert.Equal(4, rows.Count);
            // The set occupies indexes 0–1, so the new element goes to index 2. The plain position
            // moves to index 3, which is why its ProductId 13 is checked below.
            Assert.Equal(newRow, result["CurrentRowIndex"]);
            // The new element is blank (ProductId 0) and is tied to the set by ParentId 1.
            Assert.Equal(new[] { "true", "1", "0" }, new[] { "IsElementOfSet", "ParentId", "ProductId" }.Select(f => (string)rows[newRow].Element(f)));
            Assert.Equal("13", (string)rows[3].Element("ProductId"));
        }

        [Fact]
        public void NewSalePositionsAndUnlistedSetsStartFromTheDocumentTypeAndProductInTheCompanyDatabase()
        {
            // A new line's VAT rate depends on the document type; a blank unlisted set line on the product's service
            // expense data.
            FromTheCompanyDatabase(Record.Exception(() => Engine.ExecuteOperation(new ExecuteOperationArgs("/SaleDocument/DocumentPositions", "AddItemToList",
                Sale(Position(1, "1"), "<SalePosition />"), Params(("IsEdited", true))))));
            // A plain sale document passes the checks and gets as far as the company database.
            FromTheCompanyDatabase(Record.Exception(() => Engine.ExecuteOperation(new ExecuteOperationArgs("/SaleDocument/DocumentPositions", "AddNotSavedSetToolbarButton",
                Sale(Position(1, "1")), Params(("IsEdited", true))))));

            // The correction flag is added to the root, so the same request stops before any
            // database read.
            var correction = Sale(Position(1, "1"));
            correction.Root.Add(new XElement("IsCorrection", true));
            Assert.Equal("Do korekt nie można dodawać kompletów niekartotekowych", Engine.ExecuteOperation(new ExecuteOperationArgs("/SaleDocument/DocumentPositions",
                "AddNotSavedSetToolbarButton", correction, Params(("IsEdited", true)))).Messages.Single().Message);
        }

        [Fact]
        public void MovingAPositionAsksForItsNewNumberInADialog()
        {
            // FocusedItem 1 is the second position (Id 2).
            var doc = Sale(Position(1, "1"), Position(2, "2"), Position(3, "3"));
            var moving = new ExecuteOperationArgs("/SaleDocument/DocumentPositions", "ReplaceDocumentPosition", doc, Params(("IsEdited", true), ("FocusedItem", (int?)1)));
            // The operation is offered in edit mode with one focused, numbered position.
            Assert.Equal(true, Engine.CanExecuteOperation(moving).ResultData);

            // The user gives the second position the number 3 in the dialog and confirms: it goes last.
            using (FormUser.Answering(form => { form.Fields.Single(f => f.Name == "NewPositionNumber").Value = "3"; return Common.Interfaces.MessageResult.OK; }))
            {
                // The dialog is answered with number 3 and OK.
                var result = Engine.ExecuteOperation(moving);

                // Exactly one dialog was shown during the call, titled "Zmiana numeru pozycji".
                Assert.Equal(new[] { "Zmiana numeru pozycji" }, FormUser.Shown);
                Assert.False(result.HasErrors);
                // Position 2 now comes last, so the Id order is 1,3,2.
                Assert.Equal("1,3,2", string.Join(",", Rows(result.ResultData).Select(r => (string)r.Element("Id"))));
            }
            // Closed without confirming: nothing moves.
            using (FormUser.Answering(form => Common.Interfaces.MessageResult.Cancel))
                Assert.Equal(false, Engine.ExecuteOperation(new ExecuteOperationArgs(moving.DataXPath, moving.OperationName, doc, Params(("IsEdited", true), ("FocusedItem", (int?)1)))).ResultData);
            // A focused index of -1 gives the "no selected row" message.
            Assert.Equal("Brak zaznaczonego wiersza.", Engine.ExecuteOperation(new ExecuteOperationArgs(moving.DataXPath, moving.OperationName, doc,
                Params(("IsEdited", true), ("FocusedItem", (int?)-1)))).Messages.Single().Message);
            // Two selected positions refuse the move even though one is focused.
            Assert.Equal("Przed wykonaniem operacji zaznacz tylko jedną pozycję dokumentu.", Engine.ExecuteOperation(new ExecuteOperationArgs(moving.DataXPath, moving.OperationName, doc,
                Params(("IsEdited", true), ("FocusedItem", (int?)1), ("SelectedItems", new List<int> { 0, 1 })))).Messages.Single().Message);
            // Not offered outside edit mode, nor for a set's element (no number of its own).
            Assert.Equal(false, Engine.CanExecuteOperation(new ExecuteOperationArgs(moving.DataXPath, moving.OperationName, doc, Params(("IsEdited", false), ("FocusedItem", (int?)1)))).ResultData);
            // Index 1 here is a set's element, which has no number of its own, so the operation is
            // not offered.
            Assert.Equal(false, Engine.CanExecuteOperation(new ExecuteOperationArgs(moving.DataXPath, moving.OperationName,
                Sale(Position(1, "1", "<IsSet>true</IsSet>"), Position(2, "", "<IsElementOfSet>true</IsElementOfSet><ParentId>1</ParentId>")), Params(("IsEdited", true), ("FocusedItem", (int?)1)))).ResultData);
        }

        [Theory]
        [InlineData(2, null)]
        [InlineData(3, null)]
        [InlineData(0, "Numer nowej pozycji nie może być mniejszy niż 1.")]
        [InlineData(4, "Podany numer nowej pozycji nie może być większy niż ilość pozycji w tabeli.")]
        public void TheNewPositionNumberMustBeOnTheList(int number, string error)
        {
            // The dialog's own service, as the replacement service hands it to the dialog.
            var dialog = Shell.Value.Resolve<PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons.ReplaceDocumentPositionDataOperationService>();

            // MaxPositionNumber 3 gives the allowed range 1–3. 0 and 4 fall outside it, each with
            // its own message.
            var result = dialog.ExecuteOperation(new ExecuteOperationArgs("/ReplaceDocumentPosition", "Validation",
                XDocument.Parse($"<ReplaceDocumentPosition><NewPositionNumber>{number}</NewPositionNumber><MaxPositionNumber>3</MaxPositionNumber></ReplaceDocumentPosition>")));

            // Null when the number is in range and no message is produced.
            Assert.Equal(error, result.Messages.SingleOrDefault()?.Message);
        }

        [Theory]
        [InlineData(0, 3, "2,3,1")]     // the first goes last
        [InlineData(2, 1, "3,1,2")]     // the last goes first
        [InlineData(0, 0, "1,2,3")]     // no position has number 0: nothing moves
        [InlineData(3, 1, "4,5,1,2,3")] // a set moves with its elements
        public void AConfirmedNumberMovesThePositionAndRenumbersThemAll(int index, int number, string ids)
        {
            // A three-position list, to which index 3 adds a set (Id 4) followed by its element
            // (Id 5).
            var positions = new List<string> { Position(1, "1"), Position(2, "2"), Position(3, "3") };
            if (index == 3)
                positions.AddRange(new[] { Position(4, "4", "<IsSet>true</IsSet>"), Position(5, "", "<IsElementOfSet>true</IsElementOfSet><ParentId>4</ParentId>") });
            // A typed DTO over the XML. The move changes it in place, and doc.Xml is read
            // afterwards.
            var doc = new MetadataDTOFactory(null).CreateFromData<SaleDocument>(Sale(positions.ToArray()));

            // index is the zero-based row and number the one-based target. For example, index 0
            // with number 3 gives 2,3,1. The set at index 3 moved to 1 takes its element along:
            // 4,5,1,2,3.
            var moved = Shell.Value.Resolve<ILpService>().MoveDocumentPosition(doc, index, number);

            // Number 0 reports no move and leaves the order unchanged.
            Assert.Equal(number != 0, moved);
            var rows = Rows(doc.Xml).ToList();
            Assert.Equal(ids, string.Join(",", rows.Select(r => (string)r.Element("Id"))));
            // Every row, set elements included, is renumbered 1..count in its new order.
            Assert.Equal(Enumerable.Range(1, rows.Count).Select(n => n.ToString()), rows.Select(r => (string)r.Element("OrdinalNumber")));
        }

        [Fact]
        public void ChangingTheDiscountOfTheSelectedPositionsOpensTheDiscountDialog()
        {
            // Both positions have price 10.
            var doc = Sale(Position(1, "1"), Position(2, "2"));
            // The user chooses a percentage discount of 10 and confirms.
            using (FormUser.Answering(form =>
            {
                // Kind "1" with value 10 is the percentage discount of 10 described above.
                form.Fields.Single(f => f.Name == "DiscountKind").Value = "1";
                form.Fields.Single(f => f.Name == "Discount").Value = "10";
                return Common.Interfaces.MessageResult.OK;
            }))
            {
                // Only a selection opens it.
                var none = Engine.ExecuteOperation(new ExecuteOperationArgs("/SaleDocument/DocumentPositions", "ChangeDiscount", doc, Params(("IsEdited", true), ("SelectedItems", new List<int>()))));
                // With nothing selected, both prices stay at 10.
                Assert.Equal(new[] { "10", "10" }, Rows(none.ResultData).Select(r => (string)r.Element("Price")));
                // No dialog was opened.
                Assert.Empty(FormUser.Shown);

                // Confirmed, the discount goes to the selected position, whose prices are read from the company database.
                var x = Record.Exception(() => Engine.ExecuteOperation(new ExecuteOperationArgs("/SaleDocument/DocumentPositions", "ChangeDiscount", doc, Params(("IsEdited", true), ("SelectedItems", new List<int> { 1 })))));
                // The dialog is shown before the prices are read, so its title is recorded even
                // though the call then fails.
                Assert.Equal(new[] { "Zmiana rabatu" }, FormUser.Shown);
                FromTheCompanyDatabase(x);
                // The failure happens inside SetSelectedPositionsDiscount, after the dialog was
                // confirmed.
                Assert.Contains("SetSelectedPositionsDiscount", x.StackTrace);
            }
        }

        /// <summary>
        /// Traces: percent 120 → error, clamped to 99.99; percent 99.5 → kept. Amount 50 with a
        /// selected sum of 0 → error, set to 0. Amount 250 against a sum of 200 → error, clamped to
        /// 199.99. Validating /Discount with percent 120 neither checks nor changes it.
        /// </summary>
        [Theory]
        [InlineData("/DiscountKind", 1, "120", "200", "Rabat procentowy musi być mniejszy niż 100%.", "99.99")]
        [InlineData("/DiscountKind", 1, "99.5", "200", null, "99.5")]
        [InlineData("/DiscountKind", 2, "50", "0", "Zerowa suma wartości zaznaczonych pozycji.\nNie można udzielić rabatu kwotowego.", "0")]
        [InlineData("/DiscountKind", 2, "250", "200", "Rabat kwotowy musi być mniejszy niż 200.", "199.99")]
        [InlineData("/Discount", 1, "120", "200", null, "120")] // the discount field itself is not checked
        public void TheDiscountDialogKeepsTheDiscountBelowTheSelectedValue(string path, int kind, string discount, string sum, string error, string kept)
        {
            // The dialog's service as the sale document's handler builds it, through the Shell's service factory.
            var dialog = (IDataOperationsService)Shell.Value.Resolve<IServiceFactory>().ConstructService(typeof(ChangeDiscountDataOperationsService));

            // The event path decides which rules run: /DiscountKind checks the discount against
            // the kind and the sum.
            var result = dialog.ExecuteOperation(new ExecuteOperationArgs(path, "Validation", XDocument.Parse(
                $"<ChangeDiscount><DiscountKind>{kind}</DiscountKind><Discount>{discount}</Discount><SelectedPositionsValueSum>{sum}</SelectedPositionsValueSum></ChangeDiscount>")));

            Assert.Equal(error, result.Messages.SingleOrDefault()?.Message);
            // The returned XML carries the discount as it was clamped or kept, compared as an
            // invariant-culture decimal.
            Assert.Equal(decimal.Parse(kept, CultureInfo.InvariantCulture), decimal.Parse((string)((XDocument)result.ResultData).Root.Element("Discount"), CultureInfo.InvariantCulture));
        }

        [Fact]
        public void APurchasePositionsPriceCalculationNeedsAFocusedRowAndThePricePermissions()
        {
            // A purchase document with one position (product 4, price 10).
            var doc = XDocument.Parse("<PurchaseDocument><Id>3</Id><DocumentPositions><PurchasePosition><ProductId>4</ProductId><Price>10</Price></PurchasePosition></DocumentPositions></PurchaseDocument>");

            // Without a focused row, the calculation stops with a message.
            Assert.Equal("Brak aktywnego wiersza", Engine.ExecuteOperation(new ExecuteOperationArgs("/PurchaseDocument/DocumentPositions", "PricesCalculation", doc,
                Params(("IsEdited", true), ("FocusedItem", null)))).Messages.Single().Message);
            // The price display permission (HMF2354) is refused to whoever is logged on; nobody is here, and the
            // refusal's message names the logged-on user's login.
            Assert.Throws<NullReferenceException>(() => Engine.ExecuteOperation(new ExecuteOperationArgs("/PurchaseDocument/DocumentPositions", "PricesCalculation", doc,
                Params(("IsEdited", true), ("FocusedItem", (int?)0)))));
        }

        /// <summary>
        /// Rule 0 never moves the base price. Rule 3 moves it only when the buy price is above the
        /// base (600 &gt; 500; 400 is not). Rule 2 always moves it. The new base is buy ÷ rate 4:
        /// 600 → 150, 400 → 100.
        /// </summary>
        [Theory]
        [InlineData(0, "400", "500", null)]    // the product's sale prices do not follow its buy price
        [InlineData(3, "400", "500", null)]    // they follow it only above the base price
        [InlineData(3, "600", "500", "150")]   // 600 at a rate of 4
        [InlineData(2, "400", "500", "100")]   // they always follow it
        public void TheCalculationDialogMovesTheBasePriceWithTheBuyPriceByTheProductsRule(int rule, string buy, string basePrice, string newBase)
        {
            // The dialog's own service, as the prices calculation hands it to the dialog.
            var dialog = Shell.Value.Resolve<ProductPricesCalculationDataOperationService>();
            // SuggestedBasePriceExchange 4 is the divisor applied to the buy price.
            var data = XDocument.Parse($"<ProductPricesCalculation><SuggestedBuyPrice>{buy}</SuggestedBuyPrice><SuggestedBasePriceNetto>{basePrice}</SuggestedBasePriceNetto>"
                + $"<SuggestedBasePriceExchange>4</SuggestedBasePriceExchange><SuggestedSalePriceTranslation>{rule}</SuggestedSalePriceTranslation><VatRateId>1</VatRateId></ProductPricesCalculation>");
            // The new buy price is passed as a double, parsed with the invariant culture.
            var args = new ExecuteOperationArgs("/ProductPricesCalculation", "ValueChanged", data, Params(("EventParams",
                new ExecuteEventOperationParams { FieldName = "SuggestedBuyPrice", FieldPath = "/ProductPricesCalculation/SuggestedBuyPrice", NewValue = double.Parse(buy, CultureInfo.InvariantCulture) })));

            // Where the base does not follow, the operation returns no data.
            if (newBase == null)
            {
                Assert.Null(dialog.ExecuteOperation(args).ResultData);
                return;
            }
            // The new base price is the buy price at the base price's rate; the sale prices are then worked out at the
            // product's VAT rate, read from the trade dictionaries in the company database.
            FromTheCompanyDatabase(Record.Exception(() => dialog.ExecuteOperation(args)));
            // The new base is written into the passed XDocument before the VAT-rate read fails, so
            // it can be checked on data itself.
            Assert.Equal(newBase, (string)data.Root.Element("SuggestedBasePriceNetto"));
        }

        // ---- 17 Product card ----

        const string Units = "<UnitsOfMeasure><UnitOfMeasure><Name>Ewidencyjna</Name><Unit>szt</Unit><Multiplier>1</Multiplier><IsDefault>true</IsDefault></UnitOfMeasure></UnitsOfMeasure>";

        /// <summary>
        /// Wraps the fields, then the units (by default a single evidence unit with multiplier 1,
        /// marked default), in a Product root.
        /// </summary>
        static XDocument Product(string fields, string units = Units) => XDocument.Parse("<Product>" + fields + units + "</Product>");

        [Fact]
        public void AProductCardIsCheckedAgainstTheCompanyDatabase()
        {
            // An existing product (Id 7) with a valid code and VAT rate.
            var product = Product("<Id>7</Id><Shortcut>AB-1</Shortcut><Type>0</Type><ValueVAT>1</ValueVAT>");

            // The sets it is an element of, the work parameters and the codes in use are the company database's.
            FromTheCompanyDatabase(Record.Exception(() => Engine.ExecuteOperation(new ExecuteOperationArgs("/Product", "Validation", product, Params(("IsEdited", true), ("Id", 7))))));
        }

        /// <summary>
        /// Product code rules (leading or trailing or doubled spaces, the duplicate "DUP", longer
        /// than the fake's 20 characters) and the VAT rate. Then sets: an element that is the set
        /// itself, a repeated element, and element 9, which the fake lists as a parent. Then a
        /// packaging type with a non-PLN base price, duplicate barcodes (the message appears once
        /// per barcode), and an evidence unit multiplier of 2.
        /// </summary>
        [Theory]
        [InlineData("<Id>0</Id><Shortcut>AB-1</Shortcut><Type>0</Type><ValueVAT>1</ValueVAT>", "")] // a new product: no licence caps the products here
        [InlineData("<Id>7</Id><Shortcut>AB-1</Shortcut><Type>0</Type><ValueVAT>1</ValueVAT>", "")]
        [InlineData("<Id>0</Id><Shortcut> AB</Shortcut><Type>0</Type><ValueVAT>1</ValueVAT>", "Kod: Nieprawidłowy kod towaru. Spacja nie może być na początku i na końcu kodu, kod nie może zawierać wielokrotnych spacji.")]
        [InlineData("<Id>0</Id><Shortcut>DUP</Shortcut><Type>0</Type><ValueVAT>1</ValueVAT>", "Kod: Towar o kodzie DUP już istnieje.")]
        [InlineData("<Id>0</Id><Shortcut>ABCDEFGHIJKLMNOPQRSTU</Shortcut><Type>0</Type><ValueVAT>1</ValueVAT>", "Kod: Maksymalna długość zadeklarowana w parametrach pracy to 20.")]
        [InlineData("<Id>0</Id><Shortcut>AB-1</Shortcut><Type>0</Type><ValueVAT>0</ValueVAT>", "VAT: Pole jest wymagane.")]
        [InlineData("<Id>7</Id><Shortcut>ZEST</Shortcut><Type>2</Type><SetElements><SetElement><ProductPartId>7</ProductPartId></SetElement></SetElements>", "Zestaw nie może być elementem samego siebie.")]
        [InlineData("<Id>7</Id><Shortcut>KPL</Shortcut><Type>3</Type><SetElements><SetElement><ProductPartId>8</ProductPartId></SetElement><SetElement><ProductPartId>8</ProductPartId></SetElement></SetElements>", "Ten sam element występuje na liście wielokrotnie.")]
        [InlineData("<Id>7</Id><Shortcut>KPL</Shortcut><Type>3</Type><SetElements><SetElement><ProductPartId>9</ProductPartId></SetElement></SetElements>", "Towar 'Stół' nie może być elementem aktualnie tworzonego. Aktualnie tworzony towar wchodzi w skład towaru 'Stół' lub jego elementów.")]
        [InlineData("<Id>0</Id><Shortcut>SKRZ</Shortcut><Type>5</Type><ValueVAT>1</ValueVAT><BasePriceCurrency>EUR</BasePriceCurrency>", "Towar typu 'opakowanie' musi mieć złotówkową cenę bazową.")]
        [InlineData("<Id>0</Id><Shortcut>AB-1</Shortcut><Type>0</Type><ValueVAT>1</ValueVAT><BarCodes><BarCode><BarCodeValue>590</BarCodeValue></BarCode><BarCode><BarCodeValue>590</BarCodeValue></BarCode></BarCodes>", "Kod paskowy musi byc unikalny.|Kod paskowy musi byc unikalny.")]
        [InlineData("<Id>0</Id><Shortcut>AB-1</Shortcut><Type>0</Type><ValueVAT>1</ValueVAT><UnitsOfMeasure><UnitOfMeasure><Name>Ewidencyjna</Name><Unit>szt</Unit><Multiplier>2</Multiplier></UnitOfMeasure></UnitsOfMeasure>", "Przelicznik jednostki ewidencyjnej musi wynosić 1.")]
        public void AProductCardsCodeVatSetAndUnitsAreChecked(string fields, string errors)
        {
            // Uses the container with fake work parameters, product codes and parent sets.
            var c = Company.Value;
            // A case that brings its own units omits the default ones, so the document has a
            // single UnitsOfMeasure.
            var product = Product(fields, fields.Contains("<UnitsOfMeasure>") ? "" : Units);

            // The Id parameter is taken from the document's own Id element.
            var result = c.Resolve<IMainDataOperationsService>().ExecuteOperation(new ExecuteOperationArgs("/Product", "Validation", product,
                Params(("IsEdited", true), ("Id", int.Parse(product.Root.Element("Id").Value)))));

            // Only messages of Error severity or higher count, joined with "|". An empty string
            // means none.
            Assert.Equal(errors, string.Join("|", result.Messages.Where(m => m.Severity >= MessageSeverity.Error).Select(m => m.Message)));
        }

        // ---- 18 KSeF XML ----

        [Fact]
        public void TheEInvoiceBuildersOfFA2AndFA3ReadTheirDocument()
        {
            // Service versions come from the factory, not the container.
            var factory = Shell.Value.Resolve<PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive.IEArchiveInvoiceServiceFactory>();
            var fa2 = factory.GetInvoiceService(PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive.EArchiveInvoiceVersions.V2);
            var fa3 = factory.GetInvoiceService(PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive.EArchiveInvoiceVersions.V3);

            Assert.IsType<Symfonia.PL.Common.eArchive.DTO.FakturaV2>(fa2.CreateInvoice());
            Assert.IsType<Symfonia.PL.Common.eArchive.DTO.FA3.FakturaV3>(fa3.CreateInvoice());
            // An unmapped version value gives null, not an exception.
            Assert.Null(factory.GetInvoiceService((PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive.EArchiveInvoiceVersions)7));
            // FA(3) reads the sale document through the engine's Read of /SaleDocument (its trade views in the company
            // database); FA(2) of a purchase starts with its classifications in the company database.
            var read = Record.Exception(() => fa3.FillInvoice(fa3.CreateInvoice(), 5, Symfonia.PL.Common.eArchive.DTO.InvoiceBoundEnumType.Sale));
            // FA(3) stops at the company database.
            FromTheCompanyDatabase(read);
            // The stop is inside the engine's ReadRecord of the sale document.
            Assert.Contains("DocumentRecordDataOperationsService.ReadRecord", read.StackTrace);
            // FA(2) of a purchase also stops at the company database.
            FromTheCompanyDatabase(Record.Exception(() => fa2.FillInvoice(fa2.CreateInvoice(), 5, Symfonia.PL.Common.eArchive.DTO.InvoiceBoundEnumType.Purchase)));
        }

        // ---- 19 KSeF send, locks ----

        [Fact]
        public void SendingToKsefLocksEachDocumentOnceAndSendsNoneItCannotLock()
        {
            // The company's lock service, where another user edits the KSeF data of document 2.
            var taken = new List<string>();
            // ResourceIds passed to the fake Release, in order.
            var released = new List<string>();
            // The fake lock service refuses only "1 160 2" and records every other ResourceId it
            // grants.
            var c = ShellWith((typeof(PrilaDex.LockService.Interfaces.ILockService), Fake<PrilaDex.LockService.Interfaces.ILockService>(
                ("Lock", a => { var id = ((PrilaDex.LockService.Interfaces.DTO.Lock)a[0]).ResourceId; if (id == "1 160 2") return false; taken.Add(id); return true; }),
                ("Release", a => { released.Add(((PrilaDex.LockService.Interfaces.DTO.Lock)a[0]).ResourceId); return null; }))));
            // Resolved from this container, so the fake lock service is used.
            var locks = c.Resolve<PrilaDex.Handel.Interfaces.EArchive.IKsefDocumentLockService>();
            var messages = new List<DataFieldMessage>();
            // Document 1 appears twice and document 2 once.
            var documents = new[] { 1, 1, 2 }.Select(id => new Symfonia.PL.Common.eArchive.API.DTO.KsefInvoiceSendOperationArgs { id = id, documentCode = "FVS " + id }).ToList();

            // Each lock is the engine's Lock of the document's data: a sale's also of its KSeF additional info and related parties.
            var locked = locks.LockDocuments(documents, Symfonia.PL.Common.eArchive.DTO.InvoiceBoundEnumType.Sale, messages);

            // Only document 1 comes back locked; the duplicate does not add a second entry.
            Assert.Equal(1, locked.Single().DocumentArgs.id);
            // Document 1's three locks are taken once, despite the duplicate. Document 2's first
            // lock is taken and its second is refused.
            Assert.Equal(new[] { "1 16 1", "1 160 1", "1 0 1", "1 16 2" }, taken);
            // The lock already taken for the refused document is released straight away.
            Assert.Equal(new[] { "1 16 2" }, released);
            // One message for the document that could not be locked, naming it by its code.
            Assert.Equal(new[] { "Nie można wysłać dokumentu FVS 2 do KSeF. Dokument jest edytowany przez innego użytkownika." }, messages.Select(m => m.Message));
            // An unmapped document kind throws NotSupportedException.
            Assert.Throws<NotSupportedException>(() => locks.LockDocuments(documents, (Symfonia.PL.Common.eArchive.DTO.InvoiceBoundEnumType)7, messages));
            // Unlocking document 1 releases its three locks in the order they were taken, appended
            // after the earlier release.
            locks.UnlockDocuments(locked.Single().DocumentLocks);
            Assert.Equal(new[] { "1 16 2", "1 16 1", "1 160 1", "1 0 1" }, released);

            // The Shell's own locks are SQL Server's application locks of the company database.
            var supplied = PrilaDex.Common.SQL.DAL.ConnectionStringSupplier.ConnectionString;
            // A one-second timeout to localhost makes the connection attempt fail quickly. The
            // finally block restores the previous value for the tests that follow.
            PrilaDex.Common.SQL.DAL.ConnectionStringSupplier.ConnectionString = "Data Source=localhost;Initial Catalog=FIRMA;User ID=jan;Password=haslo;Connect Timeout=1";
            try
            {
                var send = Record.Exception(() => Shell.Value.Resolve<PrilaDex.Handel.Interfaces.EArchive.IKsefSendOperationService>().SendToKsef(
                    new Symfonia.PL.Common.eArchive.API.DTO.KsefInvoicesSendOperationArgs(documents, Symfonia.PL.Common.eArchive.DTO.InvoiceBoundEnumType.Sale)));
                // Passes only when the innermost exception is a SqlException.
                Assert.True(send?.GetBaseException() is System.Data.SqlClient.SqlException, send?.ToString());
                // The failure comes from SqlLockManager.AcquireLock, so locking is the first step
                // of SendToKsef here.
                Assert.Contains("SqlLockManager.AcquireLock", send.StackTrace);
            }
            finally { PrilaDex.Common.SQL.DAL.ConnectionStringSupplier.ConnectionString = supplied; }
        }

        // ---- 20 KSeF export, import ----

        [Fact]
        public void AnFA3XmlForSubmissionStartsFromTheDocumentsKsefDataInTheCompanyDatabase()
        {
            // Resolved from the plain Shell container.
            var ksef = Shell.Value.Resolve<PrilaDex.Handel.Interfaces.Services.IKsefInvoiceImportEksportService>();

            // The submission XML for document 5 starts with a read from the company database.
            FromTheCompanyDatabase(Record.Exception(() => ksef.GetOrCreateInvoiceXmlV3ForSubmission(5, PrilaDex.Handel.BusinessLayer.Enums.DocumentBaseTypeEnum.SaleDocument)));
            // No documents: no folder is asked for.
            ksef.ExportInvoicesV3(new int[0], PrilaDex.Handel.BusinessLayer.Enums.DocumentBaseTypeEnum.SaleDocument);
        }

        /// <summary>
        /// Ids 1, 2, 3 and 6 fail with the invalid-XML message, and 4 returns its stored XML. 5 is
        /// rebuilt, and the failure's message starts with the data-access type initializer's text.
        /// </summary>
        [Theory]
        [InlineData(1, null)]       // a document in the FA(2) structure
        [InlineData(2, null)]       // no KSeF data of the document
        [InlineData(3, null)]       // already sent (it has a KSeF number)
        [InlineData(6, null)]       // not a KSeF document
        [InlineData(4, StoredXml)]  // its stored XML, kept as it is (the work parameter)
        [InlineData(5, "The type initializer for 'PrilaDex.Handel.Dal.TradeDbContext'")] // built anew: the FA(3) builder reads the document (the company database)
        public void TheKsefServiceGetsAnInvoicesXmlOnlyForAnUnsentFA3Document(int id, string xml)
        {
            // The e-archive service's side: the invoice's XML for submission, by the document's id.
            var invoices = Assert.IsType<PrilaDex.Handel.ApplicationLayer.Services.EArchive.SaleDocumentToEArchiveInvoiceService>(
                Company.Value.Resolve<Symfonia.PL.Common.eArchive.API.Interfaces.IInvoiceDataService>());

            // The whole body is recorded, so both a thrown exception and a failed assertion end up
            // in error.
            var error = Record.Exception(() =>
            {
                var invoice = invoices.GetWithXmlByIdV3(id, Symfonia.PL.Common.eArchive.DTO.InvoiceBoundEnumType.Sale);
                // XmlContent is Base64 of the UTF-8 XML.
                Assert.Equal(xml, System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(invoice.XmlContent)));
                // The index file name is "<id>_<number>.xml", with the number from the fake
                // GetDocumentNumber.
                Assert.Equal($"{id}_FVS {id}.xml", invoice.IndexFileName);
            });

            // Branches on the expected value: StoredXml expects no error, null expects the
            // invalid-XML message, and anything else is a prefix of the exception's message.
            if (xml == StoredXml)
                Assert.Null(error);
            else if (xml == null)
                Assert.Equal($"Dokument 'FVS {id}' zawiera nieprawidłowy XML. Wykonaj raport naprawczy i spróbuj ponownie wysłać dokument.", error.Message);
            else
                Assert.StartsWith(xml, error.Message);
        }

        // ---- 21 KSeF QR print, preview ----

        [Theory]
        [InlineData("https://ksef.example/invoice/4", "1234-KSEF", null, null, true, false)]               // sent on its issue date
        [InlineData("https://ksef.example/invoice/4", "OFFLINE", "https://ksef.example/cert/4", "CERTYFIKAT", true, true)] // offline: the certificate's code too
        [InlineData(null, "Brak danych KSeF dokumentu", null, null, false, false)]                        // an error's text in place of the code
        public void TheQrCodesOfAnInvoiceAreDrawnSideBySideIntoATemporaryBitmap(string invoiceUrl, string invoiceLabel, string certificateUrl, string certificateLabel, bool invoiceCode, bool certificateCode)
        {
            // Resolved from the plain Shell container, since this overload receives the links and
            // labels directly.
            var print = Shell.Value.Resolve<PrilaDex.Handel.Interfaces.Services.KSeF.IKsefPrintService>();

            // 900×400 with a given file name. The returned path is in the temporary folder.
            var path = print.CreateQrCodesBitmap(invoiceUrl, invoiceLabel, certificateUrl, certificateLabel, "ksef-qr-test.bmp", 900, 400);

            Assert.Equal(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ksef-qr-test.bmp"), path);
            using (var bitmap = new System.Drawing.Bitmap(path))
            {
                // The bitmap keeps the requested size.
                Assert.Equal(new System.Drawing.Size(900, 400), bitmap.Size);
                // The codes (300 px) in the first and last thirds, the middle one blank.
                Assert.Equal(invoiceCode, DarkPixels(bitmap, 0) > 20000);
                Assert.Equal(certificateCode, DarkPixels(bitmap, 600) > 20000);
                // The middle stripe (x 300–599) stays blank in every case.
                Assert.Equal(0, DarkPixels(bitmap, 300));
                // Without a link, the error's text is drawn instead: some dark pixels, but fewer
                // than a code.
                Assert.Equal(invoiceUrl == null, DarkPixels(bitmap, 0) > 0 && DarkPixels(bitmap, 0) < 20000);
            }
            // The temporary file is removed after the bitmap is disposed.
            System.IO.File.Delete(path);
        }

        /// <summary>
        /// Counts pixels with brightness below 0.5 in columns left to left + 299 over the full
        /// height. At 400 px high, that is at most 120000. The bitmap must be at least left + 300
        /// wide, or GetPixel throws.
        /// </summary>
        static int DarkPixels(System.Drawing.Bitmap bitmap, int left)
        {
            var dark = 0;
            for (var x = left; x < left + 300; x++)
                for (var y = 0; y < bitmap.Height; y++)
                    if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
                        dark++;
            return dark;
        }

        [Fact]
        public void TheQrCodesOfADocumentNeedItsKsefData()
        {
            // The Shell: the document's KSeF data are in the company database.
            FromTheCompanyDatabase(Record.Exception(() => Shell.Value.Resolve<PrilaDex.Handel.Interfaces.Services.KSeF.IKsefPrintService>().CreateQrCodesBitmap(7, null, 900, 400)));

            // The Company container, whose fake GetDocument records each id it is asked for.
            var print = Company.Value.Resolve<PrilaDex.Handel.Interfaces.Services.KSeF.IKsefPrintService>();
            // Cleared so that only this test's reads are counted.
            KsefReads.Clear();
            // No data, and a KSeF document not yet sent: its XML for printing is made first (none for FA(2)), then it
            // is read again; still without a hash and NIPs it has no codes.
            Assert.Equal("", print.CreateQrCodesBitmap(2, null, 900, 400));
            // Document 1 is KSeF but not sent. It is read, its print XML is made (none for FA(2)),
            // it is read again, and with no hash or NIPs the result is an empty path.
            Assert.Equal("", print.CreateQrCodesBitmap(1, null, 900, 400));
            // The reads in order: 2 once, then 1 twice.
            Assert.Equal(new[] { 2, 1, 1 }, KsefReads);
        }

        [Fact]
        public void TheKsefPreviewOpensOnlyWithTheCloudConfigured()
        {
            // A read-only sale document.
            var preview = new ExecuteOperationArgs("/SaleDocument", "ShowKsefPreview", Sale(Position(1, "1")), Params(("IsEdited", false)));

            // The Lorvomex cloud's configuration is not valid here: the preview is not offered and does not open.
            Assert.Equal(false, Engine.CanExecuteOperation(preview).ResultData);
            // Running the operation anyway reports no errors.
            Assert.False(Engine.ExecuteOperation(preview).HasErrors);
        }

        // ---- 22 KSeF document info, settings ----

        [Theory]
        [InlineData("<PaymentMethod>1</PaymentMethod>", "")]
        [InlineData("<PaymentMethod>0</PaymentMethod><OtherPaymentDescription>barter</OtherPaymentDescription><ContractualCurrency>EUR</ContractualCurrency><ContractualExchangeRate>4.3</ContractualExchangeRate>", "")]
        [InlineData("<PaymentMethod>0</PaymentMethod>", "Opis płatności jest wymagany.")]
        [InlineData("<PaymentMethod>1</PaymentMethod><ContractualCurrency>EUR</ContractualCurrency>", "Kurs umowny jest wymagany, gdy podano walutę umowną.")]
        [InlineData("<PaymentMethod>1</PaymentMethod><ContractualExchangeRate>4.3</ContractualExchangeRate>", "Waluta umowna jest wymagana, gdy podano kurs umowny.")]
        [InlineData("<PaymentMethod>1</PaymentMethod><ContractualCurrency>EUR</ContractualCurrency><ContractualExchangeRate>0</ContractualExchangeRate>", "Wartość kursu umownego nie może być zerowa.")]
        [InlineData("<PaymentMethod>1</PaymentMethod><DiscountAmount>2</DiscountAmount>", "Warunki skonta są wymagane, jeśli podano wysokość skonta.")]
        [InlineData("<PaymentMethod>1</PaymentMethod><DiscountTerms>7 dni</DiscountTerms>", "Wysokość skonta jest wymagana, jeśli podano warunki skonta.")]
        [InlineData("<PaymentMethod>1</PaymentMethod><BankAccounts><KsefBankAccount><BankAccountNumber> </BankAccountNumber></KsefBankAccount></BankAccounts>", "Brak numeru rachunku.")]
        [InlineData("<PaymentMethod>1</PaymentMethod><PaymentDueDates><KsefPaymentDueDate><PaymentDueDate>2026-03-20T00:00:00</PaymentDueDate></KsefPaymentDueDate></PaymentDueDates>", "")]
        [InlineData("<PaymentMethod>1</PaymentMethod><PaymentDueDates><KsefPaymentDueDate><Amount>14</Amount><Unit>dni</Unit><PaymentDueDateDescription>od dostawy</PaymentDueDateDescription></KsefPaymentDueDate></PaymentDueDates>", "")]
        [InlineData("<PaymentMethod>1</PaymentMethod><PaymentDueDates><KsefPaymentDueDate><Amount>14</Amount></KsefPaymentDueDate></PaymentDueDates>",
            "Pole 'Jednostka czasu' w terminie płatności jest wymagane.|Pole 'Zdarzenie początkowe' w terminie płatności jest wymagane.")]
        [InlineData("<PaymentMethod>1</PaymentMethod><PaymentDueDates><KsefPaymentDueDate /></PaymentDueDates>", "Pole 'Termin płatności' jest wymagane, jeśli nie podano ilości i jednostki czasu.")]
        public void KsefAdditionalInformationIsCheckedBeforeItIsSaved(string fields, string errors)
        {
            // Payment method 0 needs OtherPaymentDescription. Contractual currency and rate need
            // each other, and the rate must not be 0. Discount amount and terms need each other. A
            // blank account number is refused. A due date is enough, or an amount with a unit and
            // a description; an amount alone lacks the unit and the starting event.
            var result = Engine.ExecuteOperation(new ExecuteOperationArgs("/KsefAdditionalInfo", "Validation", XDocument.Parse("<KsefAdditionalInfo>" + fields + "</KsefAdditionalInfo>"), Params(("IsEdited", true))));

            // Only messages of Error severity or higher count, joined with "|".
            Assert.Equal(errors, string.Join("|", result.Messages.Where(m => m.Severity >= MessageSeverity.Error).Select(m => m.Message)));
        }

        [Fact]
        public void PaymentDueDatesOfTheFA2StructureNeedADateAndADescription()
        {
            // With FAVariant 2, an amount and a unit are not enough: the date and its description
            // are both required.
            var result = Engine.ExecuteOperation(new ExecuteOperationArgs("/KsefAdditionalInfo", "Validation", XDocument.Parse(
                "<KsefAdditionalInfo><PaymentMethod>1</PaymentMethod><PaymentDueDates><KsefPaymentDueDate><Amount>14</Amount><Unit>dni</Unit></KsefPaymentDueDate></PaymentDueDates></KsefAdditionalInfo>"),
                Params(("IsEdited", true), ("FAVariant", 2))));

            // Every message counts here, regardless of severity.
            Assert.Equal(new[] { "Pole 'Termin płatności' jest wymagane.", "Pole 'Opis terminu płatności' jest wymagane." }, result.Messages.Select(m => m.Message));
        }

        [Theory]
        [InlineData(5, "pełnomocnik", "", null)]   // "Other" with its description; no e-mail given
        [InlineData(5, "", "", "Opis roli jest wymagany.")]
        [InlineData(1, "", "biuro@firma.pl", null)]
        [InlineData(1, "", "biuro@firma", "Adres e-mail jest niepoprawny.")]
        public void TheRelatedPartiesOfAKsefInvoiceNeedARoleDescriptionAndAValidEmail(int role, string description, string email, string error)
        {
            // Role 5 needs RoleDescription. An e-mail, when given, must be a full address:
            // "biuro@firma" is refused.
            var result = Engine.ExecuteOperation(new ExecuteOperationArgs("/KsefRelatedParties", "Validation", XDocument.Parse(
                $"<KsefRelatedParties><OtherParties><KsefOtherParty><Role>{role}</Role><RoleDescription>{description}</RoleDescription><Email>{email}</Email></KsefOtherParty></OtherParties></KsefRelatedParties>"),
                Params(("IsEdited", true))));

            // Null when the validation gives no Error.
            Assert.Equal(error, result.Messages.SingleOrDefault(m => m.Severity >= MessageSeverity.Error)?.Message);
        }

        [Fact]
        public void ARelatedPartysEuVatNumberNeedsAnEuCountryFromTheCompanysDictionaries()
        {
            // The countries' dictionary ("Kraje") is read through the common data layer: no company database is
            // chosen here, or (once another test has chosen one) SQL Server is not here.
            var x = Record.Exception(() => Engine.ExecuteOperation(new ExecuteOperationArgs("/KsefRelatedParties", "Validation", XDocument.Parse(
                $"<KsefRelatedParties><OtherParties><KsefOtherParty><Role>1</Role><IdentifierType>{(int)PrilaDex.Handel.BusinessLayer.Enums.PartyIdentifierType.VatUE}</IdentifierType>"
                + "<CountryCode>DE</CountryCode></KsefOtherParty></OtherParties></KsefRelatedParties>"),
                Params(("IsEdited", true)))));
            // Three outcomes are accepted, depending on whether a company database has been chosen
            // and whether a server is reachable.
            Assert.True(x.Message.Contains("Nie wskazano bazy danych") || x.GetBaseException() is System.Data.SqlClient.SqlException || x.Message.Contains("Snix_Connect"), x.ToString());
        }

        [Fact]
        public void ThePercentDiscountSettingSendsZeroDiscountsOnlyWhileItIsOn()
        {
            // From the Company container, so saving goes to the fake Update.
            var settings = Company.Value.Resolve<PrilaDex.Handel.ApplicationLayer.ViewModels.KsefAdditionalSettingsPercentDiscountViewModel>();
            // The view starts read-only; EditCommand is needed before any change.
            Assert.True(settings.IsReadOnly);

            // Turns on editing so the properties below can be changed.
            settings.EditCommand.Execute();
            // The zero-or-negative flag is switched on while mapping is enabled, then mapping is
            // switched off before the save.
            settings.SettingSelectorEnum = PrilaDex.Handel.BusinessLayer.Enums.KsefAdditionalSettingsPercentDiscountEnum.MappingEnabled;
            settings.SendNegativeAndZeroDiscountEnabled = true;
            Assert.True(settings.IsNegativeAndZeroDiscountEnabled);
            settings.SettingSelectorEnum = PrilaDex.Handel.BusinessLayer.Enums.KsefAdditionalSettingsPercentDiscountEnum.MappingDisabled;
            // Cleared so that only this save is counted.
            SavedSettings.Clear();
            // Saving leaves edit mode, which is why IsReadOnly is true again afterwards.
            settings.SaveCommand.Execute();

            // Switched off, the zero-or-negative flag is cleared before the setting is saved.
            var saved = Assert.Single(SavedSettings);
            // The selector is saved as the short of MappingDisabled.
            Assert.Equal((short)PrilaDex.Handel.BusinessLayer.Enums.KsefAdditionalSettingsPercentDiscountEnum.MappingDisabled, saved.SettingSelector);
            // The flag is stored as false even though it was set to true while mapping was
            // enabled.
            Assert.False(saved.SettingBoolUserValue);
            Assert.False(settings.IsNegativeAndZeroDiscountEnabled);
            Assert.True(settings.IsReadOnly);
        }

        // ---- 23 FileHub, SoD cloud ----

        [Fact]
        public void AttachmentsAreSharedOnlyForAnInvoiceSentToKsef()
        {
            // Attachments of a read-only sale document.
            var send = new ExecuteOperationArgs("/SaleDocument/Attachments", "SendAttachmentsToFileHub", Sale(Position(1, "1")), Params(("IsEdited", false)));

            // The invoice's KSeF identifier is in the company database.
            FromTheCompanyDatabase(Record.Exception(() => Engine.ExecuteOperation(send)));
            // With the Company fakes, the sale document has no KSeF identifier, so the send stops
            // with a message.
            Assert.Equal("Aby wysłać załączniki, dokument najpierw musi zostać wysłany do Lorvomex KSeF. Operacja przerwana.",
                Company.Value.Resolve<IMainDataOperationsService>().ExecuteOperation(send).Messages.Single().Message);
        }

        /// <summary>
        /// Cases: another selected attachment remains → true. The current attachment is the only
        /// one → false. The other one was omitted → false. The notice-only flag → true with nothing
        /// else selected.
        /// </summary>
        [Theory]
        [InlineData(false, "2", true)]      // another selected attachment is left
        [InlineData(false, "", false)]      // the only one
        [InlineData(false, "2 omitted", false)]
        [InlineData(true, "", true)]        // a notice alone still goes
        public void ADeclinedAttachmentCancelsTheSendWhenNothingElseIsLeft(bool noticeOnly, string others, bool left)
        {
            // The attachment being declined, always in the selected list.
            var current = new Symfonia.PL.Common.eArchive.API.FileHub.Model.FileHubDbAttachment { Id = 1, FileName = "umowa.pdf" };
            var selected = new List<Symfonia.PL.Common.eArchive.API.FileHub.Model.FileHubDbAttachment> { current };
            var omitted = new List<Symfonia.PL.Common.eArchive.API.FileHub.Model.FileHubDbAttachment>();
            if (others != "")
            {
                var other = new Symfonia.PL.Common.eArchive.API.FileHub.Model.FileHubDbAttachment { Id = 2, FileName = "aneks.pdf" };
                selected.Add(other);
                // The "omitted" cases put the second attachment in the omitted list too.
                if (others.EndsWith("omitted"))
                    omitted.Add(other);
            }

            // The container gives this concrete class, so its public HasOtherAttachmentsToSend can
            // be called.
            var fileHub = Assert.IsType<PrilaDex.Handel.ApplicationLayer.Services.EArchive.FileHubSendAttachmentsServiceWithGui>(
                Shell.Value.Resolve<PrilaDex.Handel.Interfaces.Services.KSeF.IFileHubSendAttachmentsServiceWithGui>());

            // Returns whether anything is still to be sent once current is dropped.
            Assert.Equal(left, fileHub.HasOtherAttachmentsToSend(current, noticeOnly, selected, omitted));
        }

        [Fact]
        public void ProductsGoToTheSodCloudWithTheirVatRatesName()
        {
            // The Shell: the VAT rates are read from the company database when the service is made.
            Assert.Contains(Chain(Record.Exception(() => Shell.Value.Resolve<PrilaDex.Handel.Interfaces.Services.SodCloud.ISodCloudProductSendService>())),
                x => x is TypeInitializationException t && t.TypeName.StartsWith("PrilaDex.Handel.Dal."));

            // The Company container fakes products with VatRateId equal to their id, and VAT rates
            // 1 "23" and 2 "8".
            var sod = Company.Value.Resolve<PrilaDex.Handel.Interfaces.Services.SodCloud.ISodCloudProductSendService>();
            // Product 2 finds rate 2 ("8"). Product 3 finds no rate, and its VatRate is empty.
            var products = sod.GetSodProducts(new List<int> { 2, 3 });

            // Code, name and unit come from the fake product ("T" + id, "Towar " + id, szt).
            Assert.Equal(new[] { "T2 Towar 2 szt 8", "T3 Towar 3 szt " }, products.Select(p => $"{p.Code} {p.Name} {p.UnitOfMeassure} {p.VatRate}"));
            // An empty id list gives null, not an empty list.
            Assert.Null(sod.GetSodProducts(new List<int>()));
            // An empty product list is not sent and gives false.
            Assert.False(sod.SendProductToSodCloud(new List<Symfonia.PL.Common.eArchive.DTO.SodProductDTO>()).Result);
            // The e-archive service (the Lorvomex cloud) is not configured here.
            Assert.IsType<InvalidOperationException>(Assert.Throws<AggregateException>(() => sod.SendProductToSodCloud(products).Wait()).InnerException);
        }

        /// <summary>
        /// Yields x and then each inner exception, outermost first, stopping at null.
        /// </summary>
        static IEnumerable<Exception> Chain(Exception x)
        {
            for (; x != null; x = x.InnerException)
                yield return x;
        }

        [Theory]
        [InlineData(12, "Noga", "szt")]
        [InlineData(13, null, null)]   // a product the company database does not know: the row is left as it is
        public void ASetElementTakesTheNameAndUnitOfItsProduct(int part, string name, string unit)
        {
            // The first element's product is part; the second is product 8.
            var product = Product($"<Id>7</Id><Type>3</Type><SetElements><SetElement><ProductPartId>{part}</ProductPartId></SetElement>"
                + "<SetElement><ProductPartId>8</ProductPartId></SetElement></SetElements>");

            // SetElement[1] is XPath's one-based index, so it is the first element.
            var result = Company.Value.Resolve<IMainDataOperationsService>().ExecuteOperation(new ExecuteOperationArgs("/Product/SetElements", "ValueChanged", product, Params(("IsEdited", true),
                ("EventParams", new ExecuteEventOperationParams { FieldName = "ProductPartId", FieldPath = "/Product/SetElements/SetElement[1]/ProductPartId", NewValue = part }))));

            // Null-safe, for when ResultData is not an XDocument.
            var element = (result.ResultData as XDocument)?.Root.Element("SetElements").Elements().First();
            // Product 13 is unknown to the fake, so Name and UnitOfMeasure stay absent (null).
            Assert.Equal(name, (string)element?.Element("Name"));
            Assert.Equal(unit, (string)element?.Element("UnitOfMeasure"));
        }

        [Theory]
        [InlineData(1, "1")]   // an added barcode goes
        [InlineData(0, null)]  // the unit's basic barcode stays: the Shell's message box says so
        public void TheBasicBarcodeOfTheEvidenceUnitIsNotRemoved(int selected, string left)
        {
            // Index 0 is the unit's basic barcode (Id -1); index 1 is an added one (Id 5).
            var product = Product("<Id>7</Id><BarCodes><BarCode><Id>-1</Id><UnitTypeGuid>00000000-0000-0000-0000-000000000000</UnitTypeGuid><BarCodeValue>590</BarCodeValue></BarCode>"
                + "<BarCode><Id>5</Id><UnitTypeGuid>11111111-1111-1111-1111-111111111111</UnitTypeGuid><BarCodeValue>591</BarCodeValue></BarCode></BarCodes>");
            // The args are kept so their SelectedItems can be read after the call.
            var args = new ExecuteOperationArgs("/Product/BarCodes", "RemoveItemsFromList", product, Params(("IsEdited", true), ("SelectedItems", new List<int> { selected })));

            if (left == null)
            {
                // Removing the basic barcode stops at the Shell's message box.
                AtTheShellsWindow(Record.Exception(() => Engine.ExecuteOperation(args)));
                return;
            }
            var result = Engine.ExecuteOperation(args);
            Assert.False(result.HasErrors);
            // SelectedItems in the args still holds 1 after the call.
            Assert.Equal(left, string.Join(",", (List<int>)args.OperationParams["SelectedItems"]));
        }

        [Fact]
        public void OnlyOneBarcodeOfAUnitIsSentToKsef()
        {
            // Two barcodes share this unit; a third uses another unit.
            const string unit = "11111111-1111-1111-1111-111111111111";
            var product = Product("<Id>7</Id><BarCodes>"
                + $"<BarCode><Id>5</Id><UnitTypeGuid>{unit}</UnitTypeGuid><BarCodeValue>591</BarCodeValue><SendToKSeF>true</SendToKSeF></BarCode>"
                + $"<BarCode><Id>6</Id><UnitTypeGuid>{unit}</UnitTypeGuid><BarCodeValue>592</BarCodeValue><SendToKSeF>true</SendToKSeF></BarCode>"
                + "<BarCode><Id>8</Id><UnitTypeGuid>22222222-2222-2222-2222-222222222222</UnitTypeGuid><BarCodeValue>593</BarCodeValue><SendToKSeF>true</SendToKSeF></BarCode></BarCodes>");

            // BarCode[2] is the second barcode (592), just ticked.
            var result = Engine.ExecuteOperation(new ExecuteOperationArgs("/Product/BarCodes", "ValueChanged", product, Params(("IsEdited", true),
                ("EventParams", new ExecuteEventOperationParams { FieldName = "SendToKSeF", FieldPath = "/Product/BarCodes/BarCode[2]/SendToKSeF", OldValue = false, NewValue = true }))));

            // The one just ticked stays, another of its unit is cleared, the other unit's is kept.
            Assert.Equal(new[] { "false", "true", "true" }, ((XDocument)result.ResultData).Root.Element("BarCodes").Elements().Select(b => (string)b.Element("SendToKSeF")));
        }

        [Fact]
        public void APriceHistoryOpensInAWindowThatReadsItWithAWaitCursor()
        {
            // Every dialog is answered with OK.
            using (FormUser.Answering(form => Common.Interfaces.MessageResult.OK))
            {
                // Product 7 has an id, so its price history window opens.
                Engine.ExecuteOperation(new ExecuteOperationArgs("/Product", "OpenPriceHistory", Product("<Id>7</Id>"), Params(("Id", 7))));
                // A product with Id 0 opens nothing.
                Engine.ExecuteOperation(new ExecuteOperationArgs("/Product", "OpenPriceHistory", Product("<Id>0</Id>"), Params(("IsEdited", true))));

                // A product with no id yet has no history.
                Assert.Equal(new[] { "Historia cen" }, FormUser.Shown);
            }
            // The window's own service (PriceHistory's Read) shows the Shell's wait cursor first.
            AtTheShellsWindow(Record.Exception(() => Engine.ExecuteOperation(new ExecuteOperationArgs("/PriceHistory", "Read", null, Params(("productId", 7))))));
        }

        // ---- 18 KSeF XML, FA(1) ----

        [Fact]
        public void TheEInvoiceBuilderOfFA1ReadsItsDocumentAndThenTheTradeProgramsDocument()
        {
            // FA(1) from the Company container's factory.
            var fa1 = Company.Value.Resolve<PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive.IEArchiveInvoiceServiceFactory>()
                .GetInvoiceService(PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive.EArchiveInvoiceVersions.V1);
            // CreateInvoice returns an empty FA(1) invoice object.
            var invoice = Assert.IsType<Symfonia.PL.Common.eArchive.DTO.Faktura>(fa1.CreateInvoice());

            // The sale document from the company database first, then the trade program's own document object
            // (BDokumentSp) from its XFactory, which is not here.
            FromTheCompanyDatabase(Record.Exception(() => Shell.Value.Resolve<PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive.IEArchiveInvoiceServiceFactory>()
                .GetInvoiceService(PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive.EArchiveInvoiceVersions.V1).FillInvoice(invoice, 5, Symfonia.PL.Common.eArchive.DTO.InvoiceBoundEnumType.Sale)));
            // With the Company fakes, the database read passes and the call fails later in dynamic
            // binding, with a RuntimeBinderException.
            Assert.Throws<Microsoft.CSharp.RuntimeBinder.RuntimeBinderException>(() => fa1.FillInvoice(invoice, 5, Symfonia.PL.Common.eArchive.DTO.InvoiceBoundEnumType.Sale));
        }

        // ---- 19 KSeF status refresh, 21 KSeF QR links ----

        [Fact]
        public void RefreshingKsefStatusesIsQueuedOnTheWindowsDispatcher()
        {
            // Resolved from the plain Shell container.
            var refresh = Shell.Value.Resolve<PrilaDex.Handel.Interfaces.Services.KSeF.IRefreshKsefStatusService>();

            // The refresh (the busy message, the documents' KSeF data from the company database, the e-archive service's
            // statuses kept by InvoiceStatusService) is queued on the calling thread's WPF dispatcher: Mono's WindowsBase
            // does not serve BeginInvoke.
            var x = Record.Exception(() => refresh.RefreshKsefStatus(new List<int> { 1, 2 }));
            // Passes only for a NotImplementedException whose stack trace goes through
            // RefreshKsefStatus.
            Assert.True(x is NotImplementedException && x.StackTrace.Contains("RefreshKsefStatus"), x?.ToString());
        }

        [Theory]
        [InlineData(41, 1, "UtQp9Gpc51y+u3xApZjIjgkpZ01js+J8KflSPW8WzIE=", "01-02-2026/UtQp9Gpc51y-u3xApZjIjgkpZ01js-J8KflSPW8WzIE", false)] // sent on its issue date
        [InlineData(42, 3, "lATJzw6X/Ms03WnpGrSbTGVSFTXjRaDZWMYQccW6oZU=", "02-02-2026/lATJzw6X_Ms03WnpGrSbTGVSFTXjRaDZWMYQccW6oZU", true)]  // sent later: offline
        public void AnInvoicesQrCodeLinksToItsKsefVerification(int id, int ksefDay, string hash, string link, bool offline)
        {
            // The issue day is id - 40 (41 → 1, 42 → 2). Issued and sent on the same day gives
            // online, a later KSeF day gives offline. This adds ids 41 and 42 to the shared
            // KsefDocuments.
            KsefDocuments[id] = new PrilaDex.Handel.Interfaces.DTO.Ksef.KsefDocumentDTO { IsSaleDocument = true, IsKsefDocument = true, KsefNumber = "5260000000-20260201-0100001AF629-AF",
                IssueDate = new DateTime(2026, 2, id - 40), KsefIssueDate = new DateTime(2026, 2, ksefDay), SellerNip = "5260000000", ContextNip = "5260000000", Hash = hash };
            // The Company container, whose fake GetDocument returns the entry just added.
            var print = Company.Value.Resolve<PrilaDex.Handel.Interfaces.Services.KSeF.IKsefPrintService>();

            // The link is the fixed path with the seller NIP, then the issue date as dd-MM-yyyy,
            // then the hash with '+' → '-' and '/' → '_' and the trailing '=' dropped.
            Assert.Equal("https://qr.ksef.mf.gov.pl/invoice/5260000000/" + link, print.GetDocumentQRLink(id));
            // The file name carries the id, so the two cases write separate files.
            var path = print.CreateQrCodesBitmap(id, $"ksef-qr-{id}.bmp", 900, 400);
            using (var bitmap = new System.Drawing.Bitmap(path))
            {
                // The invoice's code is always drawn in the first stripe.
                Assert.True(DarkPixels(bitmap, 0) > 20000);
                // Offline, the certificate's code needs the issuer's KSeF offline certificate, not here: its message instead.
                Assert.Equal(offline, DarkPixels(bitmap, 600) > 0);
                Assert.True(DarkPixels(bitmap, 600) < 20000);
            }
            // Removes the temporary bitmap.
            System.IO.File.Delete(path);
            // For offline only, the certificate link throws NotSupportedException with the
            // offline-certificate message.
            if (offline)
                Assert.StartsWith("Kod QR certyfikatu wymaga certyfikatu KSeF typu Offline", Assert.Throws<NotSupportedException>(() => print.GetCertificateQRLink(id)).Message);
        }

        // ---- 20 KSeF export, import: files ----

        [Fact]
        public void KsefInvoicesAreSavedAsFA3FilesAndReadBackForTheEArchiveImport()
        {
            // The job's import asks for its files in the Shell's window.
            AtTheShellsWindow(Record.Exception(() => Shell.Value.Resolve<PrilaDex.Handel.Interfaces.Services.IKsefInvoiceImportEksportService>().ImportInvoices()));

            // The conversion service turns a FakturaV3 into its XML string.
            var convert = Shell.Value.Resolve<Symfonia.PL.Common.eArchive.API.Interfaces.IKsefInvoiceConvertService>();
            // A domestic invoice with rows at 23 and 8.
            var sale = convert.ConvertToXML(Invoice("FVS 1/2026", ("Stół", "23", 100m, 23m), ("Noga", "8", 50m, 4m)));
            // A single NP_I row, so Invoice gives it the EU buyer.
            var export = convert.ConvertToXML(Invoice("FVS 2/2026", ("Montaż", "NP_I", 200m, 0m)));
            // A unique folder per run, removed in finally.
            var folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ksef-" + Guid.NewGuid());
            System.IO.Directory.CreateDirectory(folder);
            try
            {
                // One file a document, named by its id and number; XML that is not well-formed is reported.
                var messages = Shell.Value.Resolve<Symfonia.PL.Common.eArchive.API.Interfaces.IInvoiceFileExportService>()
                    .ExportInvoicesV3(new List<(string, int)> { (sale, 4), (export, 5), ("<Faktura>", 6) }, folder);
                // Only the malformed "<Faktura>" of id 6 is reported; the others are saved.
                Assert.StartsWith("Nie zapisano faktury dokumentu o identyfikatorze '6': ", messages.Single().Message);
                // Sorted by name, so id 4's file comes first.
                var files = System.IO.Directory.GetFiles(folder).OrderBy(f => f).ToList();
                // '/' in the number becomes '_' in the file name: "FVS 1/2026" → "4_FVS
                // 1_2026.xml".
                Assert.Equal(new[] { "4_FVS 1_2026.xml", "5_FVS 2_2026.xml" }, files.Select(System.IO.Path.GetFileName));

                // The FA(3) structure: the totals by rate, the rows' rates, the parties (the paths the job's protected areas name).
                string Fields(string file, params string[] names) => string.Join(" ", XDocument.Load(file).Descendants()
                    .Where(e => names.Contains(e.Name.LocalName) && !e.HasElements).Select(e => e.Name.LocalName + "=" + e.Value));
                // Rate 23 goes to P_13_1/P_14_1 and rate 8 to P_13_2/P_14_2. P_15 = 100 + 23 + 50
                // + 4 = 177.00. The seller's NIP comes before the buyer's.
                Assert.Equal("NIP=5260000000 NIP=7770000000 P_2=FVS 1/2026 P_13_1=100.00 P_14_1=23.00 P_13_2=50.00 P_14_2=4.00 P_15=177.00 P_11=100.00 P_12=23 P_11=50.00 P_12=8",
                    Fields(files[0], "NIP", "NrVatUE", "P_2", "P_13_1", "P_14_1", "P_13_2", "P_14_2", "P_13_8", "P_15", "P_11", "P_12"));
                // NP_I goes to P_13_8, and each row's P_12 reads "np I". The buyer is identified
                // by NrVatUE instead of NIP.
                Assert.Equal("NIP=5260000000 NrVatUE=123456789 P_2=FVS 2/2026 P_13_8=200.00 P_15=200.00 P_11=200.00 P_12=np I",
                    Fields(files[1], "NIP", "NrVatUE", "P_2", "P_13_1", "P_14_1", "P_13_8", "P_15", "P_11", "P_12"));

                // Read back: a file that is no KSeF invoice is reported, the invoices go to the e-archive service (not here).
                System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "notatka.xml"), "<Notatka/>");
                // Two exported files and notatka.xml, sorted, with a non-existent brak.xml
                // appended last.
                var imported = Shell.Value.Resolve<Symfonia.PL.Common.eArchive.API.Interfaces.IInvoiceFileImportService>()
                    .ImportInvoices(System.IO.Directory.GetFiles(folder).OrderBy(f => f).Append(System.IO.Path.Combine(folder, "brak.xml")));
                // Expected messages in order: notatka.xml is not a KSeF invoice, brak.xml cannot
                // be read, and then one message naming the two invoices that were not imported.
                Assert.Collection(imported,
                    m => Assert.Equal("Plik 'notatka.xml' nie zawiera faktury w formacie KSeF.", m.Message),
                    m => Assert.StartsWith("Nie udało się odczytać pliku 'brak.xml': ", m.Message),
                    m => Assert.StartsWith("Nie zaimportowano faktur (4_FVS 1_2026.xml, 5_FVS 2_2026.xml): Usługa e-Archiwum (KSeF, FileHub) nie jest tu skonfigurowana", m.Message));
            }
            finally
            {
                // Recursive, so the written files go with the folder.
                System.IO.Directory.Delete(folder, true);
            }
        }

        /// <summary>An FA(3) invoice of 2 March 2026 from the company (NIP 5260000000) with its rows and their VAT summary; a
        /// non-taxable one to an EU buyer (VAT-EU DE123456789), else to a Polish one (NIP 7770000000).</summary>
        static Symfonia.PL.Common.eArchive.DTO.FA3.FakturaV3 Invoice(string number, params (string name, string rate, decimal net, decimal vat)[] rows)
        {
            // True when every row is NP_I, which includes an empty row list.
            var eu = rows.All(r => r.rate == "NP_I");
            // The gross amount is the sum of net + VAT over the rows.
            return new Symfonia.PL.Common.eArchive.DTO.FA3.FakturaV3
            {
                Naglowek = new Symfonia.PL.Common.eArchive.DTO.FA3.NaglowekV3 { RodzajFaktury = "VAT", DataWystawienia = new DateTime(2026, 3, 2), KodWaluty = "PLN", Numer = number, KwotaBrutto = rows.Sum(r => r.net + r.vat) },
                Sprzedawca = Party(new Symfonia.PL.Common.eArchive.DTO.FA3.PodmiotV3Base.TDaneIdentyfikacyjneV3 { NIP = "5260000000", PelnaNazwa = "Firma" }),
                Nabywca = Party(eu ? new Symfonia.PL.Common.eArchive.DTO.FA3.PodmiotV3Base.TDaneIdentyfikacyjneV3 { KodUe = "DE", NrVatUe = "123456789", PelnaNazwa = "Kunde GmbH" }
                    : new Symfonia.PL.Common.eArchive.DTO.FA3.PodmiotV3Base.TDaneIdentyfikacyjneV3 { NIP = "7770000000", PelnaNazwa = "Klient" }),
                Adnotacje = new Symfonia.PL.Common.eArchive.DTO.FA3.AdnotacjeV3(),
                Wiersze = rows.Select((r, i) => new Symfonia.PL.Common.eArchive.DTO.FA3.WierszV3 { Lp = i + 1, Nazwa = r.name, JM = "szt", Ilosc = 1, CenaNetto = r.net, WartoscNetto = r.net, StawkaPodatku = r.rate }).ToList(),
                PodsumowanieVat = rows.Select(r => new Symfonia.PL.Common.eArchive.DTO.FA3.PodsumowanieVatV3 { StawkaPodatku = r.rate, WartoscNetto = r.net, KwotaVat = r.vat }).ToList(),
            };
        }

        /// <summary>
        /// Wraps the identification with a fixed Polish address.
        /// </summary>
        static Symfonia.PL.Common.eArchive.DTO.FA3.PodmiotV3 Party(Symfonia.PL.Common.eArchive.DTO.FA3.PodmiotV3Base.TDaneIdentyfikacyjneV3 id) =>
            new Symfonia.PL.Common.eArchive.DTO.FA3.PodmiotV3 { DaneIdentyfikacyjne = id, Adres = new Symfonia.PL.Common.eArchive.DTO.FA3.AdresV3 { KodKraju = "PL", AdresL1 = "Prosta 1, 00-001 Warszawa" } };
    }
}
