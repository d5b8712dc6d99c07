/*
 * Hosts the editing form for a single ProductionReceipt and ties it to the unit of work, the
 * grids, the charts and a receipt script. The constructor creates the format conditions, editors
 * and tooltips and wires the event handlers. DoLoadObject then loads or creates MainObject, picks
 * up the script and binds every section, and the Load handler relies on that object being set.
 * After loading, the form checks units of measure against the inventory items, applies grid
 * styling, hides tabs the user has no permission for, and calls the script hooks. The three
 * unit-of-measure checkboxes are kept mutually exclusive through MainObject.UoMSelected, and a
 * change of the quantity to make rebuilds the cost chart points.
 */
namespace PrilaDex.Manufacturing.UI
{
    using DevExpress.Utils;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraLayout;
    using DevExpress.XtraLayout.Utils;
    using Prism.Unity;
    using PrilaDex.Manufacturing.Core.Application;
    using PrilaDex.Manufacturing.Core.Business;
    using PrilaDex.Manufacturing.Core.Enums;
    using PrilaDex.Manufacturing.Core.Scripting;
    using PrilaDex.Manufacturing.Core.Services;
    using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
    using PrilaDex.Manufacturing.Module;
    using PrilaDex.Manufacturing.UI.UI;
    using PrilaDex.Manufacturing.UI.UITemplates;
    using PrilaDex.Modules.Forte.Manufacturing;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Symfonia.Common.Users;
    using Unity;

