namespace PrilaDex.Manufacturing.UI
{
    partial class UIMM
    {
        private System.ComponentModel.IContainer components;
        public DevExpress.XtraEditors.GroupControl GroupControl1;
        public DevExpress.XtraGrid.GridControl grdMM;
        public DevExpress.XtraGrid.Views.Grid.GridView gvMM;
        public DevExpress.XtraGrid.Columns.GridColumn ItemCode;
        public DevExpress.XtraGrid.Columns.GridColumn QTYRequired;
        public DevExpress.XtraGrid.Columns.GridColumn QTYOnTempSite;
        public DevExpress.XtraGrid.Columns.GridColumn QTYToManufacture;
        public DevExpress.XtraGrid.Columns.GridColumn QTYOnSiteAll;
        public DevExpress.XtraGrid.Columns.GridColumn FreeQuantityOnHand;
        public DevExpress.XtraGrid.Columns.GridColumn SourceSiteQTY;
        public DevExpress.XtraGrid.Columns.GridColumn QTYToMove;
        public DevExpress.Utils.ToolTipController ToolTipController1;
        public DevExpress.XtraEditors.LookUpEdit cmbSourceSiteID;
        public DevExpress.XtraEditors.LabelControl LabelControl2;
        public DevExpress.XtraEditors.LabelControl LabelControl1;
        public DevExpress.XtraEditors.LookUpEdit cmbDestinationSiteID;
        public DevExpress.XtraGrid.Columns.GridColumn UoM;
        public DevExpress.XtraEditors.LabelControl LabelControl3;
        public DevExpress.XtraEditors.GroupControl GroupControl2;
        public DevExpress.XtraEditors.LabelControl LabelControl4;
        public DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit RepositoryItemCalcEdit1;
        public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
        public DevExpress.XtraGrid.Columns.GridColumn ItemName;

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.GroupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.LabelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.LabelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.cmbDestinationSiteID = new DevExpress.XtraEditors.LookUpEdit();
            this.cmbSourceSiteID = new DevExpress.XtraEditors.LookUpEdit();
            this.LabelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.LabelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.grdMM = new DevExpress.XtraGrid.GridControl();
            this.gvMM = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.ItemCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.QTYRequired = new DevExpress.XtraGrid.Columns.GridColumn();
            this.QTYOnTempSite = new DevExpress.XtraGrid.Columns.GridColumn();
            this.QTYToManufacture = new DevExpress.XtraGrid.Columns.GridColumn();
            this.QTYOnSiteAll = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FreeQuantityOnHand = new DevExpress.XtraGrid.Columns.GridColumn();
            this.SourceSiteQTY = new DevExpress.XtraGrid.Columns.GridColumn();
            this.UoM = new DevExpress.XtraGrid.Columns.GridColumn();
            this.QTYToMove = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.RepositoryItemCalcEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.ToolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.GroupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.ItemName = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.uow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserPanel)).BeginInit();
            this.UserPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GroupControl1)).BeginInit();
            this.GroupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDestinationSiteID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSourceSiteID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdMM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemCalcEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GroupControl2)).BeginInit();
            this.GroupControl2.SuspendLayout();
            this.SuspendLayout();
            // 
            // UserPanel
            // 
            this.UserPanel.Controls.Add(this.GroupControl2);
            this.UserPanel.Controls.Add(this.GroupControl1);
            this.UserPanel.Size = new System.Drawing.Size(940, 479);
            // 
            // GroupControl1
            // 
            this.GroupControl1.Controls.Add(this.LabelControl4);
            this.GroupControl1.Controls.Add(this.LabelControl3);
            this.GroupControl1.Controls.Add(this.cmbDestinationSiteID);
            this.GroupControl1.Controls.Add(this.cmbSourceSiteID);
            this.GroupControl1.Controls.Add(this.LabelControl2);
            this.GroupControl1.Controls.Add(this.LabelControl1);
            this.GroupControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.GroupControl1.Location = new System.Drawing.Point(2, 2);
            this.GroupControl1.Name = "GroupControl1";
            this.GroupControl1.Size = new System.Drawing.Size(936, 96);
            this.GroupControl1.TabIndex = 0;
            // 
            // LabelControl4
            // 
            this.LabelControl4.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.LabelControl4.Appearance.ForeColor = System.Drawing.Color.Red;
            this.LabelControl4.Appearance.Options.UseFont = true;
            this.LabelControl4.Appearance.Options.UseForeColor = true;
            this.LabelControl4.Location = new System.Drawing.Point(13, 64);
            this.LabelControl4.Name = "LabelControl4";
            this.LabelControl4.Size = new System.Drawing.Size(686, 13);
            this.LabelControl4.TabIndex = 13;
            this.LabelControl4.Text = "UWAGA! Funkcja wyświetla wyłącznie pozycje zleceń z magazynem w toku jako źródłowym z niezerową ilością potrzebną!";
            // 
            // LabelControl3
            // 
            this.LabelControl3.Location = new System.Drawing.Point(830, 43);
            this.LabelControl3.Name = "LabelControl3";
            this.LabelControl3.Size = new System.Drawing.Size(0, 13);
            this.LabelControl3.TabIndex = 12;
            // 
            // cmbDestinationSiteID
            // 
            this.cmbDestinationSiteID.Location = new System.Drawing.Point(517, 31);
            this.cmbDestinationSiteID.Name = "cmbDestinationSiteID";
            this.cmbDestinationSiteID.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbDestinationSiteID.Properties.DisplayMember = "Description";
            this.cmbDestinationSiteID.Properties.ReadOnly = true;
            this.cmbDestinationSiteID.Properties.ValueMember = "SiteID";
            this.cmbDestinationSiteID.Size = new System.Drawing.Size(203, 20);
            this.cmbDestinationSiteID.TabIndex = 10;
            // 
            // cmbSourceSiteID
            // 
            this.cmbSourceSiteID.EnterMoveNextControl = true;
            this.cmbSourceSiteID.Location = new System.Drawing.Point(108, 31);
            this.cmbSourceSiteID.Name = "cmbSourceSiteID";
            this.cmbSourceSiteID.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cmbSourceSiteID.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
            this.cmbSourceSiteID.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbSourceSiteID.Properties.DisplayMember = "Description";
            this.cmbSourceSiteID.Properties.ValueMember = "SiteCode";
            this.cmbSourceSiteID.Size = new System.Drawing.Size(203, 20);
            this.cmbSourceSiteID.TabIndex = 9;
            this.cmbSourceSiteID.EditValueChanged += new System.EventHandler(this.CmbSourceSiteID_EditValueChanged);
            this.cmbSourceSiteID.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.CmbSourceSiteID_EditValueChanging);
            // 
            // LabelControl2
            // 
            this.LabelControl2.Location = new System.Drawing.Point(331, 34);
            this.LabelControl2.Name = "LabelControl2";
            this.LabelControl2.Size = new System.Drawing.Size(180, 13);
            this.LabelControl2.TabIndex = 6;
            this.LabelControl2.Text = "Magazyn produkcji w toku (docelowy)";
            // 
            // LabelControl1
            // 
            this.LabelControl1.Location = new System.Drawing.Point(12, 34);
            this.LabelControl1.Name = "LabelControl1";
            this.LabelControl1.Size = new System.Drawing.Size(90, 13);
            this.LabelControl1.TabIndex = 5;
            this.LabelControl1.Text = "Magazyn źródłowy";
            // 
            // grdMM
            // 
            this.grdMM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdMM.Location = new System.Drawing.Point(2, 20);
            this.grdMM.MainView = this.gvMM;
            this.grdMM.Name = "grdMM";
            this.grdMM.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.RepositoryItemCalcEdit1,
            this.repositoryItemButtonEdit1});
            this.grdMM.Size = new System.Drawing.Size(932, 357);
            this.grdMM.TabIndex = 2;
            this.grdMM.ToolTipController = this.ToolTipController1;
            this.grdMM.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMM});
            // 
            // gvMM
            // 
            this.gvMM.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.ItemCode,
            this.ItemName,
            this.QTYRequired,
            this.QTYOnTempSite,
            this.QTYToManufacture,
            this.QTYOnSiteAll,
            this.FreeQuantityOnHand,
            this.SourceSiteQTY,
            this.UoM,
            this.QTYToMove});
            this.gvMM.GridControl = this.grdMM;
            this.gvMM.Name = "gvMM";
            this.gvMM.OptionsView.ShowGroupPanel = false;
            this.gvMM.OptionsCustomization.AllowFilter = false;
            this.gvMM.OptionsCustomization.AllowGroup = false;
            this.gvMM.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gvMM.InvalidRowException += new DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventHandler(this.GvMM_InvalidRowException);
            this.gvMM.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.GvMM_ValidateRow);
            // 
            // ItemCode
            // 
            this.ItemCode.Caption = "Kod pozycji";
            this.ItemCode.FieldName = "ItemCode";
            this.ItemCode.Name = "ItemCode";
            this.ItemCode.OptionsColumn.AllowEdit = false;
            this.ItemCode.OptionsColumn.ReadOnly = true;
            this.ItemCode.ToolTip = "Kod materiału na zleceniu. <B> WYŁĄCZNIE </B> uwzględniono pozycje i ilości na zleceniach w których magazynem źródłowym jest zdefiniowany magazyn produkcji w toku!";
            this.ItemCode.Visible = true;
            this.ItemCode.VisibleIndex = 0;
            this.ItemCode.Width = 77;
            // 
            // QTYRequired
            // 
            this.QTYRequired.Caption = "Do zleceń";
            this.QTYRequired.DisplayFormat.FormatString = "n5";
            this.QTYRequired.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.QTYRequired.FieldName = "QTYRequired";
            this.QTYRequired.Name = "QTYRequired";
            this.QTYRequired.OptionsColumn.AllowEdit = false;
            this.QTYRequired.OptionsColumn.ReadOnly = true;
            this.QTYRequired.ToolTip = "Ilość potrzebna do bieżących zleceń";
            this.QTYRequired.Visible = true;
            this.QTYRequired.VisibleIndex = 1;
            this.QTYRequired.Width = 63;
            // 
            // QTYOnTempSite
            // 
            this.QTYOnTempSite.Caption = "W mag. w toku";
            this.QTYOnTempSite.DisplayFormat.FormatString = "n5";
            this.QTYOnTempSite.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.QTYOnTempSite.FieldName = "QTYOnTempSite";
            this.QTYOnTempSite.Name = "QTYOnTempSite";
            this.QTYOnTempSite.OptionsColumn.AllowEdit = false;
            this.QTYOnTempSite.OptionsColumn.ReadOnly = true;
            this.QTYOnTempSite.ToolTip = "Ilość na magazynie w toku";
            this.QTYOnTempSite.Visible = true;
            this.QTYOnTempSite.VisibleIndex = 2;
            this.QTYOnTempSite.Width = 85;
            // 
            // QTYToManufacture
            // 
            this.QTYToManufacture.Caption = "Il. produkowana";
            this.QTYToManufacture.DisplayFormat.FormatString = "n5";
            this.QTYToManufacture.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.QTYToManufacture.FieldName = "QTYToManufacture";
            this.QTYToManufacture.Name = "QTYToManufacture";
            this.QTYToManufacture.OptionsColumn.AllowEdit = false;
            this.QTYToManufacture.OptionsColumn.ReadOnly = true;
            this.QTYToManufacture.ToolTip = "Ilość półproduktu, która zostanie jeszcze wyprodukowana";
            this.QTYToManufacture.Visible = true;
            this.QTYToManufacture.VisibleIndex = 3;
            this.QTYToManufacture.Width = 81;
            // 
            // QTYOnSiteAll
            // 
            this.QTYOnSiteAll.Caption = "Łącznie w magazynach";
            this.QTYOnSiteAll.DisplayFormat.FormatString = "n5";
            this.QTYOnSiteAll.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.QTYOnSiteAll.FieldName = "QTYOnSiteAll";
            this.QTYOnSiteAll.Name = "QTYOnSiteAll";
            this.QTYOnSiteAll.OptionsColumn.AllowEdit = false;
            this.QTYOnSiteAll.OptionsColumn.ReadOnly = true;
            this.QTYOnSiteAll.ToolTip = "Ilość łączna we wszystkich magazynach";
            this.QTYOnSiteAll.Visible = true;
            this.QTYOnSiteAll.VisibleIndex = 4;
            this.QTYOnSiteAll.Width = 106;
            // 
            // FreeQuantityOnHand
            // 
            this.FreeQuantityOnHand.Caption = "Dostępna w magazynach";
            this.FreeQuantityOnHand.DisplayFormat.FormatString = "n5";
            this.FreeQuantityOnHand.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.FreeQuantityOnHand.FieldName = "FreeQuantityOnHand";
            this.FreeQuantityOnHand.Name = "FreeQuantityOnHand";
            this.FreeQuantityOnHand.OptionsColumn.AllowEdit = false;
            this.FreeQuantityOnHand.OptionsColumn.ReadOnly = true;
            this.FreeQuantityOnHand.ToolTip = "Ilość w magazynach <b>pomniejszona</b> o ilość w magazynie produkcji w toku";
            this.FreeQuantityOnHand.Visible = true;
            this.FreeQuantityOnHand.VisibleIndex = 5;
            this.FreeQuantityOnHand.Width = 120;
            // 
            // SourceSiteQTY
            // 
            this.SourceSiteQTY.Caption = "W wybranym magazynie";
            this.SourceSiteQTY.DisplayFormat.FormatString = "n5";
            this.SourceSiteQTY.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.SourceSiteQTY.FieldName = "SourceSiteQTY";
            this.SourceSiteQTY.Name = "SourceSiteQTY";
            this.SourceSiteQTY.OptionsColumn.AllowEdit = false;
            this.SourceSiteQTY.OptionsColumn.ReadOnly = true;
            this.SourceSiteQTY.ToolTip = "Ilość na stanie w wybranym magazynie źródłowym";
            this.SourceSiteQTY.Visible = true;
            this.SourceSiteQTY.VisibleIndex = 6;
            this.SourceSiteQTY.Width = 119;
            // 
            // UoM
            // 
            this.UoM.Caption = "JM";
            this.UoM.FieldName = "UoM";
            this.UoM.Name = "UoM";
            this.UoM.OptionsColumn.AllowEdit = false;
            this.UoM.ToolTip = "Jednostka miary";
            this.UoM.Visible = true;
            this.UoM.VisibleIndex = 8;
            this.UoM.Width = 79;
            // 
            // QTYToMove
            // 
            this.QTYToMove.AppearanceCell.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.QTYToMove.AppearanceCell.ForeColor = System.Drawing.Color.Red;
            this.QTYToMove.AppearanceCell.Options.UseFont = true;
            this.QTYToMove.AppearanceCell.Options.UseForeColor = true;
            this.QTYToMove.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.QTYToMove.AppearanceHeader.ForeColor = System.Drawing.Color.Red;
            this.QTYToMove.AppearanceHeader.Options.UseFont = true;
            this.QTYToMove.AppearanceHeader.Options.UseForeColor = true;
            this.QTYToMove.Caption = "Do przesunięcia";
            this.QTYToMove.ColumnEdit = this.repositoryItemButtonEdit1;
            this.QTYToMove.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.QTYToMove.FieldName = "QTYToMove";
            this.QTYToMove.Name = "QTYToMove";
            this.QTYToMove.OptionsColumn.AllowShowHide = false;
            this.QTYToMove.ToolTip = "Ilość do dokumentu przesunięcia";
            this.QTYToMove.Visible = true;
            this.QTYToMove.VisibleIndex = 7;
            this.QTYToMove.Width = 89;
            // 
            // repositoryItemButtonEdit1
            // 
            this.repositoryItemButtonEdit1.AutoHeight = false;
            this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            // 
            // RepositoryItemCalcEdit1
            // 
            this.RepositoryItemCalcEdit1.AutoHeight = false;
            this.RepositoryItemCalcEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.RepositoryItemCalcEdit1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.RepositoryItemCalcEdit1.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.RepositoryItemCalcEdit1.Name = "RepositoryItemCalcEdit1";
            this.RepositoryItemCalcEdit1.NullText = "0";
            // 
            // ToolTipController1
            // 
            this.ToolTipController1.Rounded = true;
            this.ToolTipController1.ShowBeak = true;
            this.ToolTipController1.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            this.ToolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.ToolTipController1_GetActiveObjectInfo);
            // 
            // GroupControl2
            // 
            this.GroupControl2.Controls.Add(this.grdMM);
            this.GroupControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GroupControl2.Location = new System.Drawing.Point(2, 98);
            this.GroupControl2.Name = "GroupControl2";
            this.GroupControl2.Size = new System.Drawing.Size(936, 379);
            this.GroupControl2.TabIndex = 1;
            this.GroupControl2.Text = "Pozycje";
            // 
            // ItemName
            // 
            this.ItemName.Caption = "Nazwa pozycji";
            this.ItemName.FieldName = "ItemName";
            this.ItemName.Name = "ItemName";
            this.ItemName.OptionsColumn.AllowEdit = false;
            this.ItemName.OptionsColumn.ReadOnly = true;
            this.ItemName.ToolTip = "Nazwa materiału na zleceniu. <B> WYŁĄCZNIE </B> uwzględniono pozycje i ilości na zleceniach w których magazynem źródłowym jest zdefiniowany magazyn produkcji w toku!";
            // 
            // UIMM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(940, 479);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "UIMM";
            this.Text = "Zbiorcze przesunięcie magazynowe na produkcję w toku";
            ((System.ComponentModel.ISupportInitialize)(this.uow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserPanel)).EndInit();
            this.UserPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GroupControl1)).EndInit();
            this.GroupControl1.ResumeLayout(false);
            this.GroupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDestinationSiteID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSourceSiteID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdMM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemCalcEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GroupControl2)).EndInit();
            this.GroupControl2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
