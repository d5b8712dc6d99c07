using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Metadata.XmlTools;
using PrilaDex.Handel.ApplicationLayer.Documents.Services;
using DocumentType = PrilaDex.Handel.BusinessLayer.Entities.DocumentType;
using VatRegister = PrilaDex.Handel.BusinessLayer.Entities.VatRegister;
using WorkParameter = PrilaDex.Handel.BusinessLayer.Entities.WorkParameter;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Core.Interfaces.Repositories.VatRegisters;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.InventoryDocuments;
using PrilaDex.Shell;
using Unity;
using Xunit;
using static PrilaDex.Tests.Fakes;

namespace PrilaDex.Tests
{
    /// <summary>
    /// 001's jobs as the Shell joins them (ShellContainer's registrations); the company database's
    /// repositories are answered by fakes, SQL Server not being here.
    /// </summary>
    public class TradeApplicationJobsTests
    {
        private static IUnityContainer Shell(WorkParameter registerMethod = null, DocumentType documentType = null, VatRegister register = null)
        {
            var c = new UnityContainer();
            ShellContainer.RegisterTypes(c);
            c.RegisterInstance(Fake<IWorkParametersRepository>(("RegisterMethodCalculating", a => registerMethod)));
            c.RegisterInstance(Fake<IDocumentTypeRepository>(("GetByDocumentCode", a => documentType)));
            c.RegisterInstance(Fake<IVatRegistersRepository>(("GetById", a => register)));
            c.RegisterInstance(Fake<PrilaDex.Subjects.Interfaces.Contractors.Repositories.IContractorsRepository>());
            return c;
        }

        private static SaleDocument Sale(string fields)
        {
            return new MetadataDTOFactory(null).CreateFromData<SaleDocument>(XDocument.Parse("<SaleDocument><DocumentTypeShortcut>FVS</DocumentTypeShortcut>" + fields + "</SaleDocument>"));
        }

        [Theory]
        [InlineData(DocumentTypeEnum.DocumentSaleSZ, 1, "", "2026-03-10", 1)]           // "Memoriałowo" in the work parameters
        [InlineData(DocumentTypeEnum.DocumentSaleSZ, 2, "30", "2026-03-10", 2)]         // "Kasowo" inside its window (from 1 March, 30 days)
        [InlineData(DocumentTypeEnum.Invoice, 2, "30", "2026-03-10", 1)]                // a currency document that is not an invoice: accrual
        [InlineData(DocumentTypeEnum.RWKosztPrzychFinansow, 1, "", "2026-03-10", 2)]    // its kind fixes the method, the parameters are not read
        public void RegisterMethodFollowsTheWorkParameterAndTheDocumentKind(DocumentTypeEnum kind, int parameter, string days, string issued, short expected)
        {
            var service = Shell(new WorkParameter { NumericValue = parameter, DateValue = new DateTime(2026, 3, 1), TextValue = days }).Resolve<IRegisterMethodService>();

            Assert.Equal(expected, service.GetRegisterMethod(Sale($"<BaseType>{(int)kind}</BaseType><IssueDate>{issued}T00:00:00</IssueDate>")));
        }

        [Theory]
        [InlineData(1, DocumentTypeInRegisterDateEnum.ByOperationDate, 1, 0, "2026-03-05")]  // accrual: the document type's date (operation)
        [InlineData(1, DocumentTypeInRegisterDateEnum.IssueDate, 1, 0, "2026-03-10")]        // accrual: the issue date
        [InlineData(2, DocumentTypeInRegisterDateEnum.IssueDate, 181, 0, "2026-09-01")]      // cash, unpaid, register 181: operation date + 180 days
        [InlineData(2, DocumentTypeInRegisterDateEnum.IssueDate, 1, 0, null)]                // cash, unpaid: not yet in the register
        [InlineData(2, DocumentTypeInRegisterDateEnum.IssueDate, 1, 1, "2026-04-02")]        // cash, paid: the date the document keeps
        public void InRegisterDateByRegisterMethodAndPayment(int method, DocumentTypeInRegisterDateEnum setting, short registerType, int settled, string expected)
        {
            var service = Shell(documentType: new DocumentType { InRegisterDate = setting }, register: new VatRegister { Type = registerType }).Resolve<IRegisterMethodService>();
            var doc = Sale($"<RegisterMethod>{method}</RegisterMethod><CashSettled>{settled}</CashSettled><InRegisterDate>2026-04-02T00:00:00</InRegisterDate>");

            var date = service.CalculateInRegisterDate(doc, new DateTime(2026, 3, 10), new DateTime(2026, 3, 5), 7);

            Assert.Equal(expected == null ? (DateTime?)null : DateTime.Parse(expected), date);
        }

        [Theory]
        [InlineData("10", 2, false)]
        [InlineData("0.0003", 4, true)] // a share of 0.0001 leaves nothing for the last delivery
        public void SplittingADeliveryChecksTheNewQuantities(string quantity, int count, bool refused)
        {
            var c = Shell();
            var data = c.Resolve<IXmlCreationService>().GetInitialData(nameof(SplitDelivery));
            data.Root.Element("Quantity").Value = quantity;
            data.Root.Element("NewDeliveryCount").Value = count.ToString();
            var service = c.Resolve<SplitDeliveryDataOperationsService>();

            var result = service.ExecuteOperation(new ExecuteOperationArgs("/" + nameof(SplitDelivery), "Validation", data));

            Assert.Equal(refused, result.HasErrors);
        }

        [Theory]
        [InlineData("D#r/#N5", "D24/00042")]               // year and the serial padded to five digits
        [InlineData("#R-#M-#D ##x#c", "2024-03-07 #xEUR")] // date parts, a literal '#' and the currency
        [InlineData("X#Z#u", "XZjan")]                     // an unknown marker keeps its letter, not its '#'
        public void DeliveryNamesFollowTheirTemplate(string template, string expected)
        {
            var service = Shell().Resolve<IDeliveryNumerationService>();

            Assert.Equal(expected, service.GenerateDeliveryNameByTemplate(template, 42, "jan", new DateTime(2024, 3, 7), currency: "EUR"));
        }
    }
}