    public partial class frmReceipt : UIBaseDoc
    {
        /// <summary>
        /// Creates the grid format conditions and the lookup editor before InitializeComponent, so
        /// the field initialisers do not replace anything the designer sets up. Both permission
        /// flags start false, so a tab stays hidden unless FrmReceipt_Load grants access.
        /// </summary>
        public frmReceipt(string objectID)
        {
            this.styleConditionIsFixedPrice = new StyleFormatCondition();
            this.styleConditionStockPrice = new StyleFormatCondition();
            this.styleConditionStockQTY = new StyleFormatCondition();
            this.lookupReceiptsForMaterial = new RepositoryItemLookUpEdit();
            this._attachmentsPermission = false;
            this._calculationPermission = false;
            this.toolTipController1 = new ToolTipController();
            this.components = null;
            // Resolves the receipt script provider from the Unity container with no resolver
            // overrides. DoLoadObject later uses it to obtain Script.
            this._scriptProvider = UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IReceiptScript>>(Array.Empty<Unity.Resolution.ResolverOverride>());

            this.InitializeComponent();

            // An empty ID makes DoLoadObject create a new receipt instead of loading one by key.
            this.ID = objectID;

            Load += UIReceipt_Load;

            OtherMenuButtonClick += FrmReceipt_OtherMenuButtonClick;

            AfterMenuButtonClick += FrmReceipt_AfterMenuButtonClick;

            BeforeMenuButtonClick += FrmReceipt_BeforeMenuButtonClick;

            // Each of the four position grids reports row count changes to its own handler.
            this.gvOperations.RowCountChanged += new EventHandler(GvOperations_RowCountChanged);
            this.gvMaterials.RowCountChanged += new EventHandler(GvMaterials_RowCountChanged);
            this.gvTrash.RowCountChanged += new EventHandler(GvTrash_RowCountChanged);
            this.gvCosts.RowCountChanged += new EventHandler(GvCosts_RowCountChanged);

            this.gvOperations.ShownEditor += new EventHandler(GvOperations_ShownEditor);
            this.gvOperations.HiddenEditor += new EventHandler(GvOperations_HiddenEditor);

            this.repositoryItemButtonMaterialCode.ButtonClick += new ButtonPressedEventHandler(this.RepositoryItemButtonMaterialCode_ButtonClick);
            this.repositoryItemButtonMaterialCode.KeyDown += new KeyEventHandler(this.RepositoryItemButtonMaterialCode_KeyDown);
            this.repositoryItemButtonTrashCode.ButtonClick += new ButtonPressedEventHandler(this.RepositoryItemButtonTrashCode_ButtonClick);
            this.repositoryItemButtonTrashCode.KeyDown += new KeyEventHandler(this.RepositoryItemButtonTrashCode_KeyDown);

            this.gvMaterials.CustomColumnDisplayText += this.GvMaterials_CustomColumnDisplayText;
            this.gvMaterials.CustomRowCellEditForEditing += GvMaterials_CustomRowCellEditForEditing;

            // Besides the two handlers, the lookup editor gets an extra Plus button appended after
            // the buttons it already has.
            this.lookupReceiptsForMaterial.EditValueChanged += new EventHandler(this.RepositoryItem_EditValueChanged);
            this.lookupReceiptsForMaterial.ButtonClick += new ButtonPressedEventHandler(this.LookupEditButtonClick);
            this.lookupReceiptsForMaterial.Buttons.Add(new EditorButton(ButtonPredefines.Plus));

            // Registers the five grid views with the base document form.
            AddGridView(this.gvOperations);
            AddGridView(this.gvMaterials);
            AddGridView(this.gvCosts);
            AddGridView(this.gvTrash);
            AddGridView(this.gvRelations);

            // After a save, the ID is refreshed from the saved object, so a receipt created with
            // an empty ID then carries its database key.
            OnAfterDocSave += FrmReceipt_OnAfterDocSave;

            AdditionalFieldsGroup.Click += AdditionalFieldsGroup_Click;

            // A single SuperToolTip instance, with a title, an item with an icon, a separator and
            // a closing title, is shared by all three unit-of-measure checkboxes.
            SuperToolTip t = new SuperToolTip();
            ToolTipTitleItem toolTipItem = new ToolTipTitleItem();
            toolTipItem.Text = "Jednostka miary: domyślna dla modułu produkcyjnego";

            ToolTipItem toolTipItem2 = new ToolTipItem();
            toolTipItem2.ImageOptions.SvgImage = Resources.Images.GetSVGImage(Resources.ButtonID.Check);
            toolTipItem2.Text = "Wybrana jednostka umożliwi użytkownikowi przeliczanie w module PZF/PMF podczas wystawiania dokumentu.";

            ToolTipSeparatorItem separatorItem = new ToolTipSeparatorItem();

            ToolTipTitleItem toolTipItem3 = new ToolTipTitleItem();
            toolTipItem3.Text = "Domyślną jednostką na dokumencie nadal zostanie jednostka ewidencyjna.";

            t.Items.Add(toolTipItem);
            t.Items.Add(toolTipItem2);
            t.Items.Add(separatorItem);
            t.Items.Add(toolTipItem3);

            ((BaseControl)this.checkEditUoMAdd1).SuperTip = t;
            ((BaseControl)this.checkEditUoMAdd2).SuperTip = t;
            ((BaseControl)this.checkEditUoMDefault).SuperTip = t;
            // The set-cost button depends on the "ProductionReceiptUnitPrice" permission, which is
            // checked once here for the session user and not rechecked later.
            btnSetCost.Enabled = HelperPermissions.CheckPermission(Session.UserId, "ProductionReceiptUnitPrice");

            OnEndCancelDataChanges += FrmReceipt_OnEndCancelDataChanges;

            OnStateChange += FrmReceipt_OnStateChange;
        }

        /// <summary>
        /// Returns an empty string for null and otherwise the upper-cased ToString result, for
        /// example "kg" becomes "KG". ToUpper uses the current culture.
        /// </summary>
        public string NullToString(object Value)
        {
            return Value == null ? "" : Value.ToString().ToUpper();
        }

        /// <summary>
        /// Delegates with an empty ID, so the form always opens a new receipt.
        /// </summary>
        public frmReceipt() : this("")
        {
        }

        public TabbedControlGroup TabPositionControl
        {
            get
            {
                return this.tbGroupPositions;
            }
        }

