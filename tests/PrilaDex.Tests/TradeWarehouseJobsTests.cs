/*
 * Runs purchase, stock, delivery, customer order and offer operations through
 * IMainDataOperationsService, resolved from a HeadlessShell container on which a user has been
 * logged on. Each test writes the document as an XML string. Run wraps it, with named parameters,
 * into ExecuteOperationArgs and either executes it or only asks CanExecuteOperation. The test then
 * checks the error messages, the result values, the rewritten args.Data or ResultData, or the
 * exception and its stack trace. Two lazily built containers are shared: Shell keeps the shell's
 * own registrations, and Faked replaces four repositories with Fake instances that write the
 * arguments they get into static lists. Where an operation reaches SQL Server, the expected
 * outcome is a SqlException or the type-initialization failure of one of the two EF contexts.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Purchases;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.Offers;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Services;
using Prism.Unity;
using Unity;
using Xunit;
using DocumentType = PrilaDex.Handel.BusinessLayer.Entities.DocumentType;
using IDocumentTypeRepository = PrilaDex.Handel.Core.Interfaces.Repositories.Orders.IDocumentTypeRepository;
using IProductRepository = PrilaDex.Handel.Core.Interfaces.Repositories.Products.IProductRepository;
using OfferDocumentKind = PrilaDex.Handel.BusinessLayer.Entities.OfferDocumentKind;
using Product = PrilaDex.Handel.BusinessLayer.Entities.Product;
using static PrilaDex.Tests.Fakes;

namespace PrilaDex.Tests
{
    /// <summary>
    /// 001's purchase, stock, delivery, customer order and offer jobs through the Shell's metadata engine
    /// (IMainDataOperationsService) and the services it hands them to, with a user logged on as the launch flow
    /// does. Where a job's own logic sits above the company database, its repository is answered by a fake.
    /// </summary>
    public class TradeWarehouseJobsTests
    {
        /// <summary>
        /// Built on the first Run or CanRun that uses no explicit container, then reused by every
        /// later test. LoggedOn(null) registers nothing over the shell's container.
        /// </summary>
        private static readonly Lazy<IUnityContainer> Shell = new Lazy<IUnityContainer>(() => LoggedOn(null));

        /// <summary>The company database's answers to the jobs whose logic is above it, and what they were asked.</summary>
        private static readonly List<int> ArchiveGuidsAskedFor = new List<int>();
        /// <summary>
        /// Ids passed to GetProduct. The split test clears this list and then expects exactly one
        /// request, for product 4.
        /// </summary>
        private static readonly List<int> ProductsAskedFor = new List<int>();
        /// <summary>
        /// Each OfferDocumentKind handed to Add. It stays empty when the kind window closes without
        /// being confirmed.
        /// </summary>
        private static readonly List<OfferDocumentKind> KindsAdded = new List<OfferDocumentKind>();
        /// <summary>
        /// A second container, separate from Shell. The callback registers its instances before the
        /// user is logged on, so whatever the log-on or a later Resolve asks for already gets these
        /// registrations in place of the shell's.
        /// </summary>
        private static readonly Lazy<IUnityContainer> Faked = new Lazy<IUnityContainer>(() => LoggedOn(c =>
        {
            // Id 7 is the only id that has an archive guid, and it gets a new one on every call.
            // Any other id gets null, so the archived copy is not fetched for it.
            c.RegisterInstance(Fake<IPurchaseDocumentRepository>(("GetDocumentSodGuidByDocumentId", a =>
            {
                ArchiveGuidsAskedFor.Add((int)a[0]);
                return (int)a[0] == 7 ? Guid.NewGuid() : (Guid?)null;
            })));
            // Each product comes back with the id it was asked for and a fixed SupplyTemplate,
            // which is what the split window receives as the product's template.
            c.RegisterInstance(Fake<IProductRepository>(("GetProduct", a =>
            {
                ProductsAskedFor.Add((int)a[0]);
                return new Product { Id = (int)a[0], SupplyTemplate = "D#N" };
            })));
            // Any lookup by character returns one document type with Id 12. That is the
            // DocumentTypeId the CreateOffer test expects on the form it opens.
            c.RegisterInstance(Fake<IDocumentTypeRepository>(("GetByCharacter", a => new List<DocumentType> { new DocumentType { Id = 12 } })));
            // Add records the kind and returns null. GetById returns null for every id, so opening
            // kind 5 for editing finds nothing.
            c.RegisterInstance(Fake<IOfferDocumentKindsRepository>(("Add", a => { KindsAdded.Add((OfferDocumentKind)a[0]); return null; }), ("GetById", a => null)));
        }));

        /// <summary>
        /// Starts a HeadlessShell, lets the caller register over its container, and logs on user 3
        /// (JAN). The callback runs before the log-on, so the replacement registrations are in
        /// place for it. The container returned is the one the engine is resolved from.
        /// </summary>
        private static IUnityContainer LoggedOn(Action<IUnityContainer> companyDatabase)
        {
            var shell = new HeadlessShell();
            shell.Run();
            var c = shell.Container.GetContainer();
            companyDatabase?.Invoke(c);
            ((LoginService)c.Resolve<ILoginService>()).LogOn(new User { Id = 3, Login = "JAN" });
            return c;
        }

        /// <summary>SQL Server's own error; under Mono EF stops before it, as it lists the types of the program's assembly.</summary>
        private static bool FromTheCompanyDatabase(Exception x) => x?.GetBaseException() is SqlException
            || x is TypeInitializationException t && (t.TypeName == typeof(TradeDbContext).FullName || t.TypeName == typeof(PrilaDex.Handel.Dal.Metadata.MetadataTradeDbContext).FullName);

        /// <summary>
        /// Executes on the shared Shell container. It returns the args as well as the result,
        /// because the ValueChanged tests read the changed document back from args.Data, not from
        /// ResultData.
        /// </summary>
        private static (OperationResult result, ExecuteOperationArgs args) Run(string path, string operation, string data, params (string name, object value)[] parameters)
        {
            return Run(Shell.Value, false, path, operation, data, parameters);
        }

        /// <summary>
        /// Only CanExecuteOperation is asked, so the operation's body never runs. The answer comes
        /// from the document XML and the IsEdited parameter.
        /// </summary>
        private static bool CanRun(string path, string operation, string data, params (string name, object value)[] parameters)
        {
            return Run(Shell.Value, true, path, operation, data, parameters).result.CanExecute;
        }

        /// <summary>
        /// Builds ExecuteOperationArgs from the path, the operation name and the parsed XML; null
        /// data stays null. Each named parameter is copied into OperationParams, and a later entry
        /// with the same name overwrites an earlier one. The call then goes to CanExecuteOperation
        /// or ExecuteOperation, depending on canExecute.
        /// </summary>
        private static (OperationResult result, ExecuteOperationArgs args) Run(IUnityContainer c, bool canExecute, string path, string operation, string data, params (string name, object value)[] parameters)
        {
            // XDocument.Parse throws on malformed XML, so a mistyped test document fails here
            // before the engine is reached.
            var args = new ExecuteOperationArgs(path, operation, data == null ? null : XDocument.Parse(data));
            foreach (var (name, value) in parameters)
                args.OperationParams[name] = value;
            var engine = c.Resolve<IMainDataOperationsService>();
            return (canExecute ? engine.CanExecuteOperation(args) : engine.ExecuteOperation(args), args);
        }

        /// <summary>
        /// Builds the event parameters for a ValueChanged call. FieldName is the last path segment:
        /// /PurchaseDocument/SplitPayment gives SplitPayment. A path without a slash gives the
        /// whole string, because LastIndexOf returns -1 and Substring(0) follows.
        /// </summary>
        private static ExecuteEventOperationParams Changed(string path, object oldValue, object newValue)
        {
            return new ExecuteEventOperationParams { FieldPath = path, FieldName = path.Substring(path.LastIndexOf('/') + 1), OldValue = oldValue, NewValue = newValue };
        }

        /// <summary>
        /// Keeps only the texts of messages whose severity IsErrorSeverity accepts, in message
        /// order, so warnings drop out. Tests compare these arrays for exact equality, which means
        /// both order and duplicates count.
        /// </summary>
        private static string[] Errors(OperationResult result) => result.Messages.Where(m => OperationResult.IsErrorSeverity(m.Severity)).Select(m => m.Message).ToArray();

        // 10. Purchase documents: edit, issue, correct.

        [Theory]
        [InlineData("Issue", true, false, false, true)]          // being edited and not yet issued
        [InlineData("Issue", true, true, false, false)]          // issued already
        [InlineData("Issue", false, false, false, false)]        // not being edited
        [InlineData("DocCorrection", false, true, false, true)]  // an issued document, not being edited
        [InlineData("DocCorrection", false, true, true, false)]  // cancelled
        [InlineData("DocCorrection", true, true, false, false)]  // being edited
        [InlineData("ModifyVAT", true, false, false, true)]
        [InlineData("ModifyVAT", false, false, false, false)]
        public void PurchaseDocumentOperationsFollowEditModeAndState(string operation, bool edited, bool issued, bool canceled, bool expected)
        {
            // IsIssued and Canceled are written as lowercase true or false. For example, the first
            // row, Issue on an edited document that is not issued, expects true. The same document
            // with IsIssued true expects false.
            var doc = $"<PurchaseDocument><Id>5</Id><IsIssued>{(issued ? "true" : "false")}</IsIssued><Canceled>{(canceled ? "true" : "false")}</Canceled></PurchaseDocument>";

            // IsEdited is the only parameter. Every row also gives Id 5, so the rows differ only
            // in edit mode and the two state flags.
            Assert.Equal(expected, CanRun("/PurchaseDocument", operation, doc, ("IsEdited", edited)));
        }

        [Fact]
        public void IssuingAPurchaseDocumentSavesItFirstAndSoGoesToTheCompanyDatabase()
        {
            // The connection string is static and shared, so it is saved here and restored in
            // finally. Without that, later tests would keep pointing at this server.
            var loggedOn = ConnectionStringSupplier.ConnectionString;
            // Connect Timeout=3 limits how long the connection attempt waits before SQL Server's
            // failure surfaces as a SqlException.
            ConnectionStringSupplier.ConnectionString = "Data Source=localhost;Initial Catalog=PrilaDexHM;User ID=sa;Password=;Connect Timeout=3";
            try
            {
                // Record.Exception captures the failure instead of failing the test. If nothing
                // throws it returns null, and the assertion below then fails, with an empty
                // message.
                var e = Record.Exception(() => Run("/PurchaseDocument", "Issue", "<PurchaseDocument><Id>5</Id><DocumentTypeShortcut>FZ</DocumentTypeShortcut></PurchaseDocument>", ("IsEdited", true)));

                // The save without validation (the document's own UpdateWithoutValidation, through the engine) keeps it in the document buffer.
                Assert.True(FromTheCompanyDatabase(e), e?.ToString());
                // The two frames show that the failure came from the save inside the issue path,
                // not from an earlier check of the issue.
                Assert.Contains("PurchaseDocumentDataOperationsService.ExecuteIssueDocument", e.StackTrace);
                Assert.Contains("DocumentToXMLToSQLRepository.SaveDocumentFromXML", e.StackTrace);
            }
            finally { ConnectionStringSupplier.ConnectionString = loggedOn; }
        }

        [Fact]
        public void ModifyingVatNeedsPositionsAndIsCalculatedByTheTradeProgram()
        {
            // A document without positions is refused with this single message before any figure
            // is calculated.
            var empty = Run("/PurchaseDocument", "ModifyVAT", "<PurchaseDocument><Id>5</Id></PurchaseDocument>", ("IsEdited", true)).result;
            Assert.Equal(new[] { "Modyfikacja VAT możliwa jest tylko dla dokumentu zawierającego pozycje." }, Errors(empty));

            // With a rate and a position, the window's figures are calculated by the trade program (not here).
            var e = Record.Exception(() => Run("/PurchaseDocument", "ModifyVAT", "<PurchaseDocument><Id>5</Id><VatRates><VatRate><Id>1</Id></VatRate></VatRates>"
                + "<DocumentPositions><PurchasePosition><VatRateId>1</VatRateId></PurchasePosition></DocumentPositions></PurchaseDocument>", ("IsEdited", true)));
            // One VAT rate, and a position that refers to it, pass the positions check. The
            // calculation that follows throws NotSupportedException, and its frame names the
            // calculator.
            Assert.IsType<NotSupportedException>(e);
            Assert.Contains("HmfDocumentCalculator", e.StackTrace);
        }

        [Theory]
        [InlineData("VoluntarySplitPayment", true, false, true, true)] // a voluntary split payment is a split payment
        [InlineData("SplitPayment", true, false, false, false)]        // no split payment, no voluntary one
        public void VoluntarySplitPaymentGoesWithSplitPayment(string field, bool voluntary, bool split, bool expectedVoluntary, bool expectedSplit)
        {
            // bool.ToString gives True or False, so the value is lowercased for XML. The (bool)
            // cast on the element later reads it back.
            var doc = $"<PurchaseDocument><Id>5</Id><VoluntarySplitPayment>{voluntary.ToString().ToLower()}</VoluntarySplitPayment><SplitPayment>{split.ToString().ToLower()}</SplitPayment></PurchaseDocument>";

            // The old value passed is the negation of the new one, so the event reports a real
            // change. Row one sets VoluntarySplitPayment to true while SplitPayment is false, and
            // ends with both true. Row two clears SplitPayment while the voluntary flag is true,
            // and ends with both false.
            var (result, args) = Run("/PurchaseDocument", "ValueChanged", doc, ("IsEdited", true), ("EventParams", Changed("/PurchaseDocument/" + field, !voluntary, voluntary)));

            Assert.Empty(Errors(result));
            // The handler writes its changes into the args' own XDocument, so the flags are read
            // from args.Data.
            var data = ((XDocument)args.Data).Root;
            Assert.Equal(expectedVoluntary, (bool)data.Element("VoluntarySplitPayment"));
            Assert.Equal(expectedSplit, (bool)data.Element("SplitPayment"));
        }

        [Fact]
        public void CorrectingAPurchaseDocumentAsksTheUsersRightFromTheCompanyDatabase()
        {
            // An issued document that is not being edited is allowed a correction by its state, so
            // execution goes on to the permission check.
            var e = Record.Exception(() => Run("/PurchaseDocument", "DocCorrection", "<PurchaseDocument><Id>5</Id><IsIssued>true</IsIssued></PurchaseDocument>", ("IsEdited", false)));

            // Right HMF2230, read by the permissions manager from the database the log-on opens (none here, or no server).
            Assert.Contains("PermissionsManager.VerifyAccess", e?.StackTrace ?? "");
            // Two outcomes are accepted: the server cannot be reached, which gives a SqlException,
            // or the log-on named no database, which gives the message text matched here.
            Assert.True(e.GetBaseException() is SqlException || e.GetBaseException().Message.Contains("Nie wskazano bazy danych"), e.ToString());
        }

        [Fact]
        public void TheCorrectedInvoiceIsChosenFromCandidatesInTheCompanyDatabase()
        {
            // Resolved directly, not through the engine.
            var service = Shell.Value.Resolve<IChooseCorrectedDocumentService>();

            // The window's candidates are read from the database, so the call fails there before
            // anything is shown.
            var e = Record.Exception(() => service.ShowChooseCorrectedDocumentWindow("Hurtownia ABC", "5260250274", 123m, 100m, 23m, "PLN", "FV 7/2026", new DateTime(2026, 3, 2), ""));

            Assert.True(FromTheCompanyDatabase(e), e?.ToString());
        }

        [Fact]
        public void TheSuppliersBankAccountFieldShowsTheContractorsAccountsInTheTradeProgram()
        {
            // The operation has to be listed for the field path itself, not only for the document.
            Assert.Contains(Shell.Value.Resolve<IMainDataOperationsService>().GetOperations("/PurchaseDocument/BankAccountId"),
                o => o.OperationName == "ShowContractorBankAccountsDetails");

            // No contractor: nothing to show. A contractor: its accounts are a window of the trade program (not here).
            Assert.Empty(Errors(Run("/PurchaseDocument/BankAccountId", "ShowContractorBankAccountsDetails", "<PurchaseDocument><Id>5</Id></PurchaseDocument>").result));
            // With ContractorId 4, the operation goes on to the accounts window and throws
            // NotSupportedException, whereas without a contractor it ended with no errors.
            Assert.IsType<NotSupportedException>(Record.Exception(() =>
                Run("/PurchaseDocument/BankAccountId", "ShowContractorBankAccountsDetails", "<PurchaseDocument><Id>5</Id><ContractorId>4</ContractorId></PurchaseDocument>")));
        }

        // 11. The archived copy of a purchase document.

        [Fact]
        public void TheArchivedCopyIsFetchedOnlyForASavedDocumentWithAnArchiveGuid()
        {
            (OperationResult result, ExecuteOperationArgs args) View(int id) => Run(Faked.Value, false, "/PurchaseDocument", "ViewDocumentInEDokumenty", $"<PurchaseDocument><Id>{id}</Id></PurchaseDocument>");
            // The list is shared through the Faked container. It is locked while it is cleared and
            // checked, so it holds only this test's calls.
            lock (ArchiveGuidsAskedFor)
            {
                ArchiveGuidsAskedFor.Clear();

                // Id 0 means an unsaved document. No guid is asked for, which is why the list
                // holds only 6 after both calls.
                Assert.Empty(Errors(View(0).result));
                // Id 6 is asked for and gets null, so nothing more is done and no error results.
                Assert.Empty(Errors(View(6).result));
                Assert.Equal(new[] { 6 }, ArchiveGuidsAskedFor);

                // With a guid, the address is fetched from the online archive on the WPF dispatcher (Mono has none).
                var e = Record.Exception(() => View(7));
                // Id 7 has a guid, so the fetch goes on to ShowDocumentInSed and throws
                // NotImplementedException. The list now holds 6 and then 7.
                Assert.IsType<NotImplementedException>(e);
                Assert.Contains("ShowDocumentInSed", e.StackTrace);
                Assert.Equal(new[] { 6, 7 }, ArchiveGuidsAskedFor);
            }
        }

        // 12. Stock documents.

        [Theory]
        [InlineData(true, false, "<RelatedDocuments><RelatedDocument><Id>41</Id><DocumentTypeId>16</DocumentTypeId></RelatedDocument><RelatedDocument><Id>42</Id><DocumentTypeId>45</DocumentTypeId></RelatedDocument><RelatedDocument><Id>43</Id><DocumentTypeId>3</DocumentTypeId></RelatedDocument></RelatedDocuments>", "16:41 45:42")]
        [InlineData(false, false, "<DocumentPositions><InventoryPosition><Reservations><Reservation><Id>7</Id></Reservation><Reservation><Id>0</Id></Reservation></Reservations></InventoryPosition></DocumentPositions>", "152:7")]
        [InlineData(false, true, "<DocumentPositions><InventoryPosition><Reservations><Reservation><Id>7</Id></Reservation></Reservations></InventoryPosition></DocumentPositions>", "")]
        public void AStockDocumentIsLockedWithTheDocumentsAndReservationsItsEditingMayChange(bool hasRelatedTradeDocuments, bool issued, string related, string expected)
        {
            // A numbered release document whose issue state and related-documents flag come from
            // the row. The row's XML is spliced in after them. Row one: related types 16 and 45
            // lock ids 41 and 42, while type 3 gives no lock. Row two: reservation 7 is locked as
            // type 152, and the reservation with Id 0 is skipped. Row three: an issued document
            // locks nothing.
            var doc = $"<InventoryDocument><Id>8</Id><DocumentNumber>WZ 1/2026</DocumentNumber><IsRelease>true</IsRelease><IsIssued>{issued.ToString().ToLower()}</IsIssued>"
                + $"<HasRelatedTradeDocuments>{hasRelatedTradeDocuments.ToString().ToLower()}</HasRelatedTradeDocuments>{related}</InventoryDocument>";

            var result = Run("/InventoryDocument", "QueryLock", doc, ("IsEdited", false)).result;

            // #LockedResources may be absent when nothing is locked. It is then read as an empty
            // list, which joins to an empty string.
            var locks = result.ResultValues.TryGetValue("#LockedResources", out var value) ? (List<LockDefinition>)value : new List<LockDefinition>();
            Assert.Equal(expected, string.Join(" ", locks.Select(l => l.LockType + ":" + l.RecordId)));
            // The error message for a failed lock is present exactly when at least one lock is
            // expected.
            Assert.Equal(expected.Length > 0, result.ResultValues.ContainsKey("LockResourcesErrorMessage"));
        }

        [Fact]
        public void TheRelatedSaleAndOrderDocumentsAreRefreshedAfterTheStockDocument()
        {
            // Related types 16 and 45 map to tables DK and ZO. Type 9999 maps to none, so only two
            // of the three related documents are refreshed.
            var doc = "<InventoryDocument><HasRelatedTradeDocuments>true</HasRelatedTradeDocuments><RelatedDocuments><RelatedDocument><Id>41</Id><DocumentTypeId>16</DocumentTypeId></RelatedDocument>"
                + "<RelatedDocument><Id>42</Id><DocumentTypeId>45</DocumentTypeId></RelatedDocument><RelatedDocument><Id>43</Id><DocumentTypeId>9999</DocumentTypeId></RelatedDocument></RelatedDocuments></InventoryDocument>";

            // The result is read as a plain IEnumerable, and each item's TableName and RecordId
            // through reflection, so the item type is never named in this file.
            var updates = (System.Collections.IEnumerable)Run("/InventoryDocument", "QueryBasUpdate", doc, ("IsEdited", false)).result.ResultValues["BasUpdate"];

            Assert.Equal(new[] { "DK 41", "ZO 42" }, updates.Cast<object>().Select(u => u.GetType().GetProperty("TableName").GetValue(u) + " " + u.GetType().GetProperty("RecordId").GetValue(u)));
        }

        [Fact]
        public void IssuingAStockDocumentReadsItsPrintChoiceFromTheCompanyDatabase()
        {
            // Issue is available while the document is edited. HmImported true makes it
            // unavailable, even though the document is still edited.
            Assert.True(CanRun("/InventoryDocument", "Issue", "<InventoryDocument><Id>8</Id></InventoryDocument>", ("IsEdited", true)));
            Assert.False(CanRun("/InventoryDocument", "Issue", "<InventoryDocument><Id>8</Id><HmImported>true</HmImported></InventoryDocument>", ("IsEdited", true)));

            var e = Record.Exception(() => Run("/InventoryDocument", "Issue", "<InventoryDocument><Id>8</Id><DocumentTypeShortcut>WZ</DocumentTypeShortcut></InventoryDocument>",
                ("IsEdited", true), ("CommandOperationTags", "NoConfirmDlg")));

            // Whether to print after issuing is kept per document type in the company's profile.
            Assert.True(FromTheCompanyDatabase(e), e?.ToString());
            // The frame shows the issue reached the per-document-type print setting before the
            // database failed.
            Assert.Contains("IsPrintReportChecked", e.StackTrace);
        }

        [Theory]
        [InlineData(null, 4, "Brak aktywnego wiersza")]
        [InlineData(0, 0, "Brak wybranego towaru")]
        [InlineData(0, 4, null)] // the product's record, for the form's units and settlement method
        public void ALinesDeliveriesAreShownForAFocusedLineWithAProduct(int? focused, int productId, string error)
        {
            // The line has one delivery of 3. A productId of 0 means no product is chosen on the
            // line.
            var doc = $"<InventoryDocument><Id>8</Id><DocumentPositions><InventoryPosition><ProductId>{productId}</ProductId><Deliveries><Delivery><Id>2</Id><DeliveredQuantity>3</DeliveredQuantity></Delivery></Deliveries></InventoryPosition></DocumentPositions></InventoryDocument>";

            OperationResult result = null;
            // result stays null if the call throws. Row one has no focused line, row two a focused
            // line without a product. Both end with their single error. Row three reads the
            // product from the database, so an exception is asserted for it instead of messages.
            var e = Record.Exception(() => result = Run("/InventoryDocument/DocumentPositions/InventoryPosition/Quantity", "ShowPositionDeliveryDetails", doc, ("IsEdited", false), ("FocusedItem", focused)).result);

            if (error == null)
                Assert.True(FromTheCompanyDatabase(e), e?.ToString());
            else
                Assert.Equal(new[] { error }, Errors(result));
        }

        [Fact]
        public void ANewReservationTypeGoesToTheLinesNothingWasReleasedFrom()
        {
            // A release from inventory 1, with the document's reservation type changed from 1 to
            // 0. The first line has nothing completed and 4 reserved from inventory 1. The second
            // has 2 completed and 4 reserved.
            var doc = "<InventoryDocument><Id>8</Id><IsRelease>true</IsRelease><InventoryId>1</InventoryId><ReservationType>0</ReservationType><DocumentPositions>"
                + "<InventoryPosition><ReservationType>1</ReservationType><CompletedQuantity>0</CompletedQuantity><EvidenceQuantity>4</EvidenceQuantity><ReservationQuantity>4</ReservationQuantity>"
                + "<Reservations><Reservation><ReservedQuantity>4</ReservedQuantity><InventoryId>1</InventoryId></Reservation></Reservations></InventoryPosition>"
                + "<InventoryPosition><ReservationType>1</ReservationType><CompletedQuantity>2</CompletedQuantity><ReservationQuantity>4</ReservationQuantity></InventoryPosition></DocumentPositions></InventoryDocument>";

            var (result, args) = Run("/InventoryDocument", "ValueChanged", doc, ("IsEdited", true), ("EventParams", Changed("/InventoryDocument/ReservationType", 1, 0)));

            Assert.Empty(Errors(result));
            var lines = ((XDocument)args.Data).Root.Element("DocumentPositions").Elements("InventoryPosition").ToList();
            // Without reservation the line reserves nothing; the line already partly released keeps its reservations.
            Assert.Equal(new[] { "0", "1" }, lines.Select(l => (string)l.Element("ReservationType")));
            // The first line's reservation drops to 0. The second keeps both its type 1 and its 4.
            Assert.Equal(new[] { 0m, 4m }, lines.Select(l => (decimal)l.Element("ReservationQuantity")));
        }

        // 13. Deliveries on a stock document line.

        [Theory]
        [InlineData(null, "5", "false", "0", "Brak aktywnego wiersza")]
        [InlineData(0, "0", "false", "0", "Nie można podzielić dostawy. Ilość w dostawie powinna być większa od zera.")]
        [InlineData(0, "5", "true", "0", "Nie można podzielić dostawy. Numer dostawy podlega kontroli unikalności.")]
        [InlineData(0, "5", "false", "2", "Nie można podzielić dostawy. Można podzielić tylko nową dostawę.")]
        public void OnlyANewDeliveryWithAQuantityAndNoUniqueNumberIsSplit(int? focused, string quantity, string unique, string released, string error)
        {
            // Each row breaks one condition: no focused line, a zero quantity, unique numbering,
            // or 2 already released. Each row expects exactly that one error and nothing else.
            var detail = $"<PositionDeliveryDetail><ProductId>4</ProductId><Deliveries><Delivery><DeliveredQuantity>{quantity}</DeliveredQuantity><IsUniqueNumeration>{unique}</IsUniqueNumeration>"
                + $"<ReleasedQuantity>{released}</ReleasedQuantity><Number>3</Number></Delivery></Deliveries></PositionDeliveryDetail>";

            var result = Run("/PositionDeliveryDetail/Deliveries", "SplitSelectedDelivery", detail, ("IsEdited", true), ("FocusedItem", focused)).result;

            Assert.Equal(new[] { error }, Errors(result));
        }

        [Fact]
        public void SplittingADeliveryOpensTheSplitWindowWithItsOwnOperations()
        {
            // Two deliveries, of 5 and 2 pieces. FocusedItem 1 selects the second one, numbered 4.
            var detail = "<PositionDeliveryDetail><ProductId>4</ProductId><UnitOfMeasurment>szt</UnitOfMeasurment><Deliveries><Delivery><DeliveredQuantity>5</DeliveredQuantity><Number>3</Number></Delivery>"
                + "<Delivery><DeliveredQuantity>2</DeliveredQuantity><Number>4</Number></Delivery></Deliveries></PositionDeliveryDetail>";
            // The Faked container and the product list are shared. The lock keeps the single
            // expected request for product 4 from mixing with other calls.
            lock (ProductsAskedFor)
            {
                ProductsAskedFor.Clear();

                // The user asks for 3 deliveries in the split window and confirms.
                using (FormUser.Answering(form => { form.Fields.Single(f => f.Name == "NewDeliveryCount").Value = "3"; return Common.Interfaces.MessageResult.OK; }))
                {
                    // Runs on Faked, so the product the window needs comes from GetProduct and is
                    // recorded.
                    var (result, args) = Run(Faked.Value, false, "/PositionDeliveryDetail/Deliveries", "SplitSelectedDelivery", detail, ("IsEdited", true), ("FocusedItem", 1));

                    // The product's delivery template goes to the window (SplitDeliveryDataOperationsService, built by the service
                    // factory), which checks the split before it ends.
                    Assert.Equal(new[] { 4 }, ProductsAskedFor);
                    Assert.Equal(new[] { "Podział dostawy" }, FormUser.Shown);
                    // A confirmed split that passes the window's own check leaves no messages at
                    // all, not even warnings.
                    Assert.Empty(result.Messages);
                    // The second delivery (2 pieces) becomes three.
                    var quantities = ((XDocument)args.Data).Root.Element("Deliveries").Elements("Delivery").Select(d => (decimal)d.Element("DeliveredQuantity")).ToList();
                    // 2 divided into 3 parts gives 0.6667, 0.6667 and 0.6666. The last part takes
                    // the rounding remainder, so the parts still add up to 2. The first delivery
                    // stays at 5.
                    Assert.Equal(new[] { 5m, 0.6667m, 0.6667m, 0.6666m }, quantities);
                }
            }
        }

        [Theory]
        [InlineData("5", "6", true)]  // less received than already released from it
        [InlineData("6", "5", false)]
        public void AReceivedDeliveryCannotHoldLessThanWasReleased(string delivered, string released, bool refused)
        {
            // With 5 received and 6 released, Use is refused with one error. With 6 and 5, no
            // error results.
            var detail = $"<PositionDeliveryDetail><PositionId>9</PositionId><Deliveries><Delivery><DeliveredQuantity>{delivered}</DeliveredQuantity><ReleasedQuantity>{released}</ReleasedQuantity></Delivery></Deliveries></PositionDeliveryDetail>";

            var result = Run("/PositionDeliveryDetail/ExistingProductDeliveries", "Use", detail, ("IsEdited", true)).result;

            Assert.Equal(refused ? new[] { "Ilość przyjmowana nie może być mniejsza od ilości wydanej." } : new string[0], Errors(result));
        }

        // 14. Customer orders.

        [Fact]
        public void AnIssuedOrdersVersionsAreShownByTheTradeProgram()
        {
            // Only an issued order offers its versions. The same order without IsIssued gets
            // false.
            Assert.True(CanRun("/ForeignOrderDocument", "ShowForeignOrderVersions", "<ForeignOrderDocument><Id>9</Id><IsIssued>true</IsIssued></ForeignOrderDocument>", ("IsEdited", false)));
            Assert.False(CanRun("/ForeignOrderDocument", "ShowForeignOrderVersions", "<ForeignOrderDocument><Id>9</Id></ForeignOrderDocument>", ("IsEdited", false)));

            // Id 0 is an unsaved order: the call returns without error messages and does not
            // throw.
            Assert.Empty(Errors(Run("/ForeignOrderDocument", "ShowForeignOrderVersions", "<ForeignOrderDocument><Id>0</Id><IsIssued>true</IsIssued></ForeignOrderDocument>", ("IsEdited", false)).result));
            Assert.IsType<NotSupportedException>(Record.Exception(() =>
                Run("/ForeignOrderDocument", "ShowForeignOrderVersions", "<ForeignOrderDocument><Id>9</Id><IsIssued>true</IsIssued></ForeignOrderDocument>", ("IsEdited", false))));
            // A version from the list opens as an order in the trade program.
            Assert.IsType<NotSupportedException>(Record.Exception(() => Run("/ForeignOrderVersions/DocumentVersions/ForeignOrderVersion/Id", "ShowForeignOrderVersion",
                "<ForeignOrderVersions><DocumentVersions><ForeignOrderVersion><Id>77</Id></ForeignOrderVersion></DocumentVersions></ForeignOrderVersions>", ("FocusedItem", 0))));
        }

        [Fact]
        public void SavingAnIssuedOrderRunsEachOfItsSaveStepsAndSoGoesToTheCompanyDatabase()
        {
            // As in the issue test, the static connection string is swapped in and restored in
            // finally, so other tests keep theirs.
            var loggedOn = ConnectionStringSupplier.ConnectionString;
            ConnectionStringSupplier.ConnectionString = "Data Source=localhost;Initial Catalog=PrilaDexHM;User ID=sa;Password=;Connect Timeout=3";
            try
            {
                // Update is declared at several priorities by one service (the dimensions' check at 100, their fix at -1000): each runs with its own.
                var e = Record.Exception(() => Run("/ForeignOrderDocument", "Update", "<ForeignOrderDocument><Id>9</Id><IsIssued>true</IsIssued></ForeignOrderDocument>", ("IsEdited", true)));

                // The run reaches the database only if each Update step before the failing one has
                // passed.
                Assert.True(FromTheCompanyDatabase(e), e?.ToString());
            }
            finally { ConnectionStringSupplier.ConnectionString = loggedOn; }
        }

        [Fact]
        public void AnOrderVersionIsMadeByTheCompanyDatabaseWhenItsAdvanceInvoicesHaveNone()
        {
            // Resolved from Shell directly. Both calls read order 9 from the database, and each
            // one is expected to fail there on its own.
            var versions = Shell.Value.Resolve<PrilaDex.Handel.Interfaces.Metadata.Repositories.IForeignOrderVersionsRepository>();

            Assert.True(FromTheCompanyDatabase(Record.Exception(() => versions.AnyNotRelatedToVersionAdvanceInvoices(9))));
            Assert.True(FromTheCompanyDatabase(Record.Exception(() => versions.CreateForeignOrderVersion(9))));
        }

        /// <summary>
        /// Builds a division form whose original line KAWA is worth 100 gross and 81.30 net.
        /// NumberOfItemsAfterSplit is the number of lines given, and each line gets ordinal i + 1
        /// with its own gross and net values.
        /// </summary>
        private static string Division(bool grossPrice, bool summativeVat, params (decimal gross, decimal net)[] lines)
        {
            return $"<ForeignOrderPositionDivision><IsGrossPrice>{grossPrice.ToString().ToLower()}</IsGrossPrice><IsSummativeVat>{summativeVat.ToString().ToLower()}</IsSummativeVat>"
                + "<NumberOfItemsAfterSplit>" + lines.Length + "</NumberOfItemsAfterSplit><OriginalPosition><OrdinalNumber>1</OrdinalNumber><Shortcut>KAWA</Shortcut><PositionValueGross>100</PositionValueGross><PositionValueNet>81.30</PositionValueNet></OriginalPosition>"
                + "<ForeignOrderDivisionPositions>" + string.Concat(lines.Select((l, i) => $"<ForeignOrderPositionDivisionPosition><OrdinalNumber>{i + 1}</OrdinalNumber>"
                    + $"<PositionValueGross>{l.gross}</PositionValueGross><PositionValueNet>{l.net}</PositionValueNet></ForeignOrderPositionDivisionPosition>"))
                + "</ForeignOrderDivisionPositions></ForeignOrderPositionDivision>";
        }

        /// <summary>
        /// Row three, gross prices: 60 + 30 = 90 against 100, an error on the gross sum. Row four,
        /// net prices: 48.78 + 24.39 = 73.17 against 81.30, an error on the net sum. Row five gives
        /// the same net error and only warns of the gross one.
        /// </summary>
        [Theory]
        [InlineData(true, false, "100", "81.30", "", "", "Musisz dodać przynajmniej dwie pozycje.", "")]
        [InlineData(true, false, "60", "48.78", "40", "32.52", "", "")]
        [InlineData(true, false, "60", "48.78", "30", "24.39", "Suma wartości brutto pozycji po podziale: 90 nie jest zgodna z wartością brutto dzielonej pozycji: 100", "")]
        [InlineData(false, false, "60", "48.78", "30", "24.39", "Suma wartości netto pozycji po podziale: 73.17 nie jest zgodna z wartością netto dzielonej pozycji: 81.30", "")]
        // net prices with VAT on the total: the net sum must hold, the gross one is only warned of
        [InlineData(false, true, "60", "48.78", "30", "24.39", "Suma wartości netto pozycji po podziale: 73.17 nie jest zgodna z wartością netto dzielonej pozycji: 81.30", "Suma wartości brutto pozycji po podziale: 90 nie jest zgodna z wartością brutto dzielonej pozycji: 100")]
        [InlineData(false, false, "100", "81.30", "0", "0", "Wartość w pozycji 2: 0, musi być większa od zera.", "")]
        public void AnOrderLinesDivisionMustKeepItsValue(bool grossPrice, bool summativeVat, string gross1, string net1, string gross2, string net2, string error, string warning)
        {
            // An empty gross2 means a single line, which row one expects to be refused for having
            // fewer than two.
            var lines = new List<(decimal, decimal)> { (decimal.Parse(gross1), decimal.Parse(net1)) };
            if (gross2.Length > 0)
                lines.Add((decimal.Parse(gross2), decimal.Parse(net2)));

            var result = Run("/ForeignOrderPositionDivision", "Validation", Division(grossPrice, summativeVat, lines.ToArray())).result;

            // Repeated error texts are collapsed with Distinct and joined with " | ". An empty
            // expected string therefore means no errors at all.
            Assert.Equal(error, string.Join(" | ", Errors(result).Distinct()));
            // Warnings are compared on their own. Only the row with net prices and VAT on the
            // total expects one, for the gross sum of 90 against 100.
            Assert.Equal(warning, string.Join(" | ", result.Messages.Where(m => m.Severity == MessageSeverity.Warning).Select(m => m.Message)));
        }

        [Fact]
        public void DivisionLinesAreAddedEmptyAndOneAlwaysStays()
        {
            // Adding to two lines gives a third one with ordinal 3, the original's shortcut KAWA
            // and a gross value of 0. The count goes up to 3.
            var added = (XDocument)Run("/ForeignOrderPositionDivision", "ForeignOrderPositionDivisionAddPosition", Division(true, false, (60, 48.78m), (40, 32.52m))).result.ResultData;
            Assert.Equal(3, (int)added.Root.Element("NumberOfItemsAfterSplit"));
            var line = added.Root.Element("ForeignOrderDivisionPositions").Elements().Last();
            Assert.Equal(new[] { "3", "KAWA", "0" }, new[] { (string)line.Element("OrdinalNumber"), (string)line.Element("Shortcut"), (string)line.Element("PositionValueGross") });

            // All three chosen for deletion: the first stays.
            var left = (XDocument)Run("/ForeignOrderPositionDivision", "ForeignOrderPositionDivisionDeletePosition", added.ToString(), ("SelectedItems", new List<int> { 0, 1, 2 })).result.ResultData;
            Assert.Equal(1, (int)left.Root.Element("NumberOfItemsAfterSplit"));
            Assert.Equal(new[] { "60" }, left.Root.Element("ForeignOrderDivisionPositions").Elements().Select(e => (string)e.Element("PositionValueGross")));
        }

        [Fact]
        public void AnOrderLineIsDividedOneAtATimeUnderTheWaitCursor()
        {
            var order = "<ForeignOrderDocument><Id>9</Id><DocumentPositions><ForeignOrderPosition><Id>1</Id></ForeignOrderPosition><ForeignOrderPosition><Id>2</Id></ForeignOrderPosition></DocumentPositions></ForeignOrderDocument>";
            // With two rows selected, the call is refused with one error before any division form
            // is built.
            var twoLines = Run("/ForeignOrderDocument/DocumentPositions", "ShowForeignOrderPositionDivision", order, ("IsEdited", true), ("SelectedItems", new List<int> { 0, 1 })).result;
            Assert.Equal(new[] { "Można podzielić tylko jedną pozycję na raz. Zaznacz tylko jeden wiersz." }, Errors(twoLines));

            // Dividing by the number of lines sets the WPF wait cursor first (PresentationFramework, not under Mono).
            var e = Record.Exception(() => Run("/ForeignOrderPositionDivision/NumberOfItemsAfterSplit", "ForeignOrderPositionDivide", Division(true, false, (100, 81.30m))));
            // The failure is the missing PresentationFramework assembly, reached as the division
            // starts, before any line is divided.
            Assert.IsType<FileNotFoundException>(e);
            Assert.Contains("PresentationFramework", e.Message);
        }

        // 15. Offers.

        [Theory]
        [InlineData("Issue", true, false, true)]
        [InlineData("Issue", true, true, false)]
        [InlineData("Update", true, true, true)]     // an issued offer stays editable
        [InlineData("Update", true, false, false)]
        [InlineData("CreateForeignOrderDocumentForAllPos", false, true, true)]
        [InlineData("CreateForeignOrderDocumentForAllPos", true, true, false)]
        [InlineData("ClearContactId", true, false, true)]
        [InlineData("ClearContactId", false, false, false)]
        public void OfferOperationsFollowEditModeAndState(string operation, bool edited, bool issued, bool expected)
        {
            // The offer has contact 5 and contractor 2. Each row pairs edit mode and issue state
            // with an expected availability. Update, for example, needs an edited offer that is
            // already issued.
            var offer = $"<OfferDocument><Id>11</Id><IsIssued>{issued.ToString().ToLower()}</IsIssued><ContactId>5</ContactId><ContractorId>2</ContractorId></OfferDocument>";

            Assert.Equal(expected, CanRun("/OfferDocument", operation, offer, ("IsEdited", edited)));
        }

        [Fact]
        public void AnOfferLosesItsContactPersonAndKeepsItsContractor()
        {
            // The changed offer comes back as ResultData, not in args.Data.
            var data = (XDocument)Run("/OfferDocument", "ClearContactId", "<OfferDocument><Id>11</Id><ContactId>5</ContactId><ContractorId>2</ContractorId></OfferDocument>", ("IsEdited", true)).result.ResultData;

            // The cleared contact is read as null or empty, whichever the element becomes. The
            // contractor keeps 2.
            Assert.True(string.IsNullOrEmpty((string)data.Root.Element("ContactId")));
            Assert.Equal(2, (int)data.Root.Element("ContractorId"));
        }

        [Fact]
        public void AnOrderFromAnIssuedOfferNeedsTheAssociatedTypeOfItsDocumentType()
        {
            // Without a DocumentTypeShortcut, exactly one error comes back, and its text contains
            // the missing associated-type message.
            var untyped = Run("/OfferDocument", "CreateForeignOrderDocumentForAllPos", "<OfferDocument><Id>11</Id><IsIssued>true</IsIssued></OfferDocument>", ("IsEdited", false)).result;
            Assert.Contains("Dla typu dokumentu nie został ustawiony typ dokumentu skojarzonego.", Assert.Single(Errors(untyped)));

            // A document type is looked up among the company's document types.
            var e = Record.Exception(() => Run("/OfferDocument", "CreateForeignOrderDocumentForAllPos", "<OfferDocument><Id>11</Id><IsIssued>true</IsIssued><DocumentTypeShortcut>OF</DocumentTypeShortcut></OfferDocument>", ("IsEdited", false)));
            Assert.True(FromTheCompanyDatabase(e), e?.ToString());
            Assert.Contains("PublishDocDataOperationService.CheckDocConnection", e.StackTrace);
        }

        [Fact]
        public void AContactPersonsNewOfferOpensTheOfferFormWithTheOfferType()
        {
            // Without the company database the offer types are not known.
            Assert.True(FromTheCompanyDatabase(Record.Exception(() => Run("/ContactPerson", "CreateOffer", "<ContactPerson><Id>5</Id></ContactPerson>"))));

            var opened = new List<OpenEditFormArgs>();
            // This handler records each form the navigator is asked to open and returns null. It
            // is registered with 0.
            Faked.Value.Resolve<ICardIndexFormsNavigator>().RegisterHandler(a => { opened.Add(a); return null; }, 0);

            // On Faked, GetByCharacter supplies the document type, Id 12. The contact's
            // ContractorId 2 lets the offer form open.
            var result = Run(Faked.Value, false, "/ContactPerson", "CreateOffer", "<ContactPerson><Id>5</Id><ContractorId>2</ContractorId></ContactPerson>").result;

            Assert.Empty(Errors(result));
            var form = Assert.Single(opened);
            // The form is asked for by data name OfferDocument, with document type 12 and the
            // contact's id 5.
            Assert.Equal(new object[] { "OfferDocument", 12, 5 }, new[] { form["DataName"], form["DocumentTypeId"], form["ContactId"] });
        }

        [Fact]
        public void OfferKindsAreAddedOnlyWhenTheirWindowIsConfirmedAndEditedOnlyWhenStored()
        {
            // Resolved from Faked, so any kind the window confirms reaches the recording Add.
            var kinds = Faked.Value.Resolve<IOfferDocumentKindsSidebarServiceWithGui>();
            lock (KindsAdded)
            {
                KindsAdded.Clear();

                // The window stand-in closes without confirming: nothing is stored.
                kinds.OpenKindPopup();
                Assert.Empty(KindsAdded);
            }

            // An id of 0 is refused with InvalidOperationException before any lookup.
            Assert.Equal("Podany identyfikator musi być większy od 1.", Assert.Throws<InvalidOperationException>(() => kinds.OpenKindPopup(0)).Message);
            // Id 5 passes the range check, but GetById returns null, so the kind is reported as
            // not found.
            Assert.Equal("Nie odnaleziono rodzaju o podanym identyfikatorze.", Assert.Throws<InvalidOperationException>(() => kinds.OpenKindPopup(5)).Message);
        }
    }
}
