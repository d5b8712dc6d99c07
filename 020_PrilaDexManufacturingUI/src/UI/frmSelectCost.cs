using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UITemplates;
using System;
using System.Linq;
using System.Windows.Forms;

namespace PrilaDex.Manufacturing.UI.UI
{   
    public class frmSelectCost : UIBaseDictionary
    {
        System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Form to select production costs whose prices are updated.
        /// </summary>
        public frmSelectCost()
        {
            InitializeComponent();

            #region FormProperties
            // The title set here replaces the designer's placeholder, because InitializeComponent
            // runs first.
            this.Text = "Wybierz koszty do aktualizacji cen";

            // Set type of main object. It determines what business class appears on the form.
            MainObjectType = typeof(ProductionCosts);


            // The collection shares mUnitOfWork, so the listed costs and the UPDATE queries go
            // through the same session.
            DataSourceCollection = new DevExpress.Xpo.XPCollection(mUnitOfWork, MainObjectType);

            // Define and initialize UI logic. Permissions and behaviors.
            oManager = new UIManagerDict(this.MainObjectType, mUnitOfWork);
            AfterMenuButtonClick += FrmSelectionOperation_AfterMenuButtonClick;
            #endregion
        }

        /// <summary>
        /// Raises on menu button click event. Handles custom buttons.
        /// </summary>
        /// <param name="buttonID">Button ID in Menu System.</param>
        /// <param name="cancel">When True - a button operation is cancelled.</param>
        /// <param name="itemKey">Active row's object Key property.</param>
        public void FrmSelectionOperation_AfterMenuButtonClick(int buttonID, bool cancel, object itemKey)
        {
            switch ((ButtonID)buttonID)
            {
                // This ID must match the one given to the button in ConfigureMenu, or the click
                // never reaches UpdatePrice. Other IDs do nothing here.
                case ButtonID.DICT_NewCounterMov:
                    UpdatePrice();
                    break;
            
            }
        }

        /// <summary>
        /// Action on successful form load
        /// </summary>
        public override void AfterLoad()
        {
            // Select all elements in list
            DictView.SelectAll();
        }

        /// <summary>
        /// Changing of ribbon control on form. Add here custom menu buttons.
        /// </summary>
        public override void ConfigureMenu()
        {
            RibbonControl oRibbon = this.RibbonControlDoc;
            RibbonPage oPage = new RibbonPage("Ustawienia");
            RibbonPageGroup oGroup = BarMenuManager.GetGroup(ref oRibbon, "ToolbarMG", true) as RibbonPageGroup;

            // Creates action button on the form.
            BarMenuManager.MenuRibbonButtonCreate(ref oGroup, "Aktualizuj zaznaczone koszty", ButtonID.DICT_NewCounterMov, true, true, false, null, "", false, false, "Nowy", ButtonID.DICT_NewCounterMov, "", "", "", true);

            oPage.Groups.Add(oGroup);
            oRibbon.Pages.Add(oPage);
            oManager.RibbonControlDoc = oRibbon;

            // The scripting button is hidden only when the ribbon has one; otherwise nothing
            // changes.
            var oPrint = oRibbon.Items.FirstOrDefault(x => x.Name == "buttonItemScripting");
            if (oPrint != null)
                oPrint.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
        }

        /// <summary>
        /// Creating columns for the form. Bindings with dictionary.
        /// </summary>
        public override void SetBindings()
        {
            // Check-box multi-selection feeds GetSelectedRows in UpdatePrice, and AfterLoad ticks
            // every row by default.
            DictView.OptionsSelection.MultiSelect = true;
            DictView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;

            try
            {
                // Add columns to grid.
                uiColumn = oManager.AddColumn("Code", "Kod");
                uiColumn.ColumnFieldSize = 200;
                uiColumn.ColumnReadOnly = true;
                uiColumn.VisibleIndex = 0;
                // The count footer shows how many cost rows are listed.
                uiColumn.SumaryType = DevExpress.Data.SummaryItemType.Count;

                uiColumn = oManager.AddColumn("Name", "Nazwa");
                uiColumn.ColumnFieldSize = 200;
                uiColumn.ColumnReadOnly = true;
                uiColumn.VisibleIndex = 1;

                // The price shown is read-only because it is the exact value UpdatePrice writes
                // into receipts.
                uiColumn = oManager.AddColumn("UnitPrice", "Cena");
                uiColumn.ColumnFieldSize = 200;
                uiColumn.ColumnReadOnly = true;
                uiColumn.VisibleIndex = 2;

                // Set datasoruce and grid to display.
                oManager.GridDatasourceCollection = DataSourceCollection;
                oManager.Grid = DictGrid;
                ((GridView)DictGrid.DefaultView).OptionsDetail.EnableMasterViewMode = false;
            }
            catch (Exception e)
            {
                throw new Exception("Błąd podczas pobierania dancyh. Szczegóły: " + e.Message);
            }
        }

        /// <summary>
        /// Copies each selected cost's UnitPrice into every ProductionReceiptCost row with that
        /// CostID. The form closes only if every query succeeds.
        /// </summary>
        public void UpdatePrice()
        {
            var selectedIndexes = DictView.GetSelectedRows();

            // With nothing ticked, the user is told and nothing is written.
            if (selectedIndexes.Count() == 0)
            {
                XtraMessageBox.Show("Brak zaznaczonych pozycji do aktualizacji", "Informacja");
                return;
            }

            try
            {
                foreach (int selectedIndex in DictView.GetSelectedRows())
                {
                    ProductionCosts oObject = DictView.GetRow(selectedIndex) as ProductionCosts;
                    // Handles that do not yield a ProductionCosts are skipped rather than failing
                    // the whole run.
                    if (oObject == null) continue;

                    // @p0 is the price and @p1 the cost key. For example, cost ID 5 at 12.50 sets
                    // Price 12.50 on all receipt rows with CostID 5; a cost with no receipts
                    // matches no rows.
                    mUnitOfWork.ExecuteQuery(
                        "UPDATE [MF].[ProductionReceiptCost] SET [Price] = @p0  WHERE [CostID] = @p1",
                        new object[] { oObject.UnitPrice, oObject.ID });
                }

                XtraMessageBox.Show("Dane zostały zaktualizowane", "Informacja");
                this.Close();
            }
            catch
            {
                // The first failing query ends the loop. Rows already updated keep their new
                // price, and the form stays open.
                XtraMessageBox.Show("Błąd podczas aktualizacji", "Błąd");
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the form and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">Specify true to release both managed and unmanaged resources; false to release only unmanaged resources</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(650, 700);
            this.Text = "frmSelectCost";
        }

        #endregion
    }
}