        /// <summary>
        /// A non-empty ID goes through Convert.ToInt32, which throws FormatException for
        /// non-numeric text, and is then loaded by key from uow. Otherwise a new ProductionReceipt
        /// is created in uow.
        /// </summary>
        public override void DoLoadObject()
        {
            if (!String.IsNullOrEmpty(this.ID))
                MainObject = (ProductionReceipt)uow.GetObjectByKey(typeof(ProductionReceipt), Convert.ToInt32(this.ID), true);
            else
            {
                MainObject = new ProductionReceipt(uow);

                // The receipt group is copied only for SemiProducts and Products. Any other value,
                // or null, leaves the new object's default group.
                if (_receiptGroup != null)
                {
                    if (_receiptGroup == ReceiptGroup.SemiProducts)
                    {
                        MainObject.ReceiptGroup = ReceiptGroup.SemiProducts;
                    }
                    else if (_receiptGroup == ReceiptGroup.Products)
                    {
                        MainObject.ReceiptGroup = ReceiptGroup.Products;
                    }
                }
            }

            // This runs for both loaded and new receipts, so QTYToMake is reset to 1 on every
            // load.
            if (MainObject != null)
            {
                this.Text = "Karta technologiczna " + MainObject.ReceiptCode;
                MainObject.QTYToMake = 1;
            }

            // The script is fetched after MainObject is set and before the bindings are made, so
            // it is available to everything that runs after loading.
            this.Script = _scriptProvider.GetScript(new ProductionReceiptScriptBuilder(), true);

            this.SetBindingsReceipt();
        }

        /// <summary>
        /// Ustalenie Binding Managera
        /// </summary>
        public void SetBindingsReceipt()
        {
            // Nothing is bound when no receipt could be loaded. UIReceipt_Load reports that case
            // to the user.
            if (MainObject == null) return;

            this.BindHeader();

            this.BindAdditionalFields();

            this.BindOperations();
            this.BindBOM();
            this.BindCosts();
            this.BindTrash();
            this.BindAttachments();
            // Relations are bound only when the schedule licence is registered. Without it the
            // second split panel is hidden and only the first panel stays visible.
            if (Licence.IsScheduleRegistered)
            {
                this.BindRelations();
            }
            else
            {
                this.splitContainerControl2.PanelVisibility = SplitPanelVisibility.Panel1;
            }
            this.BindCharts();
        }


