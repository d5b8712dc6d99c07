namespace PrilaDex.Manufacturing.UI.UI
{
    partial class frmGroupParameterChange
    {
        private void InitializeComponent()
        {
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem1 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            FormResourceManager resources = new FormResourceManager(typeof(frmGroupParameterChange));
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.btnChange = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.chkChangeQTYPrecision = new DevExpress.XtraEditors.CheckEdit();
            this.chkChangeSequencePattern = new DevExpress.XtraEditors.CheckEdit();
            this.chkChangechkLotNumbersOrSerialNumbers = new DevExpress.XtraEditors.CheckEdit();
            this.chkChangeDeliveryDays = new DevExpress.XtraEditors.CheckEdit();
            this.chkChangeWeight = new DevExpress.XtraEditors.CheckEdit();
            this.chkChangeVolume = new DevExpress.XtraEditors.CheckEdit();
            this.chkChangeHeight = new DevExpress.XtraEditors.CheckEdit();
            this.chkChangeLength = new DevExpress.XtraEditors.CheckEdit();
            this.chkChangeWidth = new DevExpress.XtraEditors.CheckEdit();
            this.chkChangeItemGroup = new DevExpress.XtraEditors.CheckEdit();
            this.txtWidth = new DevExpress.XtraEditors.TextEdit();
            this.txtLength = new DevExpress.XtraEditors.TextEdit();
            this.txtHeight = new DevExpress.XtraEditors.TextEdit();
            this.txtVolume = new DevExpress.XtraEditors.TextEdit();
            this.txtWeight = new DevExpress.XtraEditors.TextEdit();
            this.txtDeliveryDays = new DevExpress.XtraEditors.TextEdit();
            this.txtSequencePattern = new DevExpress.XtraEditors.TextEdit();
            this.cmbQTYPrecision = new DevExpress.XtraEditors.LookUpEdit();
            this.cmbItemGroup = new DevExpress.XtraEditors.LookUpEdit();
            this.chkSerialNumbers = new DevExpress.XtraEditors.CheckEdit();
            this.chkLotNumbers = new DevExpress.XtraEditors.CheckEdit();
            this.chkReservation = new DevExpress.XtraEditors.CheckEdit();
            this.chkChangechkTraceability = new DevExpress.XtraEditors.CheckEdit();
            this.chkTraceability = new DevExpress.XtraEditors.CheckEdit();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemWidth = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemLength = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHeight = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemVolume = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemWeight = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemDeliveryDays = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemSequencePattern = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemQTYPrecision = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemGroup = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem14 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem15 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem16 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemSerialNumbers = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemLotNumbers = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemReservation = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlTraceability = new DevExpress.XtraLayout.LayoutControlItem();
            this.traceabilityCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlItemNumerationType = new DevExpress.XtraLayout.LayoutControlItem();
            this.chkChangeNumerationType = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlItemNumerationTypeCheck = new DevExpress.XtraLayout.LayoutControlItem();
            this.cmbNumerationType = new DevExpress.XtraEditors.LookUpEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeQTYPrecision.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeSequencePattern.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangechkLotNumbersOrSerialNumbers.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeDeliveryDays.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeWeight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeVolume.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeHeight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeLength.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeWidth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeItemGroup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWidth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLength.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHeight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVolume.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWeight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDeliveryDays.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSequencePattern.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbQTYPrecision.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbItemGroup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSerialNumbers.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLotNumbers.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkReservation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangechkTraceability.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTraceability.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemVolume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemWeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemDeliveryDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemSequencePattern)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemQTYPrecision)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemSerialNumbers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemLotNumbers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemReservation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlTraceability)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.traceabilityCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemNumerationType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeNumerationType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemNumerationTypeCheck)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbNumerationType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.btnChange);
            this.groupControl1.Controls.Add(this.btnCancel);
            this.groupControl1.Controls.Add(this.layoutControl1);
            this.groupControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl1.Location = new System.Drawing.Point(0, 0);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(770, 370);
            this.groupControl1.TabIndex = 0;
            this.groupControl1.Text = "Wybierz które pola chcesz zmienić dla zaznaczonych towarów";
            // 
            // btnChange
            // 
            this.btnChange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChange.Enabled = false;
            this.btnChange.Location = new System.Drawing.Point(677, 340);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(75, 23);
            this.btnChange.TabIndex = 24;
            this.btnChange.Text = "Zmień";
            this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(596, 341);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 25;
            this.btnCancel.Text = "Anuluj";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // layoutControl1
            // 
            this.layoutControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.layoutControl1.Controls.Add(this.chkChangeNumerationType);
            this.layoutControl1.Controls.Add(this.chkChangeQTYPrecision);
            this.layoutControl1.Controls.Add(this.chkChangeSequencePattern);
            this.layoutControl1.Controls.Add(this.chkChangechkLotNumbersOrSerialNumbers);
            this.layoutControl1.Controls.Add(this.chkChangeDeliveryDays);
            this.layoutControl1.Controls.Add(this.chkChangeWeight);
            this.layoutControl1.Controls.Add(this.chkChangeVolume);
            this.layoutControl1.Controls.Add(this.chkChangeHeight);
            this.layoutControl1.Controls.Add(this.chkChangeLength);
            this.layoutControl1.Controls.Add(this.chkChangeWidth);
            this.layoutControl1.Controls.Add(this.chkChangeItemGroup);
            this.layoutControl1.Controls.Add(this.txtWidth);
            this.layoutControl1.Controls.Add(this.txtLength);
            this.layoutControl1.Controls.Add(this.txtHeight);
            this.layoutControl1.Controls.Add(this.txtVolume);
            this.layoutControl1.Controls.Add(this.txtWeight);
            this.layoutControl1.Controls.Add(this.txtDeliveryDays);
            this.layoutControl1.Controls.Add(this.txtSequencePattern);
            this.layoutControl1.Controls.Add(this.cmbQTYPrecision);
            this.layoutControl1.Controls.Add(this.cmbItemGroup);
            this.layoutControl1.Controls.Add(this.chkSerialNumbers);
            this.layoutControl1.Controls.Add(this.chkLotNumbers);
            this.layoutControl1.Controls.Add(this.chkReservation);
            this.layoutControl1.Controls.Add(this.chkChangechkTraceability);
            this.layoutControl1.Controls.Add(this.chkTraceability);
            this.layoutControl1.Controls.Add(this.cmbNumerationType);
            this.layoutControl1.Location = new System.Drawing.Point(5, 26);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(887, 59, 650, 609);
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new System.Drawing.Size(757, 314);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // chkChangeQTYPrecision
            // 
            this.chkChangeQTYPrecision.Location = new System.Drawing.Point(12, 252);
            this.chkChangeQTYPrecision.Name = "chkChangeQTYPrecision";
            this.chkChangeQTYPrecision.Properties.Caption = "";
            this.chkChangeQTYPrecision.Size = new System.Drawing.Size(70, 20);
            this.chkChangeQTYPrecision.StyleController = this.layoutControl1;
            this.chkChangeQTYPrecision.TabIndex = 20;
            this.chkChangeQTYPrecision.CheckedChanged += new System.EventHandler(this.chkChangeQTYPrecision_CheckedChanged);
            // 
            // chkChangeSequencePattern
            // 
            this.chkChangeSequencePattern.Location = new System.Drawing.Point(12, 204);
            this.chkChangeSequencePattern.Name = "chkChangeSequencePattern";
            this.chkChangeSequencePattern.Properties.Caption = "";
            this.chkChangeSequencePattern.Size = new System.Drawing.Size(70, 20);
            this.chkChangeSequencePattern.StyleController = this.layoutControl1;
            this.chkChangeSequencePattern.TabIndex = 18;
            this.chkChangeSequencePattern.CheckedChanged += new System.EventHandler(this.chkChangeSequencePattern_CheckedChanged);
            // 
            // chkChangechkLotNumbersOrSerialNumbers
            // 
            this.chkChangechkLotNumbersOrSerialNumbers.Location = new System.Drawing.Point(12, 156);
            this.chkChangechkLotNumbersOrSerialNumbers.Name = "chkChangechkLotNumbersOrSerialNumbers";
            this.chkChangechkLotNumbersOrSerialNumbers.Properties.Caption = "";
            this.chkChangechkLotNumbersOrSerialNumbers.Size = new System.Drawing.Size(70, 20);
            this.chkChangechkLotNumbersOrSerialNumbers.StyleController = this.layoutControl1;
            this.chkChangechkLotNumbersOrSerialNumbers.TabIndex = 12;
            this.chkChangechkLotNumbersOrSerialNumbers.CheckedChanged += new System.EventHandler(this.chkChangechkLotNumbers_CheckedChanged);
            // 
            // chkChangeDeliveryDays
            // 
            this.chkChangeDeliveryDays.Location = new System.Drawing.Point(12, 132);
            this.chkChangeDeliveryDays.Name = "chkChangeDeliveryDays";
            this.chkChangeDeliveryDays.Properties.Caption = "";
            this.chkChangeDeliveryDays.Size = new System.Drawing.Size(70, 20);
            this.chkChangeDeliveryDays.StyleController = this.layoutControl1;
            this.chkChangeDeliveryDays.TabIndex = 10;
            this.chkChangeDeliveryDays.CheckedChanged += new System.EventHandler(this.chkChangeDeliveryDays_CheckedChanged);
            // 
            // chkChangeWeight
            // 
            this.chkChangeWeight.Location = new System.Drawing.Point(12, 108);
            this.chkChangeWeight.Name = "chkChangeWeight";
            this.chkChangeWeight.Properties.Caption = "";
            this.chkChangeWeight.Size = new System.Drawing.Size(70, 20);
            this.chkChangeWeight.StyleController = this.layoutControl1;
            this.chkChangeWeight.TabIndex = 8;
            this.chkChangeWeight.CheckedChanged += new System.EventHandler(this.chkChangeWeight_CheckedChanged);
            // 
            // chkChangeVolume
            // 
            this.chkChangeVolume.Location = new System.Drawing.Point(12, 84);
            this.chkChangeVolume.Name = "chkChangeVolume";
            this.chkChangeVolume.Properties.Caption = "";
            this.chkChangeVolume.Size = new System.Drawing.Size(70, 20);
            this.chkChangeVolume.StyleController = this.layoutControl1;
            this.chkChangeVolume.TabIndex = 6;
            this.chkChangeVolume.CheckedChanged += new System.EventHandler(this.chkChangeVolume_CheckedChanged);
            // 
            // chkChangeHeight
            // 
            this.chkChangeHeight.Location = new System.Drawing.Point(12, 60);
            this.chkChangeHeight.Name = "chkChangeHeight";
            this.chkChangeHeight.Properties.Caption = "";
            this.chkChangeHeight.Size = new System.Drawing.Size(70, 20);
            this.chkChangeHeight.StyleController = this.layoutControl1;
            this.chkChangeHeight.TabIndex = 4;
            this.chkChangeHeight.CheckedChanged += new System.EventHandler(this.chkChangeHeight_CheckedChanged);
            // 
            // chkChangeLength
            // 
            this.chkChangeLength.Location = new System.Drawing.Point(12, 36);
            this.chkChangeLength.Name = "chkChangeLength";
            this.chkChangeLength.Properties.Caption = "";
            this.chkChangeLength.Size = new System.Drawing.Size(70, 20);
            this.chkChangeLength.StyleController = this.layoutControl1;
            this.chkChangeLength.TabIndex = 2;
            this.chkChangeLength.CheckedChanged += new System.EventHandler(this.chkChangeLength_CheckedChanged);
            // 
            // chkChangeWidth
            // 
            this.chkChangeWidth.Location = new System.Drawing.Point(12, 12);
            this.chkChangeWidth.Name = "chkChangeWidth";
            this.chkChangeWidth.Properties.Caption = "";
            this.chkChangeWidth.Size = new System.Drawing.Size(70, 20);
            this.chkChangeWidth.StyleController = this.layoutControl1;
            this.chkChangeWidth.TabIndex = 0;
            this.chkChangeWidth.CheckedChanged += new System.EventHandler(this.chkChangeWidth_CheckedChanged);
            // 
            // chkChangeItemGroup
            // 
            this.chkChangeItemGroup.Location = new System.Drawing.Point(12, 276);
            this.chkChangeItemGroup.Name = "chkChangeItemGroup";
            this.chkChangeItemGroup.Properties.Caption = "";
            this.chkChangeItemGroup.Size = new System.Drawing.Size(70, 20);
            this.chkChangeItemGroup.StyleController = this.layoutControl1;
            this.chkChangeItemGroup.TabIndex = 22;
            this.chkChangeItemGroup.CheckedChanged += new System.EventHandler(this.chkChangeItemGroup_CheckedChanged);
            // 
            // txtWidth
            // 
            this.txtWidth.Enabled = false;
            this.txtWidth.Location = new System.Drawing.Point(187, 12);
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.Size = new System.Drawing.Size(558, 20);
            this.txtWidth.StyleController = this.layoutControl1;
            this.txtWidth.TabIndex = 1;
            // 
            // txtLength
            // 
            this.txtLength.Location = new System.Drawing.Point(187, 36);
            this.txtLength.Name = "txtLength";
            this.txtLength.Size = new System.Drawing.Size(558, 20);
            this.txtLength.StyleController = this.layoutControl1;
            this.txtLength.TabIndex = 3;
            // 
            // txtHeight
            // 
            this.txtHeight.Location = new System.Drawing.Point(187, 60);
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.Size = new System.Drawing.Size(558, 20);
            this.txtHeight.StyleController = this.layoutControl1;
            this.txtHeight.TabIndex = 5;
            // 
            // txtVolume
            // 
            this.txtVolume.Location = new System.Drawing.Point(187, 84);
            this.txtVolume.Name = "txtVolume";
            this.txtVolume.Size = new System.Drawing.Size(558, 20);
            this.txtVolume.StyleController = this.layoutControl1;
            this.txtVolume.TabIndex = 7;
            // 
            // txtWeight
            // 
            this.txtWeight.Location = new System.Drawing.Point(187, 108);
            this.txtWeight.Name = "txtWeight";
            this.txtWeight.Size = new System.Drawing.Size(558, 20);
            this.txtWeight.StyleController = this.layoutControl1;
            this.txtWeight.TabIndex = 9;
            // 
            // txtDeliveryDays
            // 
            this.txtDeliveryDays.Location = new System.Drawing.Point(187, 132);
            this.txtDeliveryDays.Name = "txtDeliveryDays";
            this.txtDeliveryDays.Size = new System.Drawing.Size(558, 20);
            this.txtDeliveryDays.StyleController = this.layoutControl1;
            this.txtDeliveryDays.TabIndex = 11;
            // 
            // txtSequencePattern
            // 
            this.txtSequencePattern.Location = new System.Drawing.Point(187, 204);
            this.txtSequencePattern.Name = "txtSequencePattern";
            this.txtSequencePattern.Size = new System.Drawing.Size(558, 20);
            this.txtSequencePattern.StyleController = this.layoutControl1;
            superToolTip1.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;
            toolTipTitleItem1.Appearance.Options.UseImage = true;
            toolTipTitleItem1.Text = "Szablony numeracji serii/partii";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "#n kolejny numer\r\n#z numer zlecenia\r\n#m lub #M miesiąc\r\n#r lub #R rok\r\n#W magazyn\r\n#T numer tygodnia wg ISO\r\n#t numer dnia tygodnia\r\n#d lub #D dzień\r\n#Data(format daty np: yyyy-MM-dd)";
            toolTipTitleItem2.LeftIndent = 6;
            toolTipTitleItem2.Text = "Niewypełniony szablon powoduje wpisanie na dokumencie numeru zlecenia";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            superToolTip1.Items.Add(toolTipSeparatorItem1);
            superToolTip1.Items.Add(toolTipTitleItem2);
            this.txtSequencePattern.SuperTip = superToolTip1;
            this.txtSequencePattern.TabIndex = 19;
            // 
            // cmbQTYPrecision
            // 
            this.cmbQTYPrecision.Location = new System.Drawing.Point(187, 252);
            this.cmbQTYPrecision.Name = "cmbQTYPrecision";
            this.cmbQTYPrecision.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbQTYPrecision.Size = new System.Drawing.Size(558, 20);
            this.cmbQTYPrecision.StyleController = this.layoutControl1;
            this.cmbQTYPrecision.TabIndex = 21;
            // 
            // cmbItemGroup
            // 
            this.cmbItemGroup.Location = new System.Drawing.Point(187, 276);
            this.cmbItemGroup.Name = "cmbItemGroup";
            this.cmbItemGroup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbItemGroup.Size = new System.Drawing.Size(558, 20);
            this.cmbItemGroup.StyleController = this.layoutControl1;
            this.cmbItemGroup.TabIndex = 23;
            // 
            // chkSerialNumbers
            // 
            this.chkSerialNumbers.Location = new System.Drawing.Point(332, 156);
            this.chkSerialNumbers.Name = "chkSerialNumbers";
            this.chkSerialNumbers.Properties.Caption = "Generowanie nr seryjnych";
            this.chkSerialNumbers.Size = new System.Drawing.Size(149, 20);
            this.chkSerialNumbers.StyleController = this.layoutControl1;
            this.chkSerialNumbers.TabIndex = 14;
            this.chkSerialNumbers.CheckedChanged += new System.EventHandler(this.chkSerialNumbers_CheckedChanged);
            // 
            // chkLotNumbers
            // 
            this.chkLotNumbers.Location = new System.Drawing.Point(187, 156);
            this.chkLotNumbers.Name = "chkLotNumbers";
            this.chkLotNumbers.Properties.Caption = "Generowanie nr partii";
            this.chkLotNumbers.Size = new System.Drawing.Size(141, 20);
            this.chkLotNumbers.StyleController = this.layoutControl1;
            this.chkLotNumbers.TabIndex = 13;
            this.chkLotNumbers.CheckedChanged += new System.EventHandler(this.chkLotNumbers_CheckedChanged);
            // 
            // chkReservation
            // 
            this.chkReservation.Location = new System.Drawing.Point(485, 156);
            this.chkReservation.Name = "chkReservation";
            this.chkReservation.Properties.Caption = "Rezerwacja numerów dostaw pod zlecenie";
            this.chkReservation.Size = new System.Drawing.Size(260, 20);
            this.chkReservation.StyleController = this.layoutControl1;
            this.chkReservation.TabIndex = 15;
            this.chkReservation.CheckedChanged += new System.EventHandler(this.chkReservation_CheckedChanged);
            // 
            // chkChangechkTraceability
            // 
            this.chkChangechkTraceability.Location = new System.Drawing.Point(12, 180);
            this.chkChangechkTraceability.Name = "chkChangechkTraceability";
            this.chkChangechkTraceability.Properties.Caption = "";
            this.chkChangechkTraceability.Size = new System.Drawing.Size(70, 20);
            this.chkChangechkTraceability.StyleController = this.layoutControl1;
            this.chkChangechkTraceability.TabIndex = 16;
            this.chkChangechkTraceability.CheckedChanged += new System.EventHandler(this.chkChangechkTraceability_CheckedChanged);
            // 
            // chkTraceability
            // 
            this.chkTraceability.Location = new System.Drawing.Point(187, 180);
            this.chkTraceability.Name = "chkTraceability";
            this.chkTraceability.Properties.Caption = "Szczegółowa kontrola dostaw";
            this.chkTraceability.Size = new System.Drawing.Size(558, 20);
            this.chkTraceability.StyleController = this.layoutControl1;
            this.chkTraceability.TabIndex = 17;
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemWidth,
            this.layoutControlItemLength,
            this.layoutControlItemHeight,
            this.layoutControlItemVolume,
            this.layoutControlItemWeight,
            this.layoutControlItemDeliveryDays,
            this.layoutControlItemSequencePattern,
            this.layoutControlItemQTYPrecision,
            this.layoutControlItemGroup,
            this.layoutControlItem14,
            this.layoutControlItem15,
            this.layoutControlItem16,
            this.layoutControlItem3,
            this.layoutControlItem4,
            this.layoutControlItem5,
            this.layoutControlItem6,
            this.layoutControlItem7,
            this.layoutControlItem9,
            this.layoutControlItem11,
            this.layoutControlItemSerialNumbers,
            this.layoutControlItemLotNumbers,
            this.layoutControlItemReservation,
            this.layoutControlItem1,
            this.layoutControlTraceability,
            this.layoutControlItemNumerationType,
            this.layoutControlItemNumerationTypeCheck});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(757, 314);
            this.Root.TextVisible = false;
            // 
            // layoutControlItemWidth
            // 
            this.layoutControlItemWidth.Control = this.txtWidth;
            this.layoutControlItemWidth.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemWidth.CustomizationFormText = "Szerokość";
            this.layoutControlItemWidth.Enabled = false;
            this.layoutControlItemWidth.Location = new System.Drawing.Point(74, 0);
            this.layoutControlItemWidth.Name = "layoutControlItemWidth";
            this.layoutControlItemWidth.Size = new System.Drawing.Size(663, 24);
            this.layoutControlItemWidth.Text = "Szerokość";
            this.layoutControlItemWidth.TextSize = new System.Drawing.Size(89, 13);
            // 
            // layoutControlItemLength
            // 
            this.layoutControlItemLength.Control = this.txtLength;
            this.layoutControlItemLength.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemLength.CustomizationFormText = "Długość";
            this.layoutControlItemLength.Enabled = false;
            this.layoutControlItemLength.Location = new System.Drawing.Point(74, 24);
            this.layoutControlItemLength.Name = "layoutControlItemLength";
            this.layoutControlItemLength.Size = new System.Drawing.Size(663, 24);
            this.layoutControlItemLength.Text = "Długość";
            this.layoutControlItemLength.TextSize = new System.Drawing.Size(89, 13);
            // 
            // layoutControlItemHeight
            // 
            this.layoutControlItemHeight.Control = this.txtHeight;
            this.layoutControlItemHeight.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHeight.CustomizationFormText = "Wysokość";
            this.layoutControlItemHeight.Enabled = false;
            this.layoutControlItemHeight.Location = new System.Drawing.Point(74, 48);
            this.layoutControlItemHeight.Name = "layoutControlItemHeight";
            this.layoutControlItemHeight.Size = new System.Drawing.Size(663, 24);
            this.layoutControlItemHeight.Text = "Wysokość";
            this.layoutControlItemHeight.TextSize = new System.Drawing.Size(89, 13);
            // 
            // layoutControlItemVolume
            // 
            this.layoutControlItemVolume.Control = this.txtVolume;
            this.layoutControlItemVolume.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemVolume.CustomizationFormText = "Objętość";
            this.layoutControlItemVolume.Enabled = false;
            this.layoutControlItemVolume.Location = new System.Drawing.Point(74, 72);
            this.layoutControlItemVolume.Name = "layoutControlItemVolume";
            this.layoutControlItemVolume.Size = new System.Drawing.Size(663, 24);
            this.layoutControlItemVolume.Text = "Objętość";
            this.layoutControlItemVolume.TextSize = new System.Drawing.Size(89, 13);
            // 
            // layoutControlItemWeight
            // 
            this.layoutControlItemWeight.Control = this.txtWeight;
            this.layoutControlItemWeight.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemWeight.CustomizationFormText = "Waga";
            this.layoutControlItemWeight.Enabled = false;
            this.layoutControlItemWeight.Location = new System.Drawing.Point(74, 96);
            this.layoutControlItemWeight.Name = "layoutControlItemWeight";
            this.layoutControlItemWeight.Size = new System.Drawing.Size(663, 24);
            this.layoutControlItemWeight.Text = "Waga";
            this.layoutControlItemWeight.TextSize = new System.Drawing.Size(89, 13);
            // 
            // layoutControlItemDeliveryDays
            // 
            this.layoutControlItemDeliveryDays.Control = this.txtDeliveryDays;
            this.layoutControlItemDeliveryDays.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemDeliveryDays.CustomizationFormText = "Dni dostawy";
            this.layoutControlItemDeliveryDays.Enabled = false;
            this.layoutControlItemDeliveryDays.Location = new System.Drawing.Point(74, 120);
            this.layoutControlItemDeliveryDays.Name = "layoutControlItemDeliveryDays";
            this.layoutControlItemDeliveryDays.Size = new System.Drawing.Size(663, 24);
            this.layoutControlItemDeliveryDays.Text = "Dni dostawy";
            this.layoutControlItemDeliveryDays.TextSize = new System.Drawing.Size(89, 13);
            // 
            // layoutControlItemSequencePattern
            // 
            this.layoutControlItemSequencePattern.Control = this.txtSequencePattern;
            this.layoutControlItemSequencePattern.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemSequencePattern.CustomizationFormText = "Szablon numeracji";
            this.layoutControlItemSequencePattern.Enabled = false;
            this.layoutControlItemSequencePattern.Location = new System.Drawing.Point(74, 192);
            this.layoutControlItemSequencePattern.Name = "layoutControlItemSequencePattern";
            this.layoutControlItemSequencePattern.Size = new System.Drawing.Size(663, 24);
            this.layoutControlItemSequencePattern.Text = "Szablon numeracji";
            this.layoutControlItemSequencePattern.TextSize = new System.Drawing.Size(89, 13);
            // 
            // layoutControlItemQTYPrecision
            // 
            this.layoutControlItemQTYPrecision.Control = this.cmbQTYPrecision;
            this.layoutControlItemQTYPrecision.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemQTYPrecision.CustomizationFormText = "Precyzja JM";
            this.layoutControlItemQTYPrecision.Enabled = false;
            this.layoutControlItemQTYPrecision.Location = new System.Drawing.Point(74, 240);
            this.layoutControlItemQTYPrecision.Name = "layoutControlItemQTYPrecision";
            this.layoutControlItemQTYPrecision.Size = new System.Drawing.Size(663, 24);
            this.layoutControlItemQTYPrecision.Text = "Precyzja JM";
            this.layoutControlItemQTYPrecision.TextSize = new System.Drawing.Size(89, 13);
            // 
            // layoutControlItemGroup
            // 
            this.layoutControlItemGroup.Control = this.cmbItemGroup;
            this.layoutControlItemGroup.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemGroup.CustomizationFormText = "Grupa wyrobów";
            this.layoutControlItemGroup.Enabled = false;
            this.layoutControlItemGroup.Location = new System.Drawing.Point(74, 264);
            this.layoutControlItemGroup.Name = "layoutControlItemGroup";
            this.layoutControlItemGroup.Size = new System.Drawing.Size(663, 30);
            this.layoutControlItemGroup.Text = "Grupa wyrobów";
            this.layoutControlItemGroup.TextSize = new System.Drawing.Size(89, 13);
            // 
            // layoutControlItem14
            // 
            this.layoutControlItem14.Control = this.chkChangeItemGroup;
            this.layoutControlItem14.Location = new System.Drawing.Point(0, 264);
            this.layoutControlItem14.Name = "layoutControlItem14";
            this.layoutControlItem14.Size = new System.Drawing.Size(74, 30);
            this.layoutControlItem14.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem14.TextVisible = false;
            // 
            // layoutControlItem15
            // 
            this.layoutControlItem15.Control = this.chkChangeWidth;
            this.layoutControlItem15.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem15.Name = "layoutControlItem15";
            this.layoutControlItem15.Size = new System.Drawing.Size(74, 24);
            this.layoutControlItem15.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem15.TextVisible = false;
            // 
            // layoutControlItem16
            // 
            this.layoutControlItem16.Control = this.chkChangeLength;
            this.layoutControlItem16.Location = new System.Drawing.Point(0, 24);
            this.layoutControlItem16.Name = "layoutControlItem16";
            this.layoutControlItem16.Size = new System.Drawing.Size(74, 24);
            this.layoutControlItem16.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem16.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.chkChangeHeight;
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 48);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(74, 24);
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextVisible = false;
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.chkChangeVolume;
            this.layoutControlItem4.Location = new System.Drawing.Point(0, 72);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(74, 24);
            this.layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem4.TextVisible = false;
            // 
            // layoutControlItem5
            // 
            this.layoutControlItem5.Control = this.chkChangeWeight;
            this.layoutControlItem5.Location = new System.Drawing.Point(0, 96);
            this.layoutControlItem5.Name = "layoutControlItem5";
            this.layoutControlItem5.Size = new System.Drawing.Size(74, 24);
            this.layoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem5.TextVisible = false;
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.chkChangeDeliveryDays;
            this.layoutControlItem6.Location = new System.Drawing.Point(0, 120);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new System.Drawing.Size(74, 24);
            this.layoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem6.TextVisible = false;
            // 
            // layoutControlItem7
            // 
            this.layoutControlItem7.Control = this.chkChangechkLotNumbersOrSerialNumbers;
            this.layoutControlItem7.Location = new System.Drawing.Point(0, 144);
            this.layoutControlItem7.Name = "layoutControlItem7";
            this.layoutControlItem7.Size = new System.Drawing.Size(74, 24);
            this.layoutControlItem7.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem7.TextVisible = false;
            // 
            // layoutControlItem9
            // 
            this.layoutControlItem9.Control = this.chkChangeSequencePattern;
            this.layoutControlItem9.Location = new System.Drawing.Point(0, 192);
            this.layoutControlItem9.Name = "layoutControlItem9";
            this.layoutControlItem9.Size = new System.Drawing.Size(74, 24);
            this.layoutControlItem9.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem9.TextVisible = false;
            // 
            // layoutControlItem11
            // 
            this.layoutControlItem11.Control = this.chkChangeQTYPrecision;
            this.layoutControlItem11.Location = new System.Drawing.Point(0, 240);
            this.layoutControlItem11.Name = "layoutControlItem11";
            this.layoutControlItem11.Size = new System.Drawing.Size(74, 24);
            this.layoutControlItem11.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem11.TextVisible = false;
            // 
            // layoutControlItemSerialNumbers
            // 
            this.layoutControlItemSerialNumbers.Control = this.chkSerialNumbers;
            this.layoutControlItemSerialNumbers.Enabled = false;
            this.layoutControlItemSerialNumbers.Location = new System.Drawing.Point(320, 144);
            this.layoutControlItemSerialNumbers.Name = "layoutControlItemSerialNumbers";
            this.layoutControlItemSerialNumbers.Size = new System.Drawing.Size(153, 24);
            this.layoutControlItemSerialNumbers.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemSerialNumbers.TextVisible = false;
            // 
            // layoutControlItemLotNumbers
            // 
            this.layoutControlItemLotNumbers.Control = this.chkLotNumbers;
            this.layoutControlItemLotNumbers.Enabled = false;
            this.layoutControlItemLotNumbers.Location = new System.Drawing.Point(74, 144);
            this.layoutControlItemLotNumbers.Name = "layoutControlItemLotNumbers";
            this.layoutControlItemLotNumbers.Size = new System.Drawing.Size(246, 24);
            this.layoutControlItemLotNumbers.Text = "Numeracja dostaw";
            this.layoutControlItemLotNumbers.TextSize = new System.Drawing.Size(89, 13);
            // 
            // layoutControlItemReservation
            // 
            this.layoutControlItemReservation.Control = this.chkReservation;
            this.layoutControlItemReservation.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemReservation.CustomizationFormText = "layoutControlItemSerialNumbers";
            this.layoutControlItemReservation.Enabled = false;
            this.layoutControlItemReservation.Location = new System.Drawing.Point(473, 144);
            this.layoutControlItemReservation.Name = "layoutControlItemReservation";
            this.layoutControlItemReservation.Size = new System.Drawing.Size(264, 24);
            this.layoutControlItemReservation.Text = "layoutControlItemSerialNumbers";
            this.layoutControlItemReservation.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemReservation.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.chkChangechkTraceability;
            this.layoutControlItem1.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItem1.CustomizationFormText = "layoutControlItem7";
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 168);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(74, 24);
            this.layoutControlItem1.Text = "layoutControlItem7";
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlTraceability
            // 
            this.layoutControlTraceability.Control = this.chkTraceability;
            this.layoutControlTraceability.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlTraceability.CustomizationFormText = "Generowanie";
            this.layoutControlTraceability.Enabled = false;
            this.layoutControlTraceability.Location = new System.Drawing.Point(74, 168);
            this.layoutControlTraceability.Name = "layoutControlTraceability";
            this.layoutControlTraceability.Size = new System.Drawing.Size(663, 24);
            this.layoutControlTraceability.Text = "SKD";
            this.layoutControlTraceability.TextSize = new System.Drawing.Size(89, 13);
            // 
            // traceabilityCheckEdit
            // 
            this.traceabilityCheckEdit.Location = new System.Drawing.Point(610, 224);
            this.traceabilityCheckEdit.Name = "traceabilityCheckEdit";
            this.traceabilityCheckEdit.Properties.Caption = "Traceability";
            this.traceabilityCheckEdit.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.traceabilityCheckEdit.Size = new System.Drawing.Size(547, 20);
            this.traceabilityCheckEdit.TabIndex = 12;
            // 
            // layoutControlItemNumerationType
            // 
            this.layoutControlItemNumerationType.Control = this.cmbNumerationType;
            this.layoutControlItemNumerationType.Enabled = false;
            this.layoutControlItemNumerationType.Location = new System.Drawing.Point(74, 216);
            this.layoutControlItemNumerationType.Name = "layoutControlItemNumerationType";
            this.layoutControlItemNumerationType.Size = new System.Drawing.Size(663, 24);
            this.layoutControlItemNumerationType.Text = "Numeracja";
            this.layoutControlItemNumerationType.TextSize = new System.Drawing.Size(89, 13);
            // 
            // chkChangeNumerationType
            // 
            this.chkChangeNumerationType.Location = new System.Drawing.Point(12, 228);
            this.chkChangeNumerationType.Name = "chkChangeNumerationType";
            this.chkChangeNumerationType.Properties.Caption = "";
            this.chkChangeNumerationType.Size = new System.Drawing.Size(70, 20);
            this.chkChangeNumerationType.StyleController = this.layoutControl1;
            this.chkChangeNumerationType.TabIndex = 25;
            this.chkChangeNumerationType.CheckedChanged += new System.EventHandler(this.chkChangeNumerationType_CheckedChanged);
            // 
            // layoutControlItemNumerationTypeCheck
            // 
            this.layoutControlItemNumerationTypeCheck.Control = this.chkChangeNumerationType;
            this.layoutControlItemNumerationTypeCheck.Location = new System.Drawing.Point(0, 216);
            this.layoutControlItemNumerationTypeCheck.Name = "layoutControlItemNumerationTypeCheck";
            this.layoutControlItemNumerationTypeCheck.Size = new System.Drawing.Size(74, 24);
            this.layoutControlItemNumerationTypeCheck.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemNumerationTypeCheck.TextVisible = false;
            // 
            // cmbNumerationType
            // 
            this.cmbNumerationType.Location = new System.Drawing.Point(187, 228);
            this.cmbNumerationType.Name = "cmbNumerationType";
            this.cmbNumerationType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbNumerationType.Size = new System.Drawing.Size(558, 20);
            this.cmbNumerationType.StyleController = this.layoutControl1;
            this.cmbNumerationType.TabIndex = 24;
            // 
            // frmGroupParameterChange
            // 
            this.ClientSize = new System.Drawing.Size(770, 370);
            this.Controls.Add(this.groupControl1);
            this.IconOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("frmGroupParameterChange.IconOptions.LargeImage")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(772, 402);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(772, 402);
            this.Name = "frmGroupParameterChange";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Grupowa zmiana parametrów";
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeQTYPrecision.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeSequencePattern.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangechkLotNumbersOrSerialNumbers.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeDeliveryDays.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeWeight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeVolume.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeHeight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeLength.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeWidth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeItemGroup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWidth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLength.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHeight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVolume.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWeight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDeliveryDays.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSequencePattern.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbQTYPrecision.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbItemGroup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSerialNumbers.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLotNumbers.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkReservation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangechkTraceability.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTraceability.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemVolume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemWeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemDeliveryDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemSequencePattern)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemQTYPrecision)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemSerialNumbers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemLotNumbers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemReservation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlTraceability)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.traceabilityCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemNumerationType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChangeNumerationType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemNumerationTypeCheck)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbNumerationType.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraEditors.TextEdit txtWidth;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemWidth;
        private DevExpress.XtraEditors.TextEdit txtLength;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemLength;
        private DevExpress.XtraEditors.TextEdit txtHeight;
        private DevExpress.XtraEditors.TextEdit txtVolume;
        private DevExpress.XtraEditors.TextEdit txtWeight;
        private DevExpress.XtraEditors.TextEdit txtDeliveryDays;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHeight;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemVolume;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemWeight;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemDeliveryDays;
        private DevExpress.XtraEditors.CheckEdit traceabilityCheckEdit;
        private DevExpress.XtraEditors.TextEdit txtSequencePattern;
        private DevExpress.XtraEditors.LookUpEdit cmbQTYPrecision;
        private DevExpress.XtraEditors.LookUpEdit cmbItemGroup;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemSequencePattern;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemQTYPrecision;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemGroup;
        private DevExpress.XtraEditors.CheckEdit chkChangeLength;
        private DevExpress.XtraEditors.CheckEdit chkChangeWidth;
        private DevExpress.XtraEditors.CheckEdit chkChangeItemGroup;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem14;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem15;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem16;
        private DevExpress.XtraEditors.CheckEdit chkChangeQTYPrecision;
        private DevExpress.XtraEditors.CheckEdit chkChangeSequencePattern;
        private DevExpress.XtraEditors.CheckEdit chkChangechkLotNumbersOrSerialNumbers;
        private DevExpress.XtraEditors.CheckEdit chkChangeDeliveryDays;
        private DevExpress.XtraEditors.CheckEdit chkChangeWeight;
        private DevExpress.XtraEditors.CheckEdit chkChangeVolume;
        private DevExpress.XtraEditors.CheckEdit chkChangeHeight;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        private DevExpress.XtraEditors.SimpleButton btnChange;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.CheckEdit chkSerialNumbers;
        private DevExpress.XtraEditors.CheckEdit chkLotNumbers;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemSerialNumbers;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemLotNumbers;
        private DevExpress.XtraEditors.CheckEdit chkReservation;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemReservation;
        private DevExpress.XtraEditors.CheckEdit chkChangechkTraceability;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraEditors.CheckEdit chkTraceability;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlTraceability;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemNumerationType;
        private DevExpress.XtraEditors.CheckEdit chkChangeNumerationType;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemNumerationTypeCheck;
        private DevExpress.XtraEditors.LookUpEdit cmbNumerationType;
    }
}
