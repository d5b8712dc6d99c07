/*
 * Part of the e-archive invoice service that turns contractor and setting data into values for the
 * FA3 invoice structure. It holds the fixed codes that the service compares against or writes out.
 * It also maps other-party roles to their FA3 role items and picks a client number from a stored
 * setting. A scale normalizer fixes how many decimal places amounts carry, and other-party tax
 * identifiers go through the shared GetTaxIdentifier. Client-number lookup reads repositories on
 * every call, so the result follows the current settings and field values.
 */
using PrilaDex.Common.Business.Interfaces.Dictionaries;
using PrilaDex.Common.Business.Interfaces.Dictionaries.Fields;
using PrilaDex.Common.Business.Interfaces.DTO;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Metadata;
using PrilaDex.Common.Metadata.API.Repositories;
using PrilaDex.Company.Interfaces.DTO.Company;
using PrilaDex.Company.Interfaces.Repositories.DB;
using PrilaDex.Forte.Dictionaries.Interfaces;
using PrilaDex.Forte.Dictionaries.Interfaces.Countries;
using PrilaDex.Forte.Dictionaries.Interfaces.Currencies;
using PrilaDex.Handel.ApplicationLayer.Extensions;
using PrilaDex.Handel.ApplicationLayer.Interfaces.ClientDocuments;
using PrilaDex.Handel.ApplicationLayer.Interfaces.DTO.ClientDocuments;
using PrilaDex.Handel.ApplicationLayer.Interfaces.DTO.ClientReceivables;
using PrilaDex.Handel.ApplicationLayer.Interfaces.DTO.ExchangeRates;
using PrilaDex.Handel.ApplicationLayer.Interfaces.DTO.InventoryCustomFields;
using PrilaDex.Handel.ApplicationLayer.Interfaces.DTO.TradeParameter;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.ApplicationLayer.Services.EArchive.V3.Helpers;
using PrilaDex.Handel.ApplicationLayer.Services.Milstones;
using PrilaDex.Handel.BusinessLayer;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.IntegratedDictionaries;
using PrilaDex.Handel.Interfaces.Consts;
using PrilaDex.Handel.Interfaces.DBO;
using PrilaDex.Handel.Interfaces.Decimals;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.ClientDocuments;
using PrilaDex.Handel.Interfaces.Services.EBilling;
using PrilaDex.Handel.Interfaces.Services.Products;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Platform.Extensions.StringExtensions;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using PrilaDex.Subjects.Interfaces.DTO;
using PrilaDex.Subjects.Interfaces.Repositories;
using PrilaDex.Subjects.Interfaces.Repositories.DB;
using PrilaDex.Subjects.Interfaces.Services;
using Symfonia.Business.Cloud.Interfaces.Services.SubscriptionRestrictior.MSProviders;
using Symfonia.Common.Clasifications;
using Symfonia.Common.Defs;
using Symfonia.Common.Dictionaries;
using Symfonia.Common.StructTree.Struct;
using Symfonia.PL.Common.eArchive.API.Enums;
using Symfonia.PL.Common.eArchive.DTO.Enums;
using Symfonia.PL.Common.eArchive.DTO.FA3;
using Symfonia.PL.Common.eArchive.DTO.FA3.Adnotacje;
using Symfonia.PL.Common.eArchive.DTO.FA3.PlatnoscV3;
using Symfonia.PL.Common.eArchive.DTO.FA3.Razem;
using static Symfonia.PL.Common.eArchive.DTO.FA3.ZamowienieV3;
using Symfonia.PL.Common.eArchive.DTO.Platform;
using Symfonia.PL.Vindication.ApplicationLayer.Services;
using Symfonia.PL.Vindication.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Contractor = PrilaDex.Subjects.Interfaces.Contractors.DTO.Contractor;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive;

public partial class EArchiveInvoiceV3Service : IEArchiveInvoiceService
{
    /// <summary>
    /// Fixed codes used by this service's mapping code; their exact text matters wherever they are
    /// compared or emitted, so edits here change the produced values.
    /// </summary>
    private static readonly string OOKSefCode = "OO";
    private static readonly string PolishCurrencyCode = "PLN";
    private static readonly string VatRatePrefix = "VAT_";
    private static readonly string NpVatRateCode = "NP";
    private static readonly string ZeroVatRateCode = "0";
    private static readonly string ZeroVatRatePolishKSefCode = "0_KR";
    private static readonly string ZeroVatRateExportKSefCode = "0_EX";
    private static readonly string ZeroWdtVatRateKSefCode = "0_WDT";
    private static readonly string Np_I_VatRateKSefCode = "NP_I";
    private static readonly string Np_II_VatRateKSefCode = "NP_II";
    private static readonly string ContractorCorrespondenceAddressCode = "adres korespondencyjny";
    private static readonly int PositionProductNameMaxLength = 512;

