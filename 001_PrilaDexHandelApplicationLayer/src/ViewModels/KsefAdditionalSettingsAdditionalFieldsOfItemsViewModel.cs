/*
 * A settings view model that lets the user pick which own (additional) field supplies each of six
 * item values in KSeF: GTIN, PKOB, PKWiU, Index, CN and excise tax amount. Each value has two
 * candidate field lists, one for document positions and one for products, a selected field per
 * list, and a KsefAdditionalSetting whose SettingSelector says which source is used. LoadData runs
 * the base load, then one setup method per value, then raises change notifications for every bound
 * property. CanSaveChanges must run before GetSaveErrorMessage, because it fills the _canSave
 * bitmask that the message is built from. SaveChanges copies the chosen field per value into
 * SelectedAdditionalFieldsMap, gathers the six settings into AdditionalSettings and hands over to
 * the base save.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Consts;
using PrilaDex.App.DTO.Consts;
using Symfonia.Common.Dictionaries;
using PrilaDex.Common.Enums;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    public partial class KsefAdditionalSettingsAdditionalFieldsOfItemsViewModel : KsefAdditionalSettingsMultiRowBaseViewModel
    {
        /// <summary>
        /// Bitmask of values that failed their save check: bit 0 GTIN, bit 1 PKOB, bit 2 PKWiU, bit
        /// 3 Index, bit 4 CN, bit 5 excise tax amount. Zero means every check passed. It is written
        /// only by CanSaveChanges and read by GetSaveErrorMessage.
        /// </summary>
        protected byte _canSave;
        #region GTIN

        #region Private fields
        //privates
        //set from settings
        private List<AdditionalField> _additionalFields_GTIN_DocumentPositionOwnField;
        /// <summary>
        /// Candidate own fields for GTIN, one list for each source the selector can point at.
        /// </summary>
        private List<AdditionalField> _additionalFields_GTIN_ProductOwnField;
        /// <summary>
        /// The field currently chosen in each GTIN list; SaveChanges stores only the one that
        /// matches the selector.
        /// </summary>
        private AdditionalField _selectedAdditionalField_GTIN_DocumentPositionOwnField;
        private AdditionalField _selectedAdditionalField_GTIN_ProductOwnField;
        /// <summary>
        /// GTIN setting record; its SettingSelector decides which of the two selected fields is
        /// used, and the record itself goes into AdditionalSettings on save.
        /// </summary>
        private KsefAdditionalSetting _additionalSetting_GTIN;
        #endregion
        #endregion
        #region PKOB

        #region Private fields
        //privates
        //set from settings
        private List<AdditionalField> _additionalFields_PKOB_DocumentPositionOwnField;
        /// <summary>
        /// PKOB uses the same five-field layout as GTIN, with the document-position and product
        /// lists, their selections and the setting.
        /// </summary>
        private List<AdditionalField> _additionalFields_PKOB_ProductOwnField;
        private AdditionalField _selectedAdditionalField_PKOB_DocumentPositionOwnField;
        private AdditionalField _selectedAdditionalField_PKOB_ProductOwnField;
        private KsefAdditionalSetting _additionalSetting_PKOB;
        #endregion
        #endregion
        #region PKWiU

        #region Private fields
        //privates
        //set from settings
        private List<AdditionalField> _additionalFields_PKWiU_DocumentPositionOwnField;
        /// <summary>
        /// PKWiU uses the same layout as GTIN.
        /// </summary>
        private List<AdditionalField> _additionalFields_PKWiU_ProductOwnField;
        private AdditionalField _selectedAdditionalField_PKWiU_DocumentPositionOwnField;
        private AdditionalField _selectedAdditionalField_PKWiU_ProductOwnField;
        private KsefAdditionalSetting _additionalSetting_PKWiU;
        #endregion
        #endregion
        #region Index

        #region Private fields
        //privates
        //set from settings
        private List<AdditionalField> _additionalFields_Index_DocumentPositionOwnField;
        /// <summary>
        /// Index uses the same layout as GTIN.
        /// </summary>
        private List<AdditionalField> _additionalFields_Index_ProductOwnField;
        private AdditionalField _selectedAdditionalField_Index_DocumentPositionOwnField;
        private AdditionalField _selectedAdditionalField_Index_ProductOwnField;
        private KsefAdditionalSetting _additionalSetting_Index;
        #endregion
        #endregion
        #region CN

        #region Private fields
        //privates
        //set from settings
        private List<AdditionalField> _additionalFields_CN_DocumentPositionOwnField;
        /// <summary>
        /// CN uses the same layout as GTIN.
        /// </summary>
        private List<AdditionalField> _additionalFields_CN_ProductOwnField;
        private AdditionalField _selectedAdditionalField_CN_DocumentPositionOwnField;
        private AdditionalField _selectedAdditionalField_CN_ProductOwnField;
        private KsefAdditionalSetting _additionalSetting_CN;
        #endregion
        #endregion
        #region ExciseTaxAmount

        #region Private fields
        //privates
        //set from settings
        private List<AdditionalField> _additionalFields_ExciseTaxAmount_DocumentPositionOwnField;
        /// <summary>
        /// Excise tax amount uses the same layout as GTIN.
        /// </summary>
        private List<AdditionalField> _additionalFields_ExciseTaxAmount_ProductOwnField;
        private AdditionalField _selectedAdditionalField_ExciseTaxAmount_DocumentPositionOwnField;
        private AdditionalField _selectedAdditionalField_ExciseTaxAmount_ProductOwnField;
        private KsefAdditionalSetting _additionalSetting_ExciseTaxAmount;
        #endregion
        #endregion

        /// <summary>
        /// All dependencies pass straight to the base class; this class adds no construction logic
        /// of its own.
        /// </summary>
        public KsefAdditionalSettingsAdditionalFieldsOfItemsViewModel(IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository, IAdditionalFieldsRepository additionalFieldsRepository, IProductLineInfo productLineInfo, IShowMessage showMessage)
            : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, productLineInfo, showMessage)
        {
            
        }

        /// <summary>
        /// Maps a (setting, selector value) pair to the classification Guid whose fields serve as
        /// candidates: one entry per pair goes to sale-document-position fields, the other to
        /// product fields. The selector numbers are not uniform: GTIN, PKWiU, CN and Index use 2
        /// and 3, while PKOB and excise tax amount use 1 and 2, so a new entry must follow that
        /// value's own enum. The property builds a new dictionary on every read.
        /// </summary>
        protected override Dictionary<(KsefAdditionalSettingsEnum, short), Guid> AdditionalFieldsClassificationGuids => new Dictionary<(KsefAdditionalSettingsEnum, short), Guid>()
        {
            { (KsefAdditionalSettingsEnum.GtinOfItem, (short)2), Clasifications.SaleDocumentsPositionsAdditionalFieldsClasificationGuid },
            { (KsefAdditionalSettingsEnum.GtinOfItem, (short)3), Clasifications.ProductsAdditionalFieldsClasificationGuid },

            { (KsefAdditionalSettingsEnum.PkwiuOfItem, (short)2), Clasifications.SaleDocumentsPositionsAdditionalFieldsClasificationGuid },
            { (KsefAdditionalSettingsEnum.PkwiuOfItem, (short)3), Clasifications.ProductsAdditionalFieldsClasificationGuid },

            { (KsefAdditionalSettingsEnum.CnOfItem, (short)2), Clasifications.SaleDocumentsPositionsAdditionalFieldsClasificationGuid },
            { (KsefAdditionalSettingsEnum.CnOfItem, (short)3), Clasifications.ProductsAdditionalFieldsClasificationGuid },

            { (KsefAdditionalSettingsEnum.PkobOfItem, (short)1), Clasifications.SaleDocumentsPositionsAdditionalFieldsClasificationGuid },
            { (KsefAdditionalSettingsEnum.PkobOfItem, (short)2), Clasifications.ProductsAdditionalFieldsClasificationGuid },

            { (KsefAdditionalSettingsEnum.IndexOfItem, (short)2), Clasifications.SaleDocumentsPositionsAdditionalFieldsClasificationGuid },
            { (KsefAdditionalSettingsEnum.IndexOfItem, (short)3), Clasifications.ProductsAdditionalFieldsClasificationGuid },

            { (KsefAdditionalSettingsEnum.ExciseTaxAmount, (short)1), Clasifications.SaleDocumentsPositionsAdditionalFieldsClasificationGuid },
            { (KsefAdditionalSettingsEnum.ExciseTaxAmount, (short)2), Clasifications.ProductsAdditionalFieldsClasificationGuid },
        };

        /// <summary>
        /// No value here is driven through the shared selector dictionary, so each read returns a
        /// new, empty dictionary.
        /// </summary>
        public override Dictionary<KsefAdditionalSettingsEnum, object> SettingSelectors => new Dictionary<KsefAdditionalSettingsEnum, object>()
        {
        };

        /// <summary>
        /// Polish heading text for this group of settings.
        /// </summary>
        public override string MainDescription => "Pola dodatkowe pozycji";
        /// <summary>
        /// Polish explanatory text ending with a lead-in line for the options; it contains a CR/LF
        /// break.
        /// </summary>
        public override string AdditionalDescription => "Struktura KSeF umożliwia użycie fakultatywnych pól występujących w pozycjach dokumentu sprzedaży. Są to między innymi: Kwota podatku akcyzowego, PKWiU, CN, PKOB, GTIN, Indeks. W polu 'PKWiU' struktury KSeF wstawiany jest domyślnie numer Polskiej Klasyfikacji Wyrobów i Usług z pozycji dokumentu (jeśli występuje w pozycji). W polu 'CN' struktury KSeF wstawiany jest obecnie kod celny CN z pozycji dokumentu (jeśli występuje w pozycji). Pozostałe wyżej wymienione pola nie są domyślnie wypełniane. Opcje dają możliwość wyboru – czy i które wartości są pobierane i wstawiane podczas wysyłania dokumentu do KSeF do pól w poszczególnych pozycjach.\r\nPobieraj do pól dodatkowych pozycji w KSeF:";

        /// <summary>
        /// Returns true only when all six per-value checks pass, and records which ones failed in
        /// _canSave.
        /// </summary>
        protected override bool CanSaveChanges()
        {
            // The checks are added rather than joined with &&, so all six always run. Each failure
            // adds a different power of two, so the sum is at most 63 and fits a byte. Example: if
            // GTIN and CN fail, the sum is 1 + 16 = 17, _canSave becomes 17, and the comparison
            // with 0 gives false.
            return (_canSave = (byte)((CanSaveGTINChanges() ? 0 : 1) + (CanSavePKOBChanges() ? 0 : 2) + (CanSavePKWiUChanges() ? 0 : 4) + (CanSaveIndexChanges() ? 0 : 8) + (CanSaveCNChanges() ? 0 : 16) + (CanSaveExciseTaxAmountChanges() ? 0 : 32))) == 0;
        }

        /// <summary>
        /// Builds the Polish error text from the _canSave bits left by the last CanSaveChanges
        /// call.
        /// </summary>
        protected override string GetSaveErrorMessage()
        {
            // No failed bits means no message. This is also the result if CanSaveChanges has not
            // run yet, because the field starts at 0.
            if(_canSave == 0)
            {
                return string.Empty;
            }

            string message = "Proszę wybrać prawidłowe pola własne dla: ";

            // Each set bit appends one line, in bit order. With _canSave = 17, bits 0 and 4 are
            // set, so the lines for GTIN and then CN follow the heading.
            if((_canSave & (1 << 0)) != 0)
            {
                message += "\n - GTIN";
            }
            if((_canSave & (1 << 1)) != 0)
            {
                message += "\n - PKOB";
            }
            if((_canSave & (1 << 2)) != 0)
            {
                message += "\n - PKWiU";
            }
            if((_canSave & (1 << 3)) != 0)
            {
                message += "\n - Indeks";
            }
            if((_canSave & (1 << 4)) != 0)
            {
                message += "\n - CN";
            }
            if((_canSave & (1 << 5)) != 0)
            {
                message += "\n - Kwota podatku akcyzowego";
            }

            return message;
        }

        /// <summary>
        /// Base cancel runs first, then the two map notifications, then a full reload that raises
        /// the complete set of notifications again.
        /// </summary>
        protected override void CancelChanges()
        {
            base.CancelChanges();
            OnPropertyChanged("AdditionalFieldsMap");
            OnPropertyChanged("SelectedAdditionalFieldsMap");
            LoadData();
        }

        /// <summary>
        /// Reload order: the base load first, then the six per-value setup methods.
        /// </summary>
        protected override void LoadData()
        {
            base.LoadData();
            SetGTINData();
            SetPKOBData();
            SetPKWiUData();
            SetCNData();
            SetIndexData();
            SetExciseTaxAmountData();

            // Property names are passed as strings, so renaming a bound property means updating
            // the matching string here, or the view will not refresh it after a load.
            OnPropertyChanged("AdditionalFieldsMap");
            OnPropertyChanged("SelectedAdditionalFieldsMap");
            OnPropertyChanged("SettingSelectorEnum_GTIN");
            OnPropertyChanged("AdditionalFields_GTIN_DocumentPositionOwnField");
            OnPropertyChanged("AdditionalFields_GTIN_ProductOwnField");
            OnPropertyChanged("IsDocumentPositionGtinAdditionalFieldsEnabled");
            OnPropertyChanged("IsProductGtinAdditionalFieldsEnabled");
            OnPropertyChanged("SettingSelectorEnum_PKOB");
            OnPropertyChanged("AdditionalFields_PKOB_DocumentPositionOwnField");
            OnPropertyChanged("AdditionalFields_PKOB_ProductOwnField");
            OnPropertyChanged("IsDocumentPositionPKOBAdditionalFieldsEnabled");
            OnPropertyChanged("IsProductPKOBAdditionalFieldsEnabled");
            OnPropertyChanged("SettingSelectorEnum_PKWiU");
            OnPropertyChanged("AdditionalFields_PKWiU_DocumentPositionOwnField");
            OnPropertyChanged("AdditionalFields_PKWiU_ProductOwnField");
            OnPropertyChanged("IsDocumentPositionPKWiUAdditionalFieldsEnabled");
            OnPropertyChanged("IsProductPKWiUAdditionalFieldsEnabled");
            OnPropertyChanged("SettingSelectorEnum_CN");
            OnPropertyChanged("AdditionalFields_CN_DocumentPositionOwnField");
            OnPropertyChanged("AdditionalFields_CN_ProductOwnField");
            OnPropertyChanged("IsDocumentPositionCNAdditionalFieldsEnabled");
            OnPropertyChanged("IsProductCNAdditionalFieldsEnabled");
            OnPropertyChanged("SettingSelectorEnum_Index");
            OnPropertyChanged("AdditionalFields_Index_DocumentPositionOwnField");
            OnPropertyChanged("AdditionalFields_Index_ProductOwnField");
            OnPropertyChanged("IsDocumentPositionIndexAdditionalFieldsEnabled");
            OnPropertyChanged("IsProductIndexAdditionalFieldsEnabled");
            OnPropertyChanged("SettingSelectorEnum_ExciseTaxAmount");
            OnPropertyChanged("AdditionalFields_ExciseTaxAmount_DocumentPositionOwnField");
            OnPropertyChanged("AdditionalFields_ExciseTaxAmount_ProductOwnField");
            OnPropertyChanged("IsDocumentPositionExciseTaxAmountAdditionalFieldsEnabled");
            OnPropertyChanged("IsProductExciseTaxAmountAdditionalFieldsEnabled");


        }

        /// <summary>
        /// Fills SelectedAdditionalFieldsMap and AdditionalSettings before calling the base save,
        /// which comes last.
        /// </summary>
        protected override void SaveChanges()
        {
            // SelectedAdditionalFields

            // gtin
            if (AdditionalSetting_GTIN?.SettingSelector == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum.DocumentPositionOwnField)
            {
                // If the setting is null, the null-conditional comparison is false. If the
                // selector holds any value other than the two own-field options, neither branch
                // runs. In both cases the map entry for GTIN is left as it was. The same rule
                // holds for the five blocks below.
                SelectedAdditionalFieldsMap[KsefAdditionalSettingsEnum.GtinOfItem] = SelectedAdditionalField_GTIN_DocumentPositionOwnField;
            }
            else if (AdditionalSetting_GTIN?.SettingSelector == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_GtinEnum.ProductOwnField)
            {
                SelectedAdditionalFieldsMap[KsefAdditionalSettingsEnum.GtinOfItem] = SelectedAdditionalField_GTIN_ProductOwnField;
            }

            // pkob
            if (AdditionalSetting_PKOB?.SettingSelector == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum.DocumentPositionOwnField)
            {
                // PKOB uses its own enum, so the selector values compared here may differ from
                // GTIN's, matching the 1/2 keys in AdditionalFieldsClassificationGuids.
                SelectedAdditionalFieldsMap[KsefAdditionalSettingsEnum.PkobOfItem] = SelectedAdditionalField_PKOB_DocumentPositionOwnField;
            }
            else if (AdditionalSetting_PKOB?.SettingSelector == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_PKOBEnum.ProductOwnField)
            {
                SelectedAdditionalFieldsMap[KsefAdditionalSettingsEnum.PkobOfItem] = SelectedAdditionalField_PKOB_ProductOwnField;
            }

            // pkwiu
            if (AdditionalSetting_PKWiU?.SettingSelector == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.DocumentPositionOwnField)
            {
                // PKWiU: the selected field is taken from the list that matches its selector.
                SelectedAdditionalFieldsMap[KsefAdditionalSettingsEnum.PkwiuOfItem] = SelectedAdditionalField_PKWiU_DocumentPositionOwnField;
            }
            else if (AdditionalSetting_PKWiU?.SettingSelector == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_PKWiUEnum.ProductOwnField)
            {
                SelectedAdditionalFieldsMap[KsefAdditionalSettingsEnum.PkwiuOfItem] = SelectedAdditionalField_PKWiU_ProductOwnField;
            }

            // cn
            if (AdditionalSetting_CN?.SettingSelector == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.DocumentPositionOwnField)
            {
                // CN: same selection rule as above.
                SelectedAdditionalFieldsMap[KsefAdditionalSettingsEnum.CnOfItem] = SelectedAdditionalField_CN_DocumentPositionOwnField;
            }
            else if (AdditionalSetting_CN?.SettingSelector == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_CNEnum.ProductOwnField)
            {
                SelectedAdditionalFieldsMap[KsefAdditionalSettingsEnum.CnOfItem] = SelectedAdditionalField_CN_ProductOwnField;
            }

            // index
            if (AdditionalSetting_Index?.SettingSelector == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.DocumentPositionOwnField)
            {
                // Index: same selection rule as above.
                SelectedAdditionalFieldsMap[KsefAdditionalSettingsEnum.IndexOfItem] = SelectedAdditionalField_Index_DocumentPositionOwnField;
            }
            else if (AdditionalSetting_Index?.SettingSelector == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_IndexEnum.ProductOwnField)
            {
                SelectedAdditionalFieldsMap[KsefAdditionalSettingsEnum.IndexOfItem] = SelectedAdditionalField_Index_ProductOwnField;
            }

            // exciseTaxAmount
            if (AdditionalSetting_ExciseTaxAmount?.SettingSelector == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum.DocumentPositionOwnField)
            {
                // Excise tax amount uses its own enum, which matches the 1/2 keys in the
                // classification map.
                SelectedAdditionalFieldsMap[KsefAdditionalSettingsEnum.ExciseTaxAmount] = SelectedAdditionalField_ExciseTaxAmount_DocumentPositionOwnField;
            }
            else if (AdditionalSetting_ExciseTaxAmount?.SettingSelector == (short)KsefAdditionalSettingsAdditionalFieldsOfItems_ExciseTaxAmountEnum.ProductOwnField)
            {
                SelectedAdditionalFieldsMap[KsefAdditionalSettingsEnum.ExciseTaxAmount] = SelectedAdditionalField_ExciseTaxAmount_ProductOwnField;
            }

            // The list is replaced, not merged, with exactly six entries in this order. An entry
            // is null if its setting property is null.
            AdditionalSettings = new List<KsefAdditionalSetting>()
            {
                AdditionalSetting_GTIN,
                AdditionalSetting_PKOB,
                AdditionalSetting_PKWiU,
                AdditionalSetting_CN,
                AdditionalSetting_Index,
                AdditionalSetting_ExciseTaxAmount
        };

            // The base save runs only after the map and list above are filled.
            base.SaveChanges();
        }

    }
}
