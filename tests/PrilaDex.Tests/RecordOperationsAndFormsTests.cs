using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Metadata.API.Client.Controls;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Handel.Dal;
using PrilaDex.LockService.Interfaces;
using PrilaDex.LockService.Interfaces.DTO;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Services;
using Prism.Unity;
using Symfonia.Common.DAL;
using Unity;
using Xunit;
using static PrilaDex.Tests.Fakes;

namespace PrilaDex.Tests
{
    /// <summary>
    /// The metadata engine's record operations as the Shell joins them (the documents' buffer store and views, the
    /// common contractors, the edit locks of the lock service), the metadata form renderer below its window, and the
    /// stores of the company database that 001's jobs read.
    /// </summary>
    public class RecordOperationsAndFormsTests
    {
        static readonly Lazy<IUnityContainer> Shared = new Lazy<IUnityContainer>(() => Shell());

        /// <summary>The Shell's container, a user logged on, and the given company-database classes.</summary>
        static IUnityContainer Shell(params (Type contract, object instance)[] registrations)
        {
            var shell = new HeadlessShell();
            shell.Run();
            var c = shell.Container.GetContainer();
            ((LoginService)c.Resolve<ILoginService>()).LogOn(new User { Id = 7, Login = "jan" });
            foreach (var (contract, instance) in registrations)
                c.RegisterInstance(contract, instance);
            return c;
        }

        static IMainDataOperationsService Engine(IUnityContainer c = null) => (c ?? Shared.Value).Resolve<IMainDataOperationsService>();

        static ExecuteOperationArgs Args(string path, string operation, string xml, params (string name, object value)[] parameters)
        {
            var args = new ExecuteOperationArgs(path, operation, xml == null ? null : XDocument.Parse(xml));
            foreach (var (name, value) in parameters)
                args.AddParam(name, value);
            return args;
        }

        /// <summary>A job on the company database (here no SQL Server runs): its connection as the log-on sets it.</summary>
        static Exception InTheCompany(Action job)
        {
            string dal = DALFInitialization.ConnectionString, supplied = ConnectionStringSupplier.ConnectionString;
            DALFInitialization.ConnectionString = ConnectionStringSupplier.ConnectionString = "Data Source=localhost;Initial Catalog=FIRMA;User ID=jan;Password=haslo;Connect Timeout=1";
            try { return Record.Exception(job); }
            finally
            {
                DALFInitialization.ConnectionString = dal;
                ConnectionStringSupplier.ConnectionString = supplied;
            }
        }

        /// <summary>SQL Server's own error; under Mono EF stops earlier, at the trade context's type scan.</summary>
        static bool FromTheCompanyDatabase(Exception x) => x?.GetBaseException() is SqlException
            || x is TypeInitializationException t && t.TypeName == typeof(TradeDbContext).FullName;

        /// <summary>The program's lock service as one user of the company holds the locks: another user's are refused.</summary>
        sealed class Locks
        {
            public readonly List<string> Taken = new List<string>(), Released = new List<string>();
            public readonly HashSet<string> HeldByOthers = new HashSet<string>();
            public ILockService Service => Fake<ILockService>(
                ("Lock", a => { var id = ((Lock)a[0]).ResourceId; if (HeldByOthers.Contains(id)) return false; Taken.Add(id); return true; }),
                ("Release", a => { Released.Add(((Lock)a[0]).ResourceId); return null; }));
        }

        // ---- The record operations ----

