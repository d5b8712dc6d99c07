/*
 * A WinForms dictionary form for editing production order types in a grid, backed by an XPO
 * collection in the base form's unit of work. The constructor wires up ribbon clicks, the menu
 * manager's before and after events and grid cell edits, and SetBindings defines the columns, some
 * of them only when a system parameter is set. Editing a Code cell records that row's ID. Before
 * Save, any recorded type that already has production orders blocks the save, and a completed
 * Cancel clears the record. A script is loaded in DoLoadObject, can be replaced by one compiled in
 * the scripting window, and is notified when the form loads and closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.WPF.ViewModel;
using PrilaDex.Manufacturing.UI.UITemplates;
using PrilaDex.Manufacturing.WPF.Views;
using PrilaDex.Common.Platform.Scripting.Base.ViewModel;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using Prism.Unity;
using Unity;
using PrilaDex.Manufacturing.Core.Scripting;
using System.Collections.Generic;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.Module;

namespace PrilaDex.Manufacturing.UI
{
    public class UIOrderTypes : UIBaseDictionary
    {
        /// <summary>
        /// IDs of order types whose Code cell was edited. It is a set, so repeated edits of one row
        /// are stored once; it is read by the Save check and emptied after a completed Cancel.
        /// </summary>
        public HashSet<Int32> ModifiedCodesOrderTypesIDs { get; set; } = new HashSet<Int32>();

        public UIOrderTypes()
        {
            // The provider is resolved from the container up front because DoLoadObject uses it to
            // fetch the script.
            _scriptProvider = UIGlobals.UISession.ServiceContainer.Container.GetContainer().Resolve<ScriptProvider<IOrderTypesScript>>();

            InitializeComponent();

            FormClosed += UIOrderTypes_FormClosed;
            RibbonControlDoc.ItemClick += MenuItem_Click;
            MainObjectType = typeof(ProductionOrderType);
            // The collection is created over mUnitOfWork here but is not loaded until
            // DoLoadObject.
            DataSourceCollection = new XPCollection(mUnitOfWork, MainObjectType);

            // The manager uses the same unit of work as the grid's collection, so its save and
            // cancel act on the same objects.
            oManager = new UIManagerDict(MainObjectType, mUnitOfWork);
            oManager.BeforeMenuButtonClick += OManager_BeforeMenuButtonClick;
            oManager.AfterMenuButtonClick += OManager_AfterMenuButtonClick;
            DictView.CellValueChanged += GridView_CellValueChanged;
        }

        #region Nadpisane metody
        public void OManager_AfterMenuButtonClick(int buttonID, bool cancel)
        {
            // The set is cleared only when the cancel was not vetoed, so a refused cancel keeps
            // the recorded edits.
            if (buttonID == (int)ButtonID.Cancel && !cancel)
                ModifiedCodesOrderTypesIDs.Clear();
        }

        private void GridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // The ID is read from the focused row, which is taken to be the row whose Code was
            // just edited; the cast needs a non-null integer ID.
            if (e.Column.FieldName == "Code")
                ModifiedCodesOrderTypesIDs.Add((int)DictView.GetRowCellValue(DictView.FocusedRowHandle, "ID"));
        }

        public void OManager_BeforeMenuButtonClick(int buttonID, ref bool cancel)
        {
            if (buttonID == (int)ButtonID.Save)
            {
                // If the grid is not bound to an XPCollection, the check is skipped and the save
                // goes ahead.
                if (!(DictView.DataSource is XPCollection dictCol))
                    return;

                foreach (var row in dictCol)
                {
                    if (!(row is ProductionOrderType orderType) || ! ModifiedCodesOrderTypesIDs.Contains(orderType.ID))
                        continue;

                    // Reloading fetches the orders again so the count includes orders stored since
                    // the collection was first read.
                    orderType.ProductionOrders.Reload();

                    if (orderType.ProductionOrders.Count > 0)
                    {
                        // The code is read from the database because the object already holds the
                        // edited, unsaved code, so the message shows the stored one.
                        var code = mUnitOfWork.ExecuteScalar("SELECT Code FROM MF.ProductionOrderType WHERE ID = @p0", new QueryParameterCollection(new OperandValue(orderType.ID)))?.ToString();
                        XtraMessageBox.Show($"Nie można zmienić kodu typu zlecenia '{code}'.\r\nZlecenia oparte o ten typ zostały już utworzone. ", "Walidacja", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Setting cancel stops the save, and returning at the first blocked type
                        // means only one message is shown.
                        cancel = true;
                        return;
                    }
                }
            }
        }

        private void UIOrderTypes_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // An exception from the script is shown in an error dialog instead of escaping the
                // close handler.
                Script?.FormClosed(this);
            }
            catch (Exception ex)
            {
                UIErrorMessage frm = new UIErrorMessage("Błąd podczas wykonywania skryptu.", ex.Message, "Błąd", MessageBoxIcon.Error);
                frm.ShowDialog();
            }
        }
        #endregion

        #region Skrypty
        private void MenuItem_Click(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The item Tag is cast to ButtonID. Items with any other tag throw, and the empty
                // catch swallows that. Only ScriptEditor is acted on here.
                var buttonID = (ButtonID)e.Item.Tag;
                switch (buttonID)
                {
                    case ButtonID.ScriptEditor:
                        ShowScriptingWindow();
                        break;
                }
            }
            catch
            {
                // ignored
            }
        }

        private void ShowScriptingWindow()
        {
            ScriptingViewModel<IOrderTypesScript> viewModel = new ScriptingViewModel<IOrderTypesScript>(new ProductionOrderTypesScriptBuilder());
            ScriptingView view = new ScriptingView(viewModel);
            // The context is set before ShowDialog so the script editor can work on the form's
            // collection.
            viewModel.Context = DataSourceCollection;
            view.ShowDialog();

            // If the window closes without a compiled script, the current script is kept.
            if (viewModel.CompiledScript != null)
            {
                Script = viewModel.CompiledScript;
            }
        }

        private readonly ScriptProvider<IOrderTypesScript> _scriptProvider;
        private IOrderTypesScript _script;

        public IOrderTypesScript Script
        {
            get => _script;
            set => _script = value;
        }
        #endregion

        #region Zdarzenia
        public override void AfterLoad()
        {
            Script?.FormLoaded(this);
        }

        public override void DoLoadObject()
        {
            try
            {
                DataSourceCollection.Load();
                // The script is fetched after the data loads. A failure in either step is rethrown
                // as a plain Exception with a prefixed message.
                Script = _scriptProvider.GetScript(new ProductionOrderTypesScriptBuilder(), true);
            }
            catch (Exception ex)
            {
                throw new Exception("Szczegóły: " + ex.Message);
            }
        }
        #endregion

        #region Override
        public override void ConfigureMenu()
        {
            Navigation.Menu.MenuStandardInit(RibbonControlDoc, true, true, false, false, false, "Typy zleceń", true, true);
            oManager.RibbonControlDoc = RibbonControlDoc;
        }

        public override void SetBindings()
        {
            uiColumn = oManager.AddColumn("Code", "Typ");
            // The Code column's summary shows the number of rows.
            uiColumn.SumaryType = SummaryItemType.Count;
            uiColumn.SumaryDisplayFormat = "{0}";
            uiColumn.VisibleIndex = 0;

            uiColumn = oManager.AddColumn("Description", "Opis");
            uiColumn.VisibleIndex = 1;

            uiColumn = oManager.AddColumn("Prefix", "Prefix");
            uiColumn.VisibleIndex = 2;
            uiColumn = oManager.AddColumn("Sufix", "Sufix");
            uiColumn.VisibleIndex = 3;
            uiColumn = oManager.AddColumn("SufixMonth", "Miesiąc", Enums.UIColumnPresentationType.CheckBox);
            uiColumn.VisibleIndex = 4;
            uiColumn = oManager.AddColumn("SufixYear", "Rok", Enums.UIColumnPresentationType.CheckBox);
            uiColumn.VisibleIndex = 5;
            // A Department lookup bound by key, filled from GetDepartments(null) and shown with a
            // delete button that ChoiceClearGroupID handles.
            uiColumn = oManager.AddColumn("Department!Key", "Wydział", Core.Services.Manufacture.GetDepartments(null), "ID", "Name");
            uiColumn.ColumnLookupShowDelete = true;
            uiColumn.ColComboClick += new UIColumn.ColComboClickEventHandler(ChoiceClearGroupID);
            uiColumn.VisibleIndex = 6;
            // The lookup lists the LadderReservation enum values, with no delete button and no
            // empty entry, so one value has to be chosen.
            uiColumn = oManager.AddColumn("LadderReservation", "Rezerwacja wyrobu", EnumHelper.ToList(typeof(LadderReservation)), "", "");
            uiColumn.ColumnLookupShowDelete = false;
            uiColumn.ColumnLookupLoadEmpty = false;
            uiColumn.ColumnWidth = 80;
            uiColumn.VisibleIndex = 7;

            // The parameter is cast to bool, and the three stock document type columns are added
            // only when it is true.
            if ((bool)UIGlobals.GetSystemParameters(Module.Defs.ParametersGetDocTypeFromOrder))
            {
                // Each column gets its own filtered collection in the same unit of work. This
                // column and InventoryTrashDocIN use the same Kind filter, while InventoryDocOUT
                // uses another.
                uiColumn = oManager.AddColumn("InventoryDocIN", "Przyjęcie z prod.", new XPCollection<ProductionStockDocType>(mUnitOfWork, new OperandProperty("Kind") == new OperandValue(74)), "ID", "Code");
                uiColumn.VisibleIndex = 8;

                uiColumn = oManager.AddColumn("InventoryDocOUT", "Wydanie do prod.", new XPCollection<ProductionStockDocType>(mUnitOfWork, new OperandProperty("Kind") == new OperandValue(76)), "ID", "Code");
                uiColumn.VisibleIndex = 9;

                uiColumn = oManager.AddColumn("InventoryTrashDocIN", "Przyjęcie odpadu", new XPCollection<ProductionStockDocType>(mUnitOfWork, new OperandProperty("Kind") == new OperandValue(74)), "ID", "Code");
                uiColumn.VisibleIndex = 10;
            }

            // The data source and grid are handed to the manager only after all columns have been
            // added.
            oManager.GridDatasourceCollection = DataSourceCollection;
            oManager.Grid = DictGrid;
        }

        private void ChoiceClearGroupID(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                ((dynamic)sender).EditValue = "";
                // On any button press the editor is emptied and the focused row's Department is
                // cleared, but the grid cell is set to null only for the Delete button.
                MainFormObject = DictView.GetFocusedRow();
                if (MainFormObject != null)
                {
                    MainFormObject.Department = null;
                    if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
                    {
                        DictView.SetRowCellValue(DictView.FocusedRowHandle, DictView.FocusedColumn, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error dialog includes the stack trace as well as the message.
                UIErrorMessage frm = new UIErrorMessage("Błąd podczas usuwania elementu.", ex.Message + "\n\n" + ex.StackTrace, "Błąd", MessageBoxIcon.Error);
                frm.ShowDialog();
            }
        }
        #endregion

        #region components
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Only the designer container is disposed here, and the base form is disposed even
                // if that throws.
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region  Kod wygenerowany w Projektancie składników 
        /// <summary>
        /// Designer setup: the unit of work's initialization brackets the size and caption
        /// settings, and layout is suspended while they are applied.
        /// </summary>
        private void InitializeComponent()
        {
            ((ISupportInitialize)mUnitOfWork).BeginInit();
            SuspendLayout();
            UserPanel.Size = new Size(676, 280);
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(676, 280);
            Name = "UIOrderTypes";
            Text = "Typy zleceń";
            ((ISupportInitialize)mUnitOfWork).EndInit();
            ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
