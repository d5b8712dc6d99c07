/*
 * Backs the KSeF settings screen for GLN and EORI numbers: two seller settings and two buyer
 * settings, where each buyer setting can point to a contractor additional field. LoadData reads
 * the four settings from the settings repository through one loader per setting. The loaders also
 * fill the field lists and current selections that the view binds to, then raise change
 * notifications for the bound properties. SaveChanges copies the chosen fields into the base maps,
 * collects the four setting entities into AdditionalSettings and hands off to the base save.
 * CancelChanges discards edits by running the base cancel and then reloading everything.
 */
using Prism.Commands;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.ApplicationLayer.ViewModels.Base;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Consts;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.ViewModels
{
    /// <summary>
    /// Each of the four settings follows the same shape: a backing entity, a selected item, an
    /// object-typed selector for binding and an enum-typed wrapper. The buyer settings add a list
    /// of available fields and an enabled flag.
    /// </summary>
    public class KsefAdditionalSettingsSellerBuyerGlnEoriViewModel : KsefAdditionalSettingsMultiRowBaseViewModel
    {
        public KsefAdditionalSettingsSellerBuyerGlnEoriViewModel(IKsefAdditionalSettingsRepository ksefAdditionalSettingsRepository,
                                                            IAdditionalFieldsRepository additionalFieldsRepository,
                                                            PrilaDex.App.Interfaces.IProductLineInfo productLineInfo,
                                                            IShowMessage showMessage)
            : base(ksefAdditionalSettingsRepository, additionalFieldsRepository, productLineInfo, showMessage)
        {

        }
        /// <summary>
        /// Builds a new dictionary on every read, so callers never share or change a cached
        /// instance. The buyer loaders look up their key with the short part 0 and pass the Guid
        /// found to GetFields. The buyer keys map to the contractors classification, so their
        /// drop-downs list contractor fields. If a key is missing, FirstOrDefault gives the default
        /// Guid.
        /// </summary>
        protected override Dictionary<(KsefAdditionalSettingsEnum, short), Guid> AdditionalFieldsClassificationGuids
        {
            get
            {
                return new Dictionary<(KsefAdditionalSettingsEnum, short), Guid>()
                {
                    { (KsefAdditionalSettingsEnum.SellerGlnField, 0), Guid.Empty },
                    { (KsefAdditionalSettingsEnum.SellerEoriField, 0), Guid.Empty },
                    { (KsefAdditionalSettingsEnum.BuyerGlnFromCustomerField, 0), Clasifications.ContractorsAdditonalFieldsClasificationGuid },
                    { (KsefAdditionalSettingsEnum.BuyerEoriFromCustomerField, 0), Clasifications.ContractorsAdditonalFieldsClasificationGuid },
                };
            }
        }
        /// <summary>
        /// Returns a new, empty dictionary. Selectors here are exposed instead through the
        /// per-setting SettingSelector_ and SettingSelectorEnum_ properties.
        /// </summary>
        public override Dictionary<KsefAdditionalSettingsEnum, object> SettingSelectors
        {
            get
            {
                return new Dictionary<KsefAdditionalSettingsEnum, object>();
            }
        }
        public override string MainDescription
        {
            get
            {
                return "GLN i EORI";
            }
        }
        /// <summary>
        /// User-facing explanatory text shown under the heading. Environment.NewLine splits it into
        /// paragraphs.
        /// </summary>
        public override string AdditionalDescription
        {
            get
            {
                return "Struktura dokumentu XML KSeF zawiera pola pomocnicze: GLN (numer umożliwiający m.in. zidentyfikowanie jednostek fizycznych lub funkcjonalnych w obrębie firmy) – wykorzystywane w KSeF m.in. w adresach sprzedawcy, nabywcy i podmiotu innego, oraz: EORI (numer w Unijnym Systemie Rejestracji i Identyfikacji Podmiotów Gospodarczych) – występujące w strukturze logicznej KSeF w danych identyfikacyjnych sprzedawcy, nabywcy i podmiotu innego. Wprowadzone poniżej numery GLN Sprzedawcy oraz EORI Sprzedawcy zostaną wysłane do KSeF w elemencie Podmiot1 (Sprzedawca). Wartości wskazanych poniżej pól własnych zawierających GLN Nabywcy oraz EORI Nabywcy zostaną wysłane do KSeF w elemencie Podmiot2 (Nabywca). " +
                    $"{Environment.NewLine}W przypadku, gdy w dokumencie występuje Podmiot3 (Podmiot inny) wybrany z kartoteki Kontrahentów - do tego elementu zostaną wysłane do KSeF numery ze wskazanych poniżej pól własnych zawierających GLN Nabywcy oraz EORI Nabywcy. " +
                    $"Jeśli w dokumencie występuje Podmiot3 (Podmiot inny) wybrany z kartoteki Oddziałów (adresów dostaw) - do tego elementu zostaną wysłane do KSeF numery z pól GLN Podmiotu innego oraz EORI Podmiotu innego wprowadzone w oknie Adres dostawy oraz oddział KSeF.";
            }
        }

        #region TAB1

        #region Proper data

        /// <summary>
        /// Pending edits are dropped by the base cancel. The entities are then fetched again by
        /// LoadData, which also raises the same map notifications a second time once the reload is
        /// done.
        /// </summary>
        protected override void CancelChanges()
        {
            base.CancelChanges();
            OnPropertyChanged("AdditionalFieldsMap");
            OnPropertyChanged("SelectedAdditionalFieldsMap");
            LoadData();

        }
        /// <summary>
        /// The base load runs first. The four loaders after it read SelectedAdditionalFieldsMap,
        /// AdditionalFieldsMap and AdditionalFieldsClassificationGuids, which are base-class
        /// members.
        /// </summary>
        protected override void LoadData()
        {
            base.LoadData();

            SetSellerGlnData();
            SetSellerEoriData();
            SetBuyerGlnFromCustomerFieldData();
            SetBuyerEoriFromCustomerFieldData();

            // Several bound properties have setters that raise no notification, or are only
            // computed, for example the AdditionalFields_ lists and the SettingSelectorEnum_
            // wrappers. The view only sees their new values because these names are raised here
            // explicitly.
            OnPropertyChanged("AdditionalFieldsMap");
            OnPropertyChanged("SelectedAdditionalFieldsMap");
            OnPropertyChanged("SelectedKsefAdditionalSettingMap");

            OnPropertyChanged("SettingSelectorEnum_SellerGln");
            OnPropertyChanged("SettingSelectorEnum_SellerEori");
            OnPropertyChanged("SettingSelectorEnum_BuyerGlnFromCustomerField");
            OnPropertyChanged("AdditionalFields_BuyerGlnFromCustomerField");
            OnPropertyChanged("IsBuyerGlnFromCustomerFieldEnabled");
            OnPropertyChanged("SettingSelectorEnum_BuyerEoriFromCustomerField");
            OnPropertyChanged("AdditionalFields_BuyerEoriFromCustomerField");
            OnPropertyChanged("IsBuyerEoriFromCustomerFieldEnabled");
        }
        /// <summary>
        /// The four branches use the null-conditional operator, so a setting that was never loaded
        /// compares as null and is skipped. The seller selections are KsefAdditionalSetting
        /// entities and go into SelectedKsefAdditionalSettingMap. The buyer selections are
        /// AdditionalField items and go into SelectedAdditionalFieldsMap.
        /// </summary>
        protected override void SaveChanges()
        {
            if (AdditionalSetting_SellerGln?.SettingSelector == (int)KsefAdditionalSettingsSellerGlnEnum.CustomerField)
            {
                SelectedKsefAdditionalSettingMap[KsefAdditionalSettingsEnum.SellerGlnField] = SelectedAdditionalField_SellerGln;
            }
            if (AdditionalSetting_SellerEori?.SettingSelector == (int)KsefAdditionalSettingsSellerEoriEnum.CustomerField)
            {
                SelectedKsefAdditionalSettingMap[KsefAdditionalSettingsEnum.SellerEoriField] = SelectedAdditionalField_SellerEori;
            }
            if (AdditionalSetting_BuyerGlnFromCustomerField?.SettingSelector == (int)KsefAdditionalSettingsBuyerGlnFromCustomerFieldEnum.CustomerField)
            {
                SelectedAdditionalFieldsMap[KsefAdditionalSettingsEnum.BuyerGlnFromCustomerField] = SelectedAdditionalField_BuyerGlnFromCustomerField;
            }
            if (AdditionalSetting_BuyerEoriFromCustomerField?.SettingSelector == (int)KsefAdditionalSettingsBuyerEoriFromCustomerFieldEnum.CustomerField)
            {
                SelectedAdditionalFieldsMap[KsefAdditionalSettingsEnum.BuyerEoriFromCustomerField] = SelectedAdditionalField_BuyerEoriFromCustomerField;
            }
            // The list is rebuilt from the current entities on every save and may hold null
            // entries for settings the repository did not return. It must be assigned before
            // base.SaveChanges runs.
            AdditionalSettings = new List<KsefAdditionalSetting>
            {
                AdditionalSetting_SellerGln,
                AdditionalSetting_SellerEori,
                AdditionalSetting_BuyerGlnFromCustomerField,
                AdditionalSetting_BuyerEoriFromCustomerField
            };
            base.SaveChanges();
        }
        #endregion Proper data

        #region SellerGln
        private KsefAdditionalSetting _selectedAdditionalField_SellerGln;
        /// <summary>
        /// The setter of AdditionalSetting_SellerGln raises notifications for the entity and its
        /// selector. When the repository returns an entity, the selection is the same object, so
        /// edits to one show in the other.
        /// </summary>
        public void SetSellerGlnData()
        {
            AdditionalSetting_SellerGln = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.SellerGlnField);
            if (AdditionalSetting_SellerGln != null)
            {
                SelectedAdditionalField_SellerGln = AdditionalSetting_SellerGln;
            }
            else
            {
                // The backing field is written directly, with a manual notification, so a stale
                // selection from an earlier load is cleared.
                _selectedAdditionalField_SellerGln = null;
                OnPropertyChanged("SelectedAdditionalField_SellerGln");
            }
        }
        /// <summary>
        /// Never blocks saving; a seller GLN needs no field choice to be valid.
        /// </summary>
        protected bool CanSaveSellerGlnChanges()
        {
            return true;
        }
        public KsefAdditionalSetting SelectedAdditionalField_SellerGln
        {
            get
            {
                return _selectedAdditionalField_SellerGln;
            }
            set
            {
                _selectedAdditionalField_SellerGln = value;
                OnPropertyChanged("SelectedAdditionalField_SellerGln");
            }
        }

        private KsefAdditionalSetting _additionalSetting_SellerGln;
        public KsefAdditionalSetting AdditionalSetting_SellerGln
        {
            get
            {
                return _additionalSetting_SellerGln;
            }
            set
            {
                _additionalSetting_SellerGln = value;
                OnPropertyChanged("AdditionalSetting_SellerGln");
                OnPropertyChanged("SettingSelector_SellerGln");
            }
        }
        /// <summary>
        /// Object-typed so it can be bound to a generic selector control. The getter maps a missing
        /// entity to selector 0 cast to the enum. The setter unboxes the value as
        /// KsefAdditionalSettingsSellerGlnEnum before narrowing it to short, so it requires a
        /// loaded entity and a value boxed as that enum type.
        /// </summary>
        public object SettingSelector_SellerGln
        {
            get
            {
                return (KsefAdditionalSettingsSellerGlnEnum)(AdditionalSetting_SellerGln?.SettingSelector ?? 0);
            }
            set
            {
                AdditionalSetting_SellerGln.SettingSelector = (short)(KsefAdditionalSettingsSellerGlnEnum)value;
                OnPropertyChanged("SettingSelector_SellerGln");
            }
        }
        /// <summary>
        /// Typed view over SettingSelector_SellerGln. Writes go through the object property, so the
        /// notification goes out under the name SettingSelector_SellerGln; LoadData raises this
        /// property's own name.
        /// </summary>
        public KsefAdditionalSettingsSellerGlnEnum SettingSelectorEnum_SellerGln
        {
            get
            {
                return (KsefAdditionalSettingsSellerGlnEnum)SettingSelector_SellerGln;
            }
            set
            {
                SettingSelector_SellerGln = value;
            }
        }
        #endregion SellerGln

        #region SellerEori
        private KsefAdditionalSetting _selectedAdditionalField_SellerEori;
        /// <summary>
        /// Same steps as SetSellerGlnData for the EORI entity. When the repository returns null,
        /// the selection is cleared and announced.
        /// </summary>
        public void SetSellerEoriData()
        {
            AdditionalSetting_SellerEori = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.SellerEoriField);
            if (AdditionalSetting_SellerEori != null)
            {
                SelectedAdditionalField_SellerEori = AdditionalSetting_SellerEori;
            }
            else
            {
                _selectedAdditionalField_SellerEori = null;
                OnPropertyChanged("SelectedAdditionalField_SellerEori");
            }
        }
        /// <summary>
        /// Never blocks saving; a seller EORI needs no field choice to be valid.
        /// </summary>
        protected bool CanSaveSellerEoriChanges()
        {
            return true;
        }
        public KsefAdditionalSetting SelectedAdditionalField_SellerEori
        {
            get
            {
                return _selectedAdditionalField_SellerEori;
            }
            set
            {
                _selectedAdditionalField_SellerEori = value;
                OnPropertyChanged("SelectedAdditionalField_SellerEori");
            }
        }

        private AdditionalField _selectedAdditionalField_SellerEori_ProductOwnField;
        /// <summary>
        /// Stores null instead of any item whose DimensionId is 0, so a placeholder choice reads as
        /// no selection.
        /// </summary>
        public AdditionalField SelectedAdditionalField_SellerEori_ProductOwnField
        {
            get
            {
                return _selectedAdditionalField_SellerEori_ProductOwnField;
            }
            set
            {
                _selectedAdditionalField_SellerEori_ProductOwnField = value?.DimensionId == 0 ? null : value;
                OnPropertyChanged("SelectedAdditionalField_SellerEori_ProductOwnField");
            }
        }


        private KsefAdditionalSetting _additionalSetting_SellerEori;
        public KsefAdditionalSetting AdditionalSetting_SellerEori
        {
            get
            {
                return _additionalSetting_SellerEori;
            }
            set
            {
                _additionalSetting_SellerEori = value;
                OnPropertyChanged("AdditionalSetting_SellerEori");
            }
        }
        /// <summary>
        /// The getter reports selector 0 when the entity is missing. The setter needs a loaded
        /// entity and a value boxed as KsefAdditionalSettingsSellerEoriEnum.
        /// </summary>
        public object SettingSelector_SellerEori
        {
            get
            {
                return (KsefAdditionalSettingsSellerEoriEnum)(AdditionalSetting_SellerEori?.SettingSelector ?? 0);
            }
            set
            {
                AdditionalSetting_SellerEori.SettingSelector = (short)(KsefAdditionalSettingsSellerEoriEnum)value;
                OnPropertyChanged("SettingSelector_SellerEori");
            }
        }
        /// <summary>
        /// Typed wrapper; writes go through SettingSelector_SellerEori and its notification.
        /// </summary>
        public KsefAdditionalSettingsSellerEoriEnum SettingSelectorEnum_SellerEori
        {
            get
            {
                return (KsefAdditionalSettingsSellerEoriEnum)SettingSelector_SellerEori;
            }
            set
            {
                SettingSelector_SellerEori = value;
            }
        }

        #endregion SellerEori

        #region BuyerGlnFromCustomerField
        /// <summary>
        /// Loads the buyer GLN entity, then builds the drop-down list from GetFields using the
        /// classification Guid found for this key. Finally it selects the field the stored setting
        /// points to.
        /// </summary>
        public void SetBuyerGlnFromCustomerFieldData()
        {
            AdditionalSetting_BuyerGlnFromCustomerField = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.BuyerGlnFromCustomerField);
            // The backing field is set without notification; the branch at the end of the method
            // always overwrites or announces it.
            _selectedAdditionalField_BuyerGlnFromCustomerField = SelectedAdditionalFieldsMap.Where(x => x.Key == KsefAdditionalSettingsEnum.BuyerGlnFromCustomerField).Select(x => x.Value).FirstOrDefault();
            Guid _additionalFieldsClassificationGuid_BuyerGlnFromCustomerField = AdditionalFieldsClassificationGuids.Where(x => x.Key.Item1 == KsefAdditionalSettingsEnum.BuyerGlnFromCustomerField && x.Key.Item2 == 0).Select(x => x.Value).FirstOrDefault();
            _additionalFields_BuyerGlnFromCustomerField = AdditionalFieldsMap.Where(x => x.Key == KsefAdditionalSettingsEnum.BuyerGlnFromCustomerField).FirstOrDefault().Value;
            // The list comes from the repository on each load. The Insert below changes this list
            // in place and requires GetFields to return a non-null list.
            AdditionalFields_BuyerGlnFromCustomerField = _additionalFieldsRepository.GetFields(_additionalFieldsClassificationGuid_BuyerGlnFromCustomerField, true);
            _additionalFields_BuyerGlnFromCustomerField.Insert(0, new TextField { Label = "" }); // empty item on beginning
            // A stored field is only restored when the selector is CustomerField and
            // SettingUserValue holds a value. For example, with SettingUserValue 7, Find picks the
            // item whose DimensionId is 7. If no item has that id, Find returns null and nothing
            // is selected.
            if (AdditionalSetting_BuyerGlnFromCustomerField?.SettingSelector == (short)KsefAdditionalSettingsBuyerGlnFromCustomerFieldEnum.CustomerField && AdditionalSetting_BuyerGlnFromCustomerField?.SettingUserValue != null)
            {
                SelectedAdditionalField_BuyerGlnFromCustomerField = AdditionalFields_BuyerGlnFromCustomerField.Find(x => x.DimensionId == AdditionalSetting_BuyerGlnFromCustomerField?.SettingUserValue);
            }
            else
            {
                _selectedAdditionalField_BuyerGlnFromCustomerField = null;
                OnPropertyChanged("SelectedAdditionalField_BuyerGlnFromCustomerField");
            }
        }
        /// <summary>
        /// Blocks saving only in one case: CustomerField is chosen but no field is selected. For
        /// example, CustomerField with the blank item picked gives null from the selection setter,
        /// so this returns false. Any other selector returns true.
        /// </summary>
        protected bool CanSaveBuyerGlnFromCustomerChanges()
        {
            return SettingSelectorEnum_BuyerGlnFromCustomerField != KsefAdditionalSettingsBuyerGlnFromCustomerFieldEnum.CustomerField
                || SelectedAdditionalField_BuyerGlnFromCustomerField != null;
        }
        private List<AdditionalField> _additionalFields_BuyerGlnFromCustomerField;
        /// <summary>
        /// The setter raises no notification; LoadData announces the list after all loaders finish.
        /// </summary>
        public List<AdditionalField> AdditionalFields_BuyerGlnFromCustomerField
        {
            get
            {
                return _additionalFields_BuyerGlnFromCustomerField;
            }
            set
            {
                _additionalFields_BuyerGlnFromCustomerField = value;
            }
        }
        private AdditionalField _selectedAdditionalField_BuyerGlnFromCustomerField;
        /// <summary>
        /// Any item with DimensionId 0 is stored as null. This keeps
        /// CanSaveBuyerGlnFromCustomerChanges and SaveChanges from treating such an item as a real
        /// field.
        /// </summary>
        public AdditionalField SelectedAdditionalField_BuyerGlnFromCustomerField
        {
            get
            {
                return _selectedAdditionalField_BuyerGlnFromCustomerField;
            }
            set
            {
                _selectedAdditionalField_BuyerGlnFromCustomerField = value?.DimensionId == 0 ? null : value;
                OnPropertyChanged("SelectedAdditionalField_BuyerGlnFromCustomerField");
            }
        }
        private KsefAdditionalSetting _additionalSetting_BuyerGlnFromCustomerField;
        /// <summary>
        /// Also notifies the selector, because its getter reads the entity's SettingSelector.
        /// </summary>
        public KsefAdditionalSetting AdditionalSetting_BuyerGlnFromCustomerField
        {
            get
            {
                return _additionalSetting_BuyerGlnFromCustomerField;
            }
            set
            {
                _additionalSetting_BuyerGlnFromCustomerField = value;
                OnPropertyChanged("AdditionalSetting_BuyerGlnFromCustomerField");
                OnPropertyChanged("SettingSelector_BuyerGlnFromCustomerField");
            }
        }
        /// <summary>
        /// The getter turns a missing entity into selector 0. The setter needs a loaded entity and
        /// a value boxed as KsefAdditionalSettingsBuyerGlnFromCustomerFieldEnum. It also raises
        /// IsBuyerGlnFromCustomerFieldEnabled, since that flag depends on the selector.
        /// </summary>
        public object SettingSelector_BuyerGlnFromCustomerField
        {
            get
            {
                return (KsefAdditionalSettingsBuyerGlnFromCustomerFieldEnum)(AdditionalSetting_BuyerGlnFromCustomerField?.SettingSelector ?? 0);
            }
            set
            {
                AdditionalSetting_BuyerGlnFromCustomerField.SettingSelector = (short)(KsefAdditionalSettingsBuyerGlnFromCustomerFieldEnum)value;
                OnPropertyChanged("SettingSelector_BuyerGlnFromCustomerField");
                OnPropertyChanged("IsBuyerGlnFromCustomerFieldEnabled");
            }
        }
        /// <summary>
        /// Typed wrapper used by CanSaveBuyerGlnFromCustomerChanges; writes go through
        /// SettingSelector_BuyerGlnFromCustomerField.
        /// </summary>
        public KsefAdditionalSettingsBuyerGlnFromCustomerFieldEnum SettingSelectorEnum_BuyerGlnFromCustomerField
        {
            get
            {
                return (KsefAdditionalSettingsBuyerGlnFromCustomerFieldEnum)SettingSelector_BuyerGlnFromCustomerField;
            }
            set
            {
                SettingSelector_BuyerGlnFromCustomerField = value;
            }
        }
        /// <summary>
        /// True only when the stored selector equals CustomerField. A missing entity counts as
        /// selector 0.
        /// </summary>
        public bool IsBuyerGlnFromCustomerFieldEnabled
        {
            get
            {
                return (AdditionalSetting_BuyerGlnFromCustomerField?.SettingSelector ?? 0) == (short)KsefAdditionalSettingsBuyerGlnFromCustomerFieldEnum.CustomerField;
            }
        }
        #endregion BuyerGlnFromCustomerField

        #region BuyerEoriFromCustomerField
        /// <summary>
        /// Mirrors SetBuyerGlnFromCustomerFieldData for the BuyerEoriFromCustomerField key. It uses
        /// that key for the entity, the map entries and the classification lookup.
        /// </summary>
        public void SetBuyerEoriFromCustomerFieldData()
        {
            AdditionalSetting_BuyerEoriFromCustomerField = _ksefAdditionalSettingsRepository.GetBySettingType(KsefAdditionalSettingsEnum.BuyerEoriFromCustomerField);
            _selectedAdditionalField_BuyerEoriFromCustomerField = SelectedAdditionalFieldsMap.Where(x => x.Key == KsefAdditionalSettingsEnum.BuyerEoriFromCustomerField).Select(x => x.Value).FirstOrDefault();
            Guid _additionalFieldsClassificationGuid_BuyerGlnFromCustomerField = AdditionalFieldsClassificationGuids.Where(x => x.Key.Item1 == KsefAdditionalSettingsEnum.BuyerEoriFromCustomerField && x.Key.Item2 == 0).Select(x => x.Value).FirstOrDefault();
            _additionalFields_BuyerEoriFromCustomerField = AdditionalFieldsMap.Where(x => x.Key == KsefAdditionalSettingsEnum.BuyerEoriFromCustomerField).FirstOrDefault().Value;
            // The list comes from the repository on each load. The Insert below changes it in
            // place and requires GetFields to return a non-null list.
            AdditionalFields_BuyerEoriFromCustomerField = _additionalFieldsRepository.GetFields(_additionalFieldsClassificationGuid_BuyerGlnFromCustomerField, true);
            _additionalFields_BuyerEoriFromCustomerField.Insert(0, new TextField { Label = "" }); // empty item on beginning
            // Restores the stored field only when the selector is CustomerField and
            // SettingUserValue is set. If no DimensionId matches, nothing is selected.
            if (AdditionalSetting_BuyerEoriFromCustomerField?.SettingSelector == (short)KsefAdditionalSettingsBuyerEoriFromCustomerFieldEnum.CustomerField && AdditionalSetting_BuyerEoriFromCustomerField?.SettingUserValue != null)
            {
                SelectedAdditionalField_BuyerEoriFromCustomerField = AdditionalFields_BuyerEoriFromCustomerField.Find(x => x.DimensionId == AdditionalSetting_BuyerEoriFromCustomerField?.SettingUserValue);
            }
            else
            {
                _selectedAdditionalField_BuyerEoriFromCustomerField = null;
                OnPropertyChanged("SelectedAdditionalField_BuyerEoriFromCustomerField");
            }
        }
        /// <summary>
        /// False only when CustomerField is chosen and no EORI field is selected. Every other
        /// selector allows saving.
        /// </summary>
        protected bool CanSaveBuyerEoriFromCustomerChanges()
        {
            return SettingSelectorEnum_BuyerEoriFromCustomerField != KsefAdditionalSettingsBuyerEoriFromCustomerFieldEnum.CustomerField
                || SelectedAdditionalField_BuyerEoriFromCustomerField != null;
        }
        private List<AdditionalField> _additionalFields_BuyerEoriFromCustomerField;
        /// <summary>
        /// The setter raises no notification; LoadData announces the list.
        /// </summary>
        public List<AdditionalField> AdditionalFields_BuyerEoriFromCustomerField
        {
            get
            {
                return _additionalFields_BuyerEoriFromCustomerField;
            }
            set
            {
                _additionalFields_BuyerEoriFromCustomerField = value;
            }
        }
        private AdditionalField _selectedAdditionalField_BuyerEoriFromCustomerField;
        /// <summary>
        /// Any item with DimensionId 0 is stored as null, so such a choice counts as no field for
        /// the save check and for SaveChanges.
        /// </summary>
        public AdditionalField SelectedAdditionalField_BuyerEoriFromCustomerField
        {
            get
            {
                return _selectedAdditionalField_BuyerEoriFromCustomerField;
            }
            set
            {
                _selectedAdditionalField_BuyerEoriFromCustomerField = value?.DimensionId == 0 ? null : value;
                OnPropertyChanged("SelectedAdditionalField_BuyerEoriFromCustomerField");
            }
        }
        private KsefAdditionalSetting _additionalSetting_BuyerEoriFromCustomerField;
        /// <summary>
        /// Also notifies the selector, because its getter reads this entity.
        /// </summary>
        public KsefAdditionalSetting AdditionalSetting_BuyerEoriFromCustomerField
        {
            get
            {
                return _additionalSetting_BuyerEoriFromCustomerField;
            }
            set
            {
                _additionalSetting_BuyerEoriFromCustomerField = value;
                OnPropertyChanged("AdditionalSetting_BuyerEoriFromCustomerField");
                OnPropertyChanged("SettingSelector_BuyerEoriFromCustomerField");
            }
        }
        /// <summary>
        /// The setter needs a loaded entity and a value boxed as
        /// KsefAdditionalSettingsBuyerEoriFromCustomerFieldEnum. It refreshes
        /// IsBuyerEoriFromCustomerFieldEnabled, which depends on the selector.
        /// </summary>
        public object SettingSelector_BuyerEoriFromCustomerField
        {
            get
            {
                return (KsefAdditionalSettingsBuyerEoriFromCustomerFieldEnum)(AdditionalSetting_BuyerEoriFromCustomerField?.SettingSelector ?? 0);
            }
            set
            {
                AdditionalSetting_BuyerEoriFromCustomerField.SettingSelector = (short)(KsefAdditionalSettingsBuyerEoriFromCustomerFieldEnum)value;
                OnPropertyChanged("SettingSelector_BuyerEoriFromCustomerField");
                OnPropertyChanged("IsBuyerEoriFromCustomerFieldEnabled");
            }
        }
        /// <summary>
        /// Typed wrapper used by CanSaveBuyerEoriFromCustomerChanges; writes go through the
        /// object-typed selector.
        /// </summary>
        public KsefAdditionalSettingsBuyerEoriFromCustomerFieldEnum SettingSelectorEnum_BuyerEoriFromCustomerField
        {
            get
            {
                return (KsefAdditionalSettingsBuyerEoriFromCustomerFieldEnum)SettingSelector_BuyerEoriFromCustomerField;
            }
            set
            {
                SettingSelector_BuyerEoriFromCustomerField = value;
            }
        }
        /// <summary>
        /// True only when the selector equals CustomerField. A missing entity counts as selector 0.
        /// </summary>
        public bool IsBuyerEoriFromCustomerFieldEnabled
        {
            get
            {
                return (AdditionalSetting_BuyerEoriFromCustomerField?.SettingSelector ?? 0) == (short)KsefAdditionalSettingsBuyerEoriFromCustomerFieldEnum.CustomerField;
            }
        }
        #endregion BuyerEoriFromCustomerField

        #endregion TAB1
    }
}