    /// <summary>
    /// Each known role maps to one numbered item: for example, Factoring becomes Item4 and
    /// InvoiceIssuerFirstLayer becomes Item11. Any role not listed yields null, so callers have to
    /// handle an unmapped role rather than receive a default item.
    /// </summary>
    private static RolaPodmiotu3V3? MapRoleToRolaPodmiotu3(KsefOtherPartyRole role) => role switch
    {
        KsefOtherPartyRole.InvoicingAndPayer => RolaPodmiotu3V3.Item1,
        KsefOtherPartyRole.PayByAffiliate => RolaPodmiotu3V3.Item2,
        KsefOtherPartyRole.InvoicingThirdParty => RolaPodmiotu3V3.Item3,
        KsefOtherPartyRole.Factoring => RolaPodmiotu3V3.Item4,
        KsefOtherPartyRole.Recipient => RolaPodmiotu3V3.Item5,
        KsefOtherPartyRole.OriginalEntity => RolaPodmiotu3V3.Item6,
        KsefOtherPartyRole.SaleAggregator => RolaPodmiotu3V3.Item7,
        KsefOtherPartyRole.ProductOwner => RolaPodmiotu3V3.Item8,
        KsefOtherPartyRole.ServiceProvider => RolaPodmiotu3V3.Item9,
        KsefOtherPartyRole.SeparateInvoiceEntity => RolaPodmiotu3V3.Item10,
        KsefOtherPartyRole.InvoiceIssuerFirstLayer => RolaPodmiotu3V3.Item11,
        _ => null
    };

    /// <summary>
    /// Returns null only for a null contractor or an unusable Optima position. Otherwise it returns
    /// the value chosen by the client-number setting, which is empty text when the setting or the
    /// field value gives nothing.
    /// </summary>
    private string GetClientNumber(Contractor contractor)
    {
        if (contractor == null) return null;

        KsefAdditionalSetting additionalSetting = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.ClientNumber);
        // When no setting is stored, the selector becomes 0 and is then matched like any stored
        // value.
        KsefAdditionalSettingsClientNumberEnum settingValue = (KsefAdditionalSettingsClientNumberEnum)(additionalSetting?.SettingSelector ?? 0);
        switch (settingValue)
        {
            case KsefAdditionalSettingsClientNumberEnum.None:
                return string.Empty;
            case KsefAdditionalSettingsClientNumberEnum.NationalClientNumber:
                return contractor.Shortcut;
            case KsefAdditionalSettingsClientNumberEnum.CientNumberFreeField1:
                // For Optima integration the number comes from the positive FK position. For every
                // other integration type it is the raw FK identifier, which may itself be null.
                if (_fkIntegrationSettingsRepository.GetIntegrationType() == FkIntegrationType.Optima)
                {
                    // The lifted comparison is false for a null PositionFk, so null, zero and
                    // negative positions all return null.
                    if (!(contractor?.PositionFk > 0))
                        return null;
                    return contractor.PositionFk.ToString();
                }
                else
                {
                    return contractor?.IdFk;
                }
            case KsefAdditionalSettingsClientNumberEnum.ContractorId:
                return contractor.Id.ToString();
            case KsefAdditionalSettingsClientNumberEnum.MarketingDimension:
                // Finds the contractor additional field whose dimension id equals the user value
                // stored with the setting. The contractor's field values are then read separately
                // by contractor id.
                AdditionalField fieldInfo = _additionalFieldsRepository.GetFields(Clasifications.ContractorsAdditonalFieldsClasificationGuid, true)?
                    .FirstOrDefault(c => c.DimensionId == additionalSetting.SettingUserValue);

                Dictionary<string, object> values = _additionalFieldsRepository.GetDocumentFieldsValues(
                    Clasifications.ContractorsAdditonalFieldsClasificationGuid,
                    contractor.Id
                );

                if (fieldInfo != null && values != null)
                {
                    // Dictionary fields are read from the symbol with a "_Val" suffix, so symbol
                    // "X" is looked up as "X_Val". Other field kinds are read from the bare
                    // symbol. A found null value becomes empty text.
                    if (fieldInfo is DictionaryField)
                    {
                        string key = $"{fieldInfo.DimensionSymbol}_Val";
                        if (values.TryGetValue(key, out object value))
                            return value?.ToString() ?? string.Empty;
                    }
                    else if (values.TryGetValue(fieldInfo.DimensionSymbol, out object value))
                    {
                        return value?.ToString() ?? string.Empty;
                    }
                };

                // A missing field definition, missing values or a missing key all end here with
                // empty text, not null.
                return string.Empty;
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Rounds to at most maxScale places, away from zero. Dividing by a decimal one with many
    /// trailing zeros then drops trailing zeros. Adding and removing 10^-minScale forces at least
    /// minScale places, because decimal addition keeps the larger scale. Trace: 2.5 becomes 2.5,
    /// then 2.51, then 2.50; 1.234567 becomes 1.2346; 3.10000 becomes 3.1 and then 3.10.
    /// </summary>
    private static decimal NormalizeScale(decimal value, int minScale = 2, int maxScale = 4)
    {
        value = System.Math.Round(value, maxScale, System.MidpointRounding.AwayFromZero);
        value = value / 1.0000000000000000000000000000m;
        // Builds 10^-minScale, for example 0.01 when minScale is 2.
        decimal minFieldValue = new decimal(1, 0, 0, false, (byte)minScale);
        value = value + minFieldValue - minFieldValue;

        return value;
    }

    /// <summary>
    /// Passes the party's four identifier fields in the order Nip, NipUE, InternalId, OtherTaxId.
    /// GetTaxIdentifier decides which one is returned and whether it counts as a Polish tax number.
    /// </summary>
    private (string Identifier, bool IsPolishTaxNumber) GetOtherPartyTaxIdentifier(KsefOtherPartyDto x) =>
        GetTaxIdentifier(x.Nip, x.NipUE, x.InternalId, x.OtherTaxId);

    /// <summary>
    /// Links a delivery name to the ordinal number of an invoice position.
    /// </summary>
    private class DeliveryInfo
    {
        public int PositionOrdinalNumber { get; set; }
        public string DeliveryName { get; set; }
    }
}
