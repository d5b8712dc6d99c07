/*
 * Shows the substitutes of one BOM raw material in a grid of SubstituteExclusionModel rows, in one
 * of two modes. The reporting constructor takes a receipt BOM line and turns on checkbox
 * selection; checking or unchecking a row goes through GridView_SelectionChanged into
 * AddExclusion, which writes and commits a ProductionSubstituteExclusions record for that line and
 * substitute. The other constructor builds a single-select picker, and AddItemButton_Click hands
 * the chosen row back in SelectedSubstitute with DialogResult OK. All database work goes through
 * the static _uow.
 */
using DevExpress.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.UI.Application;

namespace PrilaDex.Manufacturing.UI.UI
{
    public partial class frmSubstituteExclusions : XtraForm
    {
        /// <summary>
        /// Static, so every instance of the form shares the last assigned unit of work; the picker
        /// constructor replaces it with a new one.
        /// </summary>
        public static UnitOfWork _uow;
        public List<HM_Substitutes> _hmSubstituteses;
        /// <summary>
        /// Set only by the reporting constructor; in picker mode it keeps its default of 0, and
        /// AddExclusion keys its records on it.
        /// </summary>
        public readonly int _receiptBomLineId;
        public List<SubstituteExclusionModel> _substituteExclusions;
        public List<ProductionSubstituteExclusions> _exclusions;
        public SubstituteExclusionModel _selectedSubstitute;
        public string ProductName { get; }
        /// <summary>
        /// One format condition per form, added to the grid in BindItemsToGrid to tint excluded
        /// rows.
        /// </summary>
        StyleFormatCondition styleCondition = new StyleFormatCondition();

        /// <summary>
        /// raportowanie
        /// </summary>
        public frmSubstituteExclusions(List<HM_Substitutes> hmSubstituteses, ProductionReceiptBOM line,
            UnitOfWork uow)
        {
            ProductName = line.Item.ItemName;
            _uow = uow;
            _itemUoM = line.ItemUoM;
            _hmSubstituteses = hmSubstituteses;
            _receiptBomLineId = line.ID;
            InitializeComponent();

            Text = "Zamienniki - wykluczenia";
            // Reporting mode hides the toolbar and all its buttons, so the grid's checkbox column
            // is the only way to change exclusions.
            barDockControlTop.Visible = false;
            foreach (Bar bar in barManager1.Bars)
                bar.Visible = false;
            ExcludeButton.Visibility = BarItemVisibility.Never;
            RestoreButton.Visibility = BarItemVisibility.Never;
            AddItemButton.Visibility = BarItemVisibility.Never;

            // Loads the stored records for this BOM line only; a substitute with no record counts
            // as not excluded.
            Exclusions = _uow.Query<ProductionSubstituteExclusions>()
                .Where(c => c.ReceiptBomLineId == _receiptBomLineId).ToList();
            SubstituteExclusions = new List<SubstituteExclusionModel>();
            foreach (var substitute in _hmSubstituteses)
            {
                var substituteExclusionModel = new SubstituteExclusionModel(substitute, _uow, line.SourceSite);
                var exclusion = Exclusions.FirstOrDefault(c => c.SubstituteId == substitute.Id);
                
                // Only a record with IsExcluded true marks the row; a record with false and a
                // missing record both leave the default false.
                if (exclusion != null)
                {
                    if (exclusion.IsExcluded)
                    {
                        substituteExclusionModel.IsExcluded = true;
                    }
                }

                SubstituteExclusions.Add(substituteExclusionModel);
            }

            // Multi-select on turns on the checkbox selector column that the loop below fills in.
            BindItemsToGrid(SubstituteExclusions, true);

            // Checks every non-excluded row so the checkboxes show the stored state; the loop
            // index serves as the row handle, which holds while rows keep list order. Each check
            // passes through GridView_SelectionChanged, which writes a not-excluded record for
            // that row.
            for (int i = 0; i < SubstituteExclusions.Count; i++)
            {
                if (!SubstituteExclusions[i].IsExcluded)
                    GridView.SelectRow(i);
            }
        }

