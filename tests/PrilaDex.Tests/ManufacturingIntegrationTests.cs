/*
 * Exercises the integration service that GlobalIntegration holds, with no automation server on the
 * machine. Where no server objects are needed, the tests call the service directly. They cover
 * failed starts, closing, process killing, refused stock document requests, and the quantity,
 * message and numbering helpers with worked values. Where the service must create automation
 * objects, FakeHandel is set as its factory; NewObject hands out queued FakeRecord objects in
 * order, and each record reports refusals into the shared Messages. The service is shared static
 * state, so every test that sets a factory clears it again in finally.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Integration.Model;
using PrilaDex.Manufacturing.Integration.Model.Reservation;
using PrilaDex.Manufacturing.Integration.Services;
using PrilaDex.Manufacturing.Integration.Utils;
using PrilaDex.Manufacturing.Integration.Utils.Result;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// Part 019, the integration with the trade program's automation server (HMF.AppIni), as the
    /// manufacturing program reaches it: Globals.RunHMF and the forms call the one service that
    /// GlobalIntegration holds. The server is not on this machine; where a job needs its objects, the
    /// tests hand the service a factory (SetApiXFactory) of plain objects with the members it calls.
    /// </summary>
    public class ManufacturingIntegrationTests
    {
        /// <summary>
        /// Read from GlobalIntegration on each use, so the tests work on the service the program's
        /// own callers reach.
        /// </summary>
        private static IntegrationService Service => GlobalIntegration.IntegrationService;

        [Fact]
        public async System.Threading.Tasks.Task RunHmfStopsAtTheMissingAutomationServerAndLeavesNothingOpen()
        {
            var connection = new SqlConnection("Data Source=srv01;Initial Catalog=FIRMA_A;Integrated Security=true");
            // No automation server runs here, so RunHMF returns false.
            Assert.False(await Globals.RunHMF(connection, false, false));
            // The process id stays 0 and the integration is reported as not working.
            Assert.Equal((int?)0, Service.HMIProcessId);
            Assert.False(Service.IsIntegrationWorking);
            // Each of these calls returns an Error rather than throwing.
            Assert.Equal("Brak aktywnej aplikacji Handel", Assert.IsType<Error>(Service.OpenFirm("srv01", "FIRMA_A", "u", "p")).Message);
            Assert.IsType<Error>(Service.InitalizeHMF(true));
            Assert.IsType<Error>(Service.GetXFactory());

            // Closing what was never opened is no error; killing resets the lock and process ids.
            Assert.IsType<Success>(Service.CloseFirm());
            Assert.IsType<Success>(Service.CloseHmf());
            // A nonzero lock id is set first so that KillHMF's reset to 0 can be seen. With no
            // process to end, KillHMF returns false.
            Service.AppSysLockId = 12;
            Assert.False(Service.KillHMF());
            Assert.Equal(0, Service.AppSysLockId);
        }

        [Fact]
        public void KillHmfEndsOnlyTheTradeProgramsProcess()
        {
            var current = Process.GetCurrentProcess();
            // Another program's id is left running (still reported as handled); no id or an id that
            // runs nothing is not.
            Assert.True(Service.KillHMF(current.Id));
            Assert.False(current.HasExited);
            Assert.False(Service.KillHMF(null));
            Assert.False(Service.KillHMF(0));
            Assert.False(Service.KillHMF(int.MaxValue));
        }

        [Fact]
        public void StockDocumentsAreRefusedBeforeTheTradeProgramIsStarted()
        {
            // Builds an RW document with one position; a product id of 0 trips the request check
            // below.
            InventoryDocument Document(int productId) => new InventoryDocument
            {
                DocumentType = "RW",
                InventoryCode = "MAG",
                DocumentPositions = { new InventoryDocumentPosition { ProductId = productId, ProductCode = "P1", Quantity = 2 } },
            };
            const string cs = "Data Source=srv01;Initial Catalog=FIRMA_A;Integrated Security=true";
            // Fails the test unless the result is an Error, and gives that Error's message.
            string Message(IResult r) => Assert.IsType<Error>(r).Message;

            // The message each document call returns while the trade program has not been
            // initialized.
            const string notStarted = "Instancja handlu nie została zainicjalizowana";
            // (CreateIssueDocument and CreateIncomeDocument name WPF's MessageBox, which Mono lacks:
            // they do not load here; they make the same check first.)
            Assert.Equal(notStarted, Message(Service.CreateIssueCorrectionDocument(cs, Document(5), 1, "PZF", "ZP/1", 40)));
            Assert.Equal(notStarted, Message(Service.CreateIncomeCorrectionDocument(cs, Document(5), 1, "PZF", "ZP/1", 40)));
            Assert.Equal(notStarted, Message(Service.CreateMMDocument(cs, Document(5), "PZF", "MAG2", id => 0)));

            // The request itself is checked first.
            Assert.Equal("Nie znaleziono ID Produktu", Message(Service.CreateIssueCorrectionDocument(cs, Document(0), 1, "PZF", "ZP/1", 40)));
            // An InventoryDocument with no positions is refused with its own message.
            Assert.Equal("Nie podano pozycji dokumentu magazynowego", Message(Service.CreateMMDocument(cs, new InventoryDocument(), "PZF", "MAG2", id => 0)));

            // The document log (mf.ProductionDocumentLog) never stops a document: without its
            // database each step is skipped.
            var log = new LogDocumentService("Data Source=localhost;Initial Catalog=FIRMA_A;User ID=sa;Password=x;Connect Timeout=2", "PZF", Guid.NewGuid(), "RW", 1,
                new CreateDocumentParam(Manufacturing.Integration.Model.Enums.InventoryDocumentType.Issue, Document(5), new IntegrationOrder { Id = 1, OrderNumber = "ZP/1" }), null);
            log.CreateLogDataToHMF();
            log.CreateLogIsDocumentInBufor(17);
            log.CreateLogIsDocumentOk(17);
        }

        [Fact]
        public void ReservationsForSalesOrdersAreMadeAndChangedThroughTheFactory()
        {
            // A fresh factory for this test. Its queue must hold at least the records the service
            // asks for, since Dequeue on an empty queue throws.
            var handel = new FakeHandel();
            Service.SetApiXFactory(handel, new object());
            try
            {
                // A new reservation (no idRz): the sales order line, item, warehouse and the
                // deliveries that the new reservation's links hold, each at most its maximum.
                var fresh = new FakeRecord { powiazania = new Links(new Link { iddw = 11, iloscMax = 3 }, new Link { iddw = 12, iloscMax = 10 }) };
                // NewObject hands the records out in this order, so the queue follows the order in
                // which the service creates its objects. The second record is the new reservation
                // checked below. Load returns 4 on the first record and 0 on the last.
                handel.Next.Enqueue(new FakeRecord { LoadResult = 4 });
                handel.Next.Enqueue(fresh);
                handel.Next.Enqueue(new FakeRecord());
                handel.Next.Enqueue(new FakeRecord());
                handel.Next.Enqueue(new FakeRecord { LoadResult = 0 });
                var document = new ReservationDocument { IdZO = 70, IdZP = 71, Idtw = 5, IdSite = 2, IdKH = 9, Date = new DateTime(2026, 3, 2), DueDate = new DateTime(2026, 3, 9) };
                document.Deliveries.Add(new ReservationDelivery { IdDW = 11, Qty = 5 });
                // Deliveries 11 and 12 ask for 5 and 4.
                document.Deliveries.Add(new ReservationDelivery { IdDW = 12, Qty = 4 });
                Assert.IsType<Success>(GlobalIntegration.IntegrationService.CreateOrUpdateResrvation("cs", document));
                // Each link takes the smaller of the asked quantity and its iloscMax: delivery 11
                // gets min(5, 3) = 3, and delivery 12 gets min(4, 10) = 4.
                Assert.Equal(new[] { 3d, 4d }, fresh.powiazania.Items.Select(l => l.ilosc));
                // The record is tied to sales order IdZO 70 and line IdZP 71, with 45 and 30 in
                // the two base fields and typrzrw 2, the delivery type.
                Assert.Equal((70, 45, 71, 30, 2), (fresh.iddokrz, fresh.bazadokrz, fresh.idpozrz, fresh.bazapozrz, fresh.typrzrw));
                // Saved is set only when Save meets no refusal, and a contractor object was
                // assigned.
                Assert.True(fresh.Saved);
                Assert.NotNull(fresh.kontrahent);

                // An existing quantity reservation (type 1) grows by the deliveries; the trade
                // program's messages come back when it refuses.
                var existing = new FakeRecord { typrzrw = 1, ilosc = 10 };
                handel.Next.Enqueue(existing);
                handel.Refuse = "Brak towaru";
                // With id 300 the record is loaded with the filter id=300. Its quantity grows by
                // both deliveries, 10 + 5 + 4 = 19, and that value stays on the record even though
                // saving is refused.
                var refused = Assert.IsType<Error>(Service.CreateOrUpdateResrvation(document, 300));
                // The Error puts a fixed heading, a newline and then the refusal's text collected
                // in komunikaty.
                Assert.Equal("Błąd podczas tworzenia obiektu rezerwacji" + Environment.NewLine + "\nBrak towaru", refused.Message);
                Assert.Equal(19, existing.ilosc);
                Assert.Equal("id=300", existing.Filter);

                // Releasing a delivery from a delivery reservation (type 2): the link shrinks, and
                // the reservation is deleted once nothing is left.
                handel.Refuse = null;
                var reserved = new FakeRecord { typrzrw = 2, powiazania = new Links(new Link { iddw = 11, ilosc = 5 }) };
                handel.Next.Enqueue(reserved);
                // Releasing 3 of delivery 11 from a link holding 5 leaves 5 - 3 = 2.
                Assert.IsType<Success>(Service.UpdateReservation(300, new ReservationDelivery { IdDW = 11, Qty = 3 }));
                Assert.Equal(2, reserved.powiazania.Items[0].ilosc);
                handel.Next.Enqueue(reserved);
                // Asking to release 7 when only 2 remain empties the link, so the reservation is
                // deleted.
                Assert.IsType<Success>(Service.UpdateReservation(300, new ReservationDelivery { IdDW = 11, Qty = 7 }));
                Assert.True(reserved.Deleted);
                // A type 1 record is not a delivery reservation, so UpdateReservation returns an
                // Error.
                handel.Next.Enqueue(new FakeRecord { typrzrw = 1 });
                Assert.Equal("Błąd aktualizacji rezerwacji", Assert.IsType<Error>(Service.UpdateReservation(300, new ReservationDelivery())).Message);
            }
            finally
            {
                // Clears the factory so later tests see no automation objects.
                Service.SetApiXFactory(null, null);
            }
        }

        [Fact]
        public void ErrorCodesAndTheTradeProgramsMessagesBecomeText()
        {
            var handel = new FakeHandel();
            // A status of true is written as ERR and false as WRN, each line as "kind, id, text"
            // ending in \n.
            handel.komunikaty.Items.Add(new Message { status = true, id = 12, tresc = "Brak towaru" });
            handel.komunikaty.Items.Add(new Message { status = false, id = 3, tresc = "Cena zerowa" });
            Service.SetApiXFactory(handel, null);
            try
            {
                // Code 0 gives only the collected messages.
                Assert.Equal("ERR, 12, Brak towaru\nWRN, 3, Cena zerowa\n", Service.ErrMsg(0));
                // -4010 has a fixed text, and the messages are not appended to it.
                Assert.Equal("Nieunikalny kod towaru.", Service.ErrMsg(-4010));
                // An unknown code gives a fixed prefix and the number, followed directly by all
                // messages.
                Assert.Equal("Nieznany błąd nr 99ERR, 12, Brak towaru\nWRN, 3, Cena zerowa\n", Service.ErrMsg(99));
            }
            finally
            {
                Service.SetApiXFactory(null, null);
            }
        }

        [Fact]
        public void QuantitiesAreSplitAndConvertedBetweenTheItemsUnits()
        {
            // 3.25 splits into whole ones and the remainder: 1, 1, 1 and 0.25. Zero gives an empty
            // array.
            Assert.Equal(new[] { 1d, 1d, 1d, 0.25d }, Service.SplitNumberToArray(3.25m));
            Assert.Empty(Service.SplitNumberToArray(0m));

            // An ExpandoObject carries the item's members by name for dynamic reading: base unit
            // szt and two extra units, where opak = 12 szt and karton = 4 szt.
            dynamic item = new ExpandoObject();
            item.nazwa = "Śruba";
            item.kod = "S1";
            item.jm = "szt";
            item.jmDod1 = "opak";
            item.jmDod2 = "karton";
            item.przelJmDod1 = 12m;
            item.przelJmDod2 = 4m;
            // 24 szt / 12 = 2 opak, and back, 2 × 12 = 24 szt.
            Assert.Equal(2m, Service.GetQuantity((object)item, 24m, "szt", "opak"));
            Assert.Equal(24m, Service.GetQuantity((object)item, 2m, "opak", "szt"));
            // 10 opak = 120 szt, and 120 / 4 = 30 karton.
            Assert.Equal(30m, Service.GetQuantity((object)item, 10m, "opak", "karton"));
            // Equal units pass the quantity through unchanged, even when the item does not know
            // the unit.
            Assert.Equal(5m, Service.GetQuantity((object)item, 5m, "kg", "kg"));
            // A unit the item does not know gives no quantity: refused, not passed on as 0.
            Assert.Throws<ProductionValidationException>(() => Service.GetQuantity((object)item, 5m, "kg", "szt"));
            // The item's id in place of the item cannot be converted.
            Assert.Throws<ProductionValidationException>(() => Service.GetQuantity(7, 24m, "szt", "opak"));
        }

        [Fact]
        public void DeliveryNamesFollowTheNumberingPattern()
        {
            // #z and #W take the two strings given ("4" and "MAG"), and #n4 writes the number 7
            // with four digits as 0007.
            Assert.Equal("ZP/4/MAG/0007", IntegrationService.GetSequenceNumber("ZP/#z/#W/#n4", 7, "4", "MAG"));
            // #r is the two-digit year, #m2 the two-digit month and #n the bare number, here 12.
            Assert.Equal(DateTime.Today.ToString("yy") + "-" + DateTime.Today.ToString("MM") + "-12", IntegrationService.GetSequenceNumber("#r-#m2-#n", 12, "", ""));
            // #Data(yyyy) formats the current date with the pattern in brackets, and #n3 pads 7 to
            // 007.
            Assert.Equal(DateTime.Now.ToString("yyyy") + "/007", IntegrationService.GetSequenceNumber("#Data(yyyy)/#n3", 7, "", ""));
            // A null pattern gives null.
            Assert.Null(IntegrationService.GetSequenceNumber(null, 1, "", ""));
        }

        /// <summary>The automation factory: NewObject hands out the queued records; komunikaty collects messages.</summary>
        public class FakeHandel
        {
            /// <summary>
            /// Records for NewObject to hand out, first queued, first out.
            /// </summary>
            public Queue<FakeRecord> Next = new Queue<FakeRecord>();
            public Messages komunikaty = new Messages();
            /// <summary>
            /// When not null, Validate and Save on every record fail, and each adds this text to
            /// komunikaty as an error message.
            /// </summary>
            public string Refuse;

            public object NewObject(string name)
            {
                // Each handed-out record is tied to this factory so its Refuse reads the shared
                // setting and messages.
                var record = Next.Dequeue();
                record.Handel = this;
                return record;
            }
        }

        /// <summary>
        /// Mimics an automation collection with lowercase members and a 1-based item, so item(1) is
        /// the first message.
        /// </summary>
        public class Messages
        {
            public List<Message> Items = new List<Message>();
            public void clear() => Items.Clear();
            public int count() => Items.Count;
            public Message item(int i) => Items[i - 1];
        }

        public class Message
        {
            /// <summary>
            /// true is reported as an error and false as a warning, as ErrMsg shows.
            /// </summary>
            public bool status;
            public int id;
            public string tresc;
        }

        public class Link
        {
            public int iddw;
            public double ilosc;
            /// <summary>
            /// The most a new reservation may take from this delivery.
            /// </summary>
            public double iloscMax;
        }

        public class Links
        {
            public Links(params Link[] items) => Items = items.ToList();
            public List<Link> Items;
            public int count() => Items.Count;
            public Link item(int i) => Items[i - 1];
            /// <summary>
            /// The total quantity over all links.
            /// </summary>
            public double ilosc => Items.Sum(l => l.ilosc);
        }

        /// <summary>A record of the trade program (reservation, item, warehouse, contractor).</summary>
        public class FakeRecord
        {
            public FakeHandel Handel;
            /// <summary>
            /// What Load returns; the filter it was called with is kept in Filter for the
            /// assertions.
            /// </summary>
            public int LoadResult;
            public string Filter;
            public bool Saved, Deleted;
            public int typrzrw, typ, iddokrz, bazadokrz, idpozrz, bazapozrz;
            public double ilosc;
            public object kontrahent, towar, magazyn, data, termin;
            public Links powiazania = new Links();

            public int Load(string filter)
            {
                Filter = filter;
                return LoadResult;
            }
            public void AddNew() { }
            public void Edit() { }
            public void Undo() { }
            /// <summary>
            /// Only marks the record as deleted and reports 0.
            /// </summary>
            public int Delete()
            {
                Deleted = true;
                return 0;
            }
            /// <summary>
            /// Validate and Save share Refuse, so one Refuse setting makes both fail with 1 and add
            /// one message each.
            /// </summary>
            public int Validate() => Refuse();
            public int Save()
            {
                Saved = Refuse() == 0;
                return Saved ? 0 : 1;
            }
            /// <summary>
            /// Returns 0 while Refuse is null; otherwise adds one error message with that text and
            /// returns 1.
            /// </summary>
            private int Refuse()
            {
                if (Handel.Refuse == null) return 0;
                Handel.komunikaty.Items.Add(new Message { status = true, tresc = Handel.Refuse });
                return 1;
            }
        }
    }
}