        /// <summary>
        /// Load handler. It checks units of measure, applies the grid format conditions, sets the
        /// control state, reads the operation-move parameter and turns off master-detail mode on
        /// all five grids.
        /// </summary>
        public void UIReceipt_Load(object sender, EventArgs e)
        {
            if (MainObject == null)
            {
                XtraMessageBox.Show("Nie można załadować wskazanej karty!");
                this.Close();
            }

            try
            {
                string messageBoxUnitMeasurement = "";
                string messageBoxUnitMeasurementDetail = "";

                // Looks up the inventory item for the receipt's product. When Item is null, the
                // key passed is null. A header unit that differs from the item's unit turns the
                // unit combo red and attaches a tooltip with both units.
                ProductionInventoryItem item = (ProductionInventoryItem)MainObject.Session.GetObjectByKey(typeof(ProductionInventoryItem), MainObject.Item?.HMID);

                if (item != null && MainObject.UoM != item.UoM)
                {
                    messageBoxUnitMeasurement = "Uwaga rozbieżność pomiędzy jednostką miary w tehnologii i module handlowym.";
                    messageBoxUnitMeasurementDetail = $"Jednostka miary tehchnologia: '{MainObject.UoM}'\n" +
                        $"Jednostka miary product: '{item.UoM}'\n";

                    cmbUoM.Properties.Appearance.ForeColor = Color.Red;

                    SuperToolTip t = new SuperToolTip();
                    ToolTipTitleItem toolTipItem = new ToolTipTitleItem();
                    toolTipItem.Text = messageBoxUnitMeasurement;

                    ToolTipItem toolTipItem3 = new ToolTipItem();
                    toolTipItem3.Text = messageBoxUnitMeasurementDetail;

                    t.Items.Add(toolTipItem);
                    t.Items.Add(toolTipItem3);

                    cmbUoM.SuperTip = t;
                }


                // Checks each BOM row's unit against its inventory item. The header mismatch
                // message is kept when it is already set, and every mismatching row appends its
                // own detail lines.
                foreach (ProductionReceiptBOM row in MainObject.ProductionReceiptBOMs)
                {
                    ProductionInventoryItem bomItem = (ProductionInventoryItem)MainObject.Session.GetObjectByKey(typeof(ProductionInventoryItem), row.Item.HMID);

                    if (bomItem != null && row.ItemUoM != bomItem.UoM)
                    {
                        if (string.IsNullOrEmpty(messageBoxUnitMeasurement))
                        {
                            messageBoxUnitMeasurement = "UWAGA błędna jednostka miary w BOM.";
                        }
                        messageBoxUnitMeasurementDetail +=
                            $"Jednostka miary technologia BOM (LP{row.LP}); Produkt: '{row.Item.ItemCode}': '{bomItem.UoM}'\n" +
                            $"Jednostka miary kartoteka towarowa '{item.ItemCode}' : '{item.UoM}'\n";
                    }
                }

                if ((int)MainObject.Status != -1)
                {
                    this.textEditDestSiteCode.BackColor = Color.White;
                }

                // A single dialog reports all the collected mismatches at once, instead of one
                // dialog per row.
                if (!string.IsNullOrEmpty(messageBoxUnitMeasurement))
                {
                    UIErrorMessage messageBox = new UIErrorMessage(messageBoxUnitMeasurement, messageBoxUnitMeasurementDetail, "Błąd", MessageBoxIcon.Hand);
                    messageBox.ShowDialog();
                }

            }
            catch (Exception ex)
            {
                // Any exception from the unit checks is shown as an error dialog. Loading then
                // goes on with the grid formatting below.
                UIErrorMessage messageBox = new UIErrorMessage("Błąd podczas walidacji jednostki miary dla technologi oraz karoteki produktów.", ex.Message, "Błąd", MessageBoxIcon.Hand);
                messageBox.ShowDialog();
            }


            // A FixedPrice value of 1 colours the whole cost row light green.
            this.gvCosts.FormatConditions.Add(this.styleConditionIsFixedPrice);
            this.styleConditionIsFixedPrice.Column = this.gvCosts.Columns["FixedPrice"];
            this.styleConditionIsFixedPrice.Condition = FormatConditionEnum.Equal;
            this.styleConditionIsFixedPrice.Value1 = 1;
            this.styleConditionIsFixedPrice.ApplyToRow = true;
            this.styleConditionIsFixedPrice.Appearance.BackColor = Color.LightGreen;

            // An ItemPrice of 0 or an ItemQTY of 0 colours only that cell red in the materials
            // grid, because ApplyToRow is false.
            this.gvMaterials.FormatConditions.Add(this.styleConditionStockPrice);
            this.styleConditionStockPrice.Column = this.gvMaterials.Columns["ItemPrice"];
            this.styleConditionStockPrice.Condition = FormatConditionEnum.Equal;
            this.styleConditionStockPrice.Value1 = 0;
            this.styleConditionStockPrice.ApplyToRow = false;
            this.styleConditionStockPrice.Appearance.BackColor = Color.Red;

            this.gvMaterials.FormatConditions.Add(this.styleConditionStockQTY);
            this.styleConditionStockQTY.Column = this.gvMaterials.Columns["ItemQTY"];
            this.styleConditionStockQTY.Condition = FormatConditionEnum.Equal;
            this.styleConditionStockQTY.Value1 = 0;
            this.styleConditionStockQTY.ApplyToRow = false;
            this.styleConditionStockQTY.Appearance.BackColor = Color.Red;

            SetControlsState();

            // The move-up and move-down buttons change only when the system parameter is a bool.
            // True shows them and false hides them. Any other value leaves their current
            // visibility.
            bool onlyBOM = false;

            if (UIGlobals.GetSystemParameters(Module.Defs.ReceiptMoveOperationsSettings) is bool param)
            {
                onlyBOM = (bool)param;

                this.barButtonOperationUp.Visibility = onlyBOM ? BarItemVisibility.Always : BarItemVisibility.Never;
                this.barButtonOperationDown.Visibility = onlyBOM ? BarItemVisibility.Always : BarItemVisibility.Never;
            }

            //Wylczone
            gvOperations.OptionsDetail.EnableMasterViewMode = false;
            gvOperations.OptionsDetail.SmartDetailExpand = false;
            gvOperations.OptionsDetail.ShowDetailTabs = false;

            // The same three detail options are cleared on the materials, trash, costs and
            // relations views, so none of the five grids shows expandable detail rows.
            gvMaterials.OptionsDetail.EnableMasterViewMode = false;
            gvMaterials.OptionsDetail.SmartDetailExpand = false;
            gvMaterials.OptionsDetail.ShowDetailTabs = false;

            gvTrash.OptionsDetail.EnableMasterViewMode = false;
            gvTrash.OptionsDetail.SmartDetailExpand = false;
            gvTrash.OptionsDetail.ShowDetailTabs = false;

            gvCosts.OptionsDetail.EnableMasterViewMode = false;
            gvCosts.OptionsDetail.SmartDetailExpand = false;
            gvCosts.OptionsDetail.ShowDetailTabs = false;

            gvRelations.OptionsDetail.EnableMasterViewMode = false;
            gvRelations.OptionsDetail.SmartDetailExpand = false;
            gvRelations.OptionsDetail.ShowDetailTabs = false;
        }