        /// <summary>
        /// odstawianie
        /// </summary>
        public frmSubstituteExclusions(List<HM_Substitutes> hmSubstituteses, ProductionOrderBOM orderLine, ProductionReceiptBOM productionReceiptBom, List<ProductionSubstituteExclusions> exclusions)
        {
            ProductName = orderLine.Item.ItemName;
            _itemUoM = orderLine.ItemUoM;
            // Picker mode opens its own unit of work on the default data layer instead of taking
            // one from the caller.
            _uow = new UnitOfWork(XpoDefault.DataLayer);
            _hmSubstituteses = hmSubstituteses;
            _itemUoM = orderLine?.ItemUoM;
            InitializeComponent();
            Text = "Zamienniki";

            ExcludeButton.Visibility = BarItemVisibility.Never;
            RestoreButton.Visibility = BarItemVisibility.Never;
            // Only the add button is shown here; it returns the chosen substitute to the caller.
            AddItemButton.Visibility = BarItemVisibility.Always;

            Exclusions = exclusions;
            SubstituteExclusions = new List<SubstituteExclusionModel>();
            // Unlike the reporting constructor, a substitute is listed only when the passed
            // exclusions hold a record for it with IsExcluded false; with null exclusions, or no
            // matching records, the grid stays empty.
            foreach (var substitute in _hmSubstituteses)
            {
                var substituteExclusionModel =
                    new SubstituteExclusionModel(substitute, _uow, productionReceiptBom?.SourceSite);

                if (Exclusions != null)
                {
                    var exclusion = Exclusions.FirstOrDefault(c => c.SubstituteId == substitute.Id);
                    if (exclusion != null)
                    {
                        if (exclusion.IsExcluded)
                        {
                            substituteExclusionModel.IsExcluded = true;
                        }
                        else
                        {
                            SubstituteExclusions.Add(substituteExclusionModel);
                        }
                    }
                }
            }

            // Single selection: no checkbox column, and at most one row is selected at a time.
            BindItemsToGrid(SubstituteExclusions, false);
        }

        public List<ProductionSubstituteExclusions> Exclusions
        {
            get => _exclusions;
            set => _exclusions = value;
        }

        /// <summary>
        /// Sets the list as the data source, configures selection and columns, and attaches the
        /// exclusion highlight, all between BeginUpdate and EndUpdate. CheckBoxRowSelect together
        /// with multiSelect true gives the checkbox column whose header
        /// GridView_CustomDrawColumnHeader renames.
        /// </summary>
        public void BindItemsToGrid(List<SubstituteExclusionModel> substituteExclusion, bool multiSelect)
        {
            GridControl.BeginUpdate();
            GridControl.DataSource = substituteExclusion;
            GridView.OptionsDetail.AllowExpandEmptyDetails = false;
            GridView.OptionsDetail.EnableMasterViewMode = true;
            GridView.OptionsDetail.ShowDetailTabs = false;
            GridView.OptionsSelection.MultiSelect = multiSelect;
            GridView.OptionsSelection.ShowCheckBoxSelectorInGroupRow = DefaultBoolean.False;
            GridView.OptionsSelection.ShowCheckBoxSelectorInColumnHeader = DefaultBoolean.False;
            GridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
            GridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            CommonFunctions.ConfigureGrid(GridControl, true, true, false, true, true);
            GridView.OptionsCustomization.AllowQuickHideColumns = true;
            GridView.OptionsMenu.EnableColumnMenu = true;
            GridView.RefreshData();
            GridView.RefreshEditor(true);

            GridColumnCollection columns = GridView.Columns;
            CommonFunctions.SetColumnValues(columns, "SubstituteId", "Id", false, false, false);
            // The returned column is kept so the format condition below can test it.
            var isExcluded = CommonFunctions.SetColumnValues(columns, "IsExcluded", "Wykluczenie", false, false, false);

            CommonFunctions.SetColumnValues(columns, "SubstituteProductCode", "Kod zamiennika", true, false,
                1, true);
            CommonFunctions.SetColumnValues(columns, "SubstituteProductName", "Nazwa zamiennika", true, false,
                2, true);

            var substituteQuantity = CommonFunctions.SetColumnValues(columns, "SubstituteQuantity",
                "Przelicznik", true, false, 3, true);
            CommonFunctions.SetColumnValues(columns, "SubstituteUnitOfMeasure", "Jednostka miary zamiennika", true,
                false, 4, true);
            substituteQuantity.ToolTip = "Przelicznik towaru do zamiennika w stosunku 1 do X ";

            // The view caption needs both values; if either is null the caption stays hidden.
            if (_itemUoM != null && ProductName != null)
            {
                GridView.OptionsView.ShowViewCaption = true;
                GridView.ViewCaption = "Zamienniki surowca: " + ProductName + " [" + _itemUoM + "]";
            }

            CommonFunctions.SetColumnValues(columns, "InventoryName", "Magazyn", true, false, 6, true);
            CommonFunctions.SetColumnValues(columns, "ItemPrice", "Cena zakupu zamiennika", true, false, 7, true);
            CommonFunctions.SetColumnValues(columns, "CurrentStock", "Stan", true, false, 5, true);
            GridView.BestFitColumns();
            // Rows whose IsExcluded equals true get a half-transparent white-to-tomato background.
            // The condition is filled in after it is added, and the grid redraws at EndUpdate.
            GridView.FormatConditions.Add(styleCondition);
            styleCondition.Column = isExcluded;
            styleCondition.Condition = FormatConditionEnum.Equal;
            styleCondition.Value1 = true;
            styleCondition.ApplyToRow = true;
            styleCondition.Appearance.ForeColor = Color.Black;
            styleCondition.Appearance.BackColor = Color.FromArgb(150, Color.White);
            styleCondition.Appearance.BackColor2 = Color.FromArgb(150, Color.Tomato);
            GridView.RefreshData();
            GridControl.EndUpdate();
        }

        public string _itemUoM { get; }

