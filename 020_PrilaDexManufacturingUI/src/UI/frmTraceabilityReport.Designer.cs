namespace PrilaDex.Manufacturing.UI.UI
{
    partial class frmTraceabilityReport
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            FormResourceManager resources = new FormResourceManager(typeof(frmTraceabilityReport));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.buttonRefresh = new DevExpress.XtraBars.BarButtonItem();
            this.buttonPrint = new DevExpress.XtraBars.BarButtonItem();
            this.buttonExpandRelatedList = new DevExpress.XtraBars.BarButtonItem();
            this.buttonCollapseList = new DevExpress.XtraBars.BarButtonItem();
            this.buttonExpandList = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl2 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl3 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl4 = new DevExpress.XtraBars.BarDockControl();
            this.tlTraceability = new DevExpress.XtraTreeList.TreeList();
            ((System.ComponentModel.ISupportInitialize)(this.uow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BarManagerDoc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserPanel)).BeginInit();
            this.UserPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tlTraceability)).BeginInit();
            this.SuspendLayout();
            // 
            // BarManagerDoc
            // 
            this.BarManagerDoc.AllowCustomization = false;
            this.BarManagerDoc.AllowMoveBarOnToolbar = false;
            this.BarManagerDoc.AllowQuickCustomization = false;
            this.BarManagerDoc.AllowShowToolbarsPopup = false;
            // 
            // UserPanel
            // 
            this.UserPanel.Controls.Add(this.tlTraceability);
            this.UserPanel.Location = new System.Drawing.Point(0, 43);
            this.UserPanel.Size = new System.Drawing.Size(1002, 504);
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControl1);
            this.barManager1.DockControls.Add(this.barDockControl2);
            this.barManager1.DockControls.Add(this.barDockControl3);
            this.barManager1.DockControls.Add(this.barDockControl4);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.buttonRefresh,
            this.buttonPrint,
            this.buttonExpandRelatedList,
            this.buttonCollapseList,
            this.buttonExpandList});
            this.barManager1.MaxItemId = 4;
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.buttonRefresh),
            new DevExpress.XtraBars.LinkPersistInfo(this.buttonPrint),
            new DevExpress.XtraBars.LinkPersistInfo(this.buttonExpandList, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.buttonCollapseList),
            new DevExpress.XtraBars.LinkPersistInfo(this.buttonExpandRelatedList)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Tools";
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Caption = "Odśwież";
            this.buttonRefresh.Id = 0;
            this.buttonRefresh.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("buttonRefresh.ImageOptions.SvgImage")));
            this.buttonRefresh.ImageOptions.SvgImageSize = new System.Drawing.Size(30, 30);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // buttonPrint
            // 
            this.buttonPrint.Caption = "Drukuj";
            this.buttonPrint.Id = 1;
            this.buttonPrint.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("buttonPrint.ImageOptions.SvgImage")));
            this.buttonPrint.ImageOptions.SvgImageSize = new System.Drawing.Size(30, 30);
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // buttonExpandRelatedList
            // 
            this.buttonExpandRelatedList.Caption = "Rozwiń powiązane";
            this.buttonExpandRelatedList.Id = 4;
            this.buttonExpandRelatedList.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("buttonExpandList.ImageOptions.SvgImage")));
            this.buttonExpandRelatedList.ImageOptions.SvgImageSize = new System.Drawing.Size(30, 30);
            this.buttonExpandRelatedList.Name = "buttonExpandrelatedList";
            this.buttonExpandRelatedList.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // buttonCollapseList
            // 
            this.buttonCollapseList.Caption = "Zwiń";
            this.buttonCollapseList.Id = 2;
            this.buttonCollapseList.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("buttonCollapseList.ImageOptions.SvgImage")));
            this.buttonCollapseList.ImageOptions.SvgImageSize = new System.Drawing.Size(30, 30);
            this.buttonCollapseList.Name = "buttonCollapseList";
            this.buttonCollapseList.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // buttonExpandList
            // 
            this.buttonExpandList.Caption = "Rozwiń";
            this.buttonExpandList.Id = 3;
            this.buttonExpandList.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("buttonExpandList.ImageOptions.SvgImage")));
            this.buttonExpandList.ImageOptions.SvgImageSize = new System.Drawing.Size(30, 30);
            this.buttonExpandList.Name = "buttonExpandList";
            this.buttonExpandList.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // barDockControl1
            // 
            this.barDockControl1.CausesValidation = false;
            this.barDockControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControl1.Location = new System.Drawing.Point(0, 0);
            this.barDockControl1.Manager = this.barManager1;
            this.barDockControl1.Size = new System.Drawing.Size(1002, 43);
            // 
            // barDockControl2
            // 
            this.barDockControl2.CausesValidation = false;
            this.barDockControl2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControl2.Location = new System.Drawing.Point(0, 547);
            this.barDockControl2.Manager = this.barManager1;
            this.barDockControl2.Size = new System.Drawing.Size(1002, 0);
            // 
            // barDockControl3
            // 
            this.barDockControl3.CausesValidation = false;
            this.barDockControl3.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControl3.Location = new System.Drawing.Point(0, 43);
            this.barDockControl3.Manager = this.barManager1;
            this.barDockControl3.Size = new System.Drawing.Size(0, 504);
            // 
            // barDockControl4
            // 
            this.barDockControl4.CausesValidation = false;
            this.barDockControl4.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControl4.Location = new System.Drawing.Point(1002, 43);
            this.barDockControl4.Manager = this.barManager1;
            this.barDockControl4.Size = new System.Drawing.Size(0, 504);
            // 
            // tlTraceability
            // 
            this.tlTraceability.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlTraceability.Location = new System.Drawing.Point(2, 2);
            this.tlTraceability.MenuManager = this.BarManagerDoc;
            this.tlTraceability.Name = "tlTraceability";
            this.tlTraceability.OptionsBehavior.ReadOnly = true;
            this.tlTraceability.OptionsFind.AlwaysVisible = true;
            this.tlTraceability.OptionsMenu.ShowConditionalFormattingItem = true;
            this.tlTraceability.OptionsBehavior.EnableFiltering = true;
            this.tlTraceability.OptionsFilter.FilterMode = DevExpress.XtraTreeList.FilterMode.ParentBranch;
            this.tlTraceability.OptionsFind.ExpandNodesOnIncrementalSearch = true;
            this.tlTraceability.OptionsFind.Behavior = DevExpress.XtraEditors.FindPanelBehavior.Search;
            this.tlTraceability.OptionsView.ShowSummaryFooter = true;
            this.tlTraceability.Size = new System.Drawing.Size(998, 500);
            this.tlTraceability.TabIndex = 0;
            // 
            // frmTraceabilityReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1002, 547);
            this.Controls.Add(this.barDockControl3);
            this.Controls.Add(this.barDockControl4);
            this.Controls.Add(this.barDockControl2);
            this.Controls.Add(this.barDockControl1);
            this.IconOptions.ShowIcon = false;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimumSize = new System.Drawing.Size(700, 400);
            this.Name = "frmTraceabilityReport";
            this.Text = "Historia dostawy";
            this.Controls.SetChildIndex(this.barDockControl1, 0);
            this.Controls.SetChildIndex(this.barDockControl2, 0);
            this.Controls.SetChildIndex(this.barDockControl4, 0);
            this.Controls.SetChildIndex(this.barDockControl3, 0);
            this.Controls.SetChildIndex(this.UserPanel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.uow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BarManagerDoc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserPanel)).EndInit();
            this.UserPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tlTraceability)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public DevExpress.XtraBars.BarManager barManager1;
        public DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarDockControl barDockControl1;
        private DevExpress.XtraBars.BarDockControl barDockControl2;
        private DevExpress.XtraBars.BarDockControl barDockControl3;
        private DevExpress.XtraBars.BarDockControl barDockControl4;
        public DevExpress.XtraBars.BarButtonItem buttonRefresh;
        public DevExpress.XtraBars.BarButtonItem buttonPrint;
        public DevExpress.XtraTreeList.TreeList tlTraceability;
        public DevExpress.XtraBars.BarButtonItem buttonExpandRelatedList;
        public DevExpress.XtraBars.BarButtonItem buttonCollapseList;
        public DevExpress.XtraBars.BarButtonItem buttonExpandList;
    }
}