        [Fact]
        public void AFormsRecordIsLockedUnderItsOwnerTableAndIdAsTheTradeProgramsSaveReleasesIt()
        {
            var locks = new Locks { HeldByOthers = { "1 33 8" } };
            var engine = Engine(Shell((typeof(ILockService), locks.Service)));

            // The owner and lock type are those of the form's data (a sale: the table of DK, 16), or the operation's own.
            Assert.Equal(true, engine.ExecuteOperation(Args("/SaleDocument", "Lock", "<SaleDocument><Id>5</Id></SaleDocument>")).ResultData);
            Assert.Equal(true, engine.ExecuteOperation(Args("/SaleDocument", "Lock", null, ("Id", 6), ("LockOwner", 2), ("LockType", 45))).ResultData);
            // A stock document another user edits is refused; a record not stored yet has nothing to lock.
            Assert.Equal(false, engine.ExecuteOperation(Args("/InventoryDocument", "Lock", "<InventoryDocument><Id>8</Id></InventoryDocument>")).ResultData);
            Assert.Equal(true, engine.ExecuteOperation(Args("/PurchaseDocument", "Lock", "<PurchaseDocument><Id>0</Id></PurchaseDocument>")).ResultData);
            Assert.Equal(new[] { "1 16 5", "2 45 6" }, locks.Taken);

            // Unlock releases the same name, the one the documents' save through the trade program releases (IORecService).
            Assert.Equal(true, engine.ExecuteOperation(Args("/SaleDocument", "Unlock", "<SaleDocument><Id>5</Id></SaleDocument>")).ResultData);
            Assert.Equal(new[] { "1 16 5" }, locks.Released);
        }

        [Fact]
        public void AContractorsFormIsCheckedByItsFormAndItsRecordIsTheCommonContractor()
        {
            var contractor = "<Contractor><Id>3</Id><Shortcut>ABC</Shortcut><Name>Abc sp. z o.o.</Name><Nip>5260250995</Nip></Contractor>";

            // 011's checks run for a contractor being edited; they begin with the contractor code's length, a trade work parameter.
            Assert.False(Engine().CanExecuteOperation(Args("/Contractor", "Validation", contractor, ("IsEdited", false))).CanExecute);
            var check = InTheCompany(() => Engine().ExecuteOperation(Args("/Contractor", "Validation", contractor, ("IsEdited", true))));
            Assert.True(FromTheCompanyDatabase(check), check?.ToString());

            // Its record is read from and kept in the common contractors.
            var read = InTheCompany(() => Engine().ExecuteOperation(Args("/Contractor", "Read", null, ("Id", 3))));
            Assert.True(read?.GetBaseException() is SqlException, read?.ToString());
            Assert.Contains("FContractors", read.ToString());
            // A contractor made from a contact person (012) is saved without the checks.
            var person = Shared.Value.Resolve<IMetadataDTOFactory>().Empty<PrilaDex.Common.Business.Interfaces.Metadata.DTO.ContactPerson>();
            person.Name.Value = "Jan Kowalski";
            var kept = InTheCompany(() => person.CreateContractor("JANK", out _));
            Assert.True(kept?.GetBaseException() is SqlException, kept?.ToString());
            Assert.Contains("ContractorRecordDataOperationsService.StoreRecord", kept.StackTrace);
        }

        // ---- The metadata form renderer ----

        static MetadataForm Form(string dataName, string data, IDataOperationsService service = null, bool readOnly = false)
        {
            var c = Shared.Value;
            return new MetadataForm(new PopupServiceArgs
            {
                DataMetadata = c.Resolve<IDataMetadataService>().GetDataMetadataXml(dataName),
                UiMetadata = c.Resolve<IUIMetadataRepository>().GetUIMetadata(dataName),
                InitialData = data,
                PossibleButtons = PossibleResults.OKCancel,
                DataOperationsService = service,
                ValuesDict = new Dictionary<string, object> { ["IsReadOnly"] = readOnly },
            }, dataName);
        }