        /// <summary>
        /// Opens the parameters tab first, then checks two operation permissions. If an operation
        /// is not found, its flag keeps the false value set in the constructor and the matching tab
        /// or group is hidden.
        /// </summary>
        public void FrmReceipt_Load(object sender, EventArgs e)
        {
            try
            {
                this.tbGroupPositions.SelectedTabPage = this.tbParameters;
                IOperation operation;
                FEKOperations.GetOperation(Module.Defs.ModuleCode + "AttachmentsView", out operation);
                if (operation != null)
                {
                    FOPermissions.VerifyAccess(Session.UserId, out _attachmentsPermission, new Symfonia.Common.Defs.IIdentifier[]
                    {
                        operation.Id
                    }
                    );
                }
                // The attachments tab is both disabled and removed from the layout.
                if (!_attachmentsPermission)
                {
                    this.tbAttachments.Enabled = false;
                    this.tbAttachments.Visibility = LayoutVisibility.Never;
                }


                IOperation operationCalculation;
                FEKOperations.GetOperation(Module.Defs.ModuleCode + "ReceiptCalculation", out operationCalculation);
                if (operationCalculation != null)
                {
                    FOPermissions.VerifyAccess(Session.UserId, out _calculationPermission, new Symfonia.Common.Defs.IIdentifier[]
                    {
                        operationCalculation.Id
                    }
                    );
                }
                // The calculation group is hidden the same way when the user lacks access to the
                // calculation operation.
                if (!_calculationPermission)
                {
                    this.layoutControlGroup7.Enabled = false;
                    this.layoutControlGroup7.Visibility = LayoutVisibility.Never;
                }
            }
            catch (System.Exception)
            {
            }

            try
            {
                // Script is null-conditional. A script error is shown in a dialog and does not
                // stop the load.
                Script?.FormLoaded(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage messageBox = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Hand);
                messageBox.ShowDialog();
            }
        }

        /// <summary>
        /// Detaches the three unit checkbox handlers before the closing script runs. Removing a
        /// delegate that is not attached does nothing in .NET.
        /// </summary>
        public void FrmReceipt_FormClosed(object sender, FormClosedEventArgs e)
        {
            //zwolnienie eventów pobranych z modułu UoM
            this.checkEditUoMAdd1.CheckedChanged -= new EventHandler(this.CheckEditUoMAdd1_CheckedChanged);
            this.checkEditUoMAdd2.CheckedChanged -= new EventHandler(this.CheckEditUoMAdd2_CheckedChanged);
            this.checkEditUoMDefault.CheckedChanged -= new EventHandler(this.CheckEditUoMDefault_CheckedChanged);

            try
            {
                // Errors from the closing script are shown in a dialog and not rethrown.
                Script?.FormClosed(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage messageBox = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Hand);
                messageBox.ShowDialog();
            }
        }