        public List<SubstituteExclusionModel> SubstituteExclusions
        {
            get => _substituteExclusions;
            set => _substituteExclusions = value;
        }

        public SubstituteExclusionModel SelectedSubstitute
        {
            get => _selectedSubstitute;
            set => _selectedSubstitute = value;
        }

        /// <summary>
        /// The Exclude button passes false, the same value that a checked row gets in
        /// GridView_SelectionChanged.
        /// </summary>
        public void ExcludeButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddExclusion(false, GridView.GetSelectedRows().ToList());
        }

        /// <summary>
        /// Does nothing unless the grid is bound to a SubstituteExclusionModel list. One collection
        /// of stored exclusions is loaded through _uow and reused for every row in itemRows.
        /// </summary>
        public void AddExclusion(bool isExcluded, List<int> itemRows)
        {
            if (GridView.DataSource is List<SubstituteExclusionModel> list)
            {
                var productionSubstituteExclusions = new XPCollection<ProductionSubstituteExclusions>(_uow);

                foreach (int i in itemRows)
                {
                    AddExclusion(isExcluded, list, productionSubstituteExclusions, i);
                }
            }
        }

        /// <summary>
        /// Uses the row handle directly as the index into the bound list. Sets the model's flag and
        /// the stored record for this BOM line and substitute, creating the record when none
        /// exists, then commits at once, so each row is saved on its own.
        /// </summary>
        public void AddExclusion(bool isExcluded, List<SubstituteExclusionModel> list,
            XPCollection<ProductionSubstituteExclusions> productionSubstituteExclusions,
            int selectedRow)
        {
            var substituteExclusionModel = list[selectedRow];
            if (substituteExclusionModel != null)
            {
                substituteExclusionModel.IsExcluded = isExcluded;

                // Matching on both keys keeps one record per line and substitute, so a repeated
                // change updates that record instead of adding a second one.
                var exclusion = productionSubstituteExclusions.FirstOrDefault(c =>
                    c.ReceiptBomLineId == _receiptBomLineId && c.SubstituteId == substituteExclusionModel.SubstituteId);
                if (exclusion != null)
                {
                    exclusion.IsExcluded = isExcluded;
                }
                else
                {
                    var productionSubstituteExclusion = new ProductionSubstituteExclusions(_uow);
                    productionSubstituteExclusion.IsExcluded = isExcluded;
                    productionSubstituteExclusion.ReceiptBomLineId = _receiptBomLineId;
                    productionSubstituteExclusion.SubstituteId = substituteExclusionModel.SubstituteId;
                    productionSubstituteExclusions.Add(productionSubstituteExclusion);
                }

                var obj = _uow.GetObjectsToSave();
                _uow.CommitChanges();
                _uow.CommitTransaction();
                // Redraws the row so the highlight follows the new IsExcluded value.
                GridView.RefreshRow(selectedRow);
            }
        }

        /// <summary>
        /// The Restore button passes true, matching an unchecked row in GridView_SelectionChanged.
        /// </summary>
        public void RestoreButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddExclusion(true, GridView.GetSelectedRows().ToList());
        }

        public void AddItemButton_Click(object sender, ItemClickEventArgs e)
        {
            // Negative handles, such as group rows, are skipped. An excluded substitute only shows
            // a message; otherwise it becomes SelectedSubstitute and DialogResult is set to OK. If
            // several usable rows are selected, the last one in the loop wins.
            if (GridView.DataSource is List<SubstituteExclusionModel> list)
            {
                var selectedRows = GridView.GetSelectedRows();
                foreach (var i in selectedRows)
                {
                    if (i < 0)
                        continue;

                    var substituteExclusionModel = list[i];
                    if (substituteExclusionModel != null)
                    {
                        if (substituteExclusionModel.IsExcluded)
                        {
                            XtraMessageBox.Show("Nie można użyć zamiennika ponieważ został on wykluczony w karcie technologicznej.");
                        }
                        else
                        {
                            SelectedSubstitute = substituteExclusionModel;
                            DialogResult = DialogResult.OK;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A checked row (Add) is stored as not excluded and an unchecked row (Remove) as excluded,
        /// which matches the "Aktywne" header; e.ControllerRow is the handle of the changed row.
        /// Any other action, such as Refresh, writes nothing.
        /// </summary>
        public void GridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Action == CollectionChangeAction.Add)
            {
                AddExclusion(false, new List<int>(1)
                {
                    e.ControllerRow
                });
            }
            else if (e.Action == CollectionChangeAction.Remove)
            {
                AddExclusion(true, new List<int>(1)
                {
                    e.ControllerRow
                });
            }
        }

        /// <summary>
        /// Renames the header of the built-in checkbox selector column, found by its fixed name, to
        /// "Aktywne"; all other headers keep their normal drawing.
        /// </summary>
        public void GridView_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column != null)
            {
                if (e.Column.Name == "DX$CheckboxSelectorColumn")
                {
                    e.Info.Caption = "Aktywne";
                }
            }
        }
    }
}