        [Fact]
        public void AFormsFieldsFollowItsMetadataAndItsServiceChecksItBeforeItEnds()
        {
            var service = (IDataOperationsService)Shared.Value.Resolve<IServiceFactory>().ConstructService(typeof(PrilaDex.Handel.ApplicationLayer.Documents.Services.ChangeDiscountDataOperationsService));
            var form = Form("ChangeDiscount", "<ChangeDiscount><Discount>50</Discount><DiscountKind>2</DiscountKind><SelectedPositionsValueSum>200</SelectedPositionsValueSum></ChangeDiscount>", service);

            // The UI metadata picks, names and orders the fields; the sum is read-only.
            Assert.Equal(new[] { "Rodzaj rabatu", "Rabat", "Wartość zaznaczonych pozycji" }, form.Fields.Select(f => f.Caption));
            var (kind, discount, sum) = (form.Fields[0], form.Fields[1], form.Fields[2]);
            sum.Value = "1";
            Assert.Equal("200", sum.Value);
            // A text that is no number changes nothing; a new kind goes to the form's service as a number, which converts the discount.
            kind.Value = "procent";
            Assert.Equal("2", kind.Value);
            kind.Value = "1";
            Assert.Equal("25", discount.Value);

            // A percentage of 100 or more: the service's check refuses OK and keeps the form open with its message.
            discount.Value = "120";
            Assert.False(form.Press(MessageResult.OK));
            Assert.Equal("Rabat procentowy musi być mniejszy niż 100%.", form.Messages);
            Assert.True(form.Press(MessageResult.OK));
            Assert.Equal(MessageResult.OK, form.Result.OperationResult);
            Assert.Equal("99.99", (string)XDocument.Parse(form.Result.ResultData).Root.Element("Discount"));

            // Cancel, or a read-only form's OK, ends it without the checks.
            var cancelled = Form("ChangeDiscount", "<ChangeDiscount><Discount>120</Discount><DiscountKind>1</DiscountKind></ChangeDiscount>", service);
            Assert.True(cancelled.Press(MessageResult.Cancel));
            Assert.True(Form("ChangeDiscount", "<ChangeDiscount><Discount>120</Discount><DiscountKind>1</DiscountKind></ChangeDiscount>", service, readOnly: true).Press(MessageResult.OK));
        }

        [Fact]
        public void AFormWithoutMetadataDocumentsShowsItsDatasSimpleElements()
        {
            var contractor = Form("Contractor", "<Contractor><Id>3</Id><Name>Abc</Name><MainAddress><Street>Długa</Street></MainAddress></Contractor>");

            Assert.Equal(new[] { "Id", "Name" }, contractor.Fields.Select(f => f.Caption));
            Assert.Empty(contractor.Lists);
        }

        [Fact]
        public void AFormThatNoModuleOpensIsTheRecordsMetadataFormReadThroughTheEngine()
        {
            using (FormUser.Answering(form => MessageResult.OK))
            {
                var opener = Shared.Value.Resolve<IMetadataFormOpener>();
                var x = InTheCompany(() => opener.CardIndexOpenForm(new OpenEditFormArgs("Contractor", FormState.EditItem) { ItemId = 3, ["DataName"] = "Contractor" }));

                Assert.True(x?.GetBaseException() is SqlException, x?.ToString());
                Assert.Contains("ContractorRecordDataOperationsService.ReadRecord", x.StackTrace);
                Assert.Empty(FormUser.Shown);
            }
        }

        // ---- The stores of the company database ----

        [Fact]
        public void TheCompanysStoresOfNotesAttachmentsKsefTypesAndCustomizationsAreInItsDatabase()
        {
            var c = Shared.Value;
            var jobs = new Action[]
            {
                () => c.Resolve<PrilaDex.Handel.Interfaces.Repositories.INotesRepository>().GetElementTextNote(3, PrilaDex.Handel.Interfaces.Enums.Tables.KH),
                () => c.Resolve<PrilaDex.Handel.Interfaces.Services.IFileHubSettingsService>().GetEmailsFromSentAttachments("DK", 5),
                () => c.Resolve<PrilaDex.Handel.Interfaces.Services.KSeF.IHMeArchiveDictionaryMapper>().IsKsefDocumentType(79),
                () => c.Resolve<PrilaDex.Handel.Interfaces.Services.KSeF.IHMeArchiveDictionaryMapper>().IsMargin(79),
                () => c.Resolve<PrilaDex.Common.Metadata.API.Repositories.ICustomizationDefinitionsRepository>().GetCustomizationDefinitions("/SaleDocument", true),
                () => c.Resolve<ICustomizationParamsRepository>().GetCustomizationParams(),
            };
            foreach (var job in jobs)
            {
                var x = InTheCompany(job);
                Assert.True(x?.GetBaseException() is SqlException, x?.ToString());
            }
        }
    }
}