        /// <summary>
        /// After changes are cancelled, the checkboxes are rebuilt from MainObject.UoMSelected. For
        /// example, Additional2 checks only the Add2 box. Any value not listed, such as 0, unchecks
        /// all three boxes. Changing a box's state fires its CheckedChanged handler when one is
        /// attached.
        /// </summary>
        public void FrmReceipt_OnEndCancelDataChanges()
        {
            switch ((UoMDefaultSelected)MainObject.UoMSelected)
            {
                case UoMDefaultSelected.Additional1:
                    this.checkEditUoMAdd1.CheckState = CheckState.Checked;
                    break;

                case UoMDefaultSelected.Additional2:
                    this.checkEditUoMAdd2.CheckState = CheckState.Checked;
                    break;

                case UoMDefaultSelected.Default:
                    this.checkEditUoMDefault.CheckState = CheckState.Checked;
                    break;

                default:
                    this.checkEditUoMAdd1.CheckState = CheckState.Unchecked;
                    this.checkEditUoMAdd2.CheckState = CheckState.Unchecked;
                    this.checkEditUoMDefault.CheckState = CheckState.Unchecked;
                    break;
            }

            // Applies the precision from cmbQTYPrecision, whose EditValue must be a boxed int or
            // the cast throws. For a precision of 2, the mask becomes "n2" and 3.456 is rounded to
            // 3.46. Math.Round on a decimal rounds halves to even, so 1.125 becomes 1.12.
            this.txtQTYToMake.Properties.EditMask = $"n{(int)this.cmbQTYPrecision.EditValue}";
            this.txtQTYToMake.Properties.Precision = (int)this.cmbQTYPrecision.EditValue;
            MainObject.QTYToMake = Math.Round(MainObject.QTYToMake, (int)this.cmbQTYPrecision.EditValue);
        }




        private void FrmReceipt_OnAfterDocSave()
        {
            ID = MainObject.ID.ToString();
        }

        #region Kalkulacja
        /// <summary>
        /// Checking the default unit box needs a unit in textEditUoMDefault, otherwise the box is
        /// unchecked again after an information message. A valid check stores Default and unchecks
        /// the other two boxes. Unchecking this box stores 0.
        /// </summary>
        public void CheckEditUoMDefault_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkEditUoMDefault.CheckState == CheckState.Checked)
            {
                if (String.IsNullOrEmpty(this.textEditUoMDefault.Text))
                {
                    XtraMessageBox.Show("Wybrana jednostka nie została zdefiniowana w module handlowym.", "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.checkEditUoMDefault.CheckState = CheckState.Unchecked;
                }
                else
                {
                    MainObject.UoMSelected = (int)UoMDefaultSelected.Default;
                    this.checkEditUoMAdd1.CheckState = CheckState.Unchecked;
                    this.checkEditUoMAdd2.CheckState = CheckState.Unchecked;
                }
            }
            else
            {
                MainObject.UoMSelected = 0;
            }
        }

