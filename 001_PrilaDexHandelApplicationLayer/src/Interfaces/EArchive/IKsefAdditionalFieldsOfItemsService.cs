/*
 * Declares the lookups that supply extra per-item fields for sale document positions: GTIN, PKOB,
 * PKWiU, index, CN and excise tax amount. Each field follows the same three-step pattern.
 * GetSetting_X returns the chosen option and an optional custom field id, CanSend_X takes that
 * pair to decide whether the field is emitted, and GetDocumentPosition_X takes a position plus the
 * same pair to produce the value. Generic helpers read custom field values from a position or from
 * a product.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive
{
    public interface IKsefAdditionalFieldsOfItemsService
    {
        /// <summary>
        /// The caller picks the result type through T, and customFieldId is nullable, so callers
        /// must allow for no field being configured.
        /// </summary>
        T GetDocumentPositionOwnFieldValueByCustomFieldId<T>(SalePosition position, int? customFieldId);
        T GetProductOwnFieldValueByProductIdAndUserSetting<T>(int productId, int? settingUserValue);
        bool IsAnyOwnFieldSettingSelected();
        /// <summary>
        /// This takes a unit of measure as well as the product id, so the barcode is looked up for
        /// a product and unit pair.
        /// </summary>
        string GetProductCardBarcodeEAN_GTIN(int productId, string unitOfMeasure);
        (KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum settingSelectorValue, int? userDefinedCustomFieldId) GetSetting_GTIN();
        bool CanSend_GTIN(KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum setting, int? customFieldId);
        string GetDocumentPosition_GTIN(SalePosition position, KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum additionalSettingSelectorValue, int? customFieldId);

        (KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum settingSelectorValue, int? userDefinedCustomFieldId) GetSetting_PKOB();
        bool CanSend_PKOB(KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum setting, int? customFieldId);
        string GetDocumentPosition_PKOB(SalePosition position, KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum additionalSettingSelectorValue, int? customFieldId);

        (KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum settingSelectorValue, int? userDefinedCustomFieldId) GetSetting_PKWiU();
        bool CanSend_PKWiU(KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum setting, int? customFieldId);
        string GetDocumentPosition_PKWiU(SalePosition position, KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum additionalSettingSelectorValue, int? customFieldId);

        (KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum settingSelectorValue, int? userDefinedCustomFieldId) GetSetting_Index();
        string GetProductCode_Index(int productId);
        string GetBuyerProductForeignCode(int productId, int? buyerId);
        bool CanSend_Index(KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum setting, int? customFieldId);
        /// <summary>
        /// Unlike the other fields, the index also takes a nullable buyerId, which fits
        /// GetBuyerProductForeignCode's signature.
        /// </summary>
        string GetDocumentPosition_Index(SalePosition position, int? buyerId, KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum additionalSettingSelectorValue, int? customFieldId);

        (KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum settingSelectorValue, int? userDefinedCustomFieldId) GetSetting_CN();
        bool CanSend_CN(KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum setting, int? customFieldId);
        string GetDocumentPosition_CN(SalePosition position, KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum additionalSettingSelectorValue, int? customFieldId);

        (KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum settingSelectorValue, int? userDefinedCustomFieldId) GetSetting_ExciseTaxAmount();
        bool CanSend_ExciseTaxAmount(KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum setting, int? customFieldId);
        /// <summary>
        /// Excise tax is the only field returned as a nullable decimal; the others return strings.
        /// </summary>
        decimal? GetDocumentPosition_ExciseTaxAmount(SalePosition position, KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum additionalSettingSelectorValue, int? customFieldId);
    }
}
