using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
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
    public class frmSelectOperation : UIBaseDictionary
    {
        System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Form to select production operations whose prices are updated.
        /// </summary>
        public frmSelectOperation()
        {
            InitializeComponent();

            #region FormProperties
            // The title set here replaces the designer's placeholder, because InitializeComponent
            // runs first.
            this.Text = "Wybierz operacje do aktualizacji cen";

            // Set type of main object. It determines what business class appears on the form.
            MainObjectType = typeof(ProductionOperation);


            // The collection shares mUnitOfWork, so the listed operations and the UPDATE queries
            // use the same session.
            DataSourceCollection = new DevExpress.Xpo.XPCollection(mUnitOfWork, MainObjectType);

            // Define and initialize UI logic. Permissions and behaviors.
            oManager = new UIManagerDict(this.MainObjectType, mUnitOfWork);
            this.AfterMenuButtonClick += new AfterMenuButtonClickEventHandler(FrmSelectionOperation_AfterMenuButtonClick);
            #endregion
        }

        /// <summary>
        /// Raises on menu button click event. Handles custom buttons.
        /// </summary>
        /// <param name="buttonID">Button ID in Menu System.</param>
        /// <param name="cancel">When True - a button operation is cancelled.</param>
        /// <param name="itemKey">Active row's object Key property.</param>
        public void FrmSelectionOperation_AfterMenuButtonClick(Int32 buttonID, bool cancel, Object itemKey)
        {
            switch ((ButtonID)buttonID)
            {
                // The ribbon button in ConfigureMenu is registered under this same ID. Changing
                // one without the other leaves the click unhandled.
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
            BarMenuManager.MenuRibbonButtonCreate(ref oGroup, "Aktualizuj zaznaczone operacje", ButtonID.DICT_NewCounterMov, true, true, false, null, "", false, false, "Nowy", ButtonID.DICT_NewCounterMov, "", "", "", true);

            oPage.Groups.Add(oGroup);
            oRibbon.Pages.Add(oPage);
            oManager.RibbonControlDoc = oRibbon;

            // If the ribbon has no scripting button, nothing is hidden.
            var oPrint = oRibbon.Items.FirstOrDefault(x => x.Name == "buttonItemScripting");
            if (oPrint != null)
                oPrint.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
        }

        /// <summary>
        /// Creating columns for the form. Bindings with dictionary.
        /// </summary>
        public override void SetBindings()
        {
            // UpdatePrice reads this check-box selection, and AfterLoad preselects all rows.
            DictView.OptionsSelection.MultiSelect = true;
            DictView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;

            try
            {
                // Add columns to grid.
                uiColumn = oManager.AddColumn("OperationCode", "Kod");
                uiColumn.ColumnFieldSize = 200;
                uiColumn.ColumnReadOnly = true;
                uiColumn.VisibleIndex = 0;
                // The count footer shows how many operations are listed.
                uiColumn.SumaryType = DevExpress.Data.SummaryItemType.Count;

                uiColumn = oManager.AddColumn("OperationName", "Nazwa");
                uiColumn.ColumnFieldSize = 200;
                uiColumn.ColumnReadOnly = true;
                uiColumn.VisibleIndex = 1;

                // The price column is read-only because this value is what gets copied into
                // receipts.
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
        /// Writes each selected operation's UnitPrice into every ProductionReceiptOperation row
        /// with that OperationID. The target column is UnitPrice here, not Price as for costs.
        /// </summary>
        public void UpdatePrice()
        {
            var selectedIndexes = DictView.GetSelectedRows();
            
            // An empty selection only shows a notice; no query runs.
            if(selectedIndexes.Count() == 0)
            {
                XtraMessageBox.Show("Brak zaznaczonych pozycji do aktualizacji", "Informacja");
                return;
            }

            try
            {
                foreach (int selectedIndex in DictView.GetSelectedRows())
                {
                    ProductionOperation oObject = DictView.GetRow(selectedIndex) as ProductionOperation;
                    // Rows that do not yield a ProductionOperation are skipped.
                    if (oObject == null) continue;

                    // @p0 carries the price and @p1 the operation key. For example, operation ID 8
                    // at 40.00 sets UnitPrice 40.00 on all its receipt rows; unmatched IDs change
                    // nothing.
                    mUnitOfWork.ExecuteQuery("UPDATE [MF].[ProductionReceiptOperation] SET [UnitPrice] = @p0  WHERE [OperationID] = @p1", new object[] { oObject.UnitPrice, oObject.ID });
                }

                XtraMessageBox.Show("Dane zostały zaktualizowane", "Informacja");
                // Closing happens only after every selected operation was written.
                this.Close();
            }
            catch(Exception)
            {
                // Any exception ends the loop at that row. Earlier rows stay updated, the details
                // are not shown, and the form remains open for another attempt.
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
            this.Text = "frmSelectOperation";
        }

        #endregion
    }
}
