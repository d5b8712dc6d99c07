/*
 * Builds a purchase validator from fakes, of which only the VAT rate repository and the cost check
 * are given behaviour. It then parses a one-line purchase document from XML through the metadata
 * factory, validates it, and reads the messages the validation leaves on the document. Each theory
 * row sets the line's rate and the JPK_V7 attributes, and says whether the three RR messages are
 * expected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons;
using PrilaDex.Handel.ApplicationLayer.Documents.Services.Validators;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Repositories.Purchases;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using Xunit;
using IProductRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository;
using VatRate = PrilaDex.Handel.BusinessLayer.Entities.VatRate;
using static PrilaDex.Tests.Fakes;

namespace PrilaDex.Tests
{
    /// <summary>001's purchase validation of a VAT RR invoice: RR rates on its lines and the JPK_V7 attributes VAT_RR and MK.</summary>
    public class PurchaseValidationTests
    {
        /// <summary>
        /// One flag covers all three messages: the rate fault and both missing-attribute messages
        /// appear or vanish together.
        /// </summary>
        [Theory]
        [InlineData(5, "", true)]            // a common rate and no attributes on a cash-method RR invoice
        [InlineData(7, "MK, VAT_RR", false)] // its RR rate and both attributes
        public void VatRRInvoiceNeedsRRRatesAndItsJpkV7Attributes(int vatRateId, string jpkV7, bool faulty)
        {
            // Rate 7 carries RRFlag as well as ActiveFlag, while rate 5 has only ActiveFlag; the
            // flags combine as bits, so having the RR bit is what makes a rate an RR rate.
            var rates = new List<VatRate> { new VatRate { Id = 5, Flag = VatRate.ActiveFlag }, new VatRate { Id = 7, Flag = VatRate.ActiveFlag | VatRate.RRFlag } };
            // GetAll returns the rates whose Id is in the int array passed as its first argument;
            // GetNP and GetBySubTyp both answer rate 5.
            var vatRates = FakeWithEmptyLists<IVatRatesRepository>(("GetAll", a => rates.Where(r => ((int[])a[0]).Contains(r.Id)).ToList()),
                ("GetNP", a => rates[0]), ("GetBySubTyp", a => rates[0]));
            var factory = new MetadataDTOFactory(null);
            var validator = new PurchaseValidatorService(FakeWithEmptyLists<IPurchaseDocumentRepository>(), FakeWithEmptyLists<ILpService>(), FakeWithEmptyLists<IContractorBankAccountRepository>(),
                FakeWithEmptyLists<IDocumentTypeRepository>(), new DocumentAllocator(factory), FakeWithEmptyLists<ISplitPaymentService>(), FakeWithEmptyLists<IProductRepository>(),
                FakeWithEmptyLists<IWorkParametersRepository>(), FakeWithEmptyLists<IQuantityCalculationService>(), vatRates, FakeWithEmptyLists<IHMeArchiveDictionaryMapper>(),
                FakeWithEmptyLists<IPriceRoundService>(), FakeWithEmptyLists<ICashRegistryRepository>(), FakeWithEmptyLists<IPurchaseBaseDocumentBusinessService>(("IsCostValid", a => true)));
            // The document has a single line, ordinal 1, quantity 1 and value 100, whose rate and
            // JPK_V7 text come from the row; ordinal 1 is the one PositionHasInvalidVatRate is
            // asked about.
            var doc = factory.CreateFromData<PurchaseDocument>(XDocument.Parse("<PurchaseDocument><BaseType>99</BaseType><RegisterMethod>2</RegisterMethod>"
                + $"<JPK_V7>{jpkV7}</JPK_V7><ContractorId>1</ContractorId><IsIssuedByBuyer>true</IsIssuedByBuyer><DocumentPositions><PurchasePosition>"
                + $"<UserOrdinalNumber>1</UserOrdinalNumber><VatRateId>{vatRateId}</VatRateId><Quantity>1</Quantity><Value>100</Value></PurchasePosition></DocumentPositions></PurchaseDocument>"));

            // In these cases the findings go into doc.MetadataService.Messages rather than being
            // thrown, so they are read afterwards.
            validator.Validate(doc);

            var messages = doc.MetadataService.Messages.Select(m => m.Message).ToList();
            // The expected texts come from PurchaseDocumentMessages itself, so changing the
            // wording there does not break the test.
            Assert.Equal(faulty, messages.Contains(PurchaseDocumentMessages.PositionHasInvalidVatRate("1")));
            Assert.Equal(faulty, messages.Contains(PurchaseDocumentMessages.JpkV7VatRRAttrNotChecked));
            Assert.Equal(faulty, messages.Contains(PurchaseDocumentMessages.JpkV7MkAttrNotChecked));
        }
    }
}
