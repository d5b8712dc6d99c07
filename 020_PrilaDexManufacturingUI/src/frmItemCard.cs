/*
 * Backs the item card form: it loads an inventory item and its attribute record, binds their
 * fields to the editors built in InitializeComponent, and fills the extra tabs only when the user
 * opens them. DoLoadObject sets MainObject, item and Script. SetBindings then binds the editors
 * and calls BindAdditionalGrids to build the grid columns. After that, AfterLoad aligns the
 * reservation checkbox with the serial and lot flags and runs the script's FormLoaded hook. The
 * serial and lot checkboxes exclude each other, and the reservation checkbox is enabled only while
 * one of them is on. The chosen default receipt is kept in DefaultReceipt, and the receipts grid
 * shows the matching row in bold.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.XtraDialogs;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using PrilaDex.Common.Platform.Scripting.Base;
using PrilaDex.Manufacturing.Common.Interfaces;
using PrilaDex.Manufacturing.Common.Logger;
using PrilaDex.Manufacturing.Common.Services.AdditionalField;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Manufacturing.UI.Enums;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.WPF.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Unity;
using ProductionItemGroups = PrilaDex.Manufacturing.Core.Business.ProductionInventoryItemGroup;

namespace PrilaDex.Manufacturing.UI
{
    // Klasa odpowiedzialna za obsługę formularza kartoteki towarowej
    public partial class frmItemCard : UIBaseRibbonDoc
    {
        // Deklaracja zmiennej przechowującej referencję do obiektu produkcji towaru
        public ProductionInventoryItem item;
        // Deklaracja zmiennej przechowującej dostawcę skryptów
        public ScriptProvider<IItemsCardScript> _scriptProvider;
        // Deklaracja zmiennej przechowującej referencję do obiektu skryptu towarowego
        public IItemsCardScript _script;
        //Domyślna technologia towaru
        public ProductionReceipt DefaultReceipt { get; set; }
// Deklaracja elementów na formualrzu
public TextEdit txtWeight;
public TextEdit txtVolume;
public CheckEdit chkLotNumbers;
public CheckEdit chkSerialNumbers;
public TextEdit txtWidth;
public TextEdit txtLength;
public TextEdit txtHeight;
public TextEdit txtSequencePattern;
public TextEdit txtDeliveryDays;
public TextEdit txtItemCode;
public CheckEdit ckActive;
public TextEdit txtItemName;
public TextEdit txtUoM;
public TextEdit txtPrice;
public TextEdit txtBarcode;
public TextEdit txtSupplierID;
public TextEdit txtItemMin;
public TextEdit txtItemMax;
public DevExpress.XtraCharts.ChartControl ChartControl1;
public LayoutControl layoutControlMain;
public LayoutControlGroup layoutControlGroup1;
public TabbedControlGroup tabGroupMain;
public LayoutControlGroup controlGroupData;
public LayoutControlGroup layoutControlGroup3;
public LayoutControlItem layoutControlItem1;
public LayoutControlItem layoutControlItemActive;
public LayoutControlItem layoutControlItem3;
public LayoutControlItem layoutControlItem4;
public LayoutControlItem layoutControlItem6;
public LayoutControlItem layoutControlItem7;
public LayoutControlItem layoutControlSupplierCode;
public LayoutControlItem layoutControlItem18;
public LayoutControlItem layoutControlItem19;
public LayoutControlGroup layoutControlGroup5;
public LayoutControlItem layoutControlItemWidth;
public LayoutControlItem layoutControlItemLength;
public LayoutControlItem layoutControlItemHeight;
public LayoutControlItem layoutControlItemVolume;
public LayoutControlItem layoutControlItemWeight;
public LayoutControlItem layoutControlItemDeliveryDays;
public LayoutControlItem layoutControlItemSerialNumbers;
public LayoutControlItem layoutControlItemLotNumbers;
public SimpleSeparator simpleSeparator2;
public LayoutControlItem layoutControlItemSequencePattern;
public EmptySpaceItem emptySpaceItem5;
public EmptySpaceItem emptySpaceItem1;
public LookUpEdit cmbDefaultReceipt;
public LayoutControlItem layoutControlItem20;
public LookUpEdit cmbQTYPrecision;
public LayoutControlItem layoutControlItemQTYPrecision;
public DevExpress.XtraGrid.GridControl grdOrders;
public DevExpress.XtraGrid.Views.Grid.GridView gvOrders;
public DevExpress.XtraGrid.GridControl grdReceiptBOMs;
public DevExpress.XtraGrid.Views.Grid.GridView gvReceiptBOMs;
public DevExpress.XtraGrid.GridControl grdReceipts;
public DevExpress.XtraGrid.Views.Grid.GridView gvReceipts;
public LayoutControlGroup tpReceipts;
public LayoutControlItem layoutControlItem22;
public LayoutControlGroup tpReceiptBOMs;
public LayoutControlItem layoutControlItem23;
public LayoutControlGroup layoutControlHistory;
public LayoutControlItem layoutControlItem5;
public LayoutControlGroup tpOrders;
public LayoutControlItem layoutControlItem24;
public LayoutControlGroup tpSaleOrders;
public DevExpress.XtraGrid.GridControl grdSalesOrders;
public DevExpress.XtraGrid.Views.Grid.GridView gvSalesOrders;
public LayoutControlItem layoutControlItem25;
public LookUpEdit cmbItemGroup;
public LayoutControlItem layoutControlItemGroup;
public DevExpress.XtraGrid.GridControl gcClassyficationsProduct;
public DevExpress.XtraGrid.Views.Grid.GridView gvClassyficationsProduct;
public LayoutControlGroup tpClassificationsProduct;
public LayoutControlItem layoutControlItem2;
/// <summary>
/// The traceability and reservation checkboxes sit in the "Parametry dodatkowe" group. The
/// reservation box is cleared and disabled whenever neither serial nor lot generation is checked.
/// </summary>
public CheckEdit traceabilityCheckEdit;
public CheckEdit reservationOfOrderDeliveryNumberCheckEdit;
public LayoutControlItem layoutControlItem8;
public LayoutControlItem layoutControlItem9;

        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
        private LookUpEdit cmbNumerationType;

        // Konstruktor formularza
        public frmItemCard(string objectID, object source) : base("MANUFACTURE_ITEMCARD")
        {
            // Ustaw dostawcę skryptów
            _scriptProvider = Prism.Unity.PrismIocExtensions.GetContainer(UIGlobals.UISession.ServiceContainer.Container).Resolve<ScriptProvider<IItemsCardScript>>();

            // The script provider is resolved from the session's Unity container before the
            // designer controls exist. Everything after InitializeComponent can rely on both the
            // provider and the controls.
            InitializeComponent();

            // Ustaw identyfikator kartoteki towaru
            ID = objectID;

            // Załóż obsługę zdarzenia zmiany zakładki
            this.tabGroupMain.SelectedPageChanging += new LayoutTabPageChangingEventHandler(TabbedControlGroup1_SelectedPageChanging);
            // Załóż obsługę zdarzenia przed kliknięciem na pozycję menu
            this.BeforeMenuButtonClick += new BeforeMenuButtonClickEventHandler(FrmItemCard_BeforeMenuButtonClick);
            // Załóż obsługę zdarzenia kliknięcia na pozycję menu
            this.OtherMenuButtonClick += new OtherMenuButtonClickEventHandler(FrmItemCard_OtherMenuButtonClick);

            // Ukryj elementy
            if (!UIGlobals.UISession.Forte)
            {
                // When the session's Forte flag is off, the dimension, numbering, precision and
                // delivery-day fields are hidden. So are the receipts, receipt-components and
                // price-history tabs, and the supplier code row, which the designer already hides.
                this.layoutControlItemWidth.Visibility = LayoutVisibility.Never;
                this.layoutControlItemLength.Visibility = LayoutVisibility.Never;
                this.layoutControlItemHeight.Visibility = LayoutVisibility.Never;
                this.layoutControlItemVolume.Visibility = LayoutVisibility.Never;
                this.layoutControlItemWeight.Visibility = LayoutVisibility.Never;
                this.layoutControlItemSerialNumbers.Visibility = LayoutVisibility.Never;
                this.layoutControlItemLotNumbers.Visibility = LayoutVisibility.Never;
                this.layoutControlItemSequencePattern.Visibility = LayoutVisibility.Never;
                this.layoutControlItemQTYPrecision.Visibility = LayoutVisibility.Never;
                this.layoutControlItemDeliveryDays.Visibility = LayoutVisibility.Never;
                this.tpReceipts.Visibility = LayoutVisibility.Never;
                this.tpReceiptBOMs.Visibility = LayoutVisibility.Never;
                this.layoutControlHistory.Visibility = LayoutVisibility.Never;
                this.layoutControlSupplierCode.Visibility = LayoutVisibility.Never;
            }


            // The source object passed in by the caller is kept on the base form as
            // ListItemsCardsCollection. Its use lies outside this class.
            this.ListItemsCardsCollection = source;
            this.FormClosed += FrmItemCard_FormClosed;
            this.gvReceipts.RowStyle += GvReceipts_RowStyle;
            this.cmbDefaultReceipt.EditValueChanging += CmbDefaultReceipt_EditValueChanging;
            //Dodanie tabel do listy tabel na formularzu
            this.AddGridView(this.gvReceipts);
            // The sales-orders grid is not registered with AddGridView. Its tab is hidden in the
            // designer and the tab-change handler binds nothing to it.
            this.AddGridView(this.gvReceiptBOMs);
            this.AddGridView(this.gvOrders);
            this.AddGridView(this.gvClassyficationsProduct);
            // These two handlers replace the raw ReceiptStatus value in the Status columns with
            // its GetDescription text.
            gvReceipts.CustomColumnDisplayText += GvReceipts_CustomColumnDisplayText;
            gvReceiptBOMs.CustomColumnDisplayText += GvReceiptBOMs_CustomColumnDisplayText;
        }

        private void GvReceiptBOMs_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "Receipt.Status")
            {
                // The "as ReceiptStatus?" cast gives null for a cell value that is not a
                // ReceiptStatus, such as an empty cell. The null-conditional call then sets
                // DisplayText to null instead of throwing.
                e.DisplayText = (e.Value as ReceiptStatus?)?.GetDescription();
            }
        }

        private void GvReceipts_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "Status")
            {
                e.DisplayText = (e.Value as ReceiptStatus?)?.GetDescription();
            }
        }


        public void CmbDefaultReceipt_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            // The new lookup value is matched by ID against the item's receipts. Clearing the
            // editor, where NewValue is not an int, matches nothing, so DefaultReceipt becomes
            // null and no row is shown in bold. RefreshData repaints the receipts grid so
            // GvReceipts_RowStyle runs again with the new default.
            this.DefaultReceipt = item?.Receipts?.FirstOrDefault(x => x.ID == (e.NewValue as int?));
            this.gvReceipts.RefreshData();
        }

        public void GvReceipts_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
            string code = this.gvReceipts.GetRowCellValue(e.RowHandle, "ReceiptCode") as string;
            // The second test stops a null default from matching rows whose ReceiptCode is also
            // null. Example: with DefaultReceipt null, a row with no code gives null == null, but
            // the guard rejects it, so no row turns bold.
            if (code == DefaultReceipt?.ReceiptCode && DefaultReceipt?.ReceiptCode != null) e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
        }
        
        public void FrmItemCard_OtherMenuButtonClick(int buttonID, object itemKey)
        {
            try
            {
                // Only the scripting editor and ribbon print preview buttons are handled here. The
                // outer catch swallows any exception from either, so a failure in the scripting
                // window closes silently.
                switch ((ButtonID)buttonID)
                {
                    case ButtonID.ScriptingEditor:
                        ShowScriptingWindow();
                        break;
                    case ButtonID.RibbonPrintPreview:
                        try
                        {
                            this.layoutControlMain.ShowRibbonPrintPreview();
                        }
                        catch { }
                        break;
                }

            }
            catch (Exception)
            {
            }
        }

        public void FrmItemCard_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // The script may be null when none was provided or compiled. A script exception is
                // reported in an error dialog and does not stop the form from closing.
                this.Script?.FormClosed(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage ui = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                ui.ShowDialog();
            }
        }
        /// <summary>
        /// Skrypt do wykonania
        /// </summary>
        public IItemsCardScript Script
        {
            get { return _script; }
            set { _script = value; }
        }

        /// <summary>
        /// Metoda odpowiedzialna za wyświetlenie okna skryptu
        /// </summary>
        public void ShowScriptingWindow()
        {
            // The editor gets a fresh builder and the loaded MainObject as its context. The modal
            // dialog returns only after the user closes it.
            ScriptingViewModel<IItemsCardScript> viewModel = new ScriptingViewModel<IItemsCardScript>(new ProductionItemsCardScriptBuilder());
            ScriptingView view = new ScriptingView(viewModel);
            viewModel.Context = this.MainObject;
            view.ShowDialog();
            // A dialog closed without a successful compile leaves CompiledScript null, and the
            // previous script stays active.
            if (viewModel.CompiledScript != null)
            {
                this.Script = viewModel.CompiledScript;
            }
        }
        /// <summary>
        /// Metoda wywoływana po załadowaniu danych kartoteki
        /// </summary>

        public override void AfterLoad()
        {
            try
            {
                // The rule from the two *_1 checkbox handlers is applied to the loaded values
                // here, so the reservation box starts in the right state. With both serial and lot
                // unchecked, it is forced off and disabled.
                if (this.chkSerialNumbers.Checked == false && this.chkLotNumbers.Checked == false)
                {
                    this.reservationOfOrderDeliveryNumberCheckEdit.Checked = false;
                    this.reservationOfOrderDeliveryNumberCheckEdit.Enabled = false;
                }
                else
                {
                    this.reservationOfOrderDeliveryNumberCheckEdit.Enabled = true;
                }
                // A script error here, or in the checkbox logic above, is shown in an error
                // dialog, and the form stays open.
                Script?.FormLoaded(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage ui = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                ui.ShowDialog();
            }
        }
        /// <summary>
        /// Metoda odpowiedzialna za załadowanie danych kartoteki
        /// </summary>
        public override void DoLoadObject()
        {
            // Sprawdź czy identyfikator obiektu ma wartość
            if (!string.IsNullOrEmpty(this.ID))
            {
                // Ustaw zmienną przechowującą kartotekę towarową
                this.MainObject = this.uow.GetObjectByKey(typeof(ProductionItemAttributes), Convert.ToInt32(this.ID), true);
                // Ustaw zmienną przechowującą obiekt produkcji towaru
                this.item = (ProductionInventoryItem)this.uow.GetObjectByKey(typeof(ProductionInventoryItem), Convert.ToInt32(this.ID), true);
                // Sprawdź czy zmiena item przechowująca obiekt produkcji towaru ma wartość
                if (this.item != null)
                {
                    // Ustaw tekst kartoteki towaru na formularzu
                    this.Text = "Kartoteka towaru " + this.item.ItemCode;
                    // Zarzuć dane towaru handlowego do zmiennej przechowującej kartotekę towarową
                    ((ProductionItemAttributes)this.MainObject).ItemCode = this.item.ItemCode;
                    ((ProductionItemAttributes)this.MainObject).ItemName = this.item.ItemName;
                    ((ProductionItemAttributes)this.MainObject).UoM = this.item.UoM;
                    ((ProductionItemAttributes)this.MainObject).SupplierID = this.item.SupplierID;
                    ((ProductionItemAttributes)this.MainObject).Price = this.item.Price;
                    ((ProductionItemAttributes)this.MainObject).Barcode = this.item.Barcode;
                    ((ProductionItemAttributes)this.MainObject).Active = this.item.Active;
                    ((ProductionItemAttributes)this.MainObject).ItemMin = this.item.ItemMin;
                    ((ProductionItemAttributes)this.MainObject).ItemMax = this.item.ItemMax;
                }
            }
            // Wyblokuj dane kartoteki jeżeli kartoteka jest nieaktywna
            if (this.item != null && !this.item.Active)
            {
                // Before this point, MainObject and item were both read from uow with the same
                // integer key from ID. Convert.ToInt32 throws on non-numeric ID text. The trade
                // fields were then copied from item onto the attribute record. An inactive item
                // makes every editor in the layout read-only.
                this.layoutControlMain.OptionsView.IsReadOnly = DevExpress.Utils.DefaultBoolean.True;
            }
            // Podłącz dane histroii zakupu towaru do wykresu
            if (this.item != null)
            {
                // The chart series in the designer takes PurchaseDate as its date argument and
                // ItemPrice as its value, so the delivery rows returned here must expose those
                // members. The script is fetched after this whether or not ID was empty, so Script
                // is set even for a card with no item.
                this.ChartControl1.DataSource = Inventory.GetItemDeliveries(uow, this.item.HMID);
            }
            // Zainicjalizuj skryptowanie
            this.Script = this._scriptProvider.GetScript(new ProductionItemsCardScriptBuilder(), true);
        }
        /// <summary>
        /// Metoda odpowiedzialna za skonfigurowanie menu
        /// </summary>
        public override void ConfigureMenu()
        {
            // Zainicjuj przyciski funkcyjne
            Toolbars.MenuItemCardInitialize(this.RibbonControlDoc);
        }
        /// <summary>
        /// Metoda odpowiedzialna za podłączenie wszystkich elementóww do danych
        /// </summary>
        public override void SetBindings()
        {
            // Podłącz pole Kod do kartoteki
            this.BindControl(this.txtItemCode, "ItemCode", ControlState.None, UIBaseRibbonDoc.NumericType.NonNegativeInteger);
            // Podłącz pole Nazwa do kartoteki
            this.BindControl(this.txtItemName, "ItemName", ControlState.None, UIBaseRibbonDoc.NumericType.NonNegativeInteger);
            // Podłącz pole CheckBox Aktywny do kartoteki
            this.BindControl(this.ckActive, "Active", ControlState.None);
            // Podłącz combobox grupy wyrobów
            this.BindControl(this.cmbItemGroup, "ItemGroup!Key");
            // The editor is bound to the ItemGroup key. ValueMember is ID, so the editor value is
            // the group ID, while the popup shows the group code and name.
            this.cmbItemGroup.Properties.DataSource = Inventory.GetInventoryItemGroups(this.uow, null);
            this.cmbItemGroup.Properties.DisplayMember = nameof(ProductionItemGroups.Name);
            this.cmbItemGroup.Properties.ValueMember = "ID";
            cmbItemGroup.Properties.Buttons.Add(new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete));
            this.cmbItemGroup.Properties.Columns.Clear();
            this.cmbItemGroup.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo()
            {
                FieldName = nameof(ProductionItemGroups.Code),
                Caption = "Kod",
                Width = 120,
            });
            this.cmbItemGroup.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo()
            {
                FieldName = nameof(ProductionItemGroups.Name),
                Caption = "Nazwa",
                Width = 120,
            });
            // The added Delete button goes to CmbItemGroup_ButtonClick, which sets the editor to
            // null and so clears the item's group.
            this.cmbItemGroup.ButtonClick += CmbItemGroup_ButtonClick;
            // Podłącz pole Nazwa miary towaru do kartoteki
            this.BindControl(this.txtUoM, "UoM", ControlState.None, UIBaseRibbonDoc.NumericType.NonNegativeInteger);
            // Podłącz pole Nazwa ceny towaru do kartoteki
            this.BindControl(this.txtPrice, "Price", ControlState.None, UIBaseRibbonDoc.NumericType.NonNegativeDecimal);
            // Podłącz pole Kod paskowy towaru do kartoteki
            this.BindControl(this.txtBarcode, "Barcode", ControlState.None, UIBaseRibbonDoc.NumericType.NonNegativeInteger);
            // Podłącz pole SupplierID towaru do kartoteki
            this.BindControl(this.txtSupplierID, "SupplierID", ControlState.None, UIBaseRibbonDoc.NumericType.NonNegativeInteger);
            // Podłącz pole Stan minimalny towaru do kartoteki
            this.BindControl(this.txtItemMin, "ItemMin", ControlState.None, UIBaseRibbonDoc.NumericType.NonNegativeDecimal);
            // Podłącz pole Stan maksymalny towaru do kartoteki 
            this.BindControl(this.txtItemMax, "ItemMax", ControlState.None, UIBaseRibbonDoc.NumericType.NonNegativeDecimal);
            // Podłącz pole Domyślna technologia towaru do kartoteki
            this.BindControl(this.cmbDefaultReceipt, "DefaultReceipt");
            // This reads item, so it depends on DoLoadObject having set item before bindings are
            // made. The popup lists only this item's receipts, keyed by ID.
            this.cmbDefaultReceipt.Properties.DataSource = this.item.Receipts;
            this.cmbDefaultReceipt.Properties.DisplayMember = "ReceiptCode";
            this.cmbDefaultReceipt.Properties.ValueMember = "ID";
            cmbDefaultReceipt.Properties.Buttons.Add(new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete));
            this.cmbDefaultReceipt.Properties.Columns.Clear();
            this.cmbDefaultReceipt.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo()
            {
                FieldName = "ReceiptCode",
                Caption = "Kod",
                Width = 120,
            });
            this.cmbDefaultReceipt.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo()
            {
                FieldName = "ReceiptName",
                Caption = "Nazwa",
                Width = 120,
            });
            this.cmbDefaultReceipt.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo()
            {
                FieldName = "Comments",
                Caption = "Uwagi",
                Width = 150,
            });
            // With BestFitMode.None, the popup keeps the fixed widths set above (120, 120 and 150)
            // together with the designer's PopupWidth of 300.
            this.cmbDefaultReceipt.Properties.BestFitMode = BestFitMode.None;
            this.cmbDefaultReceipt.ButtonClick += CmbDefaultReceipt_ButtonClick;
            // Podłącz pole Szerokość towaru do kartoteki 
            this.BindControl(this.txtWidth, "Width");
            // Podłącz pole Długość towaru do kartoteki
            this.BindControl(this.txtLength, "Length", ControlState.None, UIBaseRibbonDoc.NumericType.NonNegativeDecimal);
            // Podłącz pole Wysokość towaru do kartoteki
            this.BindControl(this.txtHeight, "Height", ControlState.None, UIBaseRibbonDoc.NumericType.NonNegativeDecimal);
            // Podłącz pole Objętość towaru do kartoteki
            this.BindControl(this.txtVolume, "Volume", ControlState.None, UIBaseRibbonDoc.NumericType.NonNegativeDecimal);
            // Podłącz pole Waga towaru do kartoteki
            this.BindControl(this.txtWeight, "Weight", ControlState.None, UIBaseRibbonDoc.NumericType.NonNegativeDecimal);
            // Podłącz pole Dni dostawy towaru do kartoteki
            this.BindControl(this.txtDeliveryDays, "DeliveryDays", ControlState.None, UIBaseRibbonDoc.NumericType.Integer);
            // Podłącz pole Generowanie numerów seryjnych do kartoteki
            this.BindControl(this.chkSerialNumbers, "EnableSerialNumbers");
            // Podłącz pole Generowanie numerów partii do kartoteki
            this.BindControl(this.chkLotNumbers, "EnableLotNumbers");

            // Podłącz pole Szczegółowa kontrola dostaw towarów do kartoteki
            this.BindControl(this.traceabilityCheckEdit, "Traceability");
            // This replaces the caption set in the designer with the Polish label. The reservation
            // checkbox below gets the same treatment.
            this.traceabilityCheckEdit.Text = "Szczegółowa kontrola dostaw";
            // Podłącz pole Rezerwacja dostaw towarów na zlecenia produkcyjne do kartoteki
            this.BindControl(this.reservationOfOrderDeliveryNumberCheckEdit, nameof(ProductionInventoryItem.ReservationOfOrderDeliveryNumber));
            // The nameof expression yields only the property name string, so the bound object just
            // needs a property called ReservationOfOrderDeliveryNumber.
            this.reservationOfOrderDeliveryNumberCheckEdit.Text = "Rezerwacja numerów dostaw pod zlecenie";
            // Podłącz pole Szablon numeracji towaru do kartoteki
            this.BindControl(this.txtSequencePattern, "SequencePattern", ControlState.None, UIBaseRibbonDoc.NumericType.NonNegativeInteger);
            // Ustaw maksymalną ilość znaków dla szablonu numeracji
            this.txtSequencePattern.Properties.MaxLength = 250;
            // Uzupełnij precyzje ilości zakupu
            this.BindControl(this.cmbQTYPrecision, "QTYPrecision", ControlState.None, UIBaseRibbonDoc.NumericType.NonNegativeInteger);
            // EnumHelper.ToList gives Key/Value pairs. Key is stored and Value is shown in a
            // single unlabelled column.
            this.cmbQTYPrecision.Properties.DataSource = EnumHelper.ToList(typeof(QuantityPrecision));
            this.cmbQTYPrecision.Properties.ValueMember = "Key";
            this.cmbQTYPrecision.Properties.DisplayMember = "Value";
            // With the text editor disabled, the user can only pick from the list and cannot type
            // a value.
            this.cmbQTYPrecision.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.cmbQTYPrecision.Properties.Columns.Clear();
            this.cmbQTYPrecision.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo()
            {
                FieldName = "Value",
                Caption = "",
                Width = 100,
            });

            // Uzupełnij typ numeracji
            this.BindControl(this.cmbNumerationType, "NumerationType", ControlState.None, UIBaseRibbonDoc.NumericType.NonNegativeInteger);
            // Numeration type is set up the same way as quantity precision: the enum key is
            // stored, the Value text is shown, and typing is blocked.
            this.cmbNumerationType.Properties.DataSource = EnumHelper.ToList(typeof(NumerationType));
            this.cmbNumerationType.Properties.ValueMember = "Key";
            this.cmbNumerationType.Properties.DisplayMember = "Value";
            this.cmbNumerationType.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.cmbNumerationType.Properties.Columns.Clear();
            this.cmbNumerationType.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo()
            {
                FieldName = "Value",
                Caption = "",
                Width = 100,
            });

            // The grids get their columns here but no data. Their data sources are set only when
            // their tab is opened.
            this.BindAdditionalGrids();

        }
        public void CmbDefaultReceipt_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Only the Delete button added in SetBindings is handled. Setting EditValue to null
            // raises EditValueChanging, which clears DefaultReceipt and removes the bold row.
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
            {
                ((LookUpEdit)sender).EditValue = null;
            }
        }

        private void CmbItemGroup_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
            {
                ((LookUpEdit)sender).EditValue = null;
            }
        }

        /// <summary>
        /// Builds the columns of the receipt-components, receipts and production-orders grids. Each
        /// grid's columns are cleared first, so calling this again rebuilds them instead of adding
        /// duplicates.
        /// </summary>
        public void BindAdditionalGrids()
        {
            CommonFunctions.ConfigureGrid(this.grdReceiptBOMs, false, false, true, false, true);
            this.gvReceiptBOMs.Columns.Clear();
            GridColumn col = AddColumn(ref gvReceiptBOMs, typeof(ProductionReceiptBOM), "Receipt.ReceiptCode", "Kod karty", UIColumnPresentationType.UIReadOnlyField, true, false, null, 100);
            col = AddColumn(ref gvReceiptBOMs, typeof(ProductionReceiptBOM), "Receipt.ReceiptName", "Nazwa karty", UIColumnPresentationType.UITextTrimmed, true, false, null, 100);
            // The components are sorted first by card name (sort index 0), then by LP (sort index
            // 1), so each card's lines appear together in LP order.
            col.SortMode = ColumnSortMode.Value;
            col.SortIndex = 0;
            col = AddColumn(ref gvReceiptBOMs, typeof(ProductionReceiptBOM), "LP", "LP", UIColumnPresentationType.UIReadOnlyField, true, false, null, 50);
            col.SortMode = ColumnSortMode.Default;
            col.SortIndex = 1;
            col = AddColumn(ref gvReceiptBOMs, typeof(ProductionReceiptBOM), "Item.ItemName", "Nazwa", UIColumnPresentationType.UITextTrimmed, true, false, null, 150);
            col = AddColumn(ref gvReceiptBOMs, typeof(ProductionReceiptBOM), "Item.ItemCode", "Kod", UIColumnPresentationType.UITextTrimmed, true, false, null, 150);
            col = AddColumn(ref gvReceiptBOMs, typeof(ProductionReceiptBOM), "Description", "Opis", UIColumnPresentationType.UITextTrimmed, true, false, null, 150);
            col = AddColumn(ref gvReceiptBOMs, typeof(ProductionReceiptBOM), "ItemQTY", "Ilość", UIColumnPresentationType.UIDoubleColumn, true, false, "n5", 80);
            col = AddColumn(ref gvReceiptBOMs, typeof(ProductionReceiptBOM), "ScrapPercentage", "% strat", UIColumnPresentationType.UIDoubleColumn, true, false, "n0", 80);
            col = AddColumn(ref gvReceiptBOMs, typeof(ProductionReceiptBOM), "ItemPrice", "Cena", UIColumnPresentationType.UIDoubleColumn, true, false, "n5", 80);
            col = AddColumn(ref gvReceiptBOMs, typeof(ProductionReceiptBOM), "ItemValue", "Wartość", UIColumnPresentationType.UIDoubleColumn, true, false, "n2", 80);
            col = AddColumn(ref gvReceiptBOMs, typeof(ProductionReceiptBOM), "ItemUoM", "JM", UIColumnPresentationType.UIComboBoxColumn, true, false, null, 60, Inventory.GetUoMs(), "UoMCode", "Name");
            col = AddColumn(ref gvReceiptBOMs, typeof(ProductionReceiptBOM), "SourceSite!Key", "Magazyn", UIColumnPresentationType.UIComboBoxColumn, true, false, null, 120, Inventory.GetInventorySites(), "ID", "Description");
            // This column shows the card's ReceiptStatus as text through
            // GvReceiptBOMs_CustomColumnDisplayText.
            col = AddColumn(ref gvReceiptBOMs, typeof(ProductionReceiptBOM), "Receipt.Status", "Status", UIColumnPresentationType.UITextTrimmed, true, false, null, 150);
            // The footer counts rows under the first column. For example, 12 component lines show
            // "Pozycji 12".
            this.gvReceiptBOMs.Columns[0].SummaryItem.DisplayFormat = "Pozycji {0}";
            this.gvReceiptBOMs.Columns[0].SummaryItem.SummaryType = SummaryItemType.Count;
            this.gvReceiptBOMs.OptionsView.ShowFooter = true;

            CommonFunctions.ConfigureGrid(this.grdReceipts, false, false, true, false, true);
            this.gvReceipts.Columns.Clear();
            col = AddColumn(ref gvReceipts, typeof(ProductionReceipt), "ReceiptCode", "Kod karty", UIColumnPresentationType.UIReadOnlyField, true, false, null, 100);
            col.SortMode = ColumnSortMode.Value;
            col.SortIndex = 0;
            col = AddColumn(ref gvReceipts, typeof(ProductionReceipt), "ReceiptName", "Nazwa karty", UIColumnPresentationType.UITextTrimmed, true, false, null, 150);
            col = AddColumn(ref gvReceipts, typeof(ProductionReceipt), "Item.ItemCode", "Kod produktu ", UIColumnPresentationType.UITextTrimmed, true, false, null, 150);
            col = AddColumn(ref gvReceipts, typeof(ProductionReceipt), "Item.ItemName", "Nazwa produktu", UIColumnPresentationType.UITextTrimmed, true, false, null, 150);
            col = AddColumn(ref gvReceipts, typeof(ProductionReceipt), "Status", "Status", UIColumnPresentationType.UITextTrimmed, true, false, null, 150);

            // The receipts grid is sorted by receipt code, and its footer shows the count, for
            // example "Technologii 3" for three receipts.
            this.gvReceipts.Columns[0].SummaryItem.DisplayFormat = "Technologii {0}";
            this.gvReceipts.Columns[0].SummaryItem.SummaryType = SummaryItemType.Count;
            this.gvReceipts.OptionsView.ShowFooter = true;
            CommonFunctions.ConfigureGrid(this.grdOrders, false, false, true, false, true);
            this.gvOrders.Columns.Clear();
            col = AddColumn(ref gvOrders, typeof(ProductionOrder), "CreateDate", "Utworzone", UIColumnPresentationType.UIDateEditColumn, true, false, null, 100);
            // Orders are sorted by creation date, and orders created at the same time are ordered
            // by document number.
            col.SortMode = ColumnSortMode.Value;
            col.SortIndex = 0;
            col = AddColumn(ref gvOrders, typeof(ProductionOrder), "DocNumber", "Numer", UIColumnPresentationType.UIReadOnlyField, true, false, null, 100);
            col.SortMode = ColumnSortMode.Value;
            col.SortIndex = 1;
            col = AddColumn(ref gvOrders, typeof(ProductionOrder), "DueDate", "Termin", UIColumnPresentationType.UIDateEditColumn, true, false, null, 100);
            // The status lookup gets the ProductionOrderStatus enum as Key/Value pairs, so the
            // stored key is shown as its Value text in a 300-wide popup column.
            col = AddColumn(ref gvOrders, typeof(ProductionOrder), "OrderStatus", "Status", UIColumnPresentationType.UIComboBoxColumn, true, false, null, 100);
            ((RepositoryItemLookUpEdit)col.ColumnEdit).Columns.Clear();
            ((RepositoryItemLookUpEdit)col.ColumnEdit).DataSource = EnumHelper.ToList(typeof(ProductionOrderStatus));
            ((RepositoryItemLookUpEdit)col.ColumnEdit).ValueMember = "Key";
            ((RepositoryItemLookUpEdit)col.ColumnEdit).DisplayMember = "Value";
            ((RepositoryItemLookUpEdit)col.ColumnEdit).Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo()
            {
                FieldName = "Value",
                Caption = "",
                Width = 300,
            });
            col = AddColumn(ref gvOrders, typeof(ProductionOrder), "Receipt.ReceiptCode", "Technologia", UIColumnPresentationType.UIReadOnlyField, true, false, null, 100);
            col = AddColumn(ref gvOrders, typeof(ProductionOrder), "QTYPlanned", "Plan", UIColumnPresentationType.UIDoubleEditColumn, true, false, "n2", 100);
            col = AddColumn(ref gvOrders, typeof(ProductionOrder), "QTYProduced", "Wyprodukowano", UIColumnPresentationType.UIDoubleEditColumn, true, false, "n2", 100);
            col = AddColumn(ref gvOrders, typeof(ProductionOrder), "Receipt.ReceiptName", "Nazwa techn.", UIColumnPresentationType.UITextTrimmed, true, false, null, 150);
            col = AddColumn(ref gvOrders, typeof(ProductionOrder), "DestSite.SiteCode", "Magazyn", UIColumnPresentationType.UITextTrimmed, true, false, null, 120, Inventory.GetInventorySites(), "ID", "Description");
            this.gvOrders.Columns[0].SummaryItem.DisplayFormat = "Zleceń {0}";
            this.gvOrders.Columns[0].SummaryItem.SummaryType = SummaryItemType.Count;
            this.gvOrders.OptionsView.ShowFooter = true;
        }

        public void ChkSerialNumbers_CheckStateChanged(object sender, EventArgs e)
        {
            // Serial and lot numbering exclude each other. Unlike the *_1 version, this handler
            // does not touch the reservation checkbox. The designer wires the *_1 handlers to the
            // checkboxes.
            if (chkSerialNumbers.Checked) chkLotNumbers.Checked = false;
        }

        public void ChkLotNumbers_CheckStateChanged(object sender, EventArgs e)
        {
            if (chkLotNumbers.Checked) chkSerialNumbers.Checked = false;
        }

        public void TabbedControlGroup1_SelectedPageChanging(object sender, LayoutTabPageChangingEventArgs e)
        {
            // Data is attached each time a tab is about to open, matched by the page names given
            // in the designer. The data and price-history tabs are not listed, because their data
            // comes from bindings and DoLoadObject. The sales-orders tab has no data source.
            switch (e.Page.Name)
            {
                case "tpReceipts":
                    this.grdReceipts.DataSource = item.ProductionReceipts;
                    break;
                case "tpReceiptBOMs":
                    this.grdReceiptBOMs.DataSource = item.ProductionReceiptBOMs;
                    break;
                case "tpOrders":
                    this.grdOrders.DataSource = item.ProductionOrders;
                    break;
                case "tpSaleOrders":
                    break;
                case "tpClassificationsProduct":
                    // Classifications are reloaded on every visit, and the grid is made read-only,
                    // so they can be viewed but not edited here.
                    this.gcClassyficationsProduct.DataSource = BindProductClassification();
                    this.gvClassyficationsProduct.OptionsBehavior.ReadOnly = true;
                    break;

            }
        }

        public List<IAdditionalField> BindProductClassification()
        {
            List<IAdditionalField> temp = new List<IAdditionalField>();
            try
            {
                // Any exception while loading the item's classifications is swallowed, and the tab
                // shows an empty grid.
                temp.AddRange(ProductClassification.GetClassifications(uow, item.HMID));

            }
            catch
            { }

            return temp;
        }
        public void ChkSerialNumbers_CheckStateChanged_1(object sender, EventArgs e)
        {
            // If unchecking the lot box raises its CheckStateChanged,
            // ChkLotNumbers_CheckStateChanged_1 runs. It finds lot unchecked, leaves serial alone,
            // and enables reservation, so the two handlers do not loop.
            if (chkSerialNumbers.Checked)
                chkLotNumbers.Checked = false;

            // The reservation box can only be on while serial or lot generation is on. For
            // example, unchecking serial while lot is already off clears the reservation and
            // disables it.
            if (this.chkSerialNumbers.Checked == false && this.chkLotNumbers.Checked == false)
            {
                this.reservationOfOrderDeliveryNumberCheckEdit.Checked = false;
                this.reservationOfOrderDeliveryNumberCheckEdit.Enabled = false;
            }
            else
            {
                this.reservationOfOrderDeliveryNumberCheckEdit.Enabled = true;
            }
        }

        public void ChkLotNumbers_CheckStateChanged_1(object sender, EventArgs e)
        {
            // This mirrors the serial handler. Checking lot clears serial, and the reservation box
            // follows the same enabled rule.
            if (chkLotNumbers.Checked)
                chkSerialNumbers.Checked = false;

            if (this.chkSerialNumbers.Checked == false && this.chkLotNumbers.Checked == false)
            {
                this.reservationOfOrderDeliveryNumberCheckEdit.Checked = false;
                this.reservationOfOrderDeliveryNumberCheckEdit.Enabled = false;
            }
            else
            {
                this.reservationOfOrderDeliveryNumberCheckEdit.Enabled = true;
            }
        }

        /// <summary>
        /// Metoda odpowiedzialna za obsługę zdarzenia przed kliknięciem w elementy ribbona
        /// </summary>
        /// <param name="buttonID">ID przycisku na który kliknięto</param>
        /// <param name="cancel">Czy anulować wykonanie funkcji przycisku</param>
        public void FrmItemCard_BeforeMenuButtonClick(int buttonID, ref bool cancel)
        {
            // Only UndoEditSave is handled. Other buttons pass through with cancel untouched.
            // Answering No sets cancel so the undo is not carried out and resets ChangesCancelled.
            // Answering Yes sets ChangesCancelled so the discarded changes are rolled back when
            // the form closes.
            switch ((ButtonID)buttonID)
            {
                // Wciśnięto przycisk anuluj (Wyszczególnienie przycisku anuluj jest konieczne ponieważ zmienione dane muszą zostać wycofane podczas zamknięcia formularza)
                case ButtonID.UndoEditSave:
                    // Pytaj się czy wycofać czy nie
                    if (XtraMessageBox.Show("Czy jesteś pewien że chcesz wycofać zmiany?", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Ustnaw zmienną wycofanej zmiany
                        this.ChangesCancelled = true;
                    }
                    else
                    {
                        // Anuluj wycofanie zmian
                        cancel = true;
                        // Zresetuj zmiennej wycofanej zmiany
                        this.ChangesCancelled = false;
                    }
                    break;
            }
        }
    }
}
