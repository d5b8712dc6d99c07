using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Resources;

namespace PrilaDex.Manufacturing.UI
{
    public partial class frmReceipt
    {
        #region windows designer code
    private void InitializeComponentPart2()
    {
      this.standaloneBarDockControlReceiptOperation.Text = "standaloneBarDockControl1";
      this.grdRelations.Dock = DockStyle.Fill;
      this.grdRelations.Location = new Point(0, 27);
      this.grdRelations.MainView = this.gvRelations;
      this.grdRelations.Name = "grdRelations";
      this.grdRelations.Size = new Size(1010, 98);
      this.grdRelations.TabIndex = 28;
      this.grdRelations.ViewCollection.AddRange(new BaseView[1]
      {
        gvRelations
      });
      gvRelations.GridControl = this.grdRelations;
      gvRelations.Name = "gvRelations";
      gvRelations.OptionsNavigation.AutoFocusNewRow = true;
      this.standaloneBarDockControlRelations.CausesValidation = false;
      this.standaloneBarDockControlRelations.Dock = DockStyle.Top;
      this.standaloneBarDockControlRelations.Location = new Point(0, 0);
      this.standaloneBarDockControlRelations.Manager = this.BarManagerDoc;
      this.standaloneBarDockControlRelations.Name = "standaloneBarDockControlRelations";
      this.standaloneBarDockControlRelations.Size = new Size(1010, 27);
      this.standaloneBarDockControlRelations.Text = "standaloneBarDockControl1";
      this.txtTimeTotal.Location = new Point(790, 272);
      this.txtTimeTotal.Name = "txtTimeTotal";
      this.txtTimeTotal.Properties.Appearance.Font = new Font("Tahoma", 8.25f, FontStyle.Bold);
      this.txtTimeTotal.Properties.Appearance.Options.UseFont = true;
      this.txtTimeTotal.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
      this.txtTimeTotal.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.txtTimeTotal.Properties.DisplayFormat.FormatString = "n2";
      this.txtTimeTotal.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtTimeTotal.Properties.EditFormat.FormatString = "n2";
      this.txtTimeTotal.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtTimeTotal.Properties.ReadOnly = true;
      this.txtTimeTotal.Size = new Size(232, 20);
      this.txtTimeTotal.StyleController = this.layoutControlMain;
      this.txtTimeTotal.TabIndex = 1;
      this.txtSumCostsFixed.Location = new Point(455, 248);
      this.txtSumCostsFixed.Name = "txtSumCostsFixed";
      this.txtSumCostsFixed.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
      this.txtSumCostsFixed.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.txtSumCostsFixed.Properties.DisplayFormat.FormatString = "n2";
      this.txtSumCostsFixed.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtSumCostsFixed.Properties.EditFormat.FormatString = "n2";
      this.txtSumCostsFixed.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtSumCostsFixed.Properties.ReadOnly = true;
      this.txtSumCostsFixed.Size = new Size(167, 20);
      this.txtSumCostsFixed.StyleController = this.layoutControlMain;
      this.txtSumCostsFixed.TabIndex = 1;
      this.txtUnitTime.Location = new Point(176, 248);
      this.txtUnitTime.Name = "txtUnitTime";
      this.txtUnitTime.Properties.Appearance.Font = new Font("Tahoma", 8.25f, FontStyle.Bold);
      this.txtUnitTime.Properties.Appearance.Options.UseFont = true;
      this.txtUnitTime.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
      this.txtUnitTime.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.txtUnitTime.Properties.DisplayFormat.FormatString = "n2";
      this.txtUnitTime.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtUnitTime.Properties.EditFormat.FormatString = "n2";
      this.txtUnitTime.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtUnitTime.Properties.ReadOnly = true;
      this.txtUnitTime.Size = new Size(111, 20);
      this.txtUnitTime.StyleController = this.layoutControlMain;
      this.txtUnitTime.TabIndex = 1;
      this.txtSumCosts.Location = new Point(455, 224);
      this.txtSumCosts.Name = "txtSumCosts";
      this.txtSumCosts.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
      this.txtSumCosts.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.txtSumCosts.Properties.DisplayFormat.FormatString = "n2";
      this.txtSumCosts.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtSumCosts.Properties.EditFormat.FormatString = "n2";
      this.txtSumCosts.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtSumCosts.Properties.ReadOnly = true;
      this.txtSumCosts.Size = new Size(167, 20);
      this.txtSumCosts.StyleController = this.layoutControlMain;
      this.txtSumCosts.TabIndex = 1;
      this.txtSumTotal.Location = new Point(790, 248);
      this.txtSumTotal.Name = "txtSumTotal";
      this.txtSumTotal.Properties.Appearance.Font = new Font("Tahoma", 8.25f, FontStyle.Bold);
      this.txtSumTotal.Properties.Appearance.Options.UseFont = true;
      this.txtSumTotal.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
      this.txtSumTotal.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.txtSumTotal.Properties.DisplayFormat.FormatString = "n2";
      this.txtSumTotal.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtSumTotal.Properties.EditFormat.FormatString = "n2";
      this.txtSumTotal.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtSumTotal.Properties.ReadOnly = true;
      this.txtSumTotal.Size = new Size(232, 20);
      this.txtSumTotal.StyleController = this.layoutControlMain;
      this.txtSumTotal.TabIndex = 1;
      this.txtCalcSalePrice.Location = new Point(790, 224);
      this.txtCalcSalePrice.Name = "txtCalcSalePrice";
      this.txtCalcSalePrice.Properties.Appearance.Font = new Font("Tahoma", 8.25f, FontStyle.Bold);
      this.txtCalcSalePrice.Properties.Appearance.Options.UseFont = true;
      this.txtCalcSalePrice.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
      this.txtCalcSalePrice.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.txtCalcSalePrice.Properties.DisplayFormat.FormatString = "n2";
      this.txtCalcSalePrice.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtCalcSalePrice.Properties.EditFormat.FormatString = "n2";
      this.txtCalcSalePrice.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtCalcSalePrice.Properties.ReadOnly = true;
      this.txtCalcSalePrice.Size = new Size(232, 20);
      this.txtCalcSalePrice.StyleController = this.layoutControlMain;
      this.txtCalcSalePrice.TabIndex = 1;
      this.txtSaleMargin.EditValue = (object) "";
      this.txtSaleMargin.Location = new Point(790, 200);
      this.txtSaleMargin.Name = "txtSaleMargin";
      this.txtSaleMargin.Properties.Appearance.Font = new Font("Tahoma", 8.25f, FontStyle.Bold);
      this.txtSaleMargin.Properties.Appearance.Options.UseFont = true;
      this.txtSaleMargin.Properties.Appearance.Options.UseTextOptions = true;
      this.txtSaleMargin.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.txtSaleMargin.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
      this.txtSaleMargin.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.txtSaleMargin.Properties.DisplayFormat.FormatString = "n5";
      this.txtSaleMargin.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtSaleMargin.Properties.EditFormat.FormatString = "n5";
      this.txtSaleMargin.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtSaleMargin.Properties.Mask.EditMask = "n5";
      this.txtSaleMargin.Size = new Size(232, 20);
      this.txtSaleMargin.StyleController = this.layoutControlMain;
      this.txtSaleMargin.TabIndex = 1;
      this.txtLotSize.Location = new Point(176, 370);
      this.txtLotSize.Name = "txtLotSize";
      this.txtLotSize.Properties.DisplayFormat.FormatString = "n2";
      this.txtLotSize.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtLotSize.Properties.EditFormat.FormatString = "n2";
      this.txtLotSize.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtLotSize.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
      this.txtLotSize.Size = new Size(289, 20);
      this.txtLotSize.StyleController = this.layoutControlMain;
      this.txtLotSize.TabIndex = 1;
      this.txtUnitCalculatePrice.Location = new Point(176, 224);
      this.txtUnitCalculatePrice.Name = "txtUnitCalculatePrice";
      this.txtUnitCalculatePrice.Properties.Appearance.Font = new Font("Tahoma", 8.25f, FontStyle.Bold);
      this.txtUnitCalculatePrice.Properties.Appearance.ForeColor = Color.Red;
      this.txtUnitCalculatePrice.Properties.Appearance.Options.UseFont = true;
      this.txtUnitCalculatePrice.Properties.Appearance.Options.UseForeColor = true;
      this.txtUnitCalculatePrice.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
      this.txtUnitCalculatePrice.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.txtUnitCalculatePrice.Properties.DisplayFormat.FormatString = "n2";
      this.txtUnitCalculatePrice.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtUnitCalculatePrice.Properties.EditFormat.FormatString = "n2";
      this.txtUnitCalculatePrice.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtUnitCalculatePrice.Properties.ReadOnly = true;
      this.txtUnitCalculatePrice.Size = new Size(111, 20);
      this.txtUnitCalculatePrice.StyleController = this.layoutControlMain;
      this.txtUnitCalculatePrice.TabIndex = 1;
      this.cmbDepartmentID.Location = new Point(176, 224);
      this.cmbDepartmentID.Name = "cmbDepartmentID";
      this.cmbDepartmentID.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
      this.cmbDepartmentID.Properties.Buttons.AddRange(new EditorButton[2]
      {
        new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
        new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Left)
      });
      this.cmbDepartmentID.Properties.NullText = "";
      this.cmbDepartmentID.Size = new Size(289, 20);
      this.cmbDepartmentID.StyleController = this.layoutControlMain;
      this.cmbDepartmentID.TabIndex = 1;
      this.txtCharge.Location = new Point(176, 346);
      this.txtCharge.Name = "txtCharge";
      this.txtCharge.Properties.DisplayFormat.FormatString = "n2";
      this.txtCharge.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtCharge.Properties.EditFormat.FormatString = "n2";
      this.txtCharge.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.txtCharge.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
      this.txtCharge.Size = new Size(289, 20);
      this.txtCharge.StyleController = this.layoutControlMain;
      this.txtCharge.TabIndex = 1;
      this.standaloneBarDockControlBOM.CausesValidation = false;
      this.standaloneBarDockControlBOM.Location = new Point(24, 167);
      this.standaloneBarDockControlBOM.Manager = this.BarManagerDoc;
      this.standaloneBarDockControlBOM.Name = "standaloneBarDockControlBOM";
      this.standaloneBarDockControlBOM.Size = new Size(1010, 24);
      this.standaloneBarDockControlBOM.Text = "standaloneBarDockControl1";
      this.standaloneBarDockControlTrash.CausesValidation = false;
      this.standaloneBarDockControlTrash.Location = new Point(24, 167);
      this.standaloneBarDockControlTrash.Manager = this.BarManagerDoc;
      this.standaloneBarDockControlTrash.Name = "standaloneBarDockControlTrash";
      this.standaloneBarDockControlTrash.Size = new Size(1010, 24);
      this.standaloneBarDockControlTrash.Text = "standaloneBarDockControl1";
      this.standaloneBarDockControlCosts.CausesValidation = false;
      this.standaloneBarDockControlCosts.Location = new Point(24, 167);
      this.standaloneBarDockControlCosts.Manager = this.BarManagerDoc;
      this.standaloneBarDockControlCosts.Name = "standaloneBarDockControlCosts";
      this.standaloneBarDockControlCosts.Size = new Size(1010, 24);
      this.standaloneBarDockControlCosts.Text = "standaloneBarDockControl1";
      this.txtName.EditValue = (object) "Name";
      this.txtName.Location = new Point(152, 36);
      this.txtName.Name = "txtName";
      this.txtName.Size = new Size(399, 20);
      this.txtName.StyleController = this.layoutControlMain;
      this.txtName.TabIndex = 3;
      this.txtRevision.EditValue = (object) "Revision";
      this.txtRevision.Location = new Point(696, 108);
      this.txtRevision.Name = "txtRevision";
      this.txtRevision.Properties.Appearance.Options.UseTextOptions = true;
      this.txtRevision.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.txtRevision.Size = new Size(161, 20);
      this.txtRevision.StyleController = this.layoutControlMain;
      this.txtRevision.TabIndex = 10;
      this.txtCode.EditValue = (object) "Code";
      this.txtCode.Location = new Point(152, 12);
      this.txtCode.Name = "txtCode";
      this.txtCode.Properties.Appearance.Options.UseFont = true;
      this.txtCode.Properties.Appearance.Options.UseForeColor = true;
      this.txtCode.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton()
      });
      this.txtCode.Size = new Size(399, 20);
      this.txtCode.StyleController = this.layoutControlMain;
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
      toolTipTitleItem1.Text = "Wprowadzanie kodu produktu";
      DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
      toolTipItem1.LeftIndent = 6;
      DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem1 = new DevExpress.Utils.ToolTipSeparatorItem();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
      toolTipTitleItem2.LeftIndent = 6;
      toolTipTitleItem2.Text = "Kod magazynowy";
      SuperToolTip superToolTip1 = new SuperToolTip();
      superToolTip1.Items.Add((DevExpress.Utils.BaseToolTipItem) toolTipTitleItem1);
      superToolTip1.Items.Add((DevExpress.Utils.BaseToolTipItem) toolTipItem1);
      superToolTip1.Items.Add((DevExpress.Utils.BaseToolTipItem) toolTipSeparatorItem1);
      superToolTip1.Items.Add((DevExpress.Utils.BaseToolTipItem) toolTipTitleItem2);
      this.txtCode.SuperTip = superToolTip1;
      this.txtCode.TabIndex = 0;
      this.txtCode.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.TxtCode_ButtonClick);
      this.txtReceiptCode.EditValue = (object) "ReceiptCode";
      this.txtReceiptCode.Location = new Point(152, 60);
      this.txtReceiptCode.Name = "txtReceiptCode";
      this.txtReceiptCode.Properties.Appearance.Options.UseFont = true;
      this.txtReceiptCode.Properties.Appearance.Options.UseForeColor = true;
      this.txtReceiptCode.Size = new Size(399, 20);
      this.txtReceiptCode.StyleController = this.layoutControlMain;
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
      toolTipTitleItem3.Text = "Wprowadzanie kodu karty technologicznej";
      DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
      toolTipItem2.LeftIndent = 6;
      DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem2 = new DevExpress.Utils.ToolTipSeparatorItem();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
      toolTipTitleItem4.LeftIndent = 6;
      toolTipTitleItem4.Text = "Kod karty";
      SuperToolTip superToolTip2 = new SuperToolTip();
      superToolTip2.Items.Add((DevExpress.Utils.BaseToolTipItem) toolTipTitleItem3);
      superToolTip2.Items.Add((DevExpress.Utils.BaseToolTipItem) toolTipItem2);
      superToolTip2.Items.Add((DevExpress.Utils.BaseToolTipItem) toolTipSeparatorItem2);
      superToolTip2.Items.Add((DevExpress.Utils.BaseToolTipItem) toolTipTitleItem4);
      this.txtReceiptCode.SuperTip = superToolTip2;
      this.txtReceiptCode.TabIndex = 5;
      this.txtReceiptName.EditValue = (object) "ReceiptName";
      this.txtReceiptName.Location = new Point(152, 84);
      this.txtReceiptName.Name = "txtReceiptName";
      this.txtReceiptName.Size = new Size(399, 20);
      this.txtReceiptName.StyleController = this.layoutControlMain;
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
      toolTipTitleItem5.Text = "Wprowadzanie nazwy karty";
      DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
      toolTipItem3.LeftIndent = 6;
      DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem3 = new DevExpress.Utils.ToolTipSeparatorItem();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
      toolTipTitleItem6.LeftIndent = 6;
      toolTipTitleItem6.Text = "Nazwa karty technologicznej";
      SuperToolTip superToolTip3 = new SuperToolTip();
      superToolTip3.Items.Add((DevExpress.Utils.BaseToolTipItem) toolTipTitleItem5);
      superToolTip3.Items.Add((DevExpress.Utils.BaseToolTipItem) toolTipItem3);
      superToolTip3.Items.Add((DevExpress.Utils.BaseToolTipItem) toolTipSeparatorItem3);
      superToolTip3.Items.Add((DevExpress.Utils.BaseToolTipItem) toolTipTitleItem6);
      this.txtReceiptName.SuperTip = superToolTip3;
      this.txtReceiptName.TabIndex = 7;
      this.cmbDestSiteID.Location = new Point(811, 36);
      this.cmbDestSiteID.Name = "cmbDestSiteID";
      this.cmbDestSiteID.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
      });
      this.cmbDestSiteID.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[2]
      {
        new DevExpress.XtraEditors.Controls.LookUpColumnInfo("SiteCode", "Kod", 41, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near, DevExpress.Data.ColumnSortOrder.None, DevExpress.Utils.DefaultBoolean.Default),
        new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", "Nazwa", 42, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near, DevExpress.Data.ColumnSortOrder.None, DevExpress.Utils.DefaultBoolean.Default)
      });
      this.cmbDestSiteID.Size = new Size(235, 20);
      this.cmbDestSiteID.StyleController = this.layoutControlMain;
      this.cmbDestSiteID.TabIndex = 4;
      this.cmbPriceCalculateType.Location = new Point(696, 60);
      this.cmbPriceCalculateType.Name = "cmbPriceCalculateType";
      this.cmbPriceCalculateType.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
      });
      this.cmbPriceCalculateType.Size = new Size(350, 20);
      this.cmbPriceCalculateType.StyleController = this.layoutControlMain;
      this.cmbPriceCalculateType.TabIndex = 6;
      this.txtUnitPrice.EditValue = (object) "0,00000";
      this.txtUnitPrice.Location = new Point(176, 273);
      this.txtUnitPrice.Name = "txtUnitPrice";
      this.txtUnitPrice.Properties.Appearance.Options.UseTextOptions = true;
      this.txtUnitPrice.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      DevExpress.Utils.ToolTipTitleItem itemA1 = new DevExpress.Utils.ToolTipTitleItem();
      itemA1.Text = "Obliczenie wartości stałej produktu";
      DevExpress.Utils.ToolTipItem itemA2 = new DevExpress.Utils.ToolTipItem();
      itemA2.LeftIndent = 6;
      DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem4 = new DevExpress.Utils.ToolTipSeparatorItem();
      DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
      toolTipTitleItem7.LeftIndent = 6;
      toolTipTitleItem7.Text = "Cena stała";
      SuperToolTip superToolTip4 = new SuperToolTip();
      superToolTip4.Items.Add((DevExpress.Utils.BaseToolTipItem) itemA1);
      superToolTip4.Items.Add((DevExpress.Utils.BaseToolTipItem) itemA2);
      superToolTip4.Items.Add((DevExpress.Utils.BaseToolTipItem) toolTipSeparatorItem4);
      superToolTip4.Items.Add((DevExpress.Utils.BaseToolTipItem) toolTipTitleItem7);
      DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
      EditorButton itemA3 = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Right, "", -1, true, true, false, editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, "", (object) null, superToolTip4, DevExpress.Utils.ToolTipAnchor.Default);
      this.txtUnitPrice.Properties.Buttons.AddRange(new EditorButton[1]
      {
        itemA3
      });
      this.txtUnitPrice.Size = new Size(289, 20);
      this.txtUnitPrice.StyleController = this.layoutControlMain;
      this.txtUnitPrice.TabIndex = 1;
      this.txtWorkhours.EditValue = (object) "0,00000";
      this.txtWorkhours.Location = new Point(176, 297);
      this.txtWorkhours.Name = "txtWorkhours";
      this.txtWorkhours.Properties.Appearance.Options.UseTextOptions = true;
      this.txtWorkhours.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.txtWorkhours.Size = new Size(94, 20);
      this.txtWorkhours.StyleController = this.layoutControlMain;
      this.txtWorkhours.TabIndex = 1;
      this.cmbMaterialFlushMethod.Location = new Point(696, 84);
      this.cmbMaterialFlushMethod.Name = "cmbMaterialFlushMethod";
      this.cmbMaterialFlushMethod.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
      });
      this.cmbMaterialFlushMethod.Size = new Size(350, 20);
      this.cmbMaterialFlushMethod.StyleController = this.layoutControlMain;
      this.cmbMaterialFlushMethod.TabIndex = 8;
      this.cmbUoM.Location = new Point(696, 12);
      this.cmbUoM.Name = "cmbUoM";
      this.cmbUoM.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
      });
      this.cmbUoM.Properties.ReadOnly = true;
      this.cmbUoM.Size = new Size(350, 20);
      this.cmbUoM.StyleController = this.layoutControlMain;
      this.cmbUoM.TabIndex = 2;
      this.txtComments.EditValue = (object) "";
      this.txtComments.Location = new Point(152, 108);
      this.txtComments.Name = "txtComments";
      this.txtComments.Properties.PopupFormSize = new Size(300, 150);
      this.txtComments.Size = new Size(399, 20);
      this.txtComments.StyleController = this.layoutControlMain;
      this.txtComments.TabIndex = 9;
      this.cmbReceiptGroup.Location = new Point(176, 200);
      this.cmbReceiptGroup.Name = "cmbReceiptGroup";
      this.cmbReceiptGroup.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
      });
      this.cmbReceiptGroup.Size = new Size(289, 20);
      this.cmbReceiptGroup.StyleController = this.layoutControlMain;
      this.cmbReceiptGroup.TabIndex = 1;
      this.cmbWorkUnit.EditValue = (object) "";
      this.cmbWorkUnit.Location = new Point(274, 297);
      this.cmbWorkUnit.Name = "cmbWorkUnit";
      this.cmbWorkUnit.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
      });
      this.cmbWorkUnit.Size = new Size(191, 20);
      this.cmbWorkUnit.StyleController = this.layoutControlMain;
      this.cmbWorkUnit.TabIndex = 1;
      this.txtParentReceiptDelay.Location = new Point(176, 321);
      this.txtParentReceiptDelay.MenuManager = (DevExpress.Utils.Menu.IDXMenuManager) this.BarManagerDoc;
      this.txtParentReceiptDelay.Name = "txtParentReceiptDelay";
      this.txtParentReceiptDelay.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
      });
      this.txtParentReceiptDelay.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.None;
      this.txtParentReceiptDelay.Size = new Size(93, 20);
      this.txtParentReceiptDelay.StyleController = this.layoutControlMain;
      this.txtParentReceiptDelay.TabIndex = 1;
      this.cmbQTYPrecision.EditValue = (object) "0";
      this.cmbQTYPrecision.Location = new Point(176, 249);
      this.cmbQTYPrecision.Name = "cmbQTYPrecision";
      this.cmbQTYPrecision.Properties.Appearance.Font = new Font("Tahoma", 8.25f, FontStyle.Bold);
      this.cmbQTYPrecision.Properties.Appearance.ForeColor = Color.Red;
      this.cmbQTYPrecision.Properties.Appearance.Options.UseFont = true;
      this.cmbQTYPrecision.Properties.Appearance.Options.UseForeColor = true;
      this.cmbQTYPrecision.Properties.Appearance.Options.UseTextOptions = true;
      this.cmbQTYPrecision.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.cmbQTYPrecision.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
      });
      this.cmbQTYPrecision.Properties.DisplayFormat.FormatString = "n0";
      this.cmbQTYPrecision.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.cmbQTYPrecision.Properties.EditFormat.FormatString = "n0";
      this.cmbQTYPrecision.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.cmbQTYPrecision.Properties.NullText = "";
      this.cmbQTYPrecision.Size = new Size(289, 20);
      this.cmbQTYPrecision.StyleController = this.layoutControlMain;
      this.cmbQTYPrecision.TabIndex = 1;
      this.txtCreatedBy.EditValue = (object) "";
      this.txtCreatedBy.Location = new Point(176, 395);
      this.txtCreatedBy.Name = "txtCreatedBy";
      this.txtCreatedBy.Properties.NullText = "[EditValue is null]";
      this.txtCreatedBy.Size = new Size(173, 20);
      this.txtCreatedBy.StyleController = this.layoutControlMain;
      this.txtCreatedBy.TabIndex = 1;
      this.txtModifiedBy.EditValue = (object) "";
      this.txtModifiedBy.Location = new Point(176, 419);
      this.txtModifiedBy.Name = "txtModifiedBy";
      this.txtModifiedBy.Properties.NullText = "[EditValue is null]";
      this.txtModifiedBy.Size = new Size(173, 20);
      this.txtModifiedBy.StyleController = this.layoutControlMain;
      this.txtModifiedBy.TabIndex = 1;
      this.textEditUoMDefault.Location = new Point(285, 444);
      this.textEditUoMDefault.MenuManager = (DevExpress.Utils.Menu.IDXMenuManager) this.BarManagerDoc;
      this.textEditUoMDefault.Name = "textEditUoMDefault";
      this.textEditUoMDefault.Properties.ReadOnly = true;
      this.textEditUoMDefault.Size = new Size(102, 20);
      this.textEditUoMDefault.StyleController = this.layoutControlMain;
      this.textEditUoMDefault.TabIndex = 15;
      this.checkEditUoMDefault.Location = new Point(445, 444);
      this.checkEditUoMDefault.MenuManager = (DevExpress.Utils.Menu.IDXMenuManager) this.BarManagerDoc;
      this.checkEditUoMDefault.Name = "checkEditUoMDefault";
      this.checkEditUoMDefault.Properties.Caption = "";
      this.checkEditUoMDefault.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.checkEditUoMDefault.Size = new Size(20, 20);
      this.checkEditUoMDefault.StyleController = this.layoutControlMain;
      this.checkEditUoMDefault.TabIndex = 17;
      this.textEditUoMAdd1.Location = new Point(176, 468);
      this.textEditUoMAdd1.MenuManager = (DevExpress.Utils.Menu.IDXMenuManager) this.BarManagerDoc;
      this.textEditUoMAdd1.Name = "textEditUoMAdd1";
      this.textEditUoMAdd1.Properties.ReadOnly = true;
      this.textEditUoMAdd1.Size = new Size(50, 20);
      this.textEditUoMAdd1.StyleController = this.layoutControlMain;
      this.textEditUoMAdd1.TabIndex = 18;
      this.textEditUoMAdd1Converter.Location = new Point(249, 468);
      this.textEditUoMAdd1Converter.MenuManager = (DevExpress.Utils.Menu.IDXMenuManager) this.BarManagerDoc;
      this.textEditUoMAdd1Converter.Name = "textEditUoMAdd1Converter";
      this.textEditUoMAdd1Converter.Properties.DisplayFormat.FormatString = "n2";
      this.textEditUoMAdd1Converter.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.textEditUoMAdd1Converter.Properties.EditFormat.FormatString = "n2";
      this.textEditUoMAdd1Converter.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.textEditUoMAdd1Converter.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
      this.textEditUoMAdd1Converter.Properties.ReadOnly = true;
      this.textEditUoMAdd1Converter.Size = new Size(138, 20);
      this.textEditUoMAdd1Converter.StyleController = this.layoutControlMain;
      this.textEditUoMAdd1Converter.TabIndex = 19;
      this.checkEditUoMAdd1.Location = new Point(445, 468);
      this.checkEditUoMAdd1.MenuManager = (DevExpress.Utils.Menu.IDXMenuManager) this.BarManagerDoc;
      this.checkEditUoMAdd1.Name = "checkEditUoMAdd1";
      this.checkEditUoMAdd1.Properties.Caption = "checkEditUoMAdd1";
      this.checkEditUoMAdd1.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.checkEditUoMAdd1.Size = new Size(20, 20);
      this.checkEditUoMAdd1.StyleController = this.layoutControlMain;
      this.checkEditUoMAdd1.TabIndex = 20;
      this.textEditUoMAdd2.Location = new Point(176, 492);
      this.textEditUoMAdd2.MenuManager = (DevExpress.Utils.Menu.IDXMenuManager) this.BarManagerDoc;
      this.textEditUoMAdd2.Name = "textEditUoMAdd2";
      this.textEditUoMAdd2.Properties.ReadOnly = true;
      this.textEditUoMAdd2.Size = new Size(50, 20);
      this.textEditUoMAdd2.StyleController = this.layoutControlMain;
      this.textEditUoMAdd2.TabIndex = 21;
      this.textEditUoMAdd2Converter.Location = new Point(249, 492);
      this.textEditUoMAdd2Converter.MenuManager = (DevExpress.Utils.Menu.IDXMenuManager) this.BarManagerDoc;
      this.textEditUoMAdd2Converter.Name = "textEditUoMAdd2Converter";
      this.textEditUoMAdd2Converter.Properties.DisplayFormat.FormatString = "n2";
      this.textEditUoMAdd2Converter.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.textEditUoMAdd2Converter.Properties.EditFormat.FormatString = "n2";
      this.textEditUoMAdd2Converter.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.textEditUoMAdd2Converter.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
      this.textEditUoMAdd2Converter.Properties.ReadOnly = true;
      this.textEditUoMAdd2Converter.Size = new Size(138, 20);
      this.textEditUoMAdd2Converter.StyleController = this.layoutControlMain;
      this.textEditUoMAdd2Converter.TabIndex = 22;
      this.checkEditUoMAdd2.Location = new Point(445, 492);
      this.checkEditUoMAdd2.MenuManager = (DevExpress.Utils.Menu.IDXMenuManager) this.BarManagerDoc;
      this.checkEditUoMAdd2.Name = "checkEditUoMAdd2";
      this.checkEditUoMAdd2.Properties.Caption = "";
      this.checkEditUoMAdd2.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.checkEditUoMAdd2.Size = new Size(20, 20);
      this.checkEditUoMAdd2.StyleController = this.layoutControlMain;
      this.checkEditUoMAdd2.TabIndex = 23;
      this.textEditUoMRegister.Location = new Point(176, 443);
      this.textEditUoMRegister.MenuManager = (DevExpress.Utils.Menu.IDXMenuManager) this.BarManagerDoc;
      this.textEditUoMRegister.Name = "textEditUoMRegister";
      this.textEditUoMRegister.Properties.ReadOnly = true;
      this.textEditUoMRegister.Size = new Size(50, 20);
      this.textEditUoMRegister.StyleController = this.layoutControlMain;
      this.textEditUoMRegister.TabIndex = 24;
      this.layoutControlGroup1.CustomizationFormText = "Root";
      this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
      this.layoutControlGroup1.GroupBordersVisible = false;
      this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[14]
      {
        this.layoutControlItem7,
        this.layoutControlItem3,
        this.layoutControlItem4,
        this.layoutControlItem5,
        this.layoutControlItem8,
        this.layoutControlItem1,
        this.layoutControlItem2,
        this.layoutControlItem9,
        (DevExpress.XtraLayout.BaseLayoutItem) this.simpleSeparator6,
        this.layoutControlItem22,
        this.layoutControlItem20,
        this.layoutControlItem6,
        this.tbGroupPositions,
        this.layoutControlDestSiteCode
      });
      this.layoutControlGroup1.Name = "Root";
      this.layoutControlGroup1.OptionsItemText.TextToControlDistance = 2;
      this.layoutControlGroup1.Size = new Size(1058, 607);
      this.layoutControlGroup1.TextVisible = false;
      this.layoutControlItem7.Control = (Control) this.cmbMaterialFlushMethod;
      this.layoutControlItem7.CustomizationFormText = "Sposób pobrania";
      this.layoutControlItem7.Location = new Point(544, 72);
      this.layoutControlItem7.Name = "layoutControlItem7";
      this.layoutControlItem7.Size = new Size(494, 24);
      this.layoutControlItem7.Text = "Sposób pobrania";
      this.layoutControlItem7.TextSize = new Size(138, 13);
      this.layoutControlItem3.Control = (Control) this.txtReceiptCode;
      this.layoutControlItem3.CustomizationFormText = "Kod karty";
      this.layoutControlItem3.Location = new Point(0, 48);
      this.layoutControlItem3.Name = "layoutControlItem3";
      this.layoutControlItem3.Size = new Size(543, 24);
      this.layoutControlItem3.Text = "Kod karty";
      this.layoutControlItem3.TextSize = new Size(138, 13);
      this.layoutControlItem4.Control = (Control) this.txtReceiptName;
      this.layoutControlItem4.CustomizationFormText = "Nazwa karty";
      this.layoutControlItem4.Location = new Point(0, 72);
      this.layoutControlItem4.Name = "layoutControlItem4";
      this.layoutControlItem4.Size = new Size(543, 24);
      this.layoutControlItem4.Text = "Nazwa karty";
      this.layoutControlItem4.TextSize = new Size(138, 13);
      this.layoutControlItem5.Control = (Control) this.cmbDestSiteID;
      this.layoutControlItem5.CustomizationFormText = "Magazyn";
      this.layoutControlItem5.Location = new Point(799, 24);
      this.layoutControlItem5.Name = "layoutControlItem5";
      this.layoutControlItem5.Size = new Size(239, 24);
      this.layoutControlItem5.Text = "Magazyn";
      this.layoutControlItem5.TextSize = new Size(0, 0);
      this.layoutControlItem5.TextVisible = false;
      this.layoutControlItem8.Control = (Control) this.cmbUoM;
      this.layoutControlItem8.CustomizationFormText = "JM";
      this.layoutControlItem8.Location = new Point(544, 0);
      this.layoutControlItem8.Name = "layoutControlItem8";
      this.layoutControlItem8.Size = new Size(494, 24);
      this.layoutControlItem8.Text = "JM";
      this.layoutControlItem8.TextSize = new Size(138, 13);
      this.layoutControlItem1.Control = (Control) this.txtCode;
      this.layoutControlItem1.CustomizationFormText = "Kod produktu";
      this.layoutControlItem1.Location = new Point(0, 0);
      this.layoutControlItem1.MaxSize = new Size(543, 24);
      this.layoutControlItem1.MinSize = new Size(543, 24);
      this.layoutControlItem1.Name = "layoutControlItem1";
      this.layoutControlItem1.Size = new Size(543, 24);
      this.layoutControlItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
      this.layoutControlItem1.Text = "Kod produktu";
      this.layoutControlItem1.TextSize = new Size(138, 13);
      this.layoutControlItem2.Control = (Control) this.txtName;
      this.layoutControlItem2.CustomizationFormText = "Nazwa";
      this.layoutControlItem2.Location = new Point(0, 24);
      this.layoutControlItem2.Name = "layoutControlItem2";
      this.layoutControlItem2.Size = new Size(543, 24);
      this.layoutControlItem2.Text = "Nazwa";
      this.layoutControlItem2.TextSize = new Size(138, 13);
      this.layoutControlItem9.Control = (Control) this.txtComments;
      this.layoutControlItem9.CustomizationFormText = "Uwagi";
      this.layoutControlItem9.Location = new Point(0, 96);
      this.layoutControlItem9.Name = "layoutControlItem9";
      this.layoutControlItem9.Size = new Size(543, 24);
      this.layoutControlItem9.Text = "Uwagi";
    }
        #endregion
    }
}
