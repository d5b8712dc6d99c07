/*
 * Lets the user pick a contractor from a grid of HmContractors records, built on the shared
 * dictionary base form. The constructor sets the record type, creates an XPO collection and a
 * column manager for it, and subscribes to the ribbon and double-click events. SetBindings,
 * ConfigureMenu and AfterLoad override the base form to define the columns, the ribbon page and
 * the non-editable grid. Double-clicking a data row stores that row in SelectedContracotrs and
 * closes the form, while the Wybierz ribbon button stores MainFormObject and leaves the form open.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrilaDex.Common.Data;
using PrilaDex.Manufacturing.Import;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using PrilaDex.Manufacturing.Api;
#endregion

namespace PrilaDex.Manufacturing.UI.UILists
{
    public class UIListContractors : PrilaDex.Manufacturing.UI.UITemplates.UIBaseDictionary
    {
        /// <summary>
        /// Null until a double-click or the select button assigns it.
        /// </summary>
        public PrilaDex.Manufacturing.Core.Business.HmContractors SelectedContracotrs { get; set; }

        private System.ComponentModel.IContainer components = null;

        #region Public Methods
        #region Constructors

        public UIListContractors()
        {
            InitializeComponent();
            // Must be set before the next two lines, which pass it to the collection and the
            // manager.
            this.MainObjectType = typeof(PrilaDex.Manufacturing.Core.Business.HmContractors);
            this.Text = "Lista Kontrahentów";
            this.DataSourceCollection = new DevExpress.Xpo.XPCollection(this.mUnitOfWork, MainObjectType);
            this.oManager = new PrilaDex.Manufacturing.UI.UITemplates.UIManagerDict(MainObjectType, this.mUnitOfWork);
            this.MenuButtonClick += UICooperant_MenuButtonClick;

            DictView.DoubleClick += DictView_DoubleClick;
        }
        #endregion
        #region After load
        public override void AfterLoad()
        {
            // Turns off in-place editing so rows can only be picked, not changed.
            this.DictView.OptionsBehavior.Editable = false;
        }
        #endregion


        #region DictView DoubleClick

        private void DictView_DoubleClick(object sender, System.EventArgs e)
        {
            // Negative row handles mean no data row is focused, for instance a group row or
            // nothing at all, and the form then stays open.
            if (this.DictView.FocusedRowHandle >= 0)
            {
                PrilaDex.Manufacturing.Core.Business.HmContractors selected = this.DictView.GetRow(this.DictView.FocusedRowHandle) as PrilaDex.Manufacturing.Core.Business.HmContractors;
                SelectedContracotrs = selected;
                this.Close();
            }
        }

        #endregion
        #region UICooperant_MenuButtonClick
        private void UICooperant_MenuButtonClick(ref string menuName, DevExpress.XtraBars.BarItem Button)
        {
            Resources.ButtonID buttonID;
            // Every ribbon button handled here is expected to carry a ButtonID in its Tag.
            buttonID = (Resources.ButtonID)Button.Tag;
            switch (buttonID)
            {

                case Resources.ButtonID.msgSelect:
                    {

                        if (this.DictView.FocusedRowHandle >= 0)
                        {
                            // Takes the selection from MainFormObject rather than from the focused
                            // row, and does not close the form.
                            PrilaDex.Manufacturing.Core.Business.HmContractors selectedCooperant = MainFormObject;
                            this.SelectedContracotrs = selectedCooperant;

                        }
                        else
                        {
                            XtraMessageBox.Show(string.Format("Zaznacz kooperatna którego chcesz przypisać do operacji"), "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                        }
                        break;
                    }
                default: break;
            }
        }
        #endregion

        #region SetBindings
        public override void SetBindings()
        {
            uiColumn = oManager.AddColumn("Shortcut", "Kod");
            // The code column's footer shows the record count, formatted as the bare number.
            uiColumn.SumaryType = DevExpress.Data.SummaryItemType.Count;
            uiColumn.SumaryDisplayFormat = "{0}";
            uiColumn.VisibleIndex = 0;

            uiColumn = oManager.AddColumn("Name", "Nazwa");
            uiColumn.VisibleIndex = 1;

            uiColumn = oManager.AddColumn("Nip", "Nip");
            uiColumn.VisibleIndex = 2;


            // uiColumn now refers to the Nip column, so in dictionary mode only that column is
            // marked read-only.
            if (DictionaryMode)
            {
                uiColumn.ColumnReadOnly = true;
            }

            // Hands the data and the grid to the manager after all columns are added.
            oManager.GridDatasourceCollection = this.DataSourceCollection;
            oManager.Grid = this.DictGrid;
        }
        #endregion
        #region ConfigureMenu
        public override void ConfigureMenu()
        {
            DevExpress.XtraBars.Ribbon.RibbonControl RCtrl = RibbonControlDoc;
            // Always true, so the Wybierz button is always added.
            bool IdEdytuj = true;
            DevExpress.XtraBars.Ribbon.RibbonPage RP = new DevExpress.XtraBars.Ribbon.RibbonPage("Ustawienia");
            // Builds a page named Ustawienia from the shared ToolbarMG group, with the select
            // button appended, followed by the ToolbarFI group.
            DevExpress.XtraBars.Ribbon.RibbonPageGroup RPG = PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.GetGroup(ref RCtrl, "ToolbarMG") as DevExpress.XtraBars.Ribbon.RibbonPageGroup;

            if (IdEdytuj)
            {
                PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.MenuRibbonButtonCreate(ref RPG, "Wybierz", Resources.ButtonID.msgSelect, false, true, false, null, "", false, false, "", Resources.ButtonID.msgEmpty, "", "", "", true);
            }

            RP.Groups.Add(RPG);

            RPG = PrilaDex.Manufacturing.UI.Navigation.BarMenuManager.GetGroup(ref RCtrl, "ToolbarFI") as DevExpress.XtraBars.Ribbon.RibbonPageGroup;
            RP.Groups.Add(RPG);
            RCtrl.Pages.Add(RP);

            oManager.RibbonControlDoc = RCtrl;

            // Hides the scripting button, found by name among the ribbon items.
            var buttonToHide = RCtrl.Items.FirstOrDefault(x => x.Name == "buttonItemScripting");
            buttonToHide.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

        }
        #endregion
        #endregion

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adjusts the grid inherited from the base form: fixed column widths, no column menu,
        /// filter editor or filter panel.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictView)).BeginInit();
            this.UserPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // DictGrid
            // 
            this.DictGrid.Size = new System.Drawing.Size(788, 458);
            // 
            // DictView
            // 
            this.DictView.OptionsBehavior.ImmediateUpdateRowPosition = false;
            this.DictView.OptionsCustomization.AllowQuickHideColumns = false;
            this.DictView.OptionsDetail.EnableMasterViewMode = false;
            this.DictView.OptionsFilter.AllowFilterEditor = false;
            this.DictView.OptionsFilter.ShowAllTableValuesInFilterPopup = true;
            this.DictView.OptionsMenu.EnableColumnMenu = false;
            this.DictView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.DictView.OptionsView.ColumnAutoWidth = false;
            this.DictView.OptionsView.EnableAppearanceEvenRow = true;
            this.DictView.OptionsView.HeaderFilterButtonShowMode = DevExpress.XtraEditors.Controls.FilterButtonShowMode.Button;
            this.DictView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            // 
            // UserPanel
            // 
            this.UserPanel.Size = new System.Drawing.Size(788, 458);
            // 
            // UIListContractors
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(788, 458);
            this.Name = "UIContractors";
            ((System.ComponentModel.ISupportInitialize)(this.mUnitOfWork)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DictView)).EndInit();
            this.UserPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
