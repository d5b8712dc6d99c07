/*
 * Works out, for one sale position, which optional extra item values (GTIN, PKOB, PKWiU, Index, CN
 * and excise amount) go into the e-document, according to stored per-section settings. For each
 * section, GetSetting_X reads the settings row for that section from the repository. If no row
 * exists it falls back to a fixed default selector, and it returns that selector together with the
 * chosen custom field id. CanSend_X checks whether that pair allows any value at all, and
 * GetDocumentPosition_X then takes the same pair and picks a source. The source can be a field of
 * the position, a custom field on the position, a custom field on the product card, a product
 * barcode, the product shortcut, or the buyer's foreign code. The class keeps no state beyond its
 * injected dependencies, so every call re-reads settings and products.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using System;
using System.Linq;
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using SalePosition = PrilaDex.Handel.Interfaces.Metadata.DTO.SalePosition;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    /// <summary>
    /// Each section follows the same GetSetting_X → CanSend_X → GetDocumentPosition_X pattern;
    /// adding a new selector value to a section means updating both its CanSend_X and its switch,
    /// or the value silently yields null.
    /// </summary>
    public class KsefAdditionalFieldsOfItemsService : IKsefAdditionalFieldsOfItemsService
    {
        /// <summary>
        /// Creates empty Product DTOs, which the methods below then populate with Read(productId)
        /// before reading fields, units or barcodes.
        /// </summary>
        private readonly PrilaDex.Common.Metadata.API.Services.IMetadataDTOFactory _metadataDTOFactory;
        /// <summary>
        /// Queried by setting type on every GetSetting_ call; results are not cached here, so
        /// IsAnyOwnFieldSettingSelected alone makes six lookups.
        /// </summary>
        private readonly PrilaDex.Handel.Interfaces.Repositories.IKsefAdditionalSettingsRepository _ksefAdditionalSettingsRepository;
        /// <summary>
        /// Used only by the Index section, to fetch a buyer-specific product code.
        /// </summary>
        private readonly PrilaDex.Handel.Interfaces.Repositories.IForeignCodeRepository _foreignCodeRepository;
        public KsefAdditionalFieldsOfItemsService(PrilaDex.Common.Metadata.API.Services.IMetadataDTOFactory metadataDTOFactory,
             PrilaDex.Handel.Interfaces.Repositories.IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
             PrilaDex.Handel.Interfaces.Repositories.IForeignCodeRepository foreignCodeRepository
            )
        {
            _metadataDTOFactory = metadataDTOFactory;
            _ksefAdditionalSettingsRepository = ksefAdditionalSettingsRepository;
            _foreignCodeRepository = foreignCodeRepository;

        }

        /// <summary>
        /// Returns the value of a user-defined field on the sale position, picked by definition id.
        /// It finds the definition, reads the value by the definition's symbol, then converts it to
        /// T. A null position, a missing id, an unknown or read-only definition, or a null value
        /// all give default(T), which is null for string and decimal?.
        /// </summary>
        public T GetDocumentPositionOwnFieldValueByCustomFieldId<T>(PrilaDex.Handel.Interfaces.Metadata.DTO.SalePosition position, int? customFieldId)
        {
            if (position == null || !customFieldId.HasValue)
                return default(T);

            // Read-only definitions are excluded, so an id that points at a read-only field yields
            // default(T) even when that field holds a value.
            var position_fieldDefinition = position.GetCustomFieldsDefinitions(null).FirstOrDefault(d => d.Id == customFieldId.Value && d.IsReadOnly == false);
            if (position_fieldDefinition == null)
                return default(T);

            var position_customFieldValue = position.GetCustomFieldValueBySymbol(position_fieldDefinition.Symbol, true);
            if (position_customFieldValue == null)
                return default(T);


            try
            {
                // For string the value's ToString() is returned, so a stored number 5 becomes "5".
                if (typeof(T) == typeof(string))
                    return (T)(object)position_customFieldValue.ToString();

                // For decimal? the text form is parsed with decimal.TryParse in the current
                // culture, so the same text can parse differently under different cultures; text
                // that does not parse, e.g. "abc", gives null rather than an exception.
                if (typeof(T) == typeof(decimal?))
                    return decimal.TryParse(position_customFieldValue.ToString(), out decimal value) ? (T)(object)value : default(T);

                // Any other T is a direct cast of the boxed value, which throws when the stored
                // type differs; the catch below turns that into default(T).
                return (T)position_customFieldValue;
            }
            catch
            {
                // Swallowing every conversion failure means one badly filled field yields an empty
                // value instead of stopping the whole document.
                return default(T);
            }
        }

        /// <summary>
        /// Same lookup and conversion as GetDocumentPositionOwnFieldValueByCustomFieldId, but the
        /// field is read from the product card loaded by id; productId 0 counts as no product and
        /// returns default(T). The product is loaded afresh on each call.
        /// </summary>
        public T GetProductOwnFieldValueByProductIdAndUserSetting<T>(int productId, int? settingUserValue)
        {
            if (productId == 0 || !settingUserValue.HasValue)
                return default(T);

            // The factory returns an empty DTO and Read fills it for the given id; the field
            // lookups below depend on that load having happened first.
            Product product = _metadataDTOFactory.Empty<Product>();
            product.Read(productId);

            var product_fieldDefinition = product.GetCustomFieldsDefinitions(null).FirstOrDefault(d => d.Id == settingUserValue.Value && d.IsReadOnly == false);
            if (product_fieldDefinition == null)
                return default(T);

            var product_customFieldValue = product.GetCustomFieldValueBySymbol(product_fieldDefinition.Symbol, true);
            if (product_customFieldValue == null)
                return default(T);

            // Conversion rules match the position variant: string via ToString, decimal? via
            // TryParse, anything else by cast, with failures mapped to default(T).
            try
            {
                if (typeof(T) == typeof(string))
                    return (T)(object)product_customFieldValue.ToString();

                if (typeof(T) == typeof(decimal?))
                    return decimal.TryParse(product_customFieldValue.ToString(), out decimal value) ? (T)(object)value : default(T);

                return (T)product_customFieldValue;
            }
            catch
            {
                return default(T);
            }
        }
        /// <summary>
        /// Returns false only when every section sits at either its off value or the default that
        /// its GetSetting_ applies when no row exists. Any other choice, including Index set to
        /// Przekaż_dane_z_kodu_kontrahenta, makes it true.
        /// </summary>
        public bool IsAnyOwnFieldSettingSelected()
        {
            var gtinSetting = GetSetting_GTIN().settingSelectorValue;
            var pkobSetting = GetSetting_PKOB().settingSelectorValue;
            var pkwiuSetting = GetSetting_PKWiU().settingSelectorValue;
            var indexSetting = GetSetting_Index().settingSelectorValue;
            var cnSetting = GetSetting_CN().settingSelectorValue;
            var excisetaxSetting = GetSetting_ExciseTaxAmount().settingSelectorValue;

            // Example: with no settings rows the defaults are GTIN barcode, PKOB Nie_przekazuj,
            // PKWiU/Index/CN Przekaż_dane_z_pozycji_sprzedaży and excise Nie_przekazuj, so the
            // result is false; switching PKOB to Przekaż_z_karty_towaru makes it true.
            if (
                (gtinSetting == KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum.Nie_przekazuj ||
                    gtinSetting == KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum.Przekaż_kod_kreskowy_GTIN_EAN_z_kartoteki_towaru__tylko_dla_opakowania_oznaczonego_jako_Karta_towaru_podstawowego) &&
                    pkobSetting == KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum.Nie_przekazuj &&
                    (pkwiuSetting == KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.Nie_przekazuj || pkwiuSetting == KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.Przekaż_dane_z_pozycji_sprzedaży)
                    &&
                    (indexSetting == KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.Nie_przekazuj || indexSetting == KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.Przekaż_dane_z_pozycji_sprzedaży)
                    &&
                    (cnSetting == KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.Nie_przekazuj || cnSetting == KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.Przekaż_dane_z_pozycji_sprzedaży)
                    &&
                    excisetaxSetting == KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum.Nie_przekazuj
                )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Finds the barcode that belongs to the product's unit of measure named jm and is flagged
        /// for sending. The unit's id text is parsed as a Guid and matched against each barcode's
        /// unit guid. Returns null for productId 0, no units, no unit named jm, an unparsable unit
        /// id, no flagged barcode, or a blank barcode value.
        /// </summary>
        public string GetProductCardBarcodeEAN_GTIN(int productId, string jm)
        {
            if (productId != 0)
            {
                var position_Product = _metadataDTOFactory.Empty<Product>();
                position_Product.Read(productId);

                var unitsOfMeasure = position_Product?.UnitsOfMeasure.GetItems<UnitOfMeasure>();
                // A product with no units of measure has nothing to match a barcode against, so it
                // returns straight away.
                if (!unitsOfMeasure.Any())
                    return null;

                // The unit name must match jm exactly (case-sensitive, ordinal string.Equals); a
                // null jm never matches, and the first matching unit wins.
                var unitGuid = unitsOfMeasure.FirstOrDefault(x => !string.IsNullOrEmpty(x.Unit.Value) && x.Unit.Value.Equals(jm))?.UnitId.Value;

                if (string.IsNullOrEmpty(unitGuid))
                    return null;

                // UnitId is held as text; if it does not parse as a Guid, no barcode can be
                // matched, so the result is null.
                if (!Guid.TryParse(unitGuid, out Guid unitGuidId))
                    return null;

                // Only barcodes whose SendToKSeF flag is set count; if several on the same unit
                // are flagged, the first in collection order is used.
                var _positionBarCode = position_Product.BarCodes.GetItems<BarCode>().FirstOrDefault(bc => bc.UnitTypeGuid.Value.Equals(unitGuidId) && bc.SendToKSeF.Value);

                // A whitespace-only barcode value counts as missing and falls through to null.
                if (!string.IsNullOrWhiteSpace(_positionBarCode?.BarCodeValue.Value))
                    return _positionBarCode.BarCodeValue.Value;
            }

            return null;
        }

        /// <summary>
        /// Pobiera ustawienia sekcji 'GTIN' oraz id pola użytkownika ustawione w tej sekcji
        /// </summary>
        public (KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum settingSelectorValue, int? userDefinedCustomFieldId) GetSetting_GTIN()
        {
            // Looks up the single stored row for the GTIN section; a missing row is handled below,
            // not treated as an error.
            var ksefAdditionalSettingsAdditionalFieldOfItem = _ksefAdditionalSettingsRepository.
                GetBySettingType(KsefAdditionalSettingsEnum.Dodatkowe_dane_towarowe_rozbudowane_GTIN);

            // Without a row the selector defaults to the barcode option and the custom field id is
            // null, which CanSend_GTIN still accepts because that option needs no id. The stored
            // number is cast to the enum unchecked, so an undefined value ends at CanSend_GTIN's
            // final false.
            int SettingSelectorValue = ksefAdditionalSettingsAdditionalFieldOfItem?.SettingSelector ?? (int)KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum.Przekaż_kod_kreskowy_GTIN_EAN_z_kartoteki_towaru__tylko_dla_opakowania_oznaczonego_jako_Karta_towaru_podstawowego
;
            return ((KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum)SettingSelectorValue, ksefAdditionalSettingsAdditionalFieldOfItem?.SettingUserValue);
        }
        /// <summary>
        /// Selectors that read a custom field, whether on the position or on the product card, are
        /// allowed only when a field id is configured; the barcode selector needs none. Example:
        /// (Przekaż_z_karty_towaru, null) gives false, (barcode, null) gives true.
        /// </summary>
        public bool CanSend_GTIN(KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum setting, int? customFieldId)
        {
            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum.Nie_przekazuj)
                return false;
            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum.Przekaż_dane_z_edytowanej_pozycji_sprzedaży
                && customFieldId.HasValue)
                return true;

            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum.Przekaż_z_karty_towaru
               && customFieldId.HasValue)
                return true;

            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum.Przekaż_kod_kreskowy_GTIN_EAN_z_kartoteki_towaru__tylko_dla_opakowania_oznaczonego_jako_Karta_towaru_podstawowego)
                return true;

            return false;
        }
        /// <summary>
        /// Takes the selector and field id returned by GetSetting_GTIN and returns the GTIN text
        /// for the position, or null when sending is disabled or no value is found.
        /// </summary>
        public string GetDocumentPosition_GTIN(
                    PrilaDex.Handel.Interfaces.Metadata.DTO.SalePosition position,
                    KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum additionalSettingSelectorValue,
                    int? customFieldId)
        {
            // Checking CanSend first means the switch below never runs a custom-field lookup with
            // a null id.
            if (position == null || !CanSend_GTIN(additionalSettingSelectorValue, customFieldId))
                return null;

            switch (additionalSettingSelectorValue)
            {
                case KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum.Przekaż_kod_kreskowy_GTIN_EAN_z_kartoteki_towaru__tylko_dla_opakowania_oznaczonego_jako_Karta_towaru_podstawowego:
                    // The position's product id and unit-of-measure name select the barcode; a
                    // missing product id becomes 0, which GetProductCardBarcodeEAN_GTIN treats as
                    // no product.
                    return GetProductCardBarcodeEAN_GTIN(position?.ProductId.Value ?? 0, position?.UnitOfMeasurement.Value);

                case KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum.Przekaż_dane_z_edytowanej_pozycji_sprzedaży:
                    return GetDocumentPositionOwnFieldValueByCustomFieldId<string>(
                           position,
                           customFieldId);

                case KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum.Przekaż_z_karty_towaru:
                    // Reads the configured custom field from the product card of the position's
                    // product, not from the position itself.
                    return GetProductOwnFieldValueByProductIdAndUserSetting<string>(position?.ProductId.Value ?? 0, customFieldId);

                case KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum.Nie_przekazuj:
                default:
                    return null;
            }
        }

        /// <summary>
        /// Pobiera ustawienia sekcji 'PKOB' oraz id pola użytkownika ustawione w tej sekcji
        /// </summary>
        public (KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum settingSelectorValue, int? userDefinedCustomFieldId) GetSetting_PKOB()
        {
            // Reads the stored row for the PKOB section.
            var ksefAdditionalSettingsAdditionalFieldOfItem = _ksefAdditionalSettingsRepository.
                GetBySettingType(KsefAdditionalSettingsEnum.Dodatkowe_dane_towarowe_rozbudowane_PKOB);

            // PKOB defaults to Nie_przekazuj, so without a stored row nothing is sent for this
            // section.
            int SettingSelectorValue = ksefAdditionalSettingsAdditionalFieldOfItem?.SettingSelector
                ?? (int)KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum.Nie_przekazuj;

            return ((KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum)SettingSelectorValue, ksefAdditionalSettingsAdditionalFieldOfItem?.SettingUserValue);
        }
        /// <summary>
        /// PKOB has no source that works without a custom field: both allowed selectors need a
        /// field id, and everything else returns false.
        /// </summary>
        public bool CanSend_PKOB(KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum setting, int? customFieldId)
        {
            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum.Nie_przekazuj)
                return false;

            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum.Przekaż_dane_z_edytowanej_pozycji_sprzedaży
                && customFieldId.HasValue)
                return true;

            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum.Przekaż_z_karty_towaru
               && customFieldId.HasValue)
                return true;

            return false;
        }

        /// <summary>
        /// Returns the PKOB text from the position's own custom field or from the product card's
        /// custom field, as the selector chooses.
        /// </summary>
        public string GetDocumentPosition_PKOB(PrilaDex.Handel.Interfaces.Metadata.DTO.SalePosition position,
                                               KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum additionalSettingSelectorValue,
                                               int? customFieldId)
        {
            if (position == null || !CanSend_PKOB(additionalSettingSelectorValue, customFieldId))
                return null;



            switch (additionalSettingSelectorValue)
            {
                case KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum.Przekaż_dane_z_edytowanej_pozycji_sprzedaży:
                    return GetDocumentPositionOwnFieldValueByCustomFieldId<string>(
                           position,
                           customFieldId);

                case KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum.Przekaż_z_karty_towaru:
                    return GetProductOwnFieldValueByProductIdAndUserSetting<string>(position?.ProductId.Value ?? 0, customFieldId);

                case KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum.Nie_przekazuj:
                default:
                    return null;
            }
        }

        /// <summary>
        /// Pobiera ustawienia sekcji 'PKWiU' oraz id pola użytkownika ustawione w tej sekcji
        /// </summary>
        public (KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum settingSelectorValue, int? userDefinedCustomFieldId) GetSetting_PKWiU()
        {
            // Reads the stored row for the PKWiU section.
            var ksefAdditionalSettingsAdditionalFieldOfItem = _ksefAdditionalSettingsRepository.
                GetBySettingType(KsefAdditionalSettingsEnum.Dodatkowe_dane_towarowe_rozbudowane_PKWiU);

            // Unlike PKOB, PKWiU defaults to reading the code stored on the sale position, so it
            // is sent even when no setting was ever saved.
            int SettingSelectorValue = ksefAdditionalSettingsAdditionalFieldOfItem?.SettingSelector
                ?? (int)KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.Przekaż_dane_z_pozycji_sprzedaży;

            return ((KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum)SettingSelectorValue, ksefAdditionalSettingsAdditionalFieldOfItem?.SettingUserValue);
        }
        /// <summary>
        /// Przekaż_dane_z_pozycji_sprzedaży needs no field id; the two custom-field selectors do.
        /// </summary>
        public bool CanSend_PKWiU(KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum setting, int? customFieldId)
        {
            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.Nie_przekazuj)
                return false;
            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.Przekaż_dane_z_edytowanej_pozycji_sprzedaży
                && customFieldId.HasValue)
                return true;

            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.Przekaż_z_karty_towaru
               && customFieldId.HasValue)
                return true;

            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.Przekaż_dane_z_pozycji_sprzedaży)
                return true;

            return false;
        }
        /// <summary>
        /// Returns the PKWiU text from the position's CodePKWIU field, from a custom field on the
        /// position, or from one on the product card.
        /// </summary>
        public string GetDocumentPosition_PKWiU(PrilaDex.Handel.Interfaces.Metadata.DTO.SalePosition position,
                                               KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum additionalSettingSelectorValue,
                                               int? customFieldId)
        {
            if (position == null || !CanSend_PKWiU(additionalSettingSelectorValue, customFieldId))
                return null;

          

            switch (additionalSettingSelectorValue)
            {
                case KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.Przekaż_dane_z_pozycji_sprzedaży:
                    // Reads the position's built-in PKWiU code directly; no custom field is
                    // involved.
                    return position?.CodePKWIU.Value;

                case KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.Przekaż_dane_z_edytowanej_pozycji_sprzedaży:
                    return GetDocumentPositionOwnFieldValueByCustomFieldId<string>(
                           position,
                           customFieldId);

                case KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.Przekaż_z_karty_towaru:
                    return GetProductOwnFieldValueByProductIdAndUserSetting<string>(position?.ProductId.Value ?? 0, customFieldId);

                case KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.Nie_przekazuj:
                default:
                    return null;
            }
        }

        /// <summary>
        /// Pobiera ustawienia sekcji 'Index' oraz id pola użytkownika ustawione w tej sekcji
        /// </summary>
        public (KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum settingSelectorValue, int? userDefinedCustomFieldId) GetSetting_Index()
        {
            // Reads the stored row for the Index section; without a row the selector falls back to
            // Przekaż_dane_z_pozycji_sprzedaży.
            var ksefAdditionalSettingsAdditionalFieldOfItem = _ksefAdditionalSettingsRepository.
                GetBySettingType(KsefAdditionalSettingsEnum.Dodatkowe_dane_towarowe_rozbudowane_Index);

            int SettingSelectorValue = ksefAdditionalSettingsAdditionalFieldOfItem?.SettingSelector
                ?? (int)KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.Przekaż_dane_z_pozycji_sprzedaży;

            return ((KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum)SettingSelectorValue, ksefAdditionalSettingsAdditionalFieldOfItem?.SettingUserValue);
        }

        /// <summary>
        /// Pobiera Towar.Skrót, gdzie Towar.Id = productId
        /// </summary>
        public string GetProductCode_Index(int productId)
        {
            // Product id 0 means no product and returns null; otherwise the product is loaded and
            // its Shortcut value returned.
            if (productId != 0)
            {
                Product product = _metadataDTOFactory.Empty<Product>();
                product.Read(productId);

                if (product == null)
                    return null;

                return product.Shortcut.Value;
            }

            return null;
        }
        /// <summary>
        /// Pobiera kod zewnętrzny towaru dla kontrahenta, gdzie towar = productId oraz kontrahent = buyerId
        /// </summary>
        public string GetBuyerProductForeignCode(int productId, int? buyerId)
        {
            // Both the product id and the buyer id must be non-zero; a null or zero buyer gives
            // null without querying the repository.
            if (productId != 0 && buyerId.HasValue && buyerId.Value != 0)
            {
                return _foreignCodeRepository.FindForeignCode(productId, buyerId.Value);
            }

            return null;
        }
        /// <summary>
        /// Index accepts four selectors: two read a custom field and need an id, while the position
        /// and buyer-code selectors need none.
        /// </summary>
        public bool CanSend_Index(
   KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum setting, int? customFieldId)
        {
            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.Nie_przekazuj)
                return false;

            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.Przekaż_dane_z_edytowanej_pozycji_sprzedaży
                && customFieldId.HasValue)
                return true;

            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.Przekaż_z_karty_towaru
               && customFieldId.HasValue)
                return true;

            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.Przekaż_dane_z_pozycji_sprzedaży)
                return true;

            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.Przekaż_dane_z_kodu_kontrahenta)
                return true;


            return false;
        }
        /// <summary>
        /// buyerId is used only by the buyer foreign-code selector; the other selectors ignore it.
        /// </summary>
        public string GetDocumentPosition_Index(PrilaDex.Handel.Interfaces.Metadata.DTO.SalePosition position,
                                               int? buyerId,
                                               KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum additionalSettingSelectorValue,
                                               int? customFieldId)
        {
            if (position == null || !CanSend_Index(additionalSettingSelectorValue, customFieldId))
                return null;

            switch (additionalSettingSelectorValue)
            {
                case KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.Przekaż_dane_z_pozycji_sprzedaży:
                    // For Index, the position option does not read a field of the position; it
                    // loads the position's product and returns its Shortcut.
                    return GetProductCode_Index(position?.ProductId.Value ?? 0);

                case KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.Przekaż_dane_z_edytowanej_pozycji_sprzedaży:
                    return GetDocumentPositionOwnFieldValueByCustomFieldId<string>(
                           position,
                           customFieldId);

                case KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.Przekaż_z_karty_towaru:
                    return GetProductOwnFieldValueByProductIdAndUserSetting<string>(position?.ProductId.Value ?? 0, customFieldId);

                case KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.Przekaż_dane_z_kodu_kontrahenta:
                    // Looks up the buyer-specific code for this product through the foreign-code
                    // repository.
                    return GetBuyerProductForeignCode(position?.ProductId.Value ?? 0, buyerId);

                case KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.Nie_przekazuj:
                default:
                    return null;
            }
        }

        /// <summary>
        /// Pobiera ustawienia sekcji 'CN' oraz id pola użytkownika ustawione w tej sekcji
        /// </summary>
        public (KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum settingSelectorValue, int? userDefinedCustomFieldId) GetSetting_CN()
        {
            // Reads the stored row for the CN section; without a row the selector falls back to
            // reading CN from the sale position.
            var ksefAdditionalSettingsAdditionalFieldOfItem = _ksefAdditionalSettingsRepository.
                GetBySettingType(KsefAdditionalSettingsEnum.Dodatkowe_dane_towarowe_rozbudowane_CN);

            int SettingSelectorValue = ksefAdditionalSettingsAdditionalFieldOfItem?.SettingSelector
                ?? (int)KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.Przekaż_dane_z_pozycji_sprzedaży;

            return ((KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum)SettingSelectorValue, ksefAdditionalSettingsAdditionalFieldOfItem?.SettingUserValue);
        }

        /// <summary>
        /// Same rule as PKWiU: the position selector needs no field id, while the custom-field
        /// selectors do.
        /// </summary>
        public bool CanSend_CN(KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum setting, int? customFieldId)
        {
            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.Nie_przekazuj)
                return false;

            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.Przekaż_dane_z_edytowanej_pozycji_sprzedaży
                && customFieldId.HasValue)
                return true;

            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.Przekaż_z_karty_towaru
               && customFieldId.HasValue)
                return true;

            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.Przekaż_dane_z_pozycji_sprzedaży)
                return true;


            return false;
        }
        /// <summary>
        /// Returns the CN text from the position's CN field, from a custom field on the position,
        /// or from one on the product card.
        /// </summary>
        public string GetDocumentPosition_CN(PrilaDex.Handel.Interfaces.Metadata.DTO.SalePosition position,
                                               KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum additionalSettingSelectorValue,
                                               int? customFieldId)
        {
            if (position == null || !CanSend_CN(additionalSettingSelectorValue, customFieldId))
                return null;

           
            switch (additionalSettingSelectorValue)
            {
                case KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.Przekaż_dane_z_pozycji_sprzedaży:
                    // Reads the CN value stored on the sale position itself.
                    return position?.CN.Value;

                case KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.Przekaż_dane_z_edytowanej_pozycji_sprzedaży:
                    return GetDocumentPositionOwnFieldValueByCustomFieldId<string>(
                           position,
                           customFieldId);

                case KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.Przekaż_z_karty_towaru:
                    return GetProductOwnFieldValueByProductIdAndUserSetting<string>(position?.ProductId.Value ?? 0, customFieldId);

                case KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.Nie_przekazuj:
                default:
                    return null;
            }
        }


        /// <summary>
        /// Pobiera ustawienia sekcji 'Akcyza' oraz id pola użytkownika ustawione w tej sekcji
        /// </summary>
        public (KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum settingSelectorValue, int? userDefinedCustomFieldId) GetSetting_ExciseTaxAmount()
        {
            // Reads the stored row for the excise section.
            var ksefAdditionalSettingsAdditionalFieldOfItem = _ksefAdditionalSettingsRepository.
                GetBySettingType(KsefAdditionalSettingsEnum.Dodatkowe_dane_towarowe_rozbudowane_Akcyza_wartość);

            // Excise defaults to Nie_przekazuj, so no amount is sent unless a row selects a custom
            // field.
            int SettingSelectorValue = ksefAdditionalSettingsAdditionalFieldOfItem?.SettingSelector
                ?? (int)KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum.Nie_przekazuj;

            return ((KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum)SettingSelectorValue, ksefAdditionalSettingsAdditionalFieldOfItem?.SettingUserValue);
        }
        /// <summary>
        /// Both allowed selectors read a custom field, so a missing field id always blocks sending.
        /// </summary>
        public bool CanSend_ExciseTaxAmount(KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum setting, int? customFieldId)
        {
            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum.Nie_przekazuj)
                return false;

            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum.Przekaż_dane_z_edytowanej_pozycji_sprzedaży
                && customFieldId.HasValue)
                return true;

            if (setting == KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum.Przekaż_z_karty_towaru
               && customFieldId.HasValue)
                return true;

            return false;
        }

        /// <summary>
        /// Unlike the other sections, this returns a number, through the decimal? conversion of the
        /// generic helpers.
        /// </summary>
        public decimal? GetDocumentPosition_ExciseTaxAmount(PrilaDex.Handel.Interfaces.Metadata.DTO.SalePosition position,
                                               KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum additionalSettingSelectorValue,
                                               int? customFieldId)
        {
            if (position == null || !CanSend_ExciseTaxAmount(additionalSettingSelectorValue, customFieldId))
                return null;

          
            switch (additionalSettingSelectorValue)
            {
                case KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum.Przekaż_dane_z_edytowanej_pozycji_sprzedaży:
                    // Custom field text that does not parse as a decimal in the current culture,
                    // e.g. "abc", comes back as null rather than failing.
                    return GetDocumentPositionOwnFieldValueByCustomFieldId<decimal?>(
                           position,
                           customFieldId);

                case KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum.Przekaż_z_karty_towaru:
                    return GetProductOwnFieldValueByProductIdAndUserSetting<decimal?>(position?.ProductId.Value ?? 0, customFieldId);

                case KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum.Nie_przekazuj:
                default:
                    return null;
            }
        }
    }
}
