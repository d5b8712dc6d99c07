using DevExpress.XtraEditors;
using System.ComponentModel;
using DevExpress.XtraBars;

namespace PrilaDex.Manufacturing.UI.UI
{
    partial class frmSubstituteExclusions
    {
        private System.ComponentModel.IContainer components = null;
        public DevExpress.XtraGrid.GridControl GridControl;
        public DevExpress.XtraGrid.Views.Grid.GridView GridView;
        public DevExpress.XtraBars.BarManager barManager1;
        public DevExpress.XtraBars.BarButtonItem ExcludeButton;
        public DevExpress.XtraBars.BarButtonItem RestoreButton;
        public BarDockControl barDockControlTop;
        public BarDockControl barDockControlBottom;
        public BarDockControl barDockControlLeft;
        public BarDockControl barDockControlRight;
        public DevExpress.XtraBars.BarButtonItem AddItemButton;
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraBars.Bar bar1;
            FormResourceManager resources = new FormResourceManager(typeof(frmSubstituteExclusions));
            this.ExcludeButton = new DevExpress.XtraBars.BarButtonItem();
            this.RestoreButton = new DevExpress.XtraBars.BarButtonItem();
            this.AddItemButton = new DevExpress.XtraBars.BarButtonItem();
            this.GridControl = new DevExpress.XtraGrid.GridControl();
            this.GridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            bar1 = new DevExpress.XtraBars.Bar();
            ((System.ComponentModel.ISupportInitialize)(this.GridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            
            #region Bar1
            bar1.BarName = "Tools";
            bar1.DockCol = 0;
            bar1.DockRow = 0;
            bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ExcludeButton),
						new DevExpress.XtraBars.LinkPersistInfo(this.RestoreButton),
                        new DevExpress.XtraBars.LinkPersistInfo(this.AddItemButton)});
            bar1.OptionsBar.AllowQuickCustomization = false;
            bar1.OptionsBar.DrawDragBorder = false;
            resources.ApplyResources(bar1, "bar1");
            #endregion
            
            #region Tools

            resources.ApplyResources(this.ExcludeButton, "ExcludeButton");
            this.ExcludeButton.Id = 0;
            this.ExcludeButton.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("ExcludeButton.ImageOptions.Image")));
            this.ExcludeButton.Name = "ExcludeButton";
            this.ExcludeButton.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.ExcludeButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ExcludeButton_ItemClick);
            
            this.RestoreButton.ActAsDropDown = true;
            resources.ApplyResources(this.RestoreButton, "RestoreButton");
            this.RestoreButton.Id = 1;
            this.RestoreButton.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("RestoreButton.ImageOptions.Image")));
            this.RestoreButton.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("RestoreButton.ImageOptions.LargeImage")));
            this.RestoreButton.Name = "RestoreButton";
            this.RestoreButton.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.RestoreButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RestoreButton_ItemClick);
            
            resources.ApplyResources(this.AddItemButton, "AddItemButton");
            this.AddItemButton.Id = 2;
            this.AddItemButton.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("AddItemButton.ImageOptions.Image")));
            this.AddItemButton.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("AddItemButton.ImageOptions.LargeImage")));
            this.AddItemButton.Name = "AddItemButton";
            this.AddItemButton.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.AddItemButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.AddItemButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.AddItemButton_Click);
            #endregion

            #region GridControl
            resources.ApplyResources(this.GridControl, "GridControl");
            this.GridControl.MainView = this.GridView;
            this.GridControl.Name = "GridControl";
            this.GridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.GridView});
            #endregion

            #region GridView
            this.GridView.GridControl = this.GridControl;
            this.GridView.Name = "GridView";
            this.GridView.OptionsView.ShowGroupPanel = false;
            this.GridView.CustomDrawColumnHeader+= new DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventHandler(this.GridView_CustomDrawColumnHeader);
            this.GridView.SelectionChanged += this.GridView_SelectionChanged;
            #endregion

            #region barManager1
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ExcludeButton,
										   this.RestoreButton,
                                           this.AddItemButton});
            this.barManager1.MaxItemId = 3;
            #endregion

            #region Dock controls
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.barManager1;
            #endregion
			
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.GridControl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.IsMdiContainer = true;
            this.Name = "frmSubstituteExclusions";
            this.ShowIcon = false;
            ((System.ComponentModel.ISupportInitialize)(this.GridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
