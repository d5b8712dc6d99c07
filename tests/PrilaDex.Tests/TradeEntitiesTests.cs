/*
 * Unit tests that build services directly over small hand-written fakes and check what the
 * services decide from the entities and enums those fakes return. The checks cover the contractor
 * status checker against a registry double, price rounding by a stored code, the KSeF
 * correspondence-address setting, and the price kind of an offer document kind. No container or
 * database is involved: each test constructs its service with the fakes it needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons;
using PrilaDex.Handel.ApplicationLayer.Metadata;
using PrilaDex.Subjects.Interfaces.Contractors.Services;
using PrilaDex.Subjects.Interfaces.TaxPayer.DTO;
using PrilaDex.Subjects.Interfaces.TaxPayer.Enums;
using PrilaDex.Handel.ApplicationLayer.Services.KSeF;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Entities.Pricing;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using Xunit;
using MetadataOfferDocumentKind = PrilaDex.Handel.Interfaces.Metadata.DTO.OfferDocumentKind;

namespace PrilaDex.Tests
{
    /// <summary>001's services deciding from the trade entities and enums that the repositories hand them.</summary>
    public class TradeEntitiesTests
    {
        /// <summary>The public registries, an outside host: answers VIES with the given entry (or nothing).</summary>
        private class Registries : IContractorsSynchronizationService, IContractorChecksUIService
        {
            /// <summary>
            /// Null until a test assigns it, so the first VIES call gets a response whose
            /// ResultData is null.
            /// </summary>
            public ViesInfoDTO Vies;
            public TaxPayerRegistryResponse<TaxPayerDataDTO> GetContractorDataFromGUS(TaxPayerId taxPayerId) => null;
            public TaxPayerRegistryResponse<TaxPayerDataDTO> GetContractorDataFromTaxPayerRegistry(TaxPayerId taxPayerId, DateTime date) => null;
            public TaxPayerRegistryResponse<TaxPayerStatus> GetContractorStatusVatFromVatRegistry(string nip) => null;
            /// <summary>
            /// Always returns a response wrapping the current Vies value. A null Vies is therefore
            /// an answered call without data, not a failed call.
            /// </summary>
            public TaxPayerRegistryResponse<ViesInfoDTO> GetContractorStatusViesFromVatRegistry(string nip) =>
                new TaxPayerRegistryResponse<ViesInfoDTO> { ResultData = Vies };
            /// <summary>
            /// Every KAS check comes back with an ErrorCode and no data. CheckStatusInKas is
            /// expected to turn this into a Warning.
            /// </summary>
            public TaxPayerRegistryResponse<TaxPayerDataDTO> CheckContractorStatusInTaxPayerRegistry(string nip, int contractorId) =>
                new TaxPayerRegistryResponse<TaxPayerDataDTO> { ErrorCode = "503" };
            /// <summary>
            /// Returns null, like the GUS, taxpayer-registry and VAT-status lookups above; none of
            /// these tests calls them.
            /// </summary>
            public IList<BankAccountCheckResponse> CheckContractorsBankAccountsInTaxPayersRegistry(List<KeyValuePair<int, string>> contractorAccounts) => null;
        }

        [Fact]
        public void ContractorStatusCheckTellsRegistryFailuresFromAnswers()
        {
            // One instance serves as both constructor dependencies, so a Vies value set later is
            // seen by the checker on its next call.
            var registries = new Registries();
            var checker = new ContractorStatusCheckerService(registries, registries);

            // Vies is still null here, and the checker reports this as an Error with its "not
            // found in the registry" text.
            var missing = checker.CheckStatusInVatVies("PL5260250995");
            Assert.Equal(MessageSeverity.Error, missing.Severity);
            Assert.Equal("Nie znaleziono danych kontrahenta w rejestrze podatników.", missing.Message);

            // An entry marked not valid is a normal answer (severity Normal). Its message must not
            // echo RegisteredData.
            registries.Vies = new ViesInfoDTO { Valid = false, RegisteredData = "ACME" };
            var invalid = checker.CheckStatusInVatVies("PL5260250995");
            Assert.Equal(MessageSeverity.Normal, invalid.Severity);
            Assert.Contains("NIE MA aktywnego numeru", invalid.Message);
            Assert.DoesNotContain("ACME", invalid.Message);

            // The ErrorCode from CheckContractorStatusInTaxPayerRegistry turns into a Warning
            // whose message names the KAS registry.
            var kas = checker.CheckStatusInKas("5260250995", 7);
            Assert.Equal(MessageSeverity.Warning, kas.Severity);
            Assert.Contains("rejestrze podatników KAS.", kas.Message);
        }

        /// <summary>
        /// Worked cases. Code 0 gives 2.345 → 2.35, which is away from zero (banker's rounding
        /// would give 2.34). Code 3 gives 1235 → 1240, and code 52 gives 1.23456789 → 1.2346. Code
        /// 99 is not mapped and leaves the value unchanged.
        /// </summary>
        [Theory]
        [InlineData("2.345", 0, "2.35")]
        [InlineData("1235", 3, "1240")]
        [InlineData("1.23456789", 52, "1.2346")]
        [InlineData("1.23456789", 99, "1.23456789")]
        public void PricesRoundHalfAwayFromZeroByTheStoredRoundingCode(string price, short code, string expected)
        {
            // Codes stored with a price list: 0 two decimals, 3 tens, 52 four decimals; unknown codes leave the price.
            Assert.Equal(decimal.Parse(expected, System.Globalization.CultureInfo.InvariantCulture),
                new PriceRoundService().PriceRound(decimal.Parse(price, System.Globalization.CultureInfo.InvariantCulture), code));
        }

        /// <summary>
        /// The first four rows cover each combination of the two party flags with the setting
        /// active. The last row has both flags set on an inactive setting, which must send neither
        /// address.
        /// </summary>
        [Theory]
        [InlineData(false, false, true)]
        [InlineData(true, false, true)]
        [InlineData(false, true, true)]
        [InlineData(true, true, true)]
        [InlineData(true, true, false)]
        public void CorrespondenceAddressGoesOnlyToThePartiesTheSettingMarks(bool second, bool third, bool active)
        {
            // The setting's selector holds the parties' flags, as 001's settings view writes them.
            var flags = (second ? KsefAdditionalSettingsCorrespondenceAddressEnum.SecondParty : 0)
                | (third ? KsefAdditionalSettingsCorrespondenceAddressEnum.ThirdParty : 0);
            // The flag combination is stored as a short in SettingSelector. With neither flag set,
            // the selector is 0.
            var setting = new KsefAdditionalSetting { SettingSelector = (short)flags, IsActive = active };
            // The fake returns this setting only when asked for the CorrespondenceAddress type.
            var service = new KsefCorrespondenceAddressSettingService(new KsefSettings(setting));
            var buyer = new PodmiotV3 { AdresKoresp = new AdresV3 { AdresL1 = "ul. Polna 1" } };

            // The buyer keeps AdresKoresp only when the second-party flag is set and the setting
            // is active; otherwise the address is cleared to null.
            service.ManageSecondPartyCorrespondenceAddressBySetting(buyer);

            // Expected: the address is kept only for SecondParty with an active setting.
            Assert.Equal(second && active, buyer.AdresKoresp != null);
            Assert.Equal(third && active, service.ShouldSendCorrespondenceAddressForThirdParty());
        }

        /// <summary>
        /// true → PriceKind 1 and false → 2. With null, no price type is found, so the stored 9 is
        /// replaced by 0 rather than left as it was.
        /// </summary>
        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 2)]
        [InlineData(null, 0)] // no such price type
        public void OfferKindTakesItsPriceKindFromThePriceType(bool? isGross, int priceKind)
        {
            // Id 4 matches the PriceTypeId in the XML below, so GetById finds the type whenever
            // one is built.
            var priceType = isGross.HasValue ? new SellingPriceType { Id = 4, IsGross = isGross.Value } : null;
            var service = new OfferDocumentKindDataOperationsService(new MetadataDTOFactory(null), new PriceTypes(priceType), null, null);
            var data = XDocument.Parse("<OfferDocumentKind><PriceTypeId>4</PriceTypeId><PriceKind>9</PriceKind></OfferDocumentKind>");
            // A ValueChanged event on the document root, carrying the changed field's name, path
            // and new value in the "EventParams" parameter.
            var args = new ExecuteOperationArgs("/OfferDocumentKind", "ValueChanged", data);
            args.AddParam("EventParams", new ExecuteEventOperationParams { FieldName = "PriceTypeId", FieldPath = "/OfferDocumentKind/PriceTypeId", NewValue = 4 });

            var result = service.ExecuteOperation(args);

            // The result XML is read back through the same DTO factory, so the check goes through
            // the typed PriceKind field.
            var kind = new MetadataDTOFactory(null).CreateFromData<MetadataOfferDocumentKind>(result.ResultData);
            // PriceKind is a wrapped simple type, so its int is read through
            // ISimpleTypeWrapper<int>.
            Assert.Equal(priceKind, ((ISimpleTypeWrapper<int>)kind.PriceKind).Value);
        }

        /// <summary>
        /// Answers GetBySettingType only. Update and GetSchemaVariant throw, so a path that reaches
        /// them fails the test.
        /// </summary>
        private class KsefSettings : IKsefAdditionalSettingsRepository
        {
            private readonly KsefAdditionalSetting setting;

            public KsefSettings(KsefAdditionalSetting setting) => this.setting = setting;

            /// <summary>
            /// Any other setting type gets null.
            /// </summary>
            public KsefAdditionalSetting GetBySettingType(KsefAdditionalSettingsEnum type) => type == KsefAdditionalSettingsEnum.CorrespondenceAddress ? setting : null;
            public void Update(KsefAdditionalSetting setting) => throw new NotSupportedException();
            public int GetSchemaVariant(int documentId) => throw new NotSupportedException();
        }

        /// <summary>
        /// Answers GetById only; the other members throw NotSupportedException.
        /// </summary>
        private class PriceTypes : ISellingPriceTypesRepository
        {
            private readonly SellingPriceType priceType;

            public PriceTypes(SellingPriceType priceType) => this.priceType = priceType;

            /// <summary>
            /// Returns the single held type when its Id matches. A null held type yields null
            /// through the null-conditional, for any id.
            /// </summary>
            public SellingPriceType GetById(int id) => priceType?.Id == id ? priceType : null;
            public SellingPriceType GetBySymbol(string symbol) => throw new NotSupportedException();
            public List<SellingPriceType> GetActiveSelingPriceTypes() => throw new NotSupportedException();
            public List<SellingPriceType> GetCardIndexSelingPriceTypes() => throw new NotSupportedException();
            public IQueryable<SellingPriceType> GetQueryable(WorkingContext workingContext) => throw new NotSupportedException();
            public bool IsIndividualSelingPriceForContractorActive(int contractorId, int productId) => throw new NotSupportedException();
        }
    }
}