        /// <summary>
        /// The second additional unit needs both its unit text and its converter text. If either is
        /// empty, the box reverts to unchecked, which stores 0 through the else branch.
        /// </summary>
        public void CheckEditUoMAdd2_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkEditUoMAdd2.CheckState == CheckState.Checked)
            {
                if (String.IsNullOrEmpty(this.textEditUoMAdd2.Text) || String.IsNullOrEmpty(this.textEditUoMAdd2Converter.Text))
                {
                    XtraMessageBox.Show("Wybrana jednostka nie została zdefiniowana w module handlowym.", "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.checkEditUoMAdd2.CheckState = CheckState.Unchecked;
                }
                else
                {
                    MainObject.UoMSelected = (int)UoMDefaultSelected.Additional2;
                    this.checkEditUoMAdd1.CheckState = CheckState.Unchecked;
                    this.checkEditUoMDefault.CheckState = CheckState.Unchecked;
                }
            }
            else
            {
                MainObject.UoMSelected = 0;
            }
        }

        /// <summary>
        /// Works the same way as the second additional unit, but stores Additional1 and clears the
        /// Add2 and default boxes.
        /// </summary>
        public void CheckEditUoMAdd1_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkEditUoMAdd1.CheckState == CheckState.Checked)
            {
                if (String.IsNullOrEmpty(this.textEditUoMAdd1.Text) || String.IsNullOrEmpty(this.textEditUoMAdd1Converter.Text))
                {
                    XtraMessageBox.Show("Wybrana jednostka nie została zdefiniowana w module handlowym.", "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.checkEditUoMAdd1.CheckState = CheckState.Unchecked;
                }
                else
                {
                    MainObject.UoMSelected = (int)UoMDefaultSelected.Additional1;
                    this.checkEditUoMAdd2.CheckState = CheckState.Unchecked;
                    this.checkEditUoMDefault.CheckState = CheckState.Unchecked;
                }
            }
            else
            {
                MainObject.UoMSelected = 0;
            }
        }


        /// <summary>
        /// Stores the new quantity to make and rebuilds the four cost chart points. The other three
        /// charts only get an update bracket and a data refresh. Every exception here is ignored,
        /// including a failed decimal cast.
        /// </summary>
        public void TxtQTYToMake_EditValueChanged(object sender, EventArgs e)
        {
            // An empty EditValue string leaves the quantity and the charts unchanged.
            if (String.IsNullOrEmpty(((CalcEdit)sender).EditValue.ToString()))
                return;

            try
            {
                // QTYToMake is assigned before the summary properties are read below, so the new
                // chart points are built from the object after the change.
                MainObject.QTYToMake = (Decimal)((CalcEdit)sender).EditValue;
                ChartMaterials.Series.BeginUpdate();
                ChartOperations.Series.BeginUpdate();
                ChartTimes.Series.BeginUpdate();
                ChartCosts.Series.BeginUpdate();


                // Each cost series has its first point removed and a new point added with the
                // matching summary value, so the series keeps the same number of points. A series
                // with no points makes RemoveAt throw, and the catch block swallows that
                // exception.
                this.ChartCosts.Series["M-Materiały"].Points.RemoveAt(0);
                this.ChartCosts.Series["M-Materiały"].Points.Add(new DevExpress.XtraCharts.SeriesPoint("M", new object[] { MainObject.SummaryStock }));
                this.ChartCosts.Series["O-Operacje"].Points.RemoveAt(0);
                this.ChartCosts.Series["O-Operacje"].Points.Add(new DevExpress.XtraCharts.SeriesPoint("O", new object[] { MainObject.SummaryOperation }));
                this.ChartCosts.Series["KZ-Koszty zmienne"].Points.RemoveAt(0);
                this.ChartCosts.Series["KZ-Koszty zmienne"].Points.Add(new DevExpress.XtraCharts.SeriesPoint("KZ", new object[] { MainObject.SummaryCostsFlex }));
                this.ChartCosts.Series["KS-Koszty stałe"].Points.RemoveAt(0);
                this.ChartCosts.Series["KS-Koszty stałe"].Points.Add(new DevExpress.XtraCharts.SeriesPoint("KS", new object[] { MainObject.SummaryCostsConst }));


                // Ends the updates in the same order they were begun, then refreshes all four
                // charts.
                ChartMaterials.Series.EndUpdate();
                ChartOperations.Series.EndUpdate();
                ChartTimes.Series.EndUpdate();
                ChartCosts.Series.EndUpdate();

                ChartMaterials.RefreshData();
                ChartOperations.RefreshData();
                ChartTimes.RefreshData();
                ChartCosts.RefreshData();

            }
            catch (System.Exception)
            {
            }
        }


        #endregion


    }
}
